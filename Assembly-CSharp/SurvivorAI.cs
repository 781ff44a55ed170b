/*
 * Runs a survivor's combat and recruitment. Wild survivors are tinted with WildMaterial, show a
 * Help marker and cannot move, and they are destroyed when too far from the camera unless
 * NotRelease is set. Once IsWild becomes false, Update restores their materials, retags them
 * Survivor, moves them under SurvivorGroup and enables movement. Recruited survivors scan the
 * shared Range_GetZombies list every 0.1 s for the nearest zombie in range. Update then chases or
 * faces that target, drives the attack animation through RoleAnimController and drops targets that
 * are out of range, while AttackEvent deals the damage.
 */
using UnityEngine;

public class SurvivorAI : MonoBehaviour
{
    public int ATK = 10;                        //属性:攻击力
    /// <summary>
    /// -1 means no melee sprite override; 0 or more indexes the hand-weapon list of
    /// Health.DropMelee.
    /// </summary>
    public int MeleeIndex = -1;
    public int RemoteIndex = -1;
    public RandomImgAttribute _RandomImgAttribute;
    public float AttackRange = 0.8f;            //属性:攻击范围
    public GameObject Target;                   //脚本实现功能:目标对象位置
    public int FlipNum;                         //脚本实现功能:翻转
    public Material WildMaterial;               //野外幸存者材质
    public bool IsWild;                         //是否是野外幸存者
    public bool IsRemote;                       //是否装备远程武器
    public int RemoteWeaponLevel;               //远程武器级别
    public float A_ShotRange;                   //枪的射程，一般不需要设置
    public bool NotRelease;                     //如果为true，该幸存者不会离开
    public bool X_CreatOver;   //老师傅是否创建结束

    /// <summary>
    /// Distance to the current target, or MaxValue when there is none; SlowUpdate switches only to
    /// a zombie closer than this.
    /// </summary>
    float distanceB = float.MaxValue;           //距离B
    Vector3 targetPostionTemp;                  //上一帧目标位置
    RoleAnimController anim;
    AutoFlip autoFlip;
    ClickToMove move;
    Rigidbody2D rb;
    PolyNavAgent pna;
    float distanceA;                            //距离A
    GameObject melee;                  //近战武器
    GameObject remote;                  //远程武器
    Health health;
    /// <summary>
    /// False only between starting wild and being recruited, so Update runs the recruit step once.
    /// </summary>
    bool accept = true;
    Material material_default;
    SurvivorAttributes survivorAttributes;


    void Awake()
    {
        survivorAttributes = gameObject.GetComponent<SurvivorAttributes>();
        // Kept non-null because RandomImage writes the chosen look indexes into it.
        if(_RandomImgAttribute == null)
        {
            _RandomImgAttribute = new RandomImgAttribute();   
        }
        health = gameObject.GetComponent<Health>();
    }
    void Start()
    {
        if(null!= transform.parent && transform.parent.name.Equals("SurvivorGroup"))   //离开的幸存者会变成非野外幸存者，过场景会消失
        {
            IsWild = false;
            Destroy(transform.Find("Help").gameObject);
        }

        melee = transform.Find("Body").Find("Weapon").Find("Melee").gameObject;
        remote = transform.Find("Body").Find("Weapon").Find("Remote").gameObject;
        if (MeleeIndex >= 0)
        {
            melee.GetComponent<SpriteRenderer>().sprite
                = health.DropMelee.GetComponent<MeleeImgList>().HandMeleeList[MeleeIndex];
        }
        anim = gameObject.GetComponent<RoleAnimController>();
        autoFlip = gameObject.GetComponent<AutoFlip>();
        rb = gameObject.GetComponent<Rigidbody2D>();
        pna = gameObject.GetComponent<PolyNavAgent>();
        move = gameObject.GetComponent<ClickToMove>();

        if (IsWild)
        {
            accept = false;
            gameObject.tag = "WildSurvivor";
            foreach (SpriteRenderer r in transform.GetComponentsInChildren<SpriteRenderer>())
            {
                // Only the first renderer's material is saved, and every renderer gets that
                // material back on recruitment.
                if (null == material_default)
                {
                    material_default = r.material;
                }
                r.material = WildMaterial;
            }
            transform.Find("Help").GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
            move.enabled = false;
            pna.enabled = false;
        }
        InvokeRepeating("SlowUpdate", 0.5f, 0.1f);
    }
    void Update()
    {
        // Until the navigation agent is found, the survivor does nothing else this frame.
        if (null == pna)
        {
            pna = gameObject.GetComponent<PolyNavAgent>();
            move = gameObject.GetComponent<ClickToMove>();
            return;
        }
        if (IsWild)
        {            
            FlipNum = (int)transform.localScale.x;
            return;
        }
        else
        {
            // Runs once, after IsWild turns false on a survivor that started wild.
            if (!accept)
            {
                accept = true;
                gameObject.transform.parent = GameObject.Find("SurvivorGroup").transform;
                foreach (SpriteRenderer r in transform.GetComponentsInChildren<SpriteRenderer>())
                {
                    r.material = material_default;
                }
                gameObject.tag = "Survivor";
                gameObject.GetComponent<CircleCollider2D>().enabled = true;
                Destroy(transform.Find("Help").gameObject);
                move.enabled = true;
                pna.enabled = true;
            }
        }

        
        // Only a survivor holding a remote weapon child follows the group-wide remote setting.
        if (remote.transform.childCount > 0)
        {
            IsRemote = SurvivorGroup.IsRemote;            
        }

        if (IsRemote)
        {
            melee.SetActive(false);
            remote.SetActive(true);
        }
        else
        {
            melee.SetActive(true);
            remote.SetActive(false);
        }

        FlipNum = (int)transform.localScale.x;

        if (!IsRemote)
        {
            // Holding the left mouse button drops a melee target, so a player's move order wins
            // over chasing.
            if (Input.GetMouseButton(0))
            {
                Target = null;
            }
        }
        
        if (null != Target)
        {
            autoFlip.Target = Target.transform.position;
            if (!IsRemote)
            {
                move.Target = Target.transform.position;
            }
            else if (IsRemote)
            {
                // Remote survivors get the same zero move target that is used when idle.
                move.Target = Vector2.zero;
            }            
            // Refreshed every frame so SlowUpdate compares new zombies against the live target
            // distance.
            distanceB = Vector3.Distance(transform.position, Target.transform.position);
            if (!IsRemote && distanceB < AttackRange && health.Value > 0)  //近战距离
            {
                anim.Attack(true);
            }
            // Melee gives up only beyond the 3 units SlowUpdate picks within, so it chases its target.
            else if (distanceB > (IsRemote ? A_ShotRange : 3f))  //最大距离
            {
                anim.Attack(false);
                Target = null;
            }
            else
            {
                anim.Attack(false);
            }
        }
        else
        {
            move.Target = Vector2.zero;
            autoFlip.Target = Vector2.zero;
            // Reset so the next scan accepts any zombie in range.
            distanceB = float.MaxValue;
            anim.Attack(false);
        }
    }

    void SlowUpdate()
    {
        if (IsWild)
        {
            X_CreatOver = true;
            gameObject.GetComponent<CircleCollider2D>().enabled = false;
            // NotRelease, set by RoleCreator, keeps a wild survivor however far the camera moves.
            if (!NotRelease && Vector2.Distance(transform.position, Camera2DFollow.CameraPosition) > WildSurvivorCreator.DestroyDistance)
            {
                Destroy(this.gameObject);
            }
            return;
        }
        for (int i = 0; i < Range_GetZombies.TargetList.Count; i++)
        {
            // Destroyed Unity objects compare equal to null and are skipped.
            if (null == Range_GetZombies.TargetList[i])
            {
                continue;
            }
            distanceA = Vector3.Distance(transform.position, Range_GetZombies.TargetList[i].transform.position);
            if (IsRemote)
            {
                // Example: with the target 2.0 away, a zombie at 1.5 inside range becomes the
                // target and distanceB drops to 1.5; a zombie at 2.5 is ignored.
                if (distanceA < A_ShotRange && distanceA < distanceB)
                {
                    distanceB = Vector3.Distance(transform.position, Range_GetZombies.TargetList[i].transform.position);
                    Target = Range_GetZombies.TargetList[i];
                }
            }
            else
            {
                if (distanceA < 3f && distanceA < distanceB)
                {
                    distanceB = Vector3.Distance(transform.position, Range_GetZombies.TargetList[i].transform.position);
                    Target = Range_GetZombies.TargetList[i];
                }
            }

        }
    }

    /// <summary>
    /// 攻击动画事件
    /// </summary>
    void AttackEvent()
    {
        // Example: ATK 10, Level 2 and AtkGrowPre 25 deal 10 + (int)(2 × 25 × 0.01 × 10) = 15; the
        // target needs Health and RoleAnimController components.
        if(null != Target)
        {
            Target.GetComponent<Health>().Value -=
                ATK
                + (int)(survivorAttributes.Level * survivorAttributes.AtkGrowPre * 0.01f * ATK);
            Target.GetComponent<RoleAnimController>().BeHit();
        }
    }
}
