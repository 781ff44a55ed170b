/*
 * Each frame turns this object to face the target that an AI three levels up the hierarchy has
 * chosen, and snaps it back to zero rotation when there is no target. ShotSurvivor decides where
 * the target and flip value come from: the ZombieAI when true, the SurvivorAI otherwise. Start
 * must fetch that component before Update reads it.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 自动瞄准
/// </summary>
public class AutoShot : MonoBehaviour {
    //是否射击幸存者
    public bool ShotSurvivor;
    //是否有目标
    public bool HasTarget;
    //幸存者远程瞄准AI
    private SurvivorAI survivorAI;
    //僵尸远程瞄准AI
    private ZombieAI zombieAI;
    //子弹
    private Transform ammo;
    //相对位置（x）
    private float x;
    //相对位置（y）
    private float y;
    //攻击冷却
    private float nextFire;
    //目标
    private GameObject target;
    //翻转值
    private int flipNum;
    //是否正在射击
    private bool isShoot;
    //是否设置好射击目标
    private bool setGoals;
    //是否已经有目标
    private bool hasTarget;
    //射击计数
    private int shotCount;
    //最大距离值
    private float MaxDistance = 10;
    //对象数组
    private GameObject[] targets;
    //目标列表
    private List<GameObject> targetList;

    // Use this for initialization
    void Start () {
        if (ShotSurvivor)
        {
            zombieAI = gameObject.transform.parent.parent.parent.GetComponent<ZombieAI>();
        }
        else
        {
            survivorAI = gameObject.transform.parent.parent.parent.GetComponent<SurvivorAI>();
        }
    }

    // Update is called once per frame
    void Update () {
        //如果是僵尸目标
        if (ShotSurvivor)
        {
            target = zombieAI.Target;
            flipNum = zombieAI.FlipNum;
        }
        else
        {
            target = survivorAI.Target;
            flipNum = survivorAI.FlipNum;
        }
        //如果得到目标
        if (null != target)
        {
            x = target.transform.position.x - gameObject.transform.position.x;
            y = target.transform.position.y - gameObject.transform.position.y;
            // Both offsets are multiplied by -flipNum so the angle matches the parent's facing;
            // e.g. flipNum 1 with the target at x=2, y=1 gives Atan2(-1,-2) ≈ -153°. Slerp scaled
            // by deltaTime*12 eases toward that angle over several frames.
            gameObject.transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(new Vector3(0, 0, Mathf.Atan2(y * -flipNum, x * -flipNum) * Mathf.Rad2Deg)), Time.deltaTime * 12);
        }
        else
        {
            // With no target the rotation resets at once instead of easing back.
            gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
        }

    }
}
