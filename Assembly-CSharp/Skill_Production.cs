/*
 * Applies a skill's output once, when spawned. Start rolls a level from SkillLevelList by weighted
 * probability and shows that level's image when there is more than one level. Depending on
 * _SkillType, it then heals hurt survivors or adds the level's Value to the group food or ammo
 * count. Awake caches the Props child's renderer only when a level image will be needed.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 技能产物
/// </summary>
public class Skill_Production : MonoBehaviour {
    //技能类型
    public SkillType _SkillType;
    //技能信息列表
    public List<SkillProductionInfo> SkillLevelList;
    //显示组件渲染器
    private SpriteRenderer sr;
    //概率
    private int probability;
    //概率增长值
    private int increase;
    //技能等级
    private int skillLevel;

    void Awake () {
        if (SkillLevelList.Count > 1)
        {
            sr = transform.Find("Props").GetComponent<SpriteRenderer>();
        }
    }
    private void Start()
    {
        // The roll is 0..100, and the levels take consecutive ranges of their weights; e.g.
        // weights 60 and 40 map 1..60 to level 0 and 61..100 to level 1. A roll of 0 or one above
        // the total matches none and leaves skillLevel at 0.
        probability = Random.Range(0, 101);

        for (int i = 0; i < SkillLevelList.Count; i++)
        {
            if (probability > increase && probability <= SkillLevelList[i].Probability + increase)
            {
                skillLevel = i;
            }
            // increase accumulates the weights so each level's range starts where the previous one
            // ended.
            increase += SkillLevelList[i].Probability;
        }
        if (SkillLevelList.Count > 1)
        {
            sr.sprite = SkillLevelList[skillLevel].Img;
        }
        
        switch (_SkillType)
        {
            //治疗
            case SkillType.Cure:
                Cure();
                break;
            //综合处理
            case SkillType.CreatMedicine:
                // Creating medicine heals straight away through Cure, the same as the Cure skill.
                Cure();
                break;
            //子弹密码学
            case SkillType.CreatAmmo:
                SurvivorGroup.AmmoCount += SkillLevelList[skillLevel].Value;
                break;
            //烹饪
            case SkillType.CreatFood_Cooked:
                SurvivorGroup.FoodCount += SkillLevelList[skillLevel].Value;
                break;
            //营养分配
            case SkillType.CreatFood_Packaged:
                SurvivorGroup.FoodCount += SkillLevelList[skillLevel].Value;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 治疗处理
    /// </summary>
    private void Cure()
    {
        GameObject survivorGroup = GameObject.Find(_Const.SURVIVOR_GROUP);
        for (int i = 0; i < survivorGroup.transform.childCount; i++)
        {
            if (survivorGroup.transform.GetChild(i).GetComponent<Health>().Value < survivorGroup.transform.GetChild(i).GetComponent<Health>().MaxHealth)
            {
                // Healing is capped at MaxHealth, and only survivors already below max are
                // changed.
                if (survivorGroup.transform.GetChild(i).GetComponent<Health>().Value + SkillLevelList[skillLevel].Value > survivorGroup.transform.GetChild(i).GetComponent<Health>().MaxHealth)
                {
                    survivorGroup.transform.GetChild(i).GetComponent<Health>().Value = survivorGroup.transform.GetChild(i).GetComponent<Health>().MaxHealth;
                }
                else
                {
                    survivorGroup.transform.GetChild(i).GetComponent<Health>().Value += SkillLevelList[skillLevel].Value;
                }
            }
        }
    }
}
/// <summary>
/// Serializable so each level's weight, amount and sprite can be edited as a list in the inspector.
/// </summary>
[System.Serializable]
public class SkillProductionInfo
{
    public int Probability;   //几率
    public int Value;         //数值
    public Sprite Img;        //显示图片
}
