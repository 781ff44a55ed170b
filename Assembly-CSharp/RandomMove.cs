/*
 * Picks the navigation destination for a zombie each frame and feeds it to the required
 * PolyNavAgent. Ordinary zombies chase Target when it is set, with Vector2.zero meaning none, and
 * otherwise follow their parent ZombieGroup's MovePoint. Bosses head straight for Target.
 * RecoveryMove_Delay pairs with emitter groups that switch the agent off while a push force acts.
 */
using UnityEngine;

[RequireComponent(typeof(PolyNavAgent))]
public class RandomMove : MonoBehaviour
{
    public bool IsBoss;
    public bool DontPatrol;
    public float MinDistanceToTarget;
    public Vector2 Target;

    private float range;
    private Vector2 tempPoint;

    private Transform groupTarget;

    private PolyNavAgent _agent;
    /// <summary>
    /// Lazily fetches the PolyNavAgent on first access and caches it.
    /// </summary>
    public PolyNavAgent agent
    {
        get
        {
            if (!_agent) _agent = GetComponent<PolyNavAgent>();
            return _agent;
        }
    }

    void Start()
    {
        if (IsBoss)
        {
            groupTarget = GameObject.Find("CameraTarget_Outdoor").transform;
        }
    }

    public void RecoveryMove_Delay(float Time)
    {
        Invoke("RecoveryMove", Time);
    }

    private void RecoveryMove()
    {
        // Clears any leftover launch velocity before navigation takes over again.
        gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        gameObject.GetComponent<PolyNavAgent>().enabled = true;
    }

    void Update()
    {
        if (!IsBoss)
        {
            // Outside MinDistanceToTarget the zombie keeps steering, and inside it stops; a
            // distance exactly equal to MinDistanceToTarget matches neither and falls through to
            // patrol.
            if (Vector2.zero != Target && Vector2.Distance(transform.position, Target) > MinDistanceToTarget)
            {
                agent.SetDestination(Target);
            }
            else if (Vector2.zero != Target && Vector2.Distance(transform.position, Target) < MinDistanceToTarget)
            {
                agent.Stop();
            }
            else if (!transform.parent.GetComponent<ZombieGroup>().DontPatrol && tempPoint != transform.parent.GetComponent<ZombieGroup>().MovePoint)
            {
                tempPoint = transform.parent.GetComponent<ZombieGroup>().MovePoint;
                agent.SetDestination(tempPoint);
            }
        }
        else
        {
            if (!DontPatrol)
            {
                // A patrolling boss keeps heading to Target until it is within 2 units, even when
                // Target is zero.
                if (Vector2.Distance(transform.position, Target) > 2f)
                {
                    agent.SetDestination(Target);
                }
            }
            else if (Vector2.zero != Target)
            {
                agent.SetDestination(Target);
            }
        }
    }
}
