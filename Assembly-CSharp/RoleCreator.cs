/*
 * One-shot spawner: on Start it rolls once to create a zombie group, a survivor, or nothing at its
 * own position under its parent, and then destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoleCreator : MonoBehaviour
{
    public GameObject ZombieGroupPrefab;
    public int ZombieProbability;
    public Vector2 ZombieCount;
    public GameObject SurvivorPrefab;
    public GameObject BigSurvivorPrefab;
    public int SurvivorProbability;
    public List<Profession> _Profession;

    private Profession randomProfession;
    private int probability;
    private GameObject role;

    void Start()
    {
        // Integer Range excludes 101, so the roll runs from 0 to 100; with ZombieProbability 30
        // and SurvivorProbability 20, a roll of 0–30 spawns zombies, 31–50 a survivor and 51–100
        // nothing.
        probability = Random.Range(0, 101);
        if(probability <= ZombieProbability)
        {
            ZombieGroupPrefab.GetComponent<ZombieGroup>().ZombieMaxCount = ZombieCount;
            Instantiate(ZombieGroupPrefab, transform.position, transform.rotation, transform.parent);
        }
        else if(probability >= ZombieProbability && probability <= ZombieProbability + SurvivorProbability)
        {
            // _Profession must hold at least one entry; Strong and StrongBlack use the larger
            // prefab.
            randomProfession = _Profession[Random.Range(0, _Profession.Count)];
            if (randomProfession == Profession.Strong || randomProfession == Profession.StrongBlack)
            {
                CreatSurvivor(BigSurvivorPrefab);
            }
            else
            {
                CreatSurvivor(SurvivorPrefab);
            }           
        }
        
        Destroy(gameObject);
    }

    private void CreatSurvivor(GameObject survivorPref)
    {
        role = Instantiate(survivorPref, transform.position, transform.rotation, transform.parent);
        role.GetComponent<ProfessionAppearance>()._Profession = randomProfession;
        // Keeps SurvivorAI's distance check from removing this survivor.
        role.GetComponent<SurvivorAI>().NotRelease = true;
        role.GetComponent<Health>().DontDestroy = true;
    }
}
