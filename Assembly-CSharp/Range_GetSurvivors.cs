/*
 * Keeps a shared static list of Survivor-tagged objects inside this trigger, adding them on enter
 * and removing them on exit; ZombieAI scans the list for targets. Awake replaces the list, so each
 * new instance starts it empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class Range_GetSurvivors : MonoBehaviour
{
    private int Count;

    public static List<GameObject> TargetList;
    void Awake()
    {
        TargetList = new List<GameObject>();
    }
    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag.Equals("Survivor"))
        {
            TargetList.Add(coll.gameObject);
        }
    }
    private void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.tag.Equals("Survivor"))
        {
            TargetList.Remove(coll.gameObject);
        }
    }
}
