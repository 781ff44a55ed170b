using SaveGameFree;
using UnityEngine;

/// <summary>
/// 存储与读取控制: rooms are kept through Saver under their Id, the name of the door they were
/// entered by. When a level starts with a saved SurvivorGroup record, the squad is put back.
/// </summary>
public class SL_Control : MonoBehaviour
{
    //当前读取的房间
    public static Save_RoomAttribute RoomAtribute;

    public static void SaveRoomInfo(Save_RoomAttribute roomAttribute)
    {
        Saver.Save(roomAttribute, roomAttribute.Id);
    }

    /// <summary>
    /// Returns false and leaves RoomAtribute as it was when no room was kept under that id.
    /// </summary>
    public static bool LoadRoomInfo(string id)
    {
        Save_RoomAttribute roomAttribute = Saver.Load<Save_RoomAttribute>(id);
        if (null == roomAttribute)
        {
            return false;
        }
        RoomAtribute = roomAttribute;
        return true;
    }

    /// <summary>
    /// Runs after every Awake of the level, so SurvivorGroup has seeded its counters before the
    /// saved ones replace them.
    /// </summary>
    void Start()
    {
        Save_SurvivorGroupInfo info = Saver.Load<Save_SurvivorGroupInfo>("SurvivorGroup");
        if (null == info)
        {
            return;
        }
        WildSurvivorCreator creator = GameObject.Find("WildSurvivorCreator").GetComponent<WildSurvivorCreator>();
        Transform survivorGroup = GameObject.Find(_Const.SURVIVOR_GROUP).transform;
        foreach (Save_SurvivorAttribute item in info.SurvivorGroup)
        {
            //大型幸存者使用大型预制体
            GameObject survivor = Instantiate(item.IsBigSurvivor ? creator.BigSurvivor : creator.Survivor, survivorGroup);
            survivor.transform.position = item.Postion;
            ProfessionAppearance appearance = survivor.GetComponent<ProfessionAppearance>();
            appearance._Profession = item.Profession;
            appearance._Gender = item.Gender;
            SurvivorAttributes attributes = survivor.GetComponent<SurvivorAttributes>();
            attributes.AtkGrowPre = item.AtkGrowPre;
            attributes.Exp = item.Exp;
            attributes.ExpGrowPre = item.ExpGrowPre;
            attributes.Health = item.Health;
            attributes.HealthGrowPre = item.HealthGrowPre;
            attributes.Level = item.Level;
            attributes.UpgradeExp = item.UpgradeExp;
            survivor.GetComponent<Health>().Value = item.HealthValue;
            SurvivorAI ai = survivor.GetComponent<SurvivorAI>();
            ai.ATK = item.AI_ATK;
            ai.AttackRange = item.AI_AttackRange;
            ai.MeleeIndex = item.AI_MeleeIndex;
            ai.RemoteIndex = item.AI_RemoteIndex;
            ai.RemoteWeaponLevel = item.AI_RemoteWeaponLevel;
            ai.A_ShotRange = item.AI_ShotRange;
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
    }
}
