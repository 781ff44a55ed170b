using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Per-survivor record, nested in Save_RoomAttribute.SurviorList and
/// Save_SurvivorGroupInfo.SurvivorGroup.
/// </summary>
[System.Serializable]
public class Save_SurvivorAttribute
{
    
    public Gender Gender;//人物性别
    public Profession Profession;//职业
    public bool IsBigSurvivor;
    public Vector3 Postion;

    public float Exp;//当前的经验值
    public float UpgradeExp;//升级所需经验值
    public int ExpGrowPre;//经验值成长系数
    public int Level;//等级

    public int Health;//总生命值
    public int HealthGrowPre;//生命值成长系数

    public int AtkGrowPre;//攻击力成长系数

    public int HealthValue;//当前生命值
    /// <summary>
    /// Null on a new record; assign a list before adding skins.
    /// </summary>
    public List<Save_RoleSkin> SkinList;
    public int AI_ATK ;//角色攻击力
    public int AI_RemoteWeaponLevel;//角色远程武器威力
    public int AI_MeleeIndex;//角色近战武器
    public int AI_RemoteIndex;//角色远程武器

    //角色近战
    public float AI_AttackRange;//角色攻击范围

    //角色远程
    public float AI_ShotRange;//可以射击到的范围

    public int RI_HeadIndex;
    public int RI_BodyIndex;
    public int RI_LegIndex;
}
