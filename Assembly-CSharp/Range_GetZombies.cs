/*
 * Trigger collider that keeps a static, shared list of objects tagged Zombie while they are inside
 * it; SurvivorAI scans that list to choose its targets.
 */
using System.Collections.Generic;
using UnityEngine;

public class Range_GetZombies : MonoBehaviour                                                  //脚本实现功能:范围获取僵尸列表
{
    int Count;
    public static List<GameObject> TargetList;

    private void Awake()
    {
        // Each Awake replaces the static list for every reader.
        TargetList = new List<GameObject>();
    }
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag.Equals("Zombie"))
        {
            TargetList.Add(coll.gameObject);        //如果是僵尸就添加到僵尸列表中
        }
    }
    void OnTriggerExit2D(Collider2D coll)           //如果是僵尸就将该僵尸从僵尸列表中移除
    {
        if (coll.tag.Equals("Zombie"))
        {
            TargetList.Remove(coll.gameObject);
        }
    }
}
