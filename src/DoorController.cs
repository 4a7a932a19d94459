using System;
using UnityEngine;

/// <summary>
/// A door that a CodeCard locks and unlocks with the matching code.
/// </summary>
[Serializable]
public class DoorController : MonoBehaviour
{
    public int code;

    public bool locked = true;

    public virtual void UnlockByCode(int cardCode)
    {
        // Another code changes nothing.
        if (cardCode == this.code)
        {
            this.locked = false;
        }
    }

    public virtual void LockByCode(int cardCode)
    {
        if (cardCode == this.code)
        {
            this.locked = true;
        }
    }
}
