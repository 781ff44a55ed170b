/*
 * Spawns and steers a group of zombies held as its children. DelayStart runs on the group's first
 * frame, or once the camera comes within CloseCreatRange if CloseToCreat is set. It rolls a group
 * size and elite share and creates the elites at once. Normal zombies are created immediately, or
 * for emitters released one per 0.1 s with a push. On a random route timer Update refreshes
 * MovePoint, which each child's RandomMove follows, and destroys the group once it is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZombieGroup : MonoBehaviour
{
    public bool IsEmitter;
    public Vector2 EmitterPower;
    public bool DontDestroy;
    public bool DontPatrol;
    public bool DontCount;
    public Vector2 ZombieMaxCount;
    public Vector2 EliteRatio;
    public Vector2 ChangeRouteTime;
    public Vector2 MovePoint;
    public int ZombieCount;
    public float A_EmitterFlip;
    public bool A_IsIndoorZombie;

    public bool CloseToCreat;
    public float CloseCreatRange;

    public GameObject ZobieModel_Nomal;
    public List<GameObject> ZombieModel_Elite;

    private float nextTime;
    private int eliteCount, eliteIndex;
    private GameObject zombie;
    private Vector2 _movePoint;
    private bool isStart;

    private int count;
    private int emitterCount;
    private float emitterTime;

    private void DelayStart()
    {
        isStart = true;
        _movePoint = MovePoint;
        // Sizes come from the Vector2 min and max, truncated; for example, (10, 20) with a ratio
        // of (20, 30) percent might give 15 × 0.25 = 3 elites, leaving 12 normal.
        ZombieCount = (int)Random.Range(ZombieMaxCount.x, ZombieMaxCount.y);
        eliteCount = (int)(ZombieCount * Random.Range(EliteRatio.x * 0.01f, EliteRatio.y * 0.01f));
        // Only wandering outdoor groups count toward ZombieCreator's cap; other groups spawn
        // nothing while IndoorCreator.IsLoad is set.
        if (!A_IsIndoorZombie && !DontPatrol && !DontCount)
            ZombieCreator.ZombieCount += ZombieCount;
        else if (IndoorCreator.IsLoad) 
            return;

        for (int i = 0; i < eliteCount; i++)
        {
            eliteIndex = Random.Range(0, ZombieModel_Elite.Count);
            zombie = Instantiate(ZombieModel_Elite[eliteIndex], transform);
            zombie.GetComponent<Health>().DontDestroy = DontDestroy;
            zombie.GetComponent<Health>().CloseToCreat = CloseToCreat;
            zombie.GetComponent<ZombieAI>().A_IsRoomZombie = A_IsIndoorZombie;
            zombie.GetComponent<ZombieAI>().A_EliteIndex = eliteIndex;
            zombie.transform.localPosition = new Vector3(Random.Range(-0.5f, 0.5f),Random.Range(-0.5f, 0.5f),0);
            // This second assignment replaces the first, so elites end up within a unit circle
            // around the group.
            zombie.transform.localPosition = Random.insideUnitCircle;
        }

        ZombieCount -= eliteCount;

        if (!IsEmitter)
        {
            for (int i = 0; i < ZombieCount; i++)
            {
                CreatZombie();
            }
        }
        // The number of normal zombies an emitter will release over time.
        count = ZombieCount;
    }
    void Update()
    {
        if (!CloseToCreat && !isStart ||
            (CloseToCreat && !isStart && Vector2.Distance(Camera2DFollow.CameraPosition, transform.position) < CloseCreatRange))
        {
            DelayStart();
        }

        if (IsEmitter && emitterCount < count && emitterTime < Time.time)
        {
            emitterTime = Time.time + 0.1f;
            emitterCount++;
            CreatZombie();
        }

        ZombieCount = transform.childCount;
        if (nextTime < Time.time)
        {
            // An empty group that has spawned removes itself unless DontDestroy is set; the check
            // runs only on the route timer.
            if (ZombieCount <= 0 && !DontDestroy && isStart)
            {
                Destroy(gameObject);
            }

            nextTime = Time.time + Random.Range(ChangeRouteTime.x, ChangeRouteTime.y);
            // Outside peaceful mode, groups roam within MoveRange of the camera. In peaceful mode,
            // a group whose MovePoint.y was zero wanders within 17 units of the origin, and other
            // groups keep their inspector point.
            if (!GameControl.IsPeaceful)
            {
                MovePoint = Random.insideUnitCircle * ZombieCreator.MoveRange + Camera2DFollow.CameraPosition;
            }
            else if (_movePoint.y == 0)
            {
                MovePoint = Random.insideUnitCircle * 17;
            }
            else
            {
                MovePoint = new Vector2(_movePoint.x, _movePoint.y);
            }
        }
    }
    void CreatZombie()
    {
        zombie = Instantiate(ZobieModel_Nomal, transform);
        zombie.GetComponent<Health>().DontDestroy = DontDestroy;
        zombie.GetComponent<Health>().CloseToCreat = CloseToCreat;
        zombie.GetComponent<ZombieAI>().A_IsRoomZombie = A_IsIndoorZombie;

        // Emitted zombies start closer together, within half a unit.
        zombie.transform.localPosition = Random.insideUnitCircle * (IsEmitter ? 0.5f : 1);

        if (IsEmitter)
        {
            // Navigation is switched off so the push acts freely, then RandomMove re-enables it
            // after 0.5–1 s. A_EmitterFlip (the boss's x scale) picks the side; for example, -1
            // pushes right.
            zombie.GetComponent<RandomMove>().RecoveryMove_Delay(Random.Range(0.5f, 1f));
            zombie.GetComponent<PolyNavAgent>().enabled = false;
            zombie.GetComponent<Rigidbody2D>().AddForce(
                Vector2.left * Random.Range(EmitterPower.x, EmitterPower.y) * A_EmitterFlip);
        }
    }
}
