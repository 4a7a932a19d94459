/*
 * Deals damage on trigger contact by broadcasting ApplyDamage with damageValue to the touched
 * object and its children. It skips objects sharing the ignored object's tag, and it also ignores
 * that object's collider physically.
 */
using System;
using UnityEngine;

[Serializable]
public class Weapon : MonoBehaviour
{
    // PARAMETERS
    public float damageValue;

    public float attackDistance;

    public GameObject ignoreObject;

    public GameObject weaponTrail; // эффекты

    public Weapon()
    {
        this.attackDistance = 1;
    }

    public virtual void Start()
    {
        if (this.ignoreObject)
        {
            Physics.IgnoreCollision(this.ignoreObject.GetComponent<Collider>(), this.GetComponent<Collider>());
        }
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (!this.ignoreObject || other.tag != this.ignoreObject.tag)
        {
            // DontRequireReceiver lets objects without ApplyDamage be touched without an error.
            other.gameObject.BroadcastMessage("ApplyDamage", this.damageValue, SendMessageOptions.DontRequireReceiver);
        }
    }
}
