/*
 * Drives an enemy's visual feedback from its AI_Controller. The weapon trail follows whether the
 * current action is an attack. A hit while the enemy is alive shows blood and switches to the hit
 * action. Destruction places a pooled death effect at the enemy's position. Start must find the
 * controller before Update or ApplyDamage can use it.
 */
using System;
using UnityEngine;

[Serializable]
public class AIParameters : MonoBehaviour
{
    public GameObject bloodParticles;

    public GameObject weaponTrail;

    public PoolManager FX_Pool;

    public string tagDeathFX;

    private AI_Controller aiController;

    public virtual void Start()
    {
        if (!this.aiController)
        {
            this.aiController = (AI_Controller)this.gameObject.GetComponent(typeof(AI_Controller));
        }
    }

    public virtual void Update()
    {
        if (this.weaponTrail)
        {
            // This is set every frame, so the trail is visible only while the current action is an
            // attack.
            if (this.aiController.currentAction.actionType == AI_ActionTypes.Attack)
            {
                this.weaponTrail.SetActive(true);
            }
            else
            {
                this.weaponTrail.SetActive(false);
            }
        }
    }

    public virtual void OnDestroy()
    {
        if (this.FX_Pool)
        {
            GameObject deathFX = this.FX_Pool.GetObjectByName(this.tagDeathFX);

            if (deathFX)
            {
                deathFX.transform.position = this.transform.position;
            }
        }
    }

    public virtual void ApplyDamage(float amount)
    {
        if (this.aiController.life > 0)
        {
            this.bloodParticles.SetActive(true);
            this.aiController.ManageAction(this.aiController.GetActionByID(AI_ActionTypes.Hit));
        }
    }
}
