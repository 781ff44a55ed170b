/*
 * Keeps a character's hit points and reacts when they change. Damage comes from trigger contacts
 * on the Explode layer, which subtract the bullet's ATK value when it belongs to the other side.
 * Update compares Value with last frame's copy in valueTemp to spawn healing or blood effects,
 * clamps Value to MaxHealth and handles death once. A dead zombie adds Exp to the shared pool,
 * counts toward achievements and is removed through DestroyZombie; a dead survivor drops its
 * weapons and loses its physics and movement components but stays in the scene. Zombies far from
 * the camera are removed too, and SlowUpdate switches nearby-spawned zombies off and on by camera
 * distance.
 */
using System.Collections.Generic;
using UnityEngine;
public class Health : MonoBehaviour
{
    public int MaxHealth;
    public int Value;
    public int Exp;
    public GameObject EvilDead;         //尸变
    public Transform ZombieGroup;       //僵尸
    public GameObject DropMelee;
    public GameObject DropRemote;
    public GameObject CureEffect;
    public GameObject BloodEffect;
    public GameObject HitEffect;
    public GameObject HitAudioMale;
    public GameObject HitAudioFemale;
    public GameObject Corpse;
    public GameObject DeadEffect;
    public GameObject DeadAudioMale;
    public GameObject DeadAudioFemale;
    public GameObject ExpHint;
    /// <summary>
    /// Exempts a zombie from the far-from-camera removal in Update.
    /// </summary>
    public bool DontDestroy = false;
    /// <summary>
    /// Lets SlowUpdate deactivate this zombie when it is far from the camera outdoors and
    /// reactivate it when it comes back.
    /// </summary>
    public bool CloseToCreat = false;
    /// <summary>
    /// Latches the death branch so corpse, exp and weapon drops happen once.
    /// </summary>
    private bool isDead = false;
    private bool isZombie = false;
    private GameObject evilDeadZombie;  //尸变
    private GameObject weapon;          //武器
    private RoleAnimController anim;    //控制担角色动作
    private RandomImgAttribute randomImgAttribute;
    private SurvivorAI survivorAI;
    private int valueTemp;              //当前的健康点
    private GameObject effect;          //系谱
    private GameObject expHint;         //经验提示
    private SurvivorAttributes survivorAttribute;
    private GameObject _corpse;
    /// <summary>
    /// Update does nothing before this time, 0.01 s after Start.
    /// </summary>
    private float startUpdateTime;
    /// <summary>
    /// Earliest time a far zombie may be removed; kept 2 s ahead while indoors.
    /// </summary>
    private float destroyTime;
    /// <summary>
    /// Read from ProfessionAppearance in Update; stays Null for zombies, which then play no hurt
    /// audio.
    /// </summary>
    private Gender gender = Gender.Null;
    /// <summary>
    /// Objects tagged Survivor or WildSurvivor take MaxHealth from SurvivorAttributes; any other
    /// tag counts as a zombie. A Value of 0 at start means full health.
    /// </summary>
    void Start()
    {
        anim = this.gameObject.GetComponent<RoleAnimController>();
        if (this.gameObject.tag.Equals("Survivor") || this.gameObject.tag.Equals("WildSurvivor"))
        {
            randomImgAttribute = this.gameObject.GetComponent<SurvivorAI>()._RandomImgAttribute;
            survivorAttribute = this.gameObject.GetComponent<SurvivorAttributes>();
            MaxHealth = survivorAttribute.Health;
        }
        else
        {
            isZombie = true;
        }
        if (Value == 0)
        {
            Value = MaxHealth;
        }
        valueTemp = Value;
        startUpdateTime = Time.time + .01f;
        InvokeRepeating("SlowUpdate", 0, 0.1f);
    }
    //缓慢检车
    void SlowUpdate()
    {
        if (isZombie && CloseToCreat && !GameControl.IsIndoor)
        {
            // Two thresholds, off beyond 12 units and on within 11, leave a one-unit band where
            // nothing changes, so a zombie on the border doesn't flip on every tick.
            if (gameObject.activeSelf && Vector2.Distance(transform.position, Camera2DFollow.CameraPosition) > 12)
            {
                gameObject.SetActive(false);
            }
            else if (!gameObject.activeSelf
                && Vector2.Distance(transform.position, Camera2DFollow.CameraPosition) < 11)
            {
                gameObject.SetActive(true);
            }
        }
    }
    //每一帧进行一次判断
    void Update()
    {
        // While peaceful nothing runs and valueTemp is not updated, so damage taken meanwhile
        // shows its effect and death once peace ends.
        if (GameControl.IsPeaceful)
        {
            return;
        }
        if (startUpdateTime > Time.time)
        {
            return;
        }
        // Gender is fetched on the first active frame, after a 0.01 s delay that matches the delay
        // ProfessionAppearance uses before setting it.
        if (!isZombie && gender == Gender.Null)
        {
            gender = this.gameObject.GetComponent<ProfessionAppearance>()._Gender;
        }
        if (this.gameObject.tag.Equals("Survivor") || this.gameObject.tag.Equals("WildSurvivor"))
        {
            // If the survivor's attribute Health changes, e.g. from 100 to 120, MaxHealth follows
            // and the survivor is healed to full; setting valueTemp too suppresses the heal
            // effect.
            if (MaxHealth != survivorAttribute.Health)
            {
                MaxHealth = survivorAttribute.Health;
                Value = MaxHealth;
                valueTemp = Value;
            }
        }
        // Any rise since last frame shows the cure effect; any drop shows blood and a hit spark at
        // a random offset within ±0.2 by ±0.4, randomly mirrored.
        if (valueTemp < Value)
        {
            effect = Instantiate(CureEffect, transform);
            effect.transform.localPosition = Vector3.zero;
            Destroy(effect, 1f);
        }
        else if (valueTemp > Value)
        {
            effect = Instantiate(BloodEffect, transform);
            effect.transform.localPosition = new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(-0.4f, 0.4f));
            effect.transform.localScale = new Vector3((Random.Range(0, 2) == 0) ? 1 : -1, 1, 1);
            Destroy(effect, 0.1f);
            effect = Instantiate(HitEffect, transform);
            effect.transform.localPosition = new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(-0.4f, 0.4f));
            effect.transform.localScale = new Vector3((Random.Range(0, 2) == 0) ? 1 : -1, 1, 1);
            // Hurt audio plays only while still alive and only for a known gender; a killing hit
            // gets none.
            if (Value > 0)
            {
                if (gender == Gender.Male)
                {
                    Instantiate(HitAudioMale, transform.position, transform.rotation, transform);
                }
                else if (gender == Gender.Female)
                {
                    Instantiate(HitAudioFemale, transform.position, transform.rotation, transform);
                }
            }
            Destroy(effect, 0.1f);
        }
        //如果是非房内僵尸 并且僵尸距离镜头超过20 $$ 不是室内判定并且销毁时间小于当前时间
        if (!DontDestroy && this.gameObject.tag.Equals("Zombie")
            && Vector2.Distance(transform.position, Camera2DFollow.CameraPosition) > ZombieCreator.DestroyDistance
            && !GameControl.IsIndoor && destroyTime < Time.time)
        {
            // Removal needs all of: Zombie tag, no DontDestroy, farther than
            // ZombieCreator.DestroyDistance from the camera, outdoors, and destroyTime passed.
            DestroyZombie();
        }
        else if (GameControl.IsIndoor)
        {
            // Pushing destroyTime 2 s ahead on every indoor frame leaves zombies at least 2 s
            // after leaving indoors before distance removal can apply.
            destroyTime = Time.time + 2;
        }
        // Value is clamped to 0 and isDead latched, so this block runs once even if more damage
        // arrives.
        if (Value <= 0 && !isDead)
        {
            Value = 0;
            isDead = true;
            gameObject.GetComponent<AutoFlip>().IsStop = true;
            if (null != Corpse)
            {
                // Corpses of room zombies are tagged Indoor_Corpse; others keep the prefab's own
                // tag.
                if (isZombie && gameObject.GetComponent<ZombieAI>().A_IsRoomZombie)
                {
                    _corpse = Instantiate(Corpse, transform.position, transform.rotation);
                    _corpse.tag = "Indoor_Corpse";
                }
                else
                {
                    Instantiate(Corpse, transform.position, transform.rotation);
                }
            }
            if (null != DeadEffect)
            {
                Instantiate(DeadEffect, transform.position, transform.rotation, transform);
            }
            if (this.gameObject.tag.Equals("Zombie"))
            {
                // Exp goes to the shared SurvivorGroup.ExpPool and a floating hint is spawned,
                // e.g. Exp 5 shows EXP+5, removed after 1.5 s.
                SurvivorGroup.ExpPool = SurvivorGroup.ExpPool + Exp;
                expHint = Instantiate(ExpHint);
                expHint.transform.position = transform.position;
                expHint.transform.Find("EXPPrompt").Find("Word").GetComponent<TextMesh>().text = string.Format("EXP+{0}", Exp);
                try {
                    // Boss kills unlock achievements at the 1st, 3rd and 5th boss, other kills at
                    // 10, 100, 1000 and 2000 through the pre-incremented counter; any exception
                    // here is swallowed, so the exp hint timer and removal still go ahead.
                    if (gameObject.GetComponent<ZombieAI>().IsBoss)
                    {
                        SurvivorGroup.KillBossCount++;
                        if (SurvivorGroup.KillBossCount == 1)
                        {
                            Steamworks_PP.GetAchievement(Achievements.BossKiller);
                        }
                        else if (SurvivorGroup.KillBossCount == 3)
                        {
                            Steamworks_PP.GetAchievement(Achievements.BossSlayer);
                        }
                        else if (SurvivorGroup.KillBossCount == 5)
                        {
                            Steamworks_PP.GetAchievement(Achievements.BossExterminator);
                        }
                    }
                    else
                    {
                        if (++SurvivorGroup.KillZombieCount == 10)
                        {
                            Steamworks_PP.GetAchievement(Achievements.ZombieEnemies);
                        }
                        else if (SurvivorGroup.KillZombieCount == 100)
                        {
                            Steamworks_PP.GetAchievement(Achievements.ZombieKiller);
                        }
                        else if (SurvivorGroup.KillZombieCount == 1000)
                        {
                            Steamworks_PP.GetAchievement(Achievements.ZombieSlayer);
                        }
                        else if (SurvivorGroup.KillZombieCount == 2000)
                        {
                            Steamworks_PP.GetAchievement(Achievements.Messiah);
                        }
                    }
                } catch {
                    
                }
                Destroy(expHint, 1.5f);
                DestroyZombie();
            }
            else if (this.gameObject.tag.Equals("Survivor"))
            {
                // Only the Survivor tag takes this branch; a dead WildSurvivor gets just the
                // corpse and death effect. The survivor is first taken out of
                // Range_GetSurvivors.TargetList.
                Range_GetSurvivors.TargetList.Remove(gameObject);
                survivorAI = this.gameObject.GetComponent<SurvivorAI>();
                anim.Attack(false);
                anim.Death();
                // Index −1 means no weapon of that kind; each held weapon is spawned as a pickup.
                if (survivorAI.MeleeIndex > -1)
                {
                    DropWeapon(survivorAI.MeleeIndex, DropMelee);
                }
                if (survivorAI.RemoteIndex > -1)
                {
                    DropWeapon(survivorAI.RemoteIndex, DropRemote);
                }
                //骨骼丛
                gameObject.transform.parent = null;
                //动作
                if (gender == Gender.Male)
                {
                    // Any gender other than Male, Null included, uses the female death audio.
                    Instantiate(DeadAudioMale, transform.position, transform.rotation, transform);
                }
                else
                {
                    Instantiate(DeadAudioFemale, transform.position, transform.rotation, transform);
                }
                //击杀幸存者
                SurvivorGroup.DeathCount++;
                //摧毁 (ex.碰撞体)
                Destroy(gameObject.GetComponent<CircleCollider2D>());
                // The GameObject stays as the body; together with the collider above, its click
                // movement, navigation agent and rigidbody are removed.
                Destroy(gameObject.GetComponent<ClickToMove>());
                Destroy(gameObject.GetComponent<PolyNavAgent>());
                Destroy(gameObject.GetComponent<Rigidbody2D>());
            }
        }
        else if (Value > MaxHealth)
        {
            // Healing above MaxHealth is clamped; this is skipped on the frame death is handled.
            Value = MaxHealth;
        }
        // Saved for next frame's comparison.
        valueTemp = Value;
    }
    /// <summary>
    /// Turns a dead Survivor into a zombie: spawns EvilDead under ZombieGroup (found by tag if not
    /// set) at the same spot, hands over the random image data, profession and gender, flags it as
    /// a converted survivor, and as a room zombie when indoors, then destroys the survivor. Other
    /// tags do nothing.
    /// </summary>
    private void EvilDeadEvent()
    {
        if (this.gameObject.tag.Equals("Survivor"))
        {
            if (null == ZombieGroup)
            {
                ZombieGroup = GameObject.FindGameObjectWithTag("ZombieGroup").transform;
            }
            evilDeadZombie = Instantiate(EvilDead, ZombieGroup);
            evilDeadZombie.transform.position = transform.position;
            evilDeadZombie.GetComponent<ZombieAI>()._RandomImgAttribute= randomImgAttribute;
            //告诉僵尸角色 幸存者转僵尸
            evilDeadZombie.GetComponent<ZombieAI>().IsSurvivorChange = true;
            if (GameControl.IsIndoor)
            {
                evilDeadZombie.GetComponent<ZombieAI>().A_IsRoomZombie = true;
            }
            //僵尸随幸存者变化
            evilDeadZombie.GetComponent<Z_ProfessionAppearance>()._Profession
                = this.gameObject.GetComponent<ProfessionAppearance>()._Profession;
            evilDeadZombie.GetComponent<Z_ProfessionAppearance>()._Gender
                = this.gameObject.GetComponent<ProfessionAppearance>()._Gender;
            Destroy(this.gameObject);
        }
    }
    /// <summary>
    /// Spawns a pickup showing ItemList[Index], parented under the Indoor_Drops object when indoors
    /// and one exists, placed at the body and flagged as thrown.
    /// </summary>
    private void DropWeapon(int Index,GameObject Weapon)
    {
        if (Index > -1)
        {
            weapon = Instantiate(Weapon);
            if (GameControl.IsIndoor && null != GameObject.FindGameObjectWithTag("Indoor_Drops"))
            {
                weapon.transform.parent = GameObject.FindGameObjectWithTag("Indoor_Drops").transform;
            }
            weapon.transform.rotation = new Quaternion(0, 0, 0, 0);
            weapon.GetComponent<GainProp>().ResultIndex = Index;
            weapon.GetComponent<SpriteRenderer>().sprite = weapon.GetComponent<GainProp>().ItemList[weapon.GetComponent<GainProp>().ResultIndex];
            weapon.transform.position = this.gameObject.transform.position;
            weapon.GetComponent<Pickup>().IsThrow = true;
        }
    }
    /// <summary>
    /// Both removal paths go through here, decrementing ZombieCreator.ZombieCount and removing the
    /// zombie from Range_GetZombies.TargetList before destroying it.
    /// </summary>
    private void DestroyZombie()
    {
        ZombieCreator.ZombieCount--;
        Range_GetZombies.TargetList.Remove(gameObject);
        Destroy(gameObject);
    }
    /// <summary>
    /// Only colliders on the Explode layer hurt, and only when their ATK side flag is opposite to
    /// this character's; such a collider needs an ATK component.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.layer == LayerMask.NameToLayer("Explode"))
        {
            if (isZombie && !coll.GetComponent<ATK>().IsZombieATK)
            {
                Value = Value - coll.GetComponent<ATK>().Value;
            }
            else if (!isZombie && coll.GetComponent<ATK>().IsZombieATK)
            {
                Value = Value - coll.GetComponent<ATK>().Value;
            }
        }
    }
}
