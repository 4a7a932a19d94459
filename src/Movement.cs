using System;
using UnityEngine;

/// <summary>
/// One move or rotation of a SimpleAnimator, repeated cycles times, each lasting cycleTime seconds.
/// </summary>
[Serializable]
public class Movement
{
    public bool isRotation;

    public Vector3 direction;

    public float speed;

    public int cycles;

    public float cycleTime;

    public float endTime;
}
