/*
 * Makes the attached agent wander among waypoints. One second after start it heads to a random
 * one, and each time the agent arrives or its destination is invalid it picks another. The
 * handlers are attached on enable and removed on disable, so a disabled component stops wandering.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(PolyNavAgent))]
public class MoveBetween : MonoBehaviour
{
    PolyNavAgent _agent;
    public List<Vector2> WPoints = new List<Vector2>();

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

    void OnEnable()
    {
        agent.OnDestinationReached += MoveRandom;
        agent.OnDestinationInvalid += MoveRandom;
    }

    void OnDisable()
    {
        agent.OnDestinationReached -= MoveRandom;
        agent.OnDestinationInvalid -= MoveRandom;
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(1);
        // With no waypoints nothing is started, so MoveRandom is never asked to index an empty
        // list from here.
        if (WPoints.Count > 0)
        {
            MoveRandom();
        }
    }

    void MoveRandom()
    {
        // The integer Random.Range excludes its maximum, so it picks an index from 0 to Count-1.
        // The offset then moves the destination up to 20 units on each axis away from that
        // waypoint.
        agent.SetDestination(WPoints[Random.Range(0, WPoints.Count)] + new Vector2(Random.Range(-20f, 20f), Random.Range(-20f, 20f)));
    }

    void OnDrawGizmosSelected()
    {
        for (int i = 0; i < WPoints.Count; i++)
        {
            Gizmos.DrawSphere(WPoints[i], 0.05f);
        }
    }
}
