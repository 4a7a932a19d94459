/*
 * Cuts the player model's single Animation clip into eight named frame ranges and assigns them by
 * index to the PlayerController's actions. Action 0 also gets an alternative idle clip. All clips
 * loop except run and die.
 */
using System;
using UnityEngine;

[Serializable]
public class warrior_animation : MonoBehaviour
{
    public PlayerController player;

    public virtual void Start()
    {
        // Frame ranges need not follow file order: run (138-160) is cut after wait_battle
        // (184-234), and since the names differ, call order has no effect.
        this.GetComponent<Animation>().AddClip(this.GetComponent<Animation>().clip, "idle", 0, 100, true);
        this.GetComponent<Animation>().AddClip(this.GetComponent<Animation>().clip, "wait_battle", 184, 234, true);
        this.GetComponent<Animation>().AddClip(this.GetComponent<Animation>().clip, "run", 138, 160);
        this.GetComponent<Animation>().AddClip(this.GetComponent<Animation>().clip, "attack", 567, 602, true);
        this.GetComponent<Animation>().AddClip(this.GetComponent<Animation>().clip, "talk", 353, 429, true);
        this.GetComponent<Animation>().AddClip(this.GetComponent<Animation>().clip, "charge", 161, 183, true);
        this.GetComponent<Animation>().AddClip(this.GetComponent<Animation>().clip, "hit", 235, 270, true);
        this.GetComponent<Animation>().AddClip(this.GetComponent<Animation>().clip, "die", 430, 500);

        // player.actions must hold at least seven entries; actions 3 and 4 share the talk clip.
        this.player.actions[0].animationClip = this.GetComponent<Animation>().GetClip("idle");
        this.player.actions[0].alternativeAnimationClip = this.GetComponent<Animation>().GetClip("wait_battle");
        this.player.actions[1].animationClip = this.GetComponent<Animation>().GetClip("run");
        this.player.actions[2].animationClip = this.GetComponent<Animation>().GetClip("attack");
        this.player.actions[3].animationClip = this.GetComponent<Animation>().GetClip("talk");
        this.player.actions[4].animationClip = this.GetComponent<Animation>().GetClip("talk");
        this.player.actions[5].animationClip = this.GetComponent<Animation>().GetClip("die");
        this.player.actions[6].animationClip = this.GetComponent<Animation>().GetClip("hit");
    }
}
