using System.Collections;
using System.Collections.Generic;
using SaveGameFree;
using UnityEngine;

/// <summary>
/// 存储与读取控制: rooms are kept through Saver under their Id, the name of the door they were
/// entered by. When a level starts with a saved SurvivorGroup record, the squad is put back.
/// </summary>
public class SL_Control : MonoBehaviour
{
    //当前读取的房间
    public static Save_RoomAttribute RoomAttribute;

    public static void SaveRoomInfo(Save_RoomAttribute roomAttribute)
    {
        Saver.Save(roomAttribute, roomAttribute.Id);
    }

    /// <summary>
    /// Returns false and leaves RoomAttribute as it was when no room was kept under that id.
    /// </summary>
    public static bool LoadRoomInfo(string id)
    {
        Save_RoomAttribute roomAttribute = Saver.Load<Save_RoomAttribute>(id);
        if (null == roomAttribute)
        {
            return false;
        }
        RoomAttribute = roomAttribute;
        return true;
    }

    /// <summary>
    /// Runs after every Awake of the level, so SurvivorGroup has seeded its counters before the
    /// saved ones replace them. Each member's attributes, health and AI values wait until its own
    /// Start and dressing have run, so it keeps them and levels from the base it started with.
    /// </summary>
    IEnumerator Start()
    {
        Save_SurvivorGroupInfo info = Saver.Load<Save_SurvivorGroupInfo>("SurvivorGroup");
        if (null == info)
        {
            yield break;
        }
        WildSurvivorCreator creator = GameObject.Find("WildSurvivorCreator").GetComponent<WildSurvivorCreator>();
        Transform survivorGroup = GameObject.Find(_Const.SURVIVOR_GROUP).transform;
        List<GameObject> members = new List<GameObject>();
        foreach (Save_SurvivorAttribute item in info.SurvivorGroup)
        {
            //大型幸存者使用大型预制体
            GameObject survivor = Instantiate(item.IsBigSurvivor ? creator.BigSurvivor : creator.Survivor, survivorGroup);
            members.Add(survivor);
            survivor.transform.position = item.Postion;
            ProfessionAppearance appearance = survivor.GetComponent<ProfessionAppearance>();
            appearance._Profession = item.Profession;
            appearance._Gender = item.Gender;
            SurvivorAI ai = survivor.GetComponent<SurvivorAI>();
            ai._RandomImgAttribute.HeadImgIndex = item.RI_HeadIndex;
            ai._RandomImgAttribute.UpperBodyImgIndex = item.RI_BodyIndex;
            ai._RandomImgAttribute.LegImgIndex = item.RI_LegIndex;
            //记录过皮肤的角色保持原样
            if (null != item.SkinList)
            {
                appearance.A_DontRadnomSkin = true;
                foreach (RandomImage image in survivor.GetComponentsInChildren<RandomImage>(true))
                {
                    foreach (Save_RoleSkin skin in item.SkinList)
                    {
                        if (skin._Name == image.gameObject.name)
                        {
                            image.Index = skin._Index;
                        }
                    }
                }
            }
        }
        SurvivorGroup.AmmoCount = info.Ammo;
        SurvivorGroup.FoodCount = info.Food;
        SurvivorGroup.DeathCount = info.DeathCount;
        SurvivorGroup.KillZombieCount = info.KillZombieCount;
        SurvivorGroup.KillBossCount = info.KillBossCount;
        SurvivorGroup.MaxLvCount = info.MaxLvCount;
        DateFromGame.Day = info.Day;
        DateFromGame.IsNight = info.IsNight;
        //恢复当天的时间
        GameObject.FindGameObjectWithTag(_Const.MAIN_CAMERA).GetComponent<Animator>().Play(0, 0, info.DayTime);

        //成员的 Start 在下一帧，ProfessionAppearance 再过 0.01 秒装扮
        yield return null;
        yield return new WaitForSeconds(0.01f);
        for (int i = 0; i < members.Count; i++)
        {
            Save_SurvivorAttribute item = info.SurvivorGroup[i];
            SurvivorAttributes attributes = members[i].GetComponent<SurvivorAttributes>();
            attributes.AtkGrowPre = item.AtkGrowPre;
            attributes.Exp = item.Exp;
            attributes.ExpGrowPre = item.ExpGrowPre;
            attributes.Health = item.Health;
            attributes.HealthGrowPre = item.HealthGrowPre;
            attributes.Level = item.Level;
            attributes.UpgradeExp = item.UpgradeExp;
            //最大血量与属性一致，Health 不会回满
            Health health = members[i].GetComponent<Health>();
            health.MaxHealth = item.Health;
            health.Value = item.HealthValue;
            SurvivorAI ai = members[i].GetComponent<SurvivorAI>();
            ai.ATK = item.AI_ATK;
            ai.AttackRange = item.AI_AttackRange;
            ai.MeleeIndex = item.AI_MeleeIndex;
            ai.RemoteIndex = item.AI_RemoteIndex;
            ai.RemoteWeaponLevel = item.AI_RemoteWeaponLevel;
            ai.A_ShotRange = item.AI_ShotRange;
        }
    }
}
