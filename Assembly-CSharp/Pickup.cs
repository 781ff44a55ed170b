/*
 * Lets survivors collect a ground item. After 0.5 s, SlowUpdate runs every 0.1 s and checks the
 * survivors in Range_GetSurvivors.TargetList against the pickup radius. Once one qualifies, it
 * applies the item's effect and destroys the object. Medicine, food, ammo and survivor items go to
 * whoever comes near. Melee items go to the nearest Normal-profession survivor and are swapped in
 * only when their value beats that survivor's current one; the old weapon is cloned from this
 * object and thrown out through DropWeapon. The item type, value and variant come from the
 * GainProp on the same object.
 */
using UnityEngine;
/// <summary>
/// 拾取资源
/// </summary>
public class Pickup : MonoBehaviour {
    //物品的类型
    public PropType propType;
    //数值
    public int value;
    //武器类型
    public int index;
    //是否为丢出去的
    public bool IsThrow;
    //拾取效果
    public GameObject PickupEffect;
    //拾取音效
    public GameObject PickupAudio;
    //效果销毁时间
    public float EffectDestroyTime;
    //效果提示文字颜色
    public Color EffectTestColor;
    //效果提示文字阴影颜色
    public Color EffectShadowColor;
    //拾取范围
    public float PickupDistance = 1f;
    //是否被拾取
    private bool isPickup = false;
    //拾取范围
    private float pickupDistance = 1f;
    //幸存者组
    private GameObject survivorsGroup;
    //拾取该物品的幸存者
    private GameObject pickupSurvivor;
    //数量关系
    private QuantityRelation quantityRelation;
    //本次距离
    private float distanceA;
    //记录距离
    private float distanceB;
    //是否是武器
    private bool isWeapon = false;
    //拾取物的武器类型
    private WeaponType weaponType;
    //武器对象
    private GameObject weapon;
    //幸存者武器位置
    private Transform survivorsWeapon;
    //拾取后效果对象
    private GameObject _pickupEffect;
    private void Start()
    {
        isPickup = false;
        //拾取范围 * 倍数
        pickupDistance *= PickupDistance;
        //如果是投掷的
        if (IsThrow)
        {
            // The body becomes dynamic so the impulse can move it; FallToTheGround makes it static
            // again 0.3 s later.
            gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            // Random.Range(0,2) returns 0 or 1, so the push goes up and to the left or right with
            // equal chance; e.g. 0 gives (-1,1)*60 = (-60,60).
            gameObject.GetComponent<Rigidbody2D>().AddForce((Vector2.left * (Random.Range(0,2) == 0 ? 1 : -1) + Vector2.up) * 60);
            Invoke("FallToTheGround", 0.3f);
        }
        //如果是武器
        if(null == gameObject.GetComponent<GainProp>())
        {
            // An object without a GainProp is treated as a weapon. It keeps its inspector
            // propType, gets no quantity relation, and on pickup only plays audio and is
            // destroyed.
            isWeapon = true;
        }
        if(!isWeapon)
        {
            //获取属性
            propType = gameObject.GetComponent<GainProp>()._PropType;
            //判断属性
            switch (propType)
            {
                // Melee needs one chosen survivor (One_One); the other listed types are taken by
                // any survivor in range (One_Many). Types with no case, such as Remote, leave
                // quantityRelation at its field default.
                case PropType.Medicine:
                    quantityRelation = QuantityRelation.One_Many;
                    break;
                case PropType.Food:
                    quantityRelation = QuantityRelation.One_Many;
                    break;
                case PropType.Ammo:
                    quantityRelation = QuantityRelation.One_Many;
                    break;
                case PropType.Melee:
                    quantityRelation = QuantityRelation.One_One;
                    break;
                case PropType.Survivor:
                    quantityRelation = QuantityRelation.One_Many;
                    break;
                default:
                    break;
            }

        }
        // Polling starts at 0.5 s, after GainProp's Show has run at 0.2 s, so ResultValue and
        // ResultIndex are already set when read.
        InvokeRepeating("SlowUpdate",0.5f, 0.1f);
        
    }
    /// <summary>
    /// 着陆
    /// </summary>
    private void FallToTheGround()
    {
        // Static stops the thrown item where it has landed.
        gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
    }
    /// <summary>
    /// 缓慢Update
    /// </summary>
    private void SlowUpdate()
    {
        //拾取判断
        PickupJudge();
        // One_One items need a chosen survivor, because the weapon swap reads pickupSurvivor.
        if (quantityRelation == QuantityRelation.One_One)
        {
            //如果没有发现幸存者，则返回
            if (null == pickupSurvivor) return;
        }
        //幸存者组
        survivorsGroup = GameObject.Find(_Const.SURVIVOR_GROUP);
        //如果确定被拾取
        if (isPickup)
        {
            // Value and index are read at pickup time so they match the variant GainProp settled
            // on, including one restored from a save.
            if (null != gameObject.GetComponent<GainProp>())
            {
                //找到该物品的强、中、弱
                value = gameObject.GetComponent<GainProp>().ResultValue;
                index = gameObject.GetComponent<GainProp>().ResultIndex;
            }
            //如果为道具
            if (!isWeapon)
            {
                //物品类型判断
                switch (propType)
                {
                    case PropType.Medicine:
                        // Every survivor below max health gets value added, capped at MaxHealth;
                        // e.g. with value 30, 80/100 becomes 100 and 50/100 becomes 80. Survivors
                        // already at max are skipped.
                        for (int i = 0; i < survivorsGroup.transform.childCount; i++)
                        {
                            if (survivorsGroup.transform.GetChild(i).GetComponent<Health>().Value < survivorsGroup.transform.GetChild(i).GetComponent<Health>().MaxHealth)
                            {
                                if (survivorsGroup.transform.GetChild(i).GetComponent<Health>().Value + value > survivorsGroup.transform.GetChild(i).GetComponent<Health>().MaxHealth)
                                {
                                    survivorsGroup.transform.GetChild(i).GetComponent<Health>().Value = survivorsGroup.transform.GetChild(i).GetComponent<Health>().MaxHealth;
                                }
                                else
                                {
                                    survivorsGroup.transform.GetChild(i).GetComponent<Health>().Value += value;
                                }
                            }
                        }
                        break;
                    case PropType.Food:
                        // Food and ammo go into the group-wide static counters, not to one
                        // survivor.
                        SurvivorGroup.FoodCount += value;
                        break;
                    case PropType.Ammo:
                        SurvivorGroup.AmmoCount += value;
                        break;
                    // Only a strictly higher value replaces the weapon. DropWeapon is passed the
                    // old MeleeIndex, so it must be called before MeleeIndex is overwritten.
                    case PropType.Melee:
                        //判断当前武器与地上武器的优劣关系
                        if (pickupSurvivor.transform.GetComponent<SurvivorAI>().ATK < value)
                        {
                            //幸存者武器类型赋值
                            survivorsWeapon.Find("Melee").GetComponent<SpriteRenderer>().sprite = gameObject.GetComponent<MeleeImgList>().HandMeleeList[index];
                            //未拾取的产生的武器
                            DropWeapon(pickupSurvivor.transform.GetComponent<SurvivorAI>().MeleeIndex);
                            //武器数值
                            pickupSurvivor.transform.GetComponent<SurvivorAI>().ATK = value;
                            //武器类型
                            pickupSurvivor.transform.GetComponent<SurvivorAI>().MeleeIndex = index;
                        }
                        else
                        {
                            // A weaker or equal weapon stays on the ground; clearing isPickup lets
                            // later polls try again.
                            isPickup = false;
                            return;
                        }
                        break;
                    // Uses the same swap rule as melee, compared against RemoteWeaponLevel. The
                    // current child under the Remote mount is destroyed and the prefab GainProp
                    // chose is instantiated there.
                    case PropType.Remote:
                        //判断当前武器与地上武器的优劣关系
                        if (pickupSurvivor.transform.GetComponent<SurvivorAI>().RemoteWeaponLevel < value)
                        {
                            //如果有此类型武器，则销毁
                            if (survivorsWeapon.Find("Remote").childCount > 0)
                            {
                                Destroy(survivorsWeapon.Find("Remote").GetChild(0).gameObject);
                            }
                            //设置武器
                            weapon = Instantiate(gameObject.GetComponent<GainProp>().ResultPrefab, survivorsWeapon.Find("Remote"));
                            // Resetting the local transform puts the new weapon exactly on the
                            // Remote mount.
                            weapon.transform.localPosition = Vector3.zero;
                            weapon.transform.localRotation = Quaternion.Euler(0, 0, 0);
                            weapon.transform.localScale = new Vector3(1, 1, 1);

                            //未拾取的产生的武器
                            DropWeapon(pickupSurvivor.transform.GetComponent<SurvivorAI>().RemoteIndex);
                            //武器数值
                            pickupSurvivor.transform.GetComponent<SurvivorAI>().RemoteWeaponLevel = value;
                            //武器类型
                            pickupSurvivor.transform.GetComponent<SurvivorAI>().RemoteIndex = index;
                        }
                        else
                        {
                            isPickup = false;
                            return;
                        }
                        break;
                    // A survivor item is not destroyed. Its GainProp and this Pickup are removed
                    // so it stops acting as an item, and a wild survivor is marked not wild and
                    // its profession is passed to UI_GetRole.
                    case PropType.Survivor:
                        Destroy(gameObject.GetComponent<GainProp>());
                        // Destroy on a component takes effect at the end of the frame, so the rest
                        // of this branch still runs.
                        Destroy(gameObject.GetComponent<Pickup>());
                        //如果不为野生幸存者，则返回
                        if(!gameObject.GetComponent<SurvivorAI>().IsWild)return;
                        //设为非野生幸存者
                        gameObject.GetComponent<SurvivorAI>().IsWild = false;
                        UI_GetRole._Profession = gameObject.GetComponent<ProfessionAppearance>()._Profession;
                        if (null != PickupAudio)
                        {
                            //创建音效对象
                            Instantiate(PickupAudio, transform.position, transform.rotation);
                        }
                        // Returning here skips the shared audio and Destroy(gameObject) below, so
                        // the survivor object is kept and its sound plays once.
                        return;
                    default:
                        break;
                }
                //如果是弹药、食物或药物，则实例化拾取效果
                if (propType == PropType.Ammo || propType == PropType.Food || propType == PropType.Medicine)
                {
                    // The floating "+value" effect shows the item's sprite in the configured text
                    // and shadow colors, and is removed after EffectDestroyTime.
                    _pickupEffect = Instantiate(PickupEffect);
                    //初始位置在该物品的位置
                    _pickupEffect.transform.position = transform.position;
                    //准备图片
                    _pickupEffect.GetComponent<GetProps>()._Sprite = gameObject.GetComponent<SpriteRenderer>().sprite;
                    //文本内容赋值
                    _pickupEffect.transform.Find("Information").Find("Word").GetComponent<TextMesh>().text = string.Format("+{0}",value);
                    //字体颜色
                    _pickupEffect.transform.Find("Information").Find("Word").GetComponent<TextMesh>().color = EffectTestColor;
                    //阴影颜色
                    _pickupEffect.transform.Find("Information").Find("Word").Find("WordShadow").GetComponent<TextMesh>().color = EffectShadowColor;
                    //销毁效果对象
                    Destroy(_pickupEffect, EffectDestroyTime);
                }
            }
            //如果有拾取的音效，则创建对象
            if (null != PickupAudio)
            {
                //创建音效对象
                Instantiate(PickupAudio, transform.position, transform.rotation);
            }
            // Every pickup that gets this far ends by removing the item.
            Destroy(gameObject);
        }

    }
    /// <summary>
    /// 物品被更换时产生物品掉落
    /// </summary>
    private void DropWeapon(int Index)
    {
        //如果物品对象不为空
        if (Index > -1)
        {
            //复制自身产生新的物品
            weapon = Instantiate(gameObject);
            //如果在屋里
            if (GameControl.IsIndoor && null != GameObject.FindGameObjectWithTag(_Const.INDOOR_DROPS))
            {
                //设为屋里的组
                weapon.transform.parent = GameObject.FindGameObjectWithTag(_Const.INDOOR_DROPS).transform;
            }
            //将类型重置
            weapon.GetComponent<GainProp>().ResultIndex = Index;
            // An Index of -1 means the survivor held no weapon, so nothing is dropped. The clone
            // shares this object's lists, and its ResultIndex is set before its own delayed Show,
            // so it reuses the old variant instead of rolling. IsThrow is set before the clone's
            // Start, so the clone gets thrown.
            weapon.GetComponent<SpriteRenderer>().sprite = weapon.GetComponent<GainProp>().ItemList[weapon.GetComponent<GainProp>().ResultIndex];
            //重置旋转
            weapon.transform.rotation = new Quaternion(0,0,0,0);
            //重置位置
            weapon.transform.position = pickupSurvivor.transform.position;
            //将其投掷
            weapon.GetComponent<Pickup>().IsThrow = true;
        }
    }
    /// <summary>
    /// 拾取判断
    /// </summary>
    private void PickupJudge()
    {
        // distanceB holds the closest in-range distance found so far. Starting it at 10 means a
        // survivor 10 or more away cannot win even if pickupDistance is larger.
        distanceB = 10;
        for (int i = 0; i < Range_GetSurvivors.TargetList.Count; i++)
        {
            // One_One considers only Normal-profession survivors and keeps the nearest within
            // pickupDistance; e.g. survivors at 0.8 and 0.5 with radius 1 leave pickupSurvivor on
            // the 0.5 one.
            if (quantityRelation == QuantityRelation.One_One)
            {
                //如果非决策者
                if (Range_GetSurvivors.TargetList[i].GetComponent<ProfessionAppearance>()._Profession != Profession.Normal) continue;
                //获取距离
                distanceA = Vector3.Distance(transform.position, Range_GetSurvivors.TargetList[i].transform.position);
                //如果距离小于拾取距离，且小于上次距离
                if (distanceA < pickupDistance && distanceA < distanceB)
                {
                    //记录本次距离
                    distanceB = Vector3.Distance(transform.position, Range_GetSurvivors.TargetList[i].transform.position);
                    //确定该幸存者能拾取
                    pickupSurvivor = Range_GetSurvivors.TargetList[i];
                    //记录幸存者武器位置
                    survivorsWeapon = pickupSurvivor.transform.Find("Body").Find("Weapon");
                    //确定拾起该物品
                    isPickup = true;
                }
            }
            else if (quantityRelation == QuantityRelation.One_Many)
            {
                //如果幸存的进入范围，则确定拾起该物品
                if (Vector3.Distance(transform.position, Range_GetSurvivors.TargetList[i].transform.position) < pickupDistance)
                {
                    // For One_Many, any survivor in range is enough, and no survivor is recorded.
                    isPickup = true;
                }

            }
        }
    }
}
