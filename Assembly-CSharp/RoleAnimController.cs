/*
 * Drives a character's Animator from movement and combat calls, using SyrviorMotion member names
 * as the parameter names, so those names must match the Animator's parameters. Start caches the
 * survivor attributes or the zombie boss flag according to the tag. A 0.1 s loop then compares the
 * position with the previous tick to set the walk bools, and non-boss zombies use Walk2 at night.
 * SurvivorAI calls Attack and BeHit, and Death fires its trigger.
 */
using System;
using UnityEngine;

public class RoleAnimController : MonoBehaviour
{
    Animator anim;
    SyrviorMotion[] motionArray;
    Vector3 positionTemp;    //位置
    private SurvivorAttributes _survivorAttributes; //幸存者属性
    private bool isBoss;    //是否是老师傅

    void Start()
    {
        if(gameObject.tag.Equals("Survivor")
            || gameObject.tag.Equals("WildSurvivor"))
        {
            _survivorAttributes = gameObject.GetComponent<SurvivorAttributes>();
        }
        if (gameObject.tag.Equals("Zombie"))
        {
            isBoss = gameObject.GetComponent<ZombieAI>().IsBoss;
        }

        anim = gameObject.GetComponent<Animator>();
        
        motionArray = Enum.GetValues(typeof(SyrviorMotion)) as SyrviorMotion[];//获取枚举类型数组

        InvokeRepeating("SlowUpdate", 0f, 0.1f);
    }

    void SlowUpdate()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        // Moving more than 0.005 units within 0.1 s counts as walking; positionTemp starts at the
        // origin, so the first tick usually reads as moving.
        if (Vector3.Distance(positionTemp, transform.position) > 0.005f)
        {
            if(gameObject.tag.Equals("Zombie")
                && DateFromGame.IsNight && !isBoss)
            {
                anim.SetBool(SyrviorMotion.Walk2.ToString(), true);
            }
            else
            {
                // A non-boss zombie moving by day clears Walk2, so the night walk does not carry
                // into the day.
                if (gameObject.tag.Equals("Zombie")&& !isBoss)
                {
                    anim.SetBool(SyrviorMotion.Walk2.ToString(), false);
                }
                anim.SetBool(SyrviorMotion.Walk.ToString(), true);
            }
        }
        else
        {
            // Stopping clears only the bool for the current time of day.
            if (gameObject.tag.Equals("Zombie")
                && DateFromGame.IsNight && !isBoss)
            {
                anim.SetBool(SyrviorMotion.Walk2.ToString(), false);
            }
            else
            {
                anim.SetBool(SyrviorMotion.Walk.ToString(), false);
            }
        }
        positionTemp = transform.position;
    }

    /// <summary>
    /// 攻击
    /// </summary>
    /// <param name="play"></param>
    public void Attack(bool play)
    {
        // Survivors at level 3 or above use Attack2, other survivors and zombies use Attack, and
        // any other object gets no change.
        if(null!=_survivorAttributes && _survivorAttributes.Level >= 3)
        {
            anim.SetBool(SyrviorMotion.Attack2.ToString(), play);
        }
        else if (null != _survivorAttributes)
        {
            anim.SetBool(SyrviorMotion.Attack.ToString(), play);
        }
        else if (gameObject.tag.Equals("Zombie"))
        {
            anim.SetBool(SyrviorMotion.Attack.ToString(), play);
        }
    }
    
    /// <summary>
    /// 受击
    /// </summary>
    public void BeHit()
    {
        anim.SetTrigger(SyrviorMotion.BeHit.ToString());
    }
    /// <summary>
    /// 死亡
    /// </summary>
    public void Death()
    {
        anim.SetTrigger(SyrviorMotion.Death.ToString());
    }
}
