/*
 * Drives one zombie's targeting and attacks. SlowUpdate runs every 0.1 s and picks the nearest
 * survivor from the shared trigger list within FindTargetRange. Update feeds that target to
 * RandomMove and AutoFlip, starts a melee attack within AtkRange and drops the target beyond
 * AbandonTagetRange unless this is a boss. Update also halts outdoor zombies while the game is
 * indoors. AttackEvent applies the hit, either by firing the child BulletEmitter or by subtracting
 * ATK from the target's health.
 */
using UnityEngine;

public class ZombieAI : MonoBehaviour
{
    public bool IsSurvivorChange;
    public RandomImgAttribute _RandomImgAttribute;
    public GameObject Target;
    public int FlipNum;
    public int ATK = 10;
    public float AtkRange = .7f;
    public float AbandonTagetRange = 5;
    public bool IsRemote;
    public float FindTargetRange;
    public bool IsBoss;

    public bool X_CreatOver;
    public int A_EliteIndex = -1;
    public bool A_IsRoomZombie;

    private Rigidbody2D rb;
    private RandomMove move;
    private AutoFlip autoFlip;
    private PolyNavAgent pna;
    private RoleAnimController anim;
    private float distanceA;
    /// <summary>
    /// Distance to the current target; MaxValue means there is none, so any survivor in range can
    /// be picked.
    /// </summary>
    private float distanceB = float.MaxValue;

    private BulletEmitter _bulletEmitter;
    

    void Start()
    {
        rb = gameObject.GetComponent<Rigidbody2D>();
        autoFlip = gameObject.GetComponent<AutoFlip>();
        move = gameObject.GetComponent<RandomMove>();
        pna = gameObject.GetComponent<PolyNavAgent>();
        anim = gameObject.GetComponent<RoleAnimController>();

        if (IsRemote)
        {
            _bulletEmitter = gameObject.GetComponentInChildren<BulletEmitter>();
        }

        // A zero or negative range means unlimited.
        if (FindTargetRange <= 0)
        {
            FindTargetRange = float.MaxValue;
        }

        InvokeRepeating("SlowUpdate", 0, 0.1f);
        // X_CreatOver becomes true 0.2 s after start.
        Invoke("Initialize", .2f);
    }

    void Initialize()
    {
        X_CreatOver = true;
    }
    void Update()
    {
        // Outdoor zombies lose their target and stop navigating while indoors, then resume
        // outside; room zombies are re-enabled whenever they are found disabled.
        if (!A_IsRoomZombie && GameControl.IsIndoor && move.enabled)
        {
            Target = null;
            move.enabled = false;
            pna.enabled = false;
        }
        else if (!A_IsRoomZombie && !GameControl.IsIndoor && !move.enabled)
        {
            move.enabled = true;
            pna.enabled = true;
        }
        else if (!move.enabled && A_IsRoomZombie)
        {
            move.enabled = true;
            pna.enabled = true;
        }

        if (null != Target)
        {
            autoFlip.Target = Target.transform.position;
            move.Target = Target.transform.position;

            distanceB = Vector3.Distance(transform.position, Target.transform.position);
            // Attack starts below AtkRange but stops only beyond 1.5 × AtkRange; with 0.7 that is
            // 1.05, so a target at the edge does not flicker the animation. A kinematic body pins
            // the zombie in place while it attacks.
            if (!IsRemote && distanceB < AtkRange)
            {
                anim.Attack(true);
                pna.IsStop = true;
                rb.isKinematic = true;
            }
            else if (distanceB > AbandonTagetRange)
            {
                anim.Attack(false);
                if (!IsBoss)
                {
                    Target = null;
                }
            }
            else if (distanceB > AtkRange * 1.5f)
            {
                anim.Attack(false);
                pna.IsStop = false;
                rb.isKinematic = false;
            }
        }
        else
        {
            // Zero tells RandomMove there is no target, which returns the zombie to patrol.
            move.Target = Vector2.zero;
            autoFlip.Target = Vector2.zero;
            distanceB = float.MaxValue;

            anim.Attack(false);
            pna.IsStop = false;
            rb.isKinematic = false;
        }

        FlipNum = (int)transform.localScale.x;
    }

    void SlowUpdate()
    {
        // distanceB carries over from Update, so a survivor replaces the current target only if it
        // is nearer.
        for (int i = 0; i < Range_GetSurvivors.TargetList.Count; i++)
        {
            distanceA = Vector3.Distance(transform.position, Range_GetSurvivors.TargetList[i].transform.position);
            if (distanceA < FindTargetRange &&
                distanceA < distanceB)
            {
                distanceB = Vector3.Distance(transform.position, Range_GetSurvivors.TargetList[i].transform.position);
                Target = Range_GetSurvivors.TargetList[i];
            }
        }
    }

    void AttackEvent()
    {
        if (IsRemote)
        {
            _bulletEmitter.ShotExternal();
        }
        else if (null != Target)
        {
            // Records the attacker's parent group on the victim's Health along with the damage.
            Target.GetComponent<Health>().Value -= ATK;
            Target.GetComponent<RoleAnimController>().BeHit();
            Target.GetComponent<Health>().ZombieGroup = transform.parent;
        }
    }
}
