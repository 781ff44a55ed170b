/*
 * Makes a door that the player clicks to send the survivor group through it. A click while
 * hovering arms the door, and the next survivor touching its trigger starts the transfer. An
 * outdoor door asks IndoorCreator to build its room and targets the CreatorRoom position. A door
 * tagged RoomDoor has IndoorCreator save and clear the room, and targets the Point of the outdoor
 * door that was entered. Transfer then hands every SurvivorGroup child to IndoorCreator to move.
 */
using SaveGameFree;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class IndoorPortal : MonoBehaviour {
    public BuildTag BuildTag = BuildTag.Houses;

    private GameObject ui_Door;
    private bool isCanEnter;

    /// <summary>
    /// 鼠标悬停在上面
    /// </summary>
    private bool isSelect;
    private bool creatOver;
    private Vector3 moveTarget;
    private Vector2 targetDoor;
    private float nextEnter;
    private List<GameObject> survivorList = new List<GameObject>();
    private int index;

    private bool isRoomDoor;
    private void Awake() {
        if (!gameObject.tag.Equals("RoomDoor")) {
            // Each outdoor door gets a random name made from its tag, two uppercase letters and a
            // number. The name is its room save ID and lets a room door find it again.
            name = string.Format("Door_{0}_{1}{2}{3}", BuildTag, (char)Random.Range(65, 90), (char)Random.Range(65, 90), Random.Range(0, 99999999));
        } else {
            isRoomDoor = true;
        }
    }
    void Start() {
        ui_Door = transform.Find("UI_Door").gameObject;
        ui_Door.SetActive(false);
    }
    void Update() {
        // Clicks are ignored while a transfer is still running, and any click off the door disarms
        // it.
        if (Input.GetMouseButtonDown(0) && IndoorCreator.SurvivorList_Transfer.Count == 0) {
            if (isSelect ) {

                isCanEnter=true;
            } else {
                isCanEnter = false;
            }
        }
    }
    private void OnTriggerStay2D(Collider2D coll) {
        if (isCanEnter&&coll.tag.Equals("Survivor")) {
            if (!isRoomDoor && !creatOver) {
                creatOver = true;
                IndoorCreator.CreatRoom(BuildTag, gameObject.name);
            } else {
                //清理
                Range_GetZombies.TargetList.Clear();
            }
            Transfer();
        }
    }
    private void OnMouseOver() {
        // The prompt appears only when no transfer is moving survivors.
        if (IndoorCreator.IsMoveOver) {
            ui_Door.SetActive(true);
            isSelect = true;
        }
    }
    private void OnMouseExit() {
        ui_Door.SetActive(false);
        isSelect = false;
    }
    /// <summary>
    /// 转移成员
    /// </summary>
    private void Transfer() {
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera2DFollow>().enabled=false;
        isSelect = false;
        // Resetting isCanEnter stops the trigger from firing again on the next physics step.
        isCanEnter = false;
        creatOver = false;
        if (isRoomDoor) {
            IndoorCreator.ClearChild = true;
            moveTarget = GameObject.Find(GameObject.Find("CreatorRoom").GetComponent<IndoorCreator>().A_EnterDoorName).transform.Find("Point").position;
        } else {
            moveTarget = GameObject.Find("CreatorRoom").transform.position;
        }

        IndoorCreator.IsRoomDoor_Transfer = isRoomDoor;
        IndoorCreator.MoveTarget = moveTarget;
        IndoorCreator.SurvivorList_Transfer = new List<GameObject>();
        for (int i = 0; i < GameObject.Find("SurvivorGroup").transform.childCount; i++) {
            IndoorCreator.SurvivorList_Transfer.Add(GameObject.Find("SurvivorGroup").transform.GetChild(i).gameObject);
        }
        
        
    }
}
