using System;
using UnityEngine;

/// <summary>
/// Enemy that faces its target and attacks it within attackDistance, reacts to hits and dies when
/// life runs out. It does not walk; its Weapon child deals the damage, and AIParameters shows the
/// effects.
/// </summary>
[Serializable]
public class AI_Controller : MonoBehaviour
{
    public float life;

    public GameObject target;

    public float attackDistance;

    public GameObject animatedObject;

    public AI_Action[] actions;

    public AI_Action currentAction;

    private float timer;

    /// <summary>
    /// Same rule as PlayerDirector: a higher priority interrupts, anything else waits until the
    /// current action's time is up.
    /// </summary>
    public virtual void ManageAction(AI_Action action)
    {
        if (action.actionPriority > this.currentAction.actionPriority || this.timer <= 0)
        {
            this.animatedObject.GetComponent<Animation>().CrossFade(action.animationClip.name);
            this.currentAction = action;
            this.timer = this.currentAction.actionDuration;
        }
    }

    /// <summary>
    /// The first action of that type, else the first action.
    /// </summary>
    public virtual AI_Action GetActionByID(AI_ActionTypes actionID)
    {
        for (int i = 0; i < this.actions.Length; i++)
        {
            if (this.actions[i].actionType == actionID)
            {
                return this.actions[i];
            }
        }

        return this.actions[0];
    }

    public virtual void ApplyDamage(float amount)
    {
        this.life -= amount;
    }

    public virtual void Update()
    {
        if (this.timer > 0)
        {
            this.timer -= Time.deltaTime;
        }

        if (this.life > 0)
        {
            this.transform.LookAt(this.target.transform);

            if (Vector3.Distance(this.transform.position, this.target.transform.position) <= this.attackDistance)
            {
                this.ManageAction(this.GetActionByID(AI_ActionTypes.Attack));
            }
            else
            {
                this.ManageAction(this.GetActionByID(AI_ActionTypes.Idle));
            }
        }
        else if (this.currentAction.actionType == AI_ActionTypes.Die && this.timer <= 0)
        {
            // AIParameters leaves the death effect when the object goes.
            Destroy(this.gameObject);
        }
        else
        {
            this.ManageAction(this.GetActionByID(AI_ActionTypes.Die));
        }
    }
}

[Serializable]
public class AI_Action
{
    public AI_ActionTypes actionType;

    public int actionPriority;

    public float actionDuration;

    public AnimationClip animationClip;
}

public enum AI_ActionTypes
{
    Idle,
    Attack,
    Die,
    Hit
}
