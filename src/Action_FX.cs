using UnityEngine;

/// <summary>
/// An enemy's animation for one action, cross-faded on the animated object when the action runs.
/// </summary>
[System.Serializable]
public class Action_FX{

	public AnimationClip animationClip;

public virtual void PerformAction(GameObject animatedObject){
		animatedObject.GetComponent<Animation>().CrossFade(animationClip.name);
	}
}
