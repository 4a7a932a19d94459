/*
 * Keeps a highlight object on whatever the PlayerCursor reports as triggered, moving it there each
 * frame and hiding it when nothing is triggered. The cursor falls back to a component on the same
 * object.
 */
using System;
using UnityEngine;

[Serializable]
public class Highlight : MonoBehaviour
{
    public GameObject highlightObject;

    public PlayerCursor gameCursor; // cursor reference

    public virtual void Start()
    {
        if (!this.gameCursor)
        {
            this.gameCursor = (PlayerCursor)this.gameObject.GetComponent(typeof(PlayerCursor));
        }
    }

    public virtual void Update()
    {
        if (this.gameCursor.triggeredObject)
        {
            if (!this.highlightObject.activeSelf)
            {
                this.highlightObject.SetActive(true);
            }

            this.highlightObject.transform.position = this.gameCursor.triggeredObject.transform.position;
        }
        else if (this.highlightObject.activeSelf)
        {
            this.highlightObject.SetActive(false);
        }
    }
}
