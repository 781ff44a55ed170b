/*
 * Steers the attached PolyNavAgent every frame. While the left mouse button is held, the
 * SurvivorAI is not wild and IndoorCreator.IsMoveOver is set, the agent is sent to the cursor's
 * world position. Otherwise it keeps being sent to the public Target, unless Target is zero. Other
 * code can also set a destination now or after a delay, or stop the agent. An agent found disabled
 * is re-enabled 0.1 seconds later.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(PolyNavAgent))]
public class ClickToMove : MonoBehaviour
{
    public Vector2 Target;
    Vector2 moveTarget;
    PolyNavAgent _agent;
    /// <summary>
    /// Looks up the agent on first use and caches it for later calls.
    /// </summary>
    public PolyNavAgent agent
    {
        get
        {
            if (!_agent)
            {
                _agent = GetComponent<PolyNavAgent>();
            }
            return _agent;
        }
    }

    Vector2 DelayPosition;
    float range=1;
    void Update()
    {
        if (GameControl.IsGameOver)
            return;

        if (Input.GetMouseButton(0)&&!gameObject.GetComponent<SurvivorAI>().IsWild && IndoorCreator.IsMoveOver)
        {
            moveTarget = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            for (int i = 0; i < 3; i++)
            {
                agent.SetDestination(moveTarget);
            }
        }
        else
        {
            // A zero Target means no target, so the agent is left alone.
            if (Vector2.zero != Target)
            {
                agent.SetDestination(Target);
            }
        }
        
        // Each frame the agent stays disabled starts another coroutine, so several may be pending
        // until the first one re-enables it.
        if (!agent.enabled)
        {
            StartCoroutine(Wait(0.1f));
        }
    }

    public void SetMoveTarget(Vector2 Position)
    {
        agent.SetDestination(Position);
    }
    public void SetMoveTargetDelay(Vector2 Position,float Time)
    {
        // The stored point is shifted 0.1 units down, so (2, 3) becomes (2, 2.9).
        DelayPosition = Position - new Vector2(0,0.1f);
        // Move is called by name after Time seconds and reads DelayPosition only then, so a later
        // call changes where an earlier pending Move goes.
        Invoke("Move",Time);
    }
    void Move()
    {
        agent.SetDestination(DelayPosition);
    }
    public void Stop()
    {
        agent.Stop();
        agent.OnArrived();
    }
    IEnumerator Wait(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        agent.enabled = true;
    }
}
