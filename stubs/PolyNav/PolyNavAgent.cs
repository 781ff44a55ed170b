// Stand-in for the PolyNav path-finding package's agent. There is no navigation map here: while
// enabled the agent walks its object straight toward the destination at maxSpeed and arrives
// within stoppingDistance.
using System;
using UnityEngine;

public class PolyNavAgent : MonoBehaviour
{
    public float maxSpeed = 3.5f;
    public float stoppingDistance = 0.1f;
    /// <summary>Holds the agent still while true.</summary>
    public bool IsStop;

    public event Action OnDestinationReached;
    // With no map no destination is out of reach, so this is never raised here.
#pragma warning disable CS0067
    public event Action OnDestinationInvalid;
#pragma warning restore CS0067

    public bool hasPath { get; private set; }
    public Vector2 primeGoal { get; private set; }

    public bool SetDestination(Vector2 goal)
    {
        primeGoal = goal;
        hasPath = true;
        return true;
    }

    public void Stop() { hasPath = false; }

    /// <summary>Ends the move and raises OnDestinationReached.</summary>
    public void OnArrived()
    {
        hasPath = false;
        if (OnDestinationReached != null) OnDestinationReached();
    }

    void Update()
    {
        if (!hasPath || IsStop) return;
        Vector2 next = Vector2.MoveTowards(transform.position, primeGoal, maxSpeed * Time.deltaTime);
        transform.position = new Vector3(next.x, next.y, transform.position.z);
        if (Vector2.Distance(next, primeGoal) <= stoppingDistance) OnArrived();
    }
}
