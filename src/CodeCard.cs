/*
 * Lets a card-carrying object open and close a DoorController by its code. The door is picked up
 * while this object is inside its trigger. It is unlocked at once when no key is set, or toggled
 * on key release otherwise, and it can be relocked when the trigger is left.
 */
using System;
using UnityEngine;

[Serializable]
public class CodeCard : MonoBehaviour
{
    public int cardCode;

    public KeyCode applyByKey;

    public bool lockDoorOnExit;

    private DoorController doorController;

    public CodeCard()
    {
        this.lockDoorOnExit = true;
    }

    public virtual void Update()
    {
        // Each key release flips the door between locked and unlocked, so two presses bring it
        // back to its earlier state.
        if (this.doorController && Input.GetKeyUp(this.applyByKey))
        {
            if (this.doorController.locked)
            {
                this.doorController.UnlockByCode(this.cardCode);
            }
            else
            {
                this.doorController.LockByCode(this.cardCode);
            }
        }
    }

    public virtual void OnTriggerStay(Collider other)
    {
        if (!this.doorController)
        {
            this.doorController = (DoorController)other.gameObject.GetComponent(typeof(DoorController));

            if (this.doorController && this.applyByKey == KeyCode.None)
            {
                this.doorController.UnlockByCode(this.cardCode);
            }
        }
    }

    public virtual void OnTriggerExit(Collider other)
    {
        if (this.doorController && other.gameObject == this.doorController.gameObject)
        {
            // With lockDoorOnExit, the door is relocked when the card leaves it.
            if (this.lockDoorOnExit)
            {
                this.doorController.LockByCode(this.cardCode);
            }

            this.doorController = null;
        }
    }
}
