/*
 * Moves one enemy through three states. Wander shuttles it along one axis between two points
 * MoveRange either side of an anchor. A Player-tagged collider entering its trigger switches it to
 * Pursue, and leaving the trigger or getting farther than chaseDist drops it back to Wander. Init
 * decides whether pursuit is allowed, and StopMove parks it in Idle.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public enum MoveDirectionType
    {
        Horizontal,
        Vertical
    }

    public enum State
    {
        Idle,
        Wander,
        Pursue
    }

    public EnemyType eType;
    public State eState = State.Wander;

    public MoveDirectionType moveDriectionType = MoveDirectionType.Vertical;

    public float MoveSpeed = 0.5f;
    public float MoveRange = 1;

    /// <summary>
    /// Picks which end of the patrol MakeTargetPos aims at: false gives the anchor minus MoveRange,
    /// true the anchor plus MoveRange.
    /// </summary>
    private bool directionFlag = false;
    private Vector3 anchorPoint;
    private Vector3 targetPos;

    private GameObject pursueTarget;

    private float chaseDist = 10;

    /// <summary>
    /// Cleared by Init for BOOK and VASE; it gates both trigger handlers.
    /// </summary>
    private bool canPursue = true;
    private bool canMove = true;

    private Animator clockAnim;

    /// <summary>
    /// BOOK and VASE never pursue. Every other type may pursue.
    /// </summary>
    public void Init(EnemyType _eType)
    {
        eType = _eType;
        canPursue = true;

        if (eType == EnemyType.BOOK)
        {
            canPursue = false;
        }
        else if (eType == EnemyType.VASE)
        {
            canPursue = false;
        }
    }

    // Use this for initialization
    void Start()
    {
        clockAnim = GetComponent<Animator>();
        anchorPoint = transform.position;
        MakeTargetPos();
    }

    // Update is called once per frame
    void Update()
    {
        // A CLOCK never moves while wandering. canMove is only ever set false, but the Pursue
        // branch does not check it, so a clock can still chase.
        if (eType == EnemyType.CLOCK)
        {
            canMove = false;
        }

        if (eState == State.Wander)
        {
            if (canMove)
            {
                transform.position = Vector3.MoveTowards(transform.position, targetPos, MoveSpeed * Time.deltaTime);

                // MoveTowards does not overshoot, so on arrival the position equals targetPos
                // exactly. For example, with anchor (0,0,0), MoveRange 1 and Vertical, the targets
                // alternate (0,-1,0), (0,1,0).
                if (transform.position == targetPos)
                {
                    directionFlag = !directionFlag;
                    MakeTargetPos();
                }
            }
        }
        else if (eState == State.Pursue)
        {
            targetPos = pursueTarget.transform.position;
            transform.position = Vector3.MoveTowards(transform.position, targetPos, MoveSpeed * Time.deltaTime);

            Vector3 fromTarget = transform.position - targetPos;

            if (eType == EnemyType.CLOCK)
            {
                clockAnim.SetBool("isEnter", true);
            }

            // Checked after this frame's step. Beyond chaseDist (10), the enemy gives up and
            // re-anchors where it stands, so its patrol restarts from there.
            if (fromTarget.magnitude > chaseDist)
            {
                eState = State.Wander;
                anchorPoint = transform.position;
                MakeTargetPos();
            }
        }
        else if (eState == State.Idle)
        { 
        
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            if (canPursue)
            {
                Debug.Log(this.gameObject.name + " pursue " + col.gameObject.name);
                eState = State.Pursue;
                pursueTarget = col.gameObject;
            }
        }
    }

    /// <summary>
    /// Re-anchors at the current position, as the chase-distance exit does; it also switches an
    /// Idle enemy back to Wander.
    /// </summary>
    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            if (canPursue)
            {
                eState = State.Wander;
                anchorPoint = transform.position;
                MakeTargetPos();
            }
        }
    }

    private void MakeTargetPos()
    {
        if (moveDriectionType == MoveDirectionType.Vertical)
        {
            targetPos = new Vector3(0, directionFlag ? MoveRange : -MoveRange, 0);
            targetPos += anchorPoint;
        }
        else if (moveDriectionType == MoveDirectionType.Horizontal)
        {
            targetPos = new Vector3(directionFlag ? MoveRange: -MoveRange,0, 0);
            targetPos += anchorPoint;
        }
    }

    /// <summary>
    /// Idle has no behaviour in Update, so the enemy stays put and reacts only to trigger
    /// events.
    /// </summary>
    public void StopMove()
    {
        eState = State.Idle;
    }
}
