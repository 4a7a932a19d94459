/*
 * Shows or hides all direct children of this object depending on the player. This happens either
 * by distance each frame or when a collider tagged "Player" enters and leaves the trigger, and all
 * children start hidden.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Culling : MonoBehaviour
{
    public Transform player;

    public float cullOnDistance;

    public bool cullByTrigger;

    public Culling()
    {
        this.cullByTrigger = true;
    }

    public virtual void Start()
    {
        this.Cull(false);
    }

    public virtual void Update()
    {
        // A positive distance is rechecked every frame and overrides trigger results; with
        // cullOnDistance 20, children show at 19 units and hide at 21.
        if (this.cullOnDistance > 0)
        {
            if (Vector3.Distance(this.transform.position, this.player.position) < this.cullOnDistance)
            {
                this.Cull(true);
            }
            else
            {
                this.Cull(false);
            }
        }
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (this.cullByTrigger && other.tag == "Player")
        {
            this.Cull(true);
        }
    }

    public virtual void OnTriggerExit(Collider other)
    {
        if (this.cullByTrigger && other.tag == "Player")
        {
            this.Cull(false);
        }
    }

    public virtual void Cull(bool show)
    {
        // Enumerating the transform visits only immediate children, not deeper descendants.
        IEnumerator enumerator = this.transform.GetEnumerator();

        while (enumerator.MoveNext())
        {
            Transform tr = (Transform)enumerator.Current;
            tr.gameObject.SetActive(show);
        }
    }
}
