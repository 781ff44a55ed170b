/*
 * Gives a survivor a profession skill that spawns a prefab on a timer. Start reads the profession
 * and picks the prefab and cooldown: Cook, Doctor, Nurse and Soldier get fixed skills, Express
 * draws from medicine, ammo and packaged food, and other professions get none. Update fires the
 * skill while its owner is alive and tagged Survivor.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill : MonoBehaviour
{
    public SkillInfo Cure;   //治疗
    public SkillInfo CreatMedicine;   //创造医疗物资(医生)
    public SkillInfo CreatAmmo;      //创造弹药
    public SkillInfo CreatFood_Cooked; //创造熟食
    public SkillInfo CreatFood_Packaged;  //创造即食食品
    public float RandomSkillCD;     //随机技能冷却时间
    public float DestroyTime;   //生成的技能，经过多少时间销毁，一般不需要设置这个值

    private List<SkillInfo> randomSkill;
    private Profession profession;  //职业
    private GameObject skill;
    private GameObject fireSkill;
    private float cd;
    private Health health;
    private float nextTime;

    void Start()
    {
        health = gameObject.GetComponent<Health>();
        randomSkill = new List<SkillInfo>();
        randomSkill.Add(CreatMedicine);
        randomSkill.Add(CreatAmmo);
        randomSkill.Add(CreatFood_Packaged);
        // RoleCreator sets this profession right after Instantiate, which is before Start runs, so
        // spawned survivors get their skill.
        profession = gameObject.GetComponent<ProfessionAppearance>()._Profession;

        switch (profession)
        {
            case Profession.Cook:
                skill = CreatFood_Cooked.Skill;
                cd = CreatFood_Cooked.CD;
                break;
            case Profession.Doctor:
                skill = CreatMedicine.Skill;
                cd = CreatMedicine.CD;
                break;
            case Profession.Nurse:
                skill = Cure.Skill;
                cd = Cure.CD;
                break;
            case Profession.Soldier:
                skill = CreatAmmo.Skill;
                cd = CreatAmmo.CD;
                break;
            case Profession.Express:
                skill = randomSkill[Random.Range(0, randomSkill.Count)].Skill;
                cd = RandomSkillCD;
                break;
            default:        
                break;
        }
        // The first cast comes one cooldown after Start; with no skill, cd stays 0 but Update
        // never fires.
        nextTime = Time.time + cd;
    }

    void Update()
    {
        if(null == skill || health.Value <= 0)
            return;

        // Wild survivors carry the WildSurvivor tag, so they do not cast until they are retagged.
        if (gameObject.tag.Equals("Survivor"))
        {
            if(nextTime < Time.time)
            {
                nextTime = Time.time + cd;                
                fireSkill = Instantiate(skill, transform);
                // Spawned as a child at the owner's origin, so it follows the survivor.
                fireSkill.transform.localPosition = Vector3.zero;
                if (DestroyTime > 0)
                    Destroy(fireSkill, DestroyTime);
                if (profession == Profession.Express)
                {
                    // Express re-rolls the next skill after each cast and keeps RandomSkillCD.
                    skill = randomSkill[Random.Range(0, randomSkill.Count)].Skill;
                }
            }
        }
    }
}
/// <summary>
/// Inspector-editable pair of a skill prefab and its cooldown in seconds.
/// </summary>
[System.Serializable]
public class SkillInfo
{
    public GameObject Skill;   //技能预制体
    public float CD;           //冷却时间
}
