/*
 * Destroys any zombie or wild survivor that touches it, by trigger or by collision. A zombie also
 * lowers ZombieCreator.ZombieCount and is removed from Range_GetZombies.TargetList, so the list
 * keeps no reference to the destroyed object.
 */
using System.Collections.Generic;
using UnityEngine;
using SaveGameFree;

public class Obstacle : MonoBehaviour {

    private void OnTriggerEnter2D(Collider2D coll) {
        if (coll.tag.Equals("Zombie")) {
            ZombieCreator.ZombieCount--;
            Range_GetZombies.TargetList.Remove(coll.gameObject);
            Destroy(coll.gameObject);
        }
        if (coll.tag.Equals("WildSurvivor")) {
            Destroy(coll.gameObject);
        }
    }
    private void OnCollisionEnter2D(Collision2D coll) {
        if (coll.gameObject.tag.Equals("Zombie")) {
            ZombieCreator.ZombieCount--;
            Range_GetZombies.TargetList.Remove(coll.gameObject);
            Destroy(coll.gameObject);
        }
        if (coll.gameObject.tag.Equals("WildSurvivor")) {
            Destroy(coll.gameObject);
        }
    }
}
