using System;
using UnityEngine;

/// <summary>
/// Plays a list of world-space moves or rotations one after another, each lasting cycleTime
/// seconds, with optional looping of the list.
/// </summary>
[Serializable]
public class SimpleAnimator : MonoBehaviour
{
    public bool cycled; // Цикличность

    public Movement[] movements; // массив движений(перемещение или вращение)

    private int cycle; // Кол-во циклов

    private int currentMovement;

    public virtual void Start()
    {
        // currentMovement starts at 0, so this loads movement 0's repeat counter and end time.
        this.cycle = this.movements[this.currentMovement].cycles;
        this.ChangeMovement(this.currentMovement);
    }

    public virtual void Update()
    {
        if (Time.timeScale > 0) // пока в игре не пауза
        {
            // A movement with cycles 0 is skipped at once. Speed is in units or degrees per
            // second.
            if (this.movements[this.currentMovement].endTime > Time.time && this.movements[this.currentMovement].cycles != 0) // пока не придёт endTime и циклы != 0:
            {
                if (!this.movements[this.currentMovement].isRotation) // вращение или перемещение
                {
                    this.transform.Translate(this.movements[this.currentMovement].direction * this.movements[this.currentMovement].speed * Time.deltaTime, Space.World);
                }
                else
                {
                    this.transform.Rotate(this.movements[this.currentMovement].direction * this.movements[this.currentMovement].speed * Time.deltaTime, Space.World);
                }
            }
            else // иначе проверить циклы, при их отсутствии применить следующее движение, при его отсутствии цикл циклировать(или нет)
            {
                // Order matters: pending repeats come first, then endless repeat for negative
                // cycles, then the next movement, then a wrap to 0 when cycled. Without cycled,
                // the last movement ends and stays stopped.
                if (this.cycle > 0)
                {
                    this.cycle--;
                    this.ChangeMovement(this.currentMovement);
                }
                else if (this.movements[this.currentMovement].cycles < 0)
                {
                    this.ChangeMovement(this.currentMovement);
                }
                else if (this.currentMovement < this.movements.Length - 1)
                {
                    this.ChangeMovement(this.currentMovement + 1);
                }
                else if (this.cycled)
                {
                    this.ChangeMovement(0);
                }
            }
        }
    }

    // Смена движения
    public virtual void ChangeMovement(int chMovement)
    {
        if (this.currentMovement != chMovement)
        {
            this.cycle = this.movements[chMovement].cycles;
        }

        this.currentMovement = chMovement;
        // endTime is absolute: switching at 12 s with cycleTime 2 ends at 14 s.
        this.movements[this.currentMovement].endTime = Time.time + this.movements[this.currentMovement].cycleTime;
    }
}
