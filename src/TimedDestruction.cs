/*
 * Destroys its object once a lifetime has passed, measured from Start and optionally randomized
 * between two limits. With onlyIfNotVisible, it also waits until no camera renders the object.
 */
using System;
using UnityEngine;

using Object = UnityEngine.Object;

[Serializable]
public class TimedDestruction : MonoBehaviour
{
    public float lifeTime;

    public bool onlyIfNotVisible;

    public bool randomize;

    public Vector2 randomized_LifeTime_limits;

    private bool ReadyToDestroy;

    public TimedDestruction()
    {
        this.lifeTime = 3;
    }

    public virtual void Start()
    {
        if (this.randomize)
        {
            this.lifeTime = UnityEngine.Random.value + Time.time;
            // lifeTime becomes an absolute time: limits (2, 5) at time 10 give a destroy time
            // between 12 and 15.
            this.lifeTime = Time.time + UnityEngine.Random.Range(this.randomized_LifeTime_limits.x, this.randomized_LifeTime_limits.y);
            this.randomize = false;
        }
        else
        {
            this.lifeTime += Time.time;
        }

        // Without onlyIfNotVisible the object is ready at once; otherwise the visibility callbacks
        // toggle readiness.
        this.ReadyToDestroy = !this.onlyIfNotVisible;
    }

    public virtual void OnBecameInvisible()
    {
        if (this.onlyIfNotVisible)
        {
            this.ReadyToDestroy = true;
        }
    }

    public virtual void OnBecameVisible()
    {
        if (this.onlyIfNotVisible)
        {
            this.ReadyToDestroy = false;
        }
    }

    public virtual void Update()
    {
        if (Time.time > this.lifeTime && this.ReadyToDestroy)
        {
            Object.Destroy(this.gameObject);
        }
    }
}
