/*
 * Tracks a survivor's experience and level up to 3; each level-up raises Health, shows the health
 * bar and plays an effect that lasts one second.
 */
using UnityEngine;

public class SurvivorAttributes : MonoBehaviour
{
    public float Exp;   //经验
    public float UpgradeExp;     //升级经验
    public int ExpGrowPre;   //经验升级成长百分比
    public int Level;            //等级
    public int Health;          //血量
    public int HealthGrowPre;   //血量成长百分比
    public int AtkGrowPre;   //攻击力成长百分比
    public GameObject Effect;   //升级特效   
    GameObject effect;
    int health_base;            //血量基础值，固定值       
    float multiple;             //倍数
    HealthBar hb;

    void Start()
    {
        health_base = Health;
        hb = gameObject.transform.Find("HealthBar").Find("HealthBar").GetComponent<HealthBar>();
    }

    void Update()
    {
        // At most one level is gained per frame.
        if(Level < 3)
        {
            if (Exp >= UpgradeExp)
            {
                Level++;
                // ExpGrowPre is a percentage multiplier: a threshold of 100 with ExpGrowPre 150
                // becomes 150.
                UpgradeExp *= ExpGrowPre * 0.01f;
                multiple = HealthGrowPre * Level * 0.01f;
                // Health grows from the base captured in Start: base 100, HealthGrowPre 20 and
                // Level 2 give 100 + 0.4 × 100 = 140.
                Health = System.Convert.ToInt32(health_base + multiple * health_base);
                hb.Show = true;                     //进度条显示
                effect = Instantiate(Effect, transform);
                effect.transform.localPosition = Vector3.zero;
                Destroy(effect, 1f);
                if (Level == 3)
                {
                    // The shared count of level-3 survivors unlocks achievements at exactly 5 and
                    // 15.
                    SurvivorGroup.MaxLvCount++;
                    if (SurvivorGroup.MaxLvCount == 15)
                    {
                        Steamworks_PP.GetAchievement(Achievements.WOW);
                    }
                    else if (SurvivorGroup.MaxLvCount == 5)
                    {
                        Steamworks_PP.GetAchievement(Achievements.YOOO);
                    }
                }
            }
        }        
    }
}
