/*
 * Spawns a zombie emitter group at the boss's position and passes the boss's horizontal scale as
 * the group's emission direction.
 */
using UnityEngine;

public class BossAbility : MonoBehaviour
{
    public GameObject ZombieEmitterGroup;
    private GameObject zombieGroup;

    private void ZombieEmission()
    {
        zombieGroup = Instantiate(ZombieEmitterGroup, transform.position, Quaternion.Euler(0, 0, 0));
        zombieGroup.GetComponent<ZombieGroup>().A_EmitterFlip = transform.localScale.x;
    }
}
