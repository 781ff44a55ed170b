using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Save_SurvivorGroupInfo
{
    public int Ammo;//子弹
    public int Food;//食物个数
    public int Day;//天数
    public bool IsNight;//是否夜晚
    public float DayTime;//当前天的时间
    /// <summary>
    /// Null on a new record; assign a list before adding survivors.
    /// </summary>
    public List<Save_SurvivorAttribute> SurvivorGroup;
    public int DeathCount;//死亡数目
    public int KillZombieCount;//杀死僵尸数目
    public int KillBossCount;//杀死boss数
    public int MaxLvCount;//最高等级数
}
