/*
 * Periodically tops up wild survivors around the camera while outdoors. Every ResultTime seconds
 * it counts WildSurvivor-tagged objects whose SurvivorAI is not marked NotRelease. It then spawns
 * one Survivor when that count is below WildSurvivorCount_Show and the party-plus-wild total is
 * under SurvivorCount_Max.
 */
using UnityEngine;

public class WildSurvivorCreator : MonoBehaviour
{
    public GameObject Survivor;
    public GameObject BigSurvivor;
    public int SurvivorCount_Max;
    public int WildSurvivorCount_Show;
    public int _CreatDistance;
    public int _DestroyDistance;
    public float ResultTime;

    public int A_AllCount;

    private int WildSurvivorCount;
    public static int DestroyDistance;
    private float nextTime;
    private GameObject wildSurvivor;
    private GameObject[] wildArray;

    void Awake()
    {
        // Published as a static for other scripts to read.
        DestroyDistance = _DestroyDistance;
    }

    void Start()
    {
        InvokeRepeating("SlowUpdate", 0f, ResultTime);
    }

    void SlowUpdate()
    {
        if (GameControl.IsIndoor) return;

        wildArray = GameObject.FindGameObjectsWithTag("WildSurvivor");
        WildSurvivorCount = 0;
        foreach (GameObject item in wildArray)
        {
            if (!item.GetComponent<SurvivorAI>().NotRelease)
            {
                WildSurvivorCount += 1;
            }
        }

        A_AllCount = SurvivorGroup.SurvivorCount + WildSurvivorCount;

        if (WildSurvivorCount < WildSurvivorCount_Show && A_AllCount < SurvivorCount_Max)
        {
            wildSurvivor = Instantiate(Survivor, null);
            // Rotating (0, _CreatDistance) by a random whole-degree angle places the spawn on a
            // circle around the camera.
            wildSurvivor.transform.position =
                Quaternion.Euler(0, 0, Random.Range(0, 360)) * new Vector2(0, _CreatDistance) + (Vector3)Camera2DFollow.CameraPosition;
        }
    }
}
