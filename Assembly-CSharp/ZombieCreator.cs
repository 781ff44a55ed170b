/*
 * Spawns outdoor zombie groups and weekly bosses around the camera. The CreatStop and
 * CreatActivate Invoke chain alternates spawning between active and paused windows of random
 * length. While active and outdoors, Update adds a group every ResultTime seconds as long as the
 * static ZombieCount is below ZombieCount_Show. Groups raise that count when they start. When
 * DateFromGame's week advances, a boss spawn begins and retries every 0.5 s until a boss exists.
 * The camera shake and announcement then play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZombieCreator : MonoBehaviour
{
    public GameObject ZombieGroup;
    public int ZombieCount_Max;
    public int ZombieCount_Show;
    public int _CreatDistance;
    public int _DestroyDistance;
    public int _MoveRange;
    public float ResultTime;
    public Vector2 CreatTime;
    public Vector2 CreatWaitingTime;

    public static int ZombieCount;
    public static int DestroyDistance;
    public static int MoveRange;
    public List<GameObject> BossList;

    public bool A_ActivateCreat = true;

    private float nextTime, _resultTime;
    private GameObject zombie, boss;

    private int week;

    private GameObject creatorRoom;
    void Awake()
    {
        // The statics are reset or republished on each load, so the count starts from zero in
        // every scene.
        ZombieCount = 0;
        DestroyDistance = _DestroyDistance;
        MoveRange = _MoveRange;
        creatorRoom = GameObject.Find("CreatorRoom");
    }
    void Start()
    {
        // Starting from the current week means no boss spawns for a week already reached.
        week = DateFromGame.Week;
        Invoke("CreatStop", Random.Range(CreatTime.x, CreatTime.y));
    }

    void CreatActivate()
    {
        A_ActivateCreat = true;
        Invoke("CreatStop", Random.Range(CreatTime.x, CreatTime.y));
    }

    void CreatStop()
    {
        A_ActivateCreat = false;
        Invoke("CreatActivate", Random.Range(CreatWaitingTime.x, CreatWaitingTime.y));
    }
    void Update()
    {
        if (GameControl.IsIndoor) return;

        if (!A_ActivateCreat) return;

        if (ZombieCount < 0) ZombieCount = 0;
        if (nextTime < Time.time && ZombieCount < ZombieCount_Show)
        {
            nextTime = Time.time + ResultTime;
            zombie = Instantiate(ZombieGroup, null);
            // With CloseToCreat false, the group spawns its zombies on its first frame rather than
            // waiting for the camera to approach.
            zombie.GetComponent<ZombieGroup>().CloseToCreat = false;
            zombie.transform.position = Quaternion.Euler(0, 0, Random.Range(0, 360)) * new Vector2(0, _CreatDistance) + (Vector3)Camera2DFollow.CameraPosition;
        }

        if (week < DateFromGame.Week)
        {
            week = DateFromGame.Week;
            CreatBoss();
        }

    }

    void CreatBoss()
    {
        // A boss spawns only outdoors and while CreatorRoom has no children; otherwise nothing
        // spawns and the confirm keeps retrying.
        if (!GameControl.IsIndoor && creatorRoom.transform.childCount == 0)
        {
            StartCoroutine(DelayCreat());
        }

        Invoke("BossConfirm", .5f);
    }

    /// <summary>
    /// Runs 0.5 s after CreatBoss, after DelayCreat's 0.1 s wait. Clearing boss after the confirm
    /// lets the next week's spawn start fresh.
    /// </summary>
    void BossConfirm()
    {
        if (boss == null)
        {
            CreatBoss();
        }
        else
        {
            boss = null;
            Camera2DFollow.CameraShake(0.05f, 3f);
            GameObject.Find("BossComing_").GetComponent<Animator>().SetTrigger("Play");
        }
    }

    IEnumerator DelayCreat()
    {
        yield return new WaitForSeconds(0.1f);
        // Prevents a second boss if an earlier coroutine has already created one.
        if (null == boss)
        {
            boss = Instantiate(BossList[Random.Range(0, BossList.Count)], null);
            boss.transform.position =
                Quaternion.Euler(0, 0, Random.Range(0, 360)) * new Vector2(0, _CreatDistance)
                + (Vector3)Camera2DFollow.CameraPosition;
        }
    }

}
