/*
 * Fires bullets from a character's weapon at the target its AI has chosen. Start walks up the
 * transform tree to the character root, sets the AI's attack range from BulletRange and builds a
 * raycast mask of the enemy layer plus Scene. Once the random ShotRate wait has passed and a
 * raycast reaches the target, Update schedules Shot one second later. Shot takes ammo from the
 * shared static SurvivorGroup.AmmoCount and queues CreatBullet once per burst round; for zombies
 * it only starts the attack animation, so zombie bullets come from ShotExternal. CreatBullet
 * spawns, powers and pushes each bullet and kicks the weapon back, and Normotopia and
 * ReleaseGunFire undo the kick and the muzzle flash shortly after.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 子弹发射器
/// </summary>
public class BulletEmitter : MonoBehaviour
{
    /*Bullet*/
    public bool DontNeedAmmo = false;    //不需要弹药
    public GameObject Bullet;
    public GameObject Bullet2;
    /// <summary>
    /// Min and max seconds between shots; Update and OnEnable pick a random value in this range,
    /// e.g. (2, 3) waits 2 to 3 s.
    /// </summary>
    public Vector2 ShotRate;                         //射击频率
    public bool DistanceVariableSpeed;            //子弹速度随距离改变
    public float ShotForce = 10;                 //子弹的速度（5-10）
    /// <summary>
    /// Scales the random kick in CreatBullet: up to ±3×Recoil degrees of rotation and a small
    /// positional shift of the parent.
    /// </summary>
    public float Recoil;                         //子弹后坐力
    public int BulletCount = 1;                  //一次发射子弹的数量
    /// <summary>
    /// Round i of a burst is spawned RateOfDartle×i seconds after the burst starts, so 3 rounds at
    /// 0.2 fire at 0, 0.2 and 0.4 s.
    /// </summary>
    public int DartleCount = 1;                  //子弹连发的次数
    public float RateOfDartle = .2f;             //连发的时间间隔
    /// <summary>
    /// When true a whole burst costs one ammo in Shot; when false each round of the burst costs
    /// one.
    /// </summary>
    public bool DartleConsume;                    //连发是否消耗弹药
    /// <summary>
    /// Vertical offset range added to the aim point for each bullet, giving spread.
    /// </summary>
    public Vector2 SpurtingRange;                    //子弹的射击范围
    public int ATK;                                   //子弹携带的攻击力
    public bool Piercer;             //是否穿透
    /// <summary>
    /// Its midpoint becomes the AI's attack range in Start, and each bullet gets a random destroy
    /// distance inside it.
    /// </summary>
    public Vector2 BulletRange;                      //子弹能打击到的最大距离
    public List<Sprite> GunFireList;             //枪口火焰列表
    /*Sys*/
    private bool isZombie;                      //射击者是否僵尸
    private GameObject warhead;                 //弹头
    private GameObject target;                  //目标
    private SpriteRenderer sr;                  //枪口渲染器
    private SurvivorAI survivorAI;              
    private SurvivorAttributes survivorAttributes;  
    private ZombieAI zombieAI;
    private Transform aim;                      //瞄准点
    private float nextShot;                     //下次射击的时间
    private float shotInterval;                 //射击间隔
    private Vector2 force;            
    private RoleAnimController anim;            
    private RaycastHit2D hitInfo;                
    private int layer;  //射线的照射范围( 僵尸:search幸存者视野 + scene   ---  幸存者:僵尸视野 + scene )
    private AudioControl audioControl;
    private int count;
    /// <summary>
    /// Relies on a fixed hierarchy: child 0 is the aim point, two parents up holds AutoShot, and
    /// five parents up is the character root with the AI, animation and attribute components.
    /// </summary>
    void Start()
    {
        //发射点 (子弹)
        aim = transform.GetChild(0);
        //枪口火焰
        sr = gameObject.GetComponent<SpriteRenderer>();
        audioControl = gameObject.GetComponent<AudioControl>();
        //发射者是否僵尸 --> isZombie
        isZombie = transform.parent.parent.GetComponent<AutoShot>().ShotSurvivor;
        if (isZombie)
        {
            //控制模型动作
            anim = transform.parent.parent.parent.parent.parent.GetComponent<RoleAnimController>();
            // The zombie's FindTargetRange is set to the middle of BulletRange, e.g. (4, 8) gives
            // 6; survivors below get the same midpoint as A_ShotRange.
            zombieAI = transform.parent.parent.parent.parent.parent.GetComponent<ZombieAI>();
            //获得攻击距离 ( 僵尸攻击距离已在Prefab中设定 )
            zombieAI.FindTargetRange = Mathf.Lerp(BulletRange.x, BulletRange.y, .5f);
        }
        else
        {
            //获得射击距离
            survivorAI = transform.parent.parent.parent.parent.parent.GetComponent<SurvivorAI>();
            survivorAI.A_ShotRange = Mathf.Lerp(BulletRange.x, BulletRange.y, .5f);
            survivorAttributes = transform.parent.parent.parent.parent.parent.GetComponent<SurvivorAttributes>();
        }
        if (!isZombie)
        {
            // Mask for SeeTarget: the opposing side's layer plus Scene, so Scene colliders can
            // block the ray.
            layer = 1 << LayerMask.NameToLayer("Zombie") | 1 << LayerMask.NameToLayer("Scene");
        }
        else
        {
            layer = 1 << LayerMask.NameToLayer("Survivor") | 1 << LayerMask.NameToLayer("Scene");
        }
    }
    /// <summary>
    /// Runs every frame but only acts when a target exists, the weapon object two levels up is
    /// active, and nextShot has passed.
    /// </summary>
    void Update()
    {
        //获得目标
        if (isZombie)
        {
            target = zombieAI.Target;
        }
        else
        {
            target = survivorAI.Target;
        }
        //目标不为空、射击器是激活状态  &&  时间阈值
        if (null != target && transform.parent.parent.gameObject.activeSelf)
        {
            if (nextShot < Time.time)
            {
                //目标及目标与射击点之间没有障碍
                if (!SeeTarget())
                {
                    // A blocked target leaves nextShot unchanged, so the sight check repeats next
                    // frame until it succeeds.
                    return;
                }
                //重新设置射击间隔，延迟射击
                nextShot = Time.time + UnityEngine.Random.Range(ShotRate.x, ShotRate.y);
                // Shot runs one second later and checks the target and activity again itself,
                // since either can change during the delay.
                Invoke("Shot", 1f);
            }
        }
    }
    /// <summary>
    /// Re-enabling starts a fresh random wait, so the weapon waits a new ShotRate interval before
    /// its first shot.
    /// </summary>
    void OnEnable()
    {
        //重新设置射击间隔
        nextShot = Time.time + UnityEngine.Random.Range(ShotRate.x, ShotRate.y);
    }
    //射击
    void Shot()
    {
        if (null == target)
        {
            return;
        }
        if (!transform.parent.parent.gameObject.activeSelf)
        {
            return;
        }
        // With DartleConsume one ammo is taken per Shot regardless of DartleCount.
        if (DartleConsume && !DontNeedAmmo)
        {
            SurvivorGroup.AmmoCount--;
        }
        if (isZombie)
        {
            // Zombies only start their attack animation here; their bullets come from
            // ShotExternal.
            anim.Attack(true);
        }
        else
        {
            for (int i = 0; i < DartleCount; i++)
            {
                if (!DartleConsume && !DontNeedAmmo)
                {
                    SurvivorGroup.AmmoCount--;
                }
                // E.g. DartleCount 3 and RateOfDartle 0.2 queue CreatBullet at 0, 0.2 and 0.4 s,
                // taking 3 ammo when DartleConsume is false.
                Invoke("CreatBullet", RateOfDartle * i);
            }
        }
    }
    //创建子弹
    void CreatBullet()
    {
        // Line of sight is checked again per round, so a round is skipped if the target has gone
        // or Scene cover is in the way; ammo already taken stays spent.
        if (!SeeTarget())
        {
            return;
        }
        // Survivors spawn bullets only while SurvivorGroup.IsRemote is true.
        if (!isZombie && !SurvivorGroup.IsRemote)
        {
            return;
        }
        if (null != audioControl)
        {
            audioControl.PlayNew();
        }
        // Each of the BulletCount bullets re-rolls the recoil; with Recoil 2 the parent turns by
        // up to ±6° and shifts 0.02 to 0.06 in x and −0.01 to 0.03 in y.
        for (int i = 0; i < BulletCount; i++)
        {
            //后坐力
            transform.parent.localRotation = Quaternion.Euler(0, 0,
                UnityEngine.Random.Range(-3 * Recoil, 3 * Recoil));
            //后坐力
            transform.parent.localPosition = new Vector3(
                UnityEngine.Random.Range(0.01f * Recoil, 0.03f * Recoil),
                UnityEngine.Random.Range(-0.005f * Recoil, 0.015f * Recoil),
                0);
            //生成一颗子弹
            if (!isZombie && survivorAttributes.Level >= 3)
            {
                // Survivors at Level 3 or higher fire the Bullet2 prefab instead of Bullet.
                warhead = Instantiate(Bullet2, transform.position, transform.rotation);
            }
            else
            {
                warhead = Instantiate(Bullet, transform.position, transform.rotation);
            }
            // The bullet is not turned; its force gives the direction.
            warhead.transform.rotation = Quaternion.identity;
            //设置威力
            if (null != warhead.GetComponent<ATK>())
            {
                if (!isZombie)
                {
                    // Survivor damage grows by AtkGrowPre percent of base ATK per level,
                    // truncated: ATK 20, Level 3, AtkGrowPre 10 gives 20 + (int)(3×10×0.01×20) =
                    // 26.
                    warhead.GetComponent<ATK>().Value = ATK + (int)(survivorAttributes.Level * survivorAttributes.AtkGrowPre * 0.01f * ATK);
                }
                else
                {
                    warhead.GetComponent<ATK>().Value = ATK;
                }
                // The side flag lets Health apply this damage only to the opposite side.
                warhead.GetComponent<ATK>().IsZombieATK = isZombie;
                warhead.GetComponent<ATK>().Piercer = Piercer;
                //子弹摧毁距离
                warhead.GetComponent<ATK>().destroyDistance = UnityEngine.Random.Range(BulletRange.x, BulletRange.y);
            }
            // Resets the recoil 0.05 s later; with several bullets each loop pass overwrites the
            // kick before then.
            Invoke("Normotopia", 0.05f);
            // Force runs from the muzzle to the aim point (child 0) plus a random vertical offset
            // from SpurtingRange, scaled by ShotForce, so its size also depends on how far the aim
            // point sits from the muzzle.
            force = ((Vector2)(aim.position +
            new Vector3(0, UnityEngine.Random.Range(SpurtingRange.x, SpurtingRange.y))
            - transform.position) * ShotForce);
            if (DistanceVariableSpeed)
            {
                // Multiplies the force by the distance to the target, e.g. a target 5 units away
                // gives five times the push.
                force = force * (Vector2.Distance(transform.position, target.transform.position));
            }
            warhead.GetComponent<Rigidbody2D>().AddForce(force);
            if (GunFireList.Count != 0)
            {
                // A random muzzle-flash sprite is shown and cleared 0.1 s later by ReleaseGunFire.
                sr.sprite = GunFireList[UnityEngine.Random.Range(0, GunFireList.Count)];
                Invoke("ReleaseGunFire", .1f);
            }
        }
    }
    //枪口回正
    private void Normotopia()
    {
        transform.parent.localRotation = Quaternion.Euler(0, 0, 0);
        transform.parent.localPosition = new Vector3(0, 0, 0);
    }
    //取消枪口火焰
    private void ReleaseGunFire()
    {
        sr.sprite = null;
    }
    /// <summary>
    /// 发射指令
    /// </summary>
    public void ShotExternal()
    {
        for (int i = 0; i < DartleCount; i++)
        {
            if (!DartleConsume && !DontNeedAmmo)
            {
                SurvivorGroup.AmmoCount--;
            }
            Invoke("CreatBullet", RateOfDartle * i);
        }
    }
    /// <summary>
    /// 判断些刻射击点是否能看到目标
    /// </summary>
    /// <returns></returns>
    bool SeeTarget()
    {
        // Casts a 100-unit ray toward the target against the enemy-plus-Scene mask; it counts as
        // seeing the target only when the first hit is tagged as the opposing side.
        if (null != target)
        {
            hitInfo = Physics2D.Raycast(transform.position,
                target.transform.position - transform.position, 100, layer);
            // No collider within 100 units, e.g. a target farther away, counts as not visible.
            if (null == hitInfo.transform)
            {
                return false;
            }
            if (isZombie && !hitInfo.collider.tag.Equals("Survivor"))
            {
                return false;
            }
            if (!isZombie && !hitInfo.collider.tag.Equals("Zombie"))
            {
                return false;
            }
            return true;
        }
        return false;
    }
}
