/*
 * Steers this object toward a target. Within activeDistance it moves with obstacle avoidance,
 * within attackDistance it stops and faces the target, and beyond that it calls an empty Patrol.
 * PathFinding checks line of sight with a linecast. When the line is blocked, the object turns
 * away from forward hits and swings back once its side is clear, keeping this avoidance state
 * across frames in inCollision, exTime and dir. The turn direction dir flips every so often while
 * the path stays blocked.
 */
using System;
using UnityEngine;

[Serializable]
public class Player_PathFinding : MonoBehaviour
{
    public GameObject target;

    public float activeDistance;

    public float attackDistance;

    public float speed;

    public float timeToUncollideState;

    public float timeToDirectionChange;

    public float rotationSpeed;

    public float sensDistance;

    public bool inMove;

    private bool inCollision;

    private bool frontCollision;

    private bool sideCollision;

    private bool noObstacles;

    /// <summary>
    /// Turn direction, always 1 or -1; its sign picks which way the object rotates around an
    /// obstacle.
    /// </summary>
    private int dir;

    /// <summary>
    /// exTime is when avoidance may end after the last side hit; exMaxTime is when dir may next
    /// flip.
    /// </summary>
    private float exTime;

    private float exMaxTime;

    private Vector3 startPatrolPosition;

    private float startSpeed;

    public Player_PathFinding()
    {
        this.activeDistance = 10.0f;
        this.attackDistance = 2.0f;
        this.speed = 10.0f;
        this.timeToUncollideState = 1.0f;
        this.timeToDirectionChange = 10.0f;
        this.rotationSpeed = 90;
        this.sensDistance = 3;
        this.dir = 1;
    }

    public virtual void Start()
    {
        // Integer Random.Range excludes its upper bound, so this yields -1 or 0, and 0 becomes 1.
        this.dir = UnityEngine.Random.Range(-1, 1);

        if (this.dir == 0)
        {
            this.dir = 1;
        }

        this.exMaxTime = Time.time + this.timeToDirectionChange;
        this.startSpeed = this.speed;
    }

    public virtual void PathFinding(GameObject target)
    {
        // ПОИСК ПУТИ ------------------------------
        RaycastHit blocker;
        // A hit on anything other than the target counts as an obstacle; a clear line, or one that
        // ends on the target, counts as free.
        if (Physics.Linecast(this.transform.position, target.transform.position, out blocker) && blocker.transform != target.transform) // если есть препятствие
        {
            this.noObstacles = false;
            RaycastHit hit;

            // While avoiding, the object keeps its turned heading instead of snapping back to face
            // the target.
            if (!this.inCollision)
            {
                this.transform.LookAt(new Vector3(target.transform.position.x, this.transform.position.y, target.transform.position.z));
            }

            if (Physics.Raycast(this.transform.position, this.transform.forward, out hit, this.sensDistance))
            {
                this.frontCollision = true;
                this.inCollision = true;
                this.transform.Rotate(Vector3.up, this.dir * this.rotationSpeed * Time.deltaTime);
            }
            else
            {
                this.frontCollision = false;
            }

            if (!this.frontCollision && this.inCollision)
            {
                // This probes the side the object turned away from: with dir 1 it rotated right,
                // so it checks to its left.
                if (Physics.Raycast(this.transform.position, -this.dir * this.transform.right, out hit, this.sensDistance))
                {
                    Debug.DrawRay(this.transform.position, this.transform.right, Color.red);
                    this.sideCollision = true;
                    this.exTime = Time.time + this.timeToUncollideState;
                }
                else
                {
                    // With the side clear it turns back; avoidance ends only after exTime, which
                    // is 1 second after the last side hit with defaults.
                    this.transform.Rotate(Vector3.up, -this.dir * this.rotationSpeed * Time.deltaTime);
                    this.sideCollision = false;

                    if (!this.sideCollision && Time.time > this.exTime)
                    {
                        this.inCollision = false;
                    }
                }
            }

            Debug.DrawRay(this.transform.position, this.transform.forward, Color.green);
            Debug.DrawLine(this.transform.position, target.transform.position, Color.yellow);
        }
        else
        {
            this.transform.LookAt(new Vector3(target.transform.position.x, this.transform.position.y, target.transform.position.z));
            this.noObstacles = true;
            Debug.DrawLine(this.transform.position, target.transform.position, Color.blue);
        }

        // After the first flip the interval doubles, so with the default 10 seconds, later flips
        // come 20 seconds apart.
        if (Time.time > this.exMaxTime && !this.noObstacles)
        {
            this.dir = -this.dir;
            this.exMaxTime = Time.time + (this.timeToDirectionChange * 2);
        }
    }

    public virtual void Patrol()
    {
    }

    public virtual void Attack()
    {
        this.transform.LookAt(new Vector3(this.target.transform.position.x, this.transform.position.y, this.target.transform.position.z));
        // Zero speed until Move restores startSpeed.
        this.speed = 0;
    }

    public virtual void Move()
    {
        this.speed = this.startSpeed;
        this.PathFinding(this.target);
        this.transform.Translate(Vector3.forward * this.speed * Time.deltaTime);
        this.inMove = true;
    }

    public virtual void Update()
    {
        this.inMove = false;

        // The target's height is replaced by this object's height plus 0.5. With defaults,
        // distances between 2 and 10 move the object, and 2 or less attack.
        if (Vector3.Distance(this.transform.position, new Vector3(this.target.transform.position.x, this.transform.position.y + 0.5f, this.target.transform.position.z)) < this.activeDistance)
        {
            if (Vector3.Distance(this.transform.position, new Vector3(this.target.transform.position.x, this.transform.position.y + 0.5f, this.target.transform.position.z)) > this.attackDistance)
            {
                this.Move();
            }
            else
            {
                this.Attack();
            }
        }
        else
        {
            this.Patrol();
        }
    }
}
