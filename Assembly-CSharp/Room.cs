/*
 * On start, marks the game as indoors and picks a random Door_Down object's Point as the entry. It
 * moves the camera there and lists every SurvivorGroup child. Update then places up to three
 * random survivors near that point every 0.1 s until the list is empty.
 */
using System.Collections.Generic;
using UnityEngine;
public class Room : MonoBehaviour {
    private Transform mainPoint;
    private GameObject[] door_down;

    //队友传送
    private List<GameObject> survivorList;

    private float nextEnter;
    private int index;

    // Use this for initialization
    void Start() {
        GameControl.IsIndoor = true;

        door_down = GameObject.FindGameObjectsWithTag("Door_Down");
        // Needs at least one object tagged Door_Down that has a child named Point.
        mainPoint = door_down[Random.Range(0, door_down.Length)].transform.Find("Point");
        survivorList = new List<GameObject>();
        for (int i = 0; i < GameObject.Find("SurvivorGroup").transform.childCount; i++) {
            survivorList.Add(GameObject.Find("SurvivorGroup").transform.GetChild(i).gameObject);
        }
        GameObject.FindGameObjectWithTag("MainCamera").transform.position = mainPoint.position;
    }

    void Update() {
        if (survivorList.Count > 0 && nextEnter < Time.time) {
            nextEnter = Time.time + 0.1f;
            for (int i = 0; i < 3; i++) {
                index = Random.Range(0, survivorList.Count);
                // Each survivor's move target becomes the entry point and its PolyNavAgent is
                // disabled. It is then placed within 0.3 units of the point.
                survivorList[index].GetComponent<ClickToMove>().SetMoveTarget(mainPoint.position);
                survivorList[index].GetComponent<PolyNavAgent>().enabled = false;
                survivorList[index].transform.position = mainPoint.position + new Vector3(Random.Range(-0.3f, 0.3f), Random.Range(-0.3f, 0.3f));
                CameraTarget.survivorGroup_indoor.Add(survivorList[index]);
                survivorList.RemoveAt(index);
                if (survivorList.Count == 0) {
                    break;
                }
            }
        }
    }
}
