/*
 * Cuts the single source clip of the Animation component into named clips by frame range and
 * assigns them by index to the AI_Controller's actions. Clips added with the extra true argument
 * loop; run and die are added without it. Several actions share the run or idle clips.
 */
using System;
using UnityEngine;

[Serializable]
public class skeleton_animation : MonoBehaviour
{
    public AI_Controller ai;

    public virtual void Start()
    {
        // Clips must be added before GetClip below can find them by name; every slice comes from
        // the same source clip.
        this.GetComponent<Animation>().AddClip(this.GetComponent<Animation>().clip, "idle", 0, 240, true);
        this.GetComponent<Animation>().AddClip(this.GetComponent<Animation>().clip, "run", 241, 263);
        this.GetComponent<Animation>().AddClip(this.GetComponent<Animation>().clip, "wait_battle", 264, 314, true);
        this.GetComponent<Animation>().AddClip(this.GetComponent<Animation>().clip, "attack", 315, 350, true);
        this.GetComponent<Animation>().AddClip(this.GetComponent<Animation>().clip, "hit", 351, 386, true);
        this.GetComponent<Animation>().AddClip(this.GetComponent<Animation>().clip, "die", 387, 457);
        this.GetComponent<Animation>().AddClip(this.GetComponent<Animation>().clip, "dance", 458, 1275, true);

        // ai.actions must hold at least ten entries, or these assignments throw. Indexes 1, 3, 6
        // and 8 all reuse the run clip.
        this.ai.actions[0].animationClip = this.GetComponent<Animation>().GetClip("idle");
        this.ai.actions[1].animationClip = this.GetComponent<Animation>().GetClip("run");
        this.ai.actions[2].animationClip = this.GetComponent<Animation>().GetClip("attack");
        this.ai.actions[3].animationClip = this.GetComponent<Animation>().GetClip("run");
        this.ai.actions[4].animationClip = this.GetComponent<Animation>().GetClip("dance");
        this.ai.actions[5].animationClip = this.GetComponent<Animation>().GetClip("idle");
        this.ai.actions[6].animationClip = this.GetComponent<Animation>().GetClip("run");
        this.ai.actions[7].animationClip = this.GetComponent<Animation>().GetClip("die");
        this.ai.actions[8].animationClip = this.GetComponent<Animation>().GetClip("run");
        this.ai.actions[9].animationClip = this.GetComponent<Animation>().GetClip("hit");
    }
}
