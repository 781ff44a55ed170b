/*
 * Runs the survivor party's shared economy from the object whose children are the survivors. Each
 * frame it recounts survivors, kills everyone when food runs out, flags game over when none
 * remain, averages child height, toggles ranged mode on right-click while ammo lasts, splits
 * pooled experience and deducts food on a timer. Static counters hold the real totals that other
 * scripts change. The instance Ammo and Food fields trail those totals by one per frame to animate
 * the displayed numbers. They also drive the red warning colours.
 */
using UnityEngine;
using System.Collections.Generic;

public class SurvivorGroup : MonoBehaviour
{
    public static float AverageY;

    public static int SurvivorCount;
    public static bool IsRemote;
    public static float ExpPool;
    public static int AmmoCount;
    public static int FoodCount;
    public static int DeathCount;
    public static int KillZombieCount;
    public static int KillBossCount;
    public static int MaxLvCount;

    public int Ammo;
    public int Food;

    /// <summary>
    /// Seconds between food deductions.
    /// </summary>
    private int FoodDownSecond = 18; 
    private float foodSecond;




    private float y;
    private List<SurvivorAttributes> survivorAttributesList;
    private TextMesh txtPopulation;
    private TextMesh txtAmmo;
    private TextMesh txtFood;

    private FoodReduce foodReduce;
    private Animator animSwitchWeapon;
    private GameObject ui_Remote;
    private GameObject ui_Melee;
    private bool isOver = false;
    private int survivorCountTemp;

    void Awake()
    {
        // Totals are seeded from the inspector values only at the initial level; later levels keep
        // the static counts already held.
        if (GameControl.Level == GameControl.Level_initial)
        {
            AmmoCount = Ammo;
            FoodCount = Food;
        }

        // Schedules the first food deduction.
        foodSecond = Time.time + FoodDownSecond;

        survivorAttributesList = new List<SurvivorAttributes>();
        txtPopulation = GameObject.Find("PopulationText").GetComponent<TextMesh>();
        txtAmmo = GameObject.Find("AmmoText").GetComponent<TextMesh>();
        txtFood = GameObject.Find("FoodText").GetComponent<TextMesh>();
        animSwitchWeapon = GameObject.Find("SwitchWeapon").GetComponent<Animator>();
        ui_Remote = GameObject.Find("SwitchWeaponRemote");
        ui_Melee = GameObject.Find("SwitchWeaponMelee");
        foodReduce = GameObject.Find("FoodReduce").GetComponent<FoodReduce>();
        // Both weapon icons stay hidden until the first switch.
        ui_Remote.SetActive(false);
        ui_Melee.SetActive(false);
        // Starting from the current count means loading a level does not register as a change for
        // the achievement check.
        survivorCountTemp = SurvivorCount;
    }
    void Update()
    {
        if (isOver)
            return;

        // Animals among the children are not survivors; for example, 12 children with 2 Animal
        // components gives 10.
        SurvivorCount = transform.childCount - GetComponentsInChildren<Animal>().Length;
        txtPopulation.text = SurvivorCount.ToString();
        // With no food left, every child's health is set to zero, animals included.
        if (FoodCount <= 0 && SurvivorCount > 0)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).GetComponent<Health>().Value = 0;
            } 
        }

        // isOver then makes every later Update return at once.
        if (SurvivorCount == 0 && !isOver)
        {
            isOver = true;
            GameControl.IsGameOver = true;
            return;
        }

        // Reached only with at least one survivor child, so the average never divides by zero;
        // animals' heights are included.
        y = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            y += transform.GetChild(i).position.y;
        }
        AverageY = y / transform.childCount;

        // Running out of ammo forces melee and clamps the counter at zero. The right-click toggle
        // is ignored until ammo returns, and also while paused.
        if (AmmoCount <= 0)
        {
            AmmoCount = 0;
            IsRemote = false;
        }
        else if (!GameControl.IsPause && Input.GetMouseButtonDown(1))
        {
            IsRemote = !IsRemote;
            if (IsRemote)
            {
                ui_Remote.SetActive(true);
                ui_Melee.SetActive(false);
            }
            else
            {
                ui_Remote.SetActive(false);
                ui_Melee.SetActive(true);
            }
        }

        // Pooled experience is split evenly among survivors below level 3; for example, 30 over 3
        // eligible gives 10 each. If none qualify, the pool is simply cleared.
        if (ExpPool != 0)
        {
            survivorAttributesList.Clear();
            foreach(SurvivorAttributes sa in gameObject.GetComponentsInChildren<SurvivorAttributes>())
            {
                if (sa.Level < 3)
                    survivorAttributesList.Add(sa);
            }

            foreach (SurvivorAttributes sa in survivorAttributesList)
            {
                sa.Exp += ExpPool / survivorAttributesList.Count;
            }
            ExpPool = 0;
        }

        // Each tick every survivor eats one food; for example, 40 food and 12 survivors leaves 28.
        // The total is clamped at zero, and FoodReduce shows the amount eaten.
        if (foodSecond < Time.time)
        {
            foodSecond = Time.time + FoodDownSecond;
            FoodCount -= SurvivorCount;
            foodReduce.Show(SurvivorCount);
            if (FoodCount < 0)
                FoodCount = 0;
        }

        // Displayed values climb toward the real totals by one per frame but drop to them at once.
        if (Ammo < AmmoCount)
            Ammo += 1;
        else if (Ammo > AmmoCount)
            Ammo = AmmoCount;

        if (Food < FoodCount)
            Food += 1;
        else if (Food > FoodCount)
            Food = FoodCount;

        txtAmmo.text = Ammo.ToString();
        txtFood.text = Food.ToString();

        // Colours are assigned only on a transition; ammo reads red at zero.
        if (Ammo <= 0)
        {
            if (!txtAmmo.color.Equals(Color.red))
            {
                txtAmmo.color = Color.red;
            }
        }
        else
        {
            if (txtAmmo.color.Equals(Color.red) && Ammo > 0)
            {
                txtAmmo.color = Color.white;
            }
        }

        // Food turns red below one tick's consumption and white only above it, so a value exactly
        // equal to the survivor count keeps its current colour.
        if (Food < SurvivorCount)
        {
            if (!txtFood.color.Equals(Color.red))
            {
                txtFood.color = Color.red;
            }
        }
        else
        {
            if (txtFood.color.Equals(Color.red) && Food > SurvivorCount)
            {
                txtFood.color = Color.white;
            }
        }

        if (SurvivorCount <= 0)
        {
            if (!txtPopulation.color.Equals(Color.red))
            {
                txtPopulation.color = Color.red;
            }
        }
        else 
        {
            if (txtPopulation.color.Equals(Color.red) && SurvivorCount > 0)
            {
                txtPopulation.color = Color.white;
            }
        }

        // Achievements fire only when the count changes and lands exactly on 10, 30 or 45.
        if (survivorCountTemp != SurvivorCount)
        {
            survivorCountTemp = SurvivorCount;
            if (SurvivorCount == 45)
                Steamworks_PP.GetAchievement(Achievements.AnArmyOfSurvivors);
            else if (SurvivorCount == 30)
                Steamworks_PP.GetAchievement(Achievements.DoomsdaySquad);
            else if (SurvivorCount == 10)
                Steamworks_PP.GetAchievement(Achievements.Team);
        }

        // Each tier fires once per instance through its flag. When a total passes both thresholds
        // at once, the higher achievement fires first and the lower one on a later frame.
        if (!food_2 && FoodCount >= 1500)
        {
            food_2 = true;
            Steamworks_PP.GetAchievement(Achievements.Granary);
        }
        else if (!food_1 && FoodCount >= 800)
        {
            food_1 = true;
            Steamworks_PP.GetAchievement(Achievements.Full);
        }

        if (!ammo_2 && AmmoCount >= 1500)
        {
            ammo_2 = true;
            Steamworks_PP.GetAchievement(Achievements.Magazine);
        }
        else if (!ammo_1 && AmmoCount >= 800)
        {
            ammo_1 = true;
            Steamworks_PP.GetAchievement(Achievements.Clip);
        }
    }

    /// <summary>
    /// Per-instance flags recording which resource achievements have already been requested.
    /// </summary>
    bool food_2,food_1,ammo_2,ammo_1;
}
