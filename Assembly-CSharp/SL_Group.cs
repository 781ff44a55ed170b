/*
 * Rebuilds a saved room's contents under this object when it wakes. Depending on _Type it tags
 * itself as the indoor drops or roles group. If IndoorCreator.IsLoad is set, it replaces its
 * children with objects recreated from SL_Control.RoomAttribute. The prefabs come from
 * GameControl, CreatorRoom and WildSurvivorCreator and are looked up in Awake, so those objects
 * must already be in the scene.
 */
using UnityEngine;

/// <summary>
/// 创建加载的组
/// </summary>
public class SL_Group : MonoBehaviour
{
    //组类型
    public ObjectType _Type;
    //模型种类资源库
    private PropsLibrary _propsLibrary;
    //物品预制体
    private GameObject propPref;
    //物品对象
    private GameObject prop;
    //僵尸组预制体（僵尸组）
    private GameObject zombieGroup;
    //僵尸预制体（单个僵尸）
    private GameObject zombie;
    //僵尸组预制体（默认组）
    private GameObject zombieGroup_Default;
    //野生幸存者预制体（野生幸存者）
    private GameObject wildSurvivorPref;
    //野生幸存者预制体（大型幸存者）
    private GameObject bigWildSurvivorPref;
    //野生幸存者对象
    private GameObject wildSurvivor;

    private void Awake()
    {
        //获取模型预制体
        _propsLibrary = GameObject.Find(_Const.GAME_CONTROL).GetComponent<PropsLibrary>();
        //获取默认僵尸组
        zombieGroup_Default = GameObject.Find("CreatorRoom").GetComponent<IndoorCreator>().ZombieGroup_Indoor;
        //获取野生幸存者（普通）
        wildSurvivorPref = GameObject.Find("WildSurvivorCreator").GetComponent<WildSurvivorCreator>().Survivor;
        //获取野生幸存者（大型）
        bigWildSurvivorPref = GameObject.Find("WildSurvivorCreator").GetComponent<WildSurvivorCreator>().BigSurvivor;

        switch (_Type)
        {
            case ObjectType.Props:
                // This tag is what Pickup's DropWeapon searches for to parent dropped weapons
                // inside a room.
                gameObject.tag = _Const.INDOOR_DROPS;
                LoadProp();
                break;
            case ObjectType.Role:
                gameObject.tag = _Const.INDOOR_ROLES;
                LoadRole();
                break;
            default:
                break;
        }

    }
    /// <summary>
    /// 加载物品
    /// </summary>
    private void LoadProp()
    {
        // Without a pending load, the group keeps whatever children it already has.
        if (!IndoorCreator.IsLoad) return;

        //如果已经加载过了，则清除
        for (int i = 0; i < transform.childCount; i++)
        {
            // Destroy is deferred to the end of the frame, so childCount stays the same during the
            // loop and every old child is removed.
            Destroy(transform.GetChild(i).gameObject);
        }

        //对每一个保存的物品进行加载
        foreach (Save_PropAttribute item in SL_Control.RoomAttribute.PropList)
        {
            //获取该类型物品的预制体
            switch (item.PropType)
            {
                // The saved type only selects the prefab. The saved Index goes into
                // GainProp.ResultIndex right after Instantiate, before the delayed Show, so the
                // item reappears as saved instead of rolling again.
                case PropType.Medicine:
                    propPref = _propsLibrary.Medicine;
                    break;
                case PropType.Food:
                    propPref = _propsLibrary.Food;
                    break;
                case PropType.Ammo:
                    propPref = _propsLibrary.Ammo;
                    break;
                case PropType.Melee:
                    propPref = _propsLibrary.Melee;
                    break;
                case PropType.Remote:
                    propPref = _propsLibrary.Remote;
                    break;
                default:
                    break;
            }
            //实例化
            prop = Instantiate(propPref, transform);
            //设置该物品坐标
            prop.transform.position = item.Postion;
            //设置该物品角度
            prop.transform.rotation = item.Roation;
            //还原该物品类型（0-3为弱中强非常强(大型物品)）
            prop.GetComponent<GainProp>().ResultIndex = item.Index;
        }
    }
    /// <summary>
    /// 加载角色
    /// </summary>
    private void LoadRole()
    {
        if (!IndoorCreator.IsLoad) return;

        //如果已经加载过了，则清除
        for (int i = 0; i < transform.childCount; i++)
        {
            // Old children are cleared in the same deferred way as for props.
            Destroy(transform.GetChild(i).gameObject);
        }

        //对每一个保存的僵尸组进行加载
        foreach (Save_ZombieGroup group in SL_Control.RoomAttribute.ZombieGroup)
        {
            //实例化一个僵尸组，并且初始化坐标
            zombieGroup = Instantiate(zombieGroup_Default, transform);
            // Each saved group is a fresh copy of the default indoor zombie group at its saved
            // position, and its zombies are created as children of that copy.
            zombieGroup.transform.position = group.ZombiePostion;

            //对每一个僵尸进行循环
            foreach (Save_ZombieAttribute attribute in group.ZombieList)
            {
                //如果是普通
                if (attribute.EliteIndex < 0)
                {
                    // A negative EliteIndex marks an ordinary zombie; otherwise it indexes the
                    // default group's elite models, e.g. 2 picks ZombieModel_Elite[2].
                    zombie = Instantiate(zombieGroup_Default.GetComponent<ZombieGroup>().ZobieModel_Nomal, zombieGroup.transform);
                }
                //如果是精英
                else
                {
                    zombie = Instantiate(zombieGroup_Default.GetComponent<ZombieGroup>().ZombieModel_Elite[attribute.EliteIndex], zombieGroup.transform);
                }
                //设置性别
                zombie.GetComponent<Z_ProfessionAppearance>()._Gender = attribute.Gender;
                //设置职业
                zombie.GetComponent<Z_ProfessionAppearance>()._Profession = attribute.Profession;
                //设置精英索引
                zombie.GetComponent<ZombieAI>().A_EliteIndex = attribute.EliteIndex;
                // Restored zombies are flagged as room zombies and get back their saved elite
                // index, gender, profession, health and position.
                zombie.GetComponent<ZombieAI>().A_IsRoomZombie = true;
                //设置血量
                zombie.GetComponent<Health>().Value = attribute.Health;
                //设置坐标
                zombie.transform.position = attribute.Postion;
            }
        }
        //对每一个保存的幸存者进行循环
        foreach (Save_SurvivorAttribute group in SL_Control.RoomAttribute.SurviorList)
        {
            //如果是大型幸存者
            if(group.Profession == Profession.Strong || group.Profession == Profession.StrongBlack)
            {
                // Strong and StrongBlack use the big survivor prefab; every other saved profession
                // uses the normal one.
                wildSurvivor = Instantiate(bigWildSurvivorPref,transform);
            }
            else
            {
                wildSurvivor = Instantiate(wildSurvivorPref, transform);
            }
            
            // Each restored survivor gets NotRelease and DontDestroy set before its saved gender,
            // profession and position are applied.
            wildSurvivor.GetComponent<SurvivorAI>().NotRelease = true;
            wildSurvivor.GetComponent<Health>().DontDestroy = true;
            wildSurvivor.GetComponent<ProfessionAppearance>()._Gender = group.Gender;
            wildSurvivor.GetComponent<ProfessionAppearance>()._Profession = group.Profession;
            wildSurvivor.transform.position = group.Postion;
        }
    }

}
