/*
 * Builds, saves and clears indoor rooms under this object, and moves the survivor group between
 * outdoors and indoors. Other scripts talk to it through static fields. CreatRoom and ClearChild
 * set flags that Update acts on in its next frame, and IndoorPortal fills SurvivorList_Transfer,
 * which Update drains a few survivors at a time before MoveOver restores control. Leaving a room
 * saves its drops, zombies and wild survivors under the entry door's name through SL_Control.
 * Entering through that door later rebuilds the same room layout from the saved index.
 */
using System.Collections.Generic;
using UnityEngine;
using SaveGameFree;

/// <summary>
/// Pairs a building type with the room prefabs it can spawn. Creat uses the first entry whose tag
/// matches and whose RoomList is not empty.
/// </summary>
[System.Serializable]
public class IndoorInfo {
    public BuildTag _BuildTag;
    public List<GameObject> RoomList;

    public int A_LastIndex = -1;//上一次随机到的Index（防止重复出现）
}
public class IndoorCreator : MonoBehaviour {
    /// <summary>
    /// Name of the outdoor door last entered. SaveRoomInfo uses it as the save ID, and IndoorPortal
    /// finds that door by this name to return survivors to it.
    /// </summary>
    public string A_EnterDoorName;

    public GameObject ZombieGroup_Indoor;
    public List<IndoorInfo> IndoorList;

    public static bool isCreat;
    public static BuildTag _buildTag;
    public static string enterDoorName;
    /// <summary>
    /// Survivors still waiting to be moved. While it is non-empty, IndoorPortal.Update ignores
    /// clicks.
    /// </summary>
    public static List<GameObject> SurvivorList_Transfer = new List<GameObject>();

    public static bool ClearChild;

    public static Vector3 MoveTarget;
    public static bool IsRoomDoor_Transfer;
    public static bool IsMoveOver = true;//队友进场完毕
    /// <summary>
    /// True when the current room came from saved data rather than a fresh random pick.
    /// </summary>
    public static bool IsLoad;



    private GameObject room;
    /// <summary>
    /// Index of the room prefab now shown. It is saved as RoomIndex so a revisit rebuilds the same
    /// layout.
    /// </summary>
    private int randomIndex = -1;

    private string lastSceneName;
    /// <summary>
    /// Earliest time of the next transfer step. DestroyChild pushes it 0.2 s ahead.
    /// </summary>
    private float nextEnter;
    private int index;


    Transform saveObject;
    void Update() {
        // CreatRoom is static and cannot reach this instance, so it only raises the flag and the
        // room is built here.
        if (isCreat) {
            isCreat = false;
            GameControl.IsIndoor = true;
            Creat();
        }
        if (ClearChild) {
            //清除室外建筑
            SaveRoomInfo();
            DestroyChild();
            ClearChild = false;
        }


        // Runs at most every 0.1 s and moves up to three random survivors per step. For example,
        // five survivors take two steps: three, then two.
        if (SurvivorList_Transfer.Count > 0 && nextEnter < Time.time) {
            if (IsMoveOver) {
                IsMoveOver = false;
            }
            //摄像机移动
            GameObject.FindGameObjectWithTag("MainCamera").transform.position = MoveTarget - new Vector3(0, 0, 10);


            nextEnter = Time.time + 0.1f;
            for (int i = 0; i < 3; i++) {
                index = Random.Range(0, SurvivorList_Transfer.Count);
                // Dead survivors are dropped without being moved. Living ones lose ClickToMove and
                // PolyNavAgent, are placed within 0.3 units of MoveTarget, and are recorded in
                // CameraTarget.survivorGroup_indoor.
                if (SurvivorList_Transfer[index].GetComponent<Health>().Value > 0) {
                    Destroy(SurvivorList_Transfer[index].GetComponent<ClickToMove>());
                    Destroy(SurvivorList_Transfer[index].GetComponent<PolyNavAgent>());
                    SurvivorList_Transfer[index].transform.position = MoveTarget + new Vector3(Random.Range(-0.3f, 0.3f), Random.Range(-0.3f, 0.3f));
                    CameraTarget.survivorGroup_indoor.Add(SurvivorList_Transfer[index]);
                }
                // The picked survivor is removed either way, so every step shrinks the list.
                SurvivorList_Transfer.RemoveAt(index);
                if (SurvivorList_Transfer.Count == 0) {
                    // MoveOver runs half a second after the last survivor is handled.
                    Invoke("MoveOver", 0.5f);
                    break;
                }
            }
        }
    }
    //保存室内当前状态
    private void SaveRoomInfo() {
        // Records the room under A_EnterDoorName, the same key that Creat checks with
        // SL_Control.LoadRoomInfo.
        Save_RoomAttribute roomAttribute = new Save_RoomAttribute();
        roomAttribute.Id = A_EnterDoorName;
        roomAttribute._BuildTag = _buildTag;
        roomAttribute.RoomIndex = randomIndex;

        roomAttribute.PropList = new List<Save_PropAttribute>();
        // Every child of Indoor_Drops is read for GainProp, and its type, result index, position
        // and rotation are stored.
        saveObject = GameObject.FindGameObjectWithTag("Indoor_Drops").transform;
        for (int i = 0; i < saveObject.childCount; i++) {
            Save_PropAttribute propAttribute = new Save_PropAttribute();
            propAttribute.PropType = saveObject.GetChild(i).GetComponent<GainProp>()._PropType;
            propAttribute.Index = saveObject.GetChild(i).GetComponent<GainProp>().ResultIndex;
            propAttribute.Postion = saveObject.GetChild(i).transform.position;
            propAttribute.Roation = saveObject.GetChild(i).transform.rotation;
            roomAttribute.PropList.Add(propAttribute);
        }
        saveObject = GameObject.FindGameObjectWithTag("Indoor_Roles").transform;
        roomAttribute.ZombieGroup = new List<Save_ZombieGroup>();
        roomAttribute.SurviorList = new List<Save_SurvivorAttribute>();
        for (int i = 0; i < saveObject.childCount; i++) {
            // Children tagged ZombieGroup are stored with each member's appearance, health, elite
            // index and position. WildSurvivor children keep only appearance and position, and
            // other children are not saved.
            if (saveObject.GetChild(i).tag.Equals("ZombieGroup")) {
                Save_ZombieGroup group = new Save_ZombieGroup();
                group.ZombieList = new List<Save_ZombieAttribute>();
                group.ZombiePostion = saveObject.GetChild(i).position;
                for (int j = 0; j < saveObject.GetChild(i).childCount; j++) {
                    Save_ZombieAttribute zombieAttribute = new Save_ZombieAttribute();
                    zombieAttribute.Gender = saveObject.GetChild(i).GetChild(j).GetComponent<Z_ProfessionAppearance>()._Gender;
                    zombieAttribute.Profession = saveObject.GetChild(i).GetChild(j).GetComponent<Z_ProfessionAppearance>()._Profession;
                    zombieAttribute.Health = saveObject.GetChild(i).GetChild(j).GetComponent<Health>().Value;
                    zombieAttribute.EliteIndex = saveObject.GetChild(i).GetChild(j).GetComponent<ZombieAI>().A_EliteIndex;
                    zombieAttribute.Postion = saveObject.GetChild(i).GetChild(j).transform.position;
                    group.ZombieList.Add(zombieAttribute);
                }
                roomAttribute.ZombieGroup.Add(group);
            } else if (saveObject.GetChild(i).tag.Equals("WildSurvivor")) {
                Save_SurvivorAttribute survivorAttribute = new Save_SurvivorAttribute();
                survivorAttribute.Gender = saveObject.GetChild(i).GetComponent<ProfessionAppearance>()._Gender;
                survivorAttribute.Profession = saveObject.GetChild(i).GetComponent<ProfessionAppearance>()._Profession;
                survivorAttribute.Postion = saveObject.GetChild(i).transform.position;
                roomAttribute.SurviorList.Add(survivorAttribute);
            }
        }

        SL_Control.SaveRoomInfo(roomAttribute);
    }
    /// <summary>
    /// Ends a transfer. It restores camera follow, game mouse mode and click movement for every
    /// moved survivor, then clears the shared list so the next transfer starts empty.
    /// </summary>
    void MoveOver() {
        IsMoveOver = true;
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera2DFollow>().enabled=true;
        Mouse._MouseType = MouseType.Game;
        // Only a transfer through a room door means the group is back outside.
        if (IsRoomDoor_Transfer) {
            GameControl.IsIndoor = false;
        }

        foreach (GameObject item in CameraTarget.survivorGroup_indoor) {
            item.AddComponent<ClickToMove>();
        }
        CameraTarget.survivorGroup_indoor.Clear();
    }
    /// <summary>
    /// 生成房间
    /// </summary>
    public static void CreatRoom(BuildTag buildTag, string doorName) {
        // Only records the request; Update builds the room in its next frame.
        isCreat = true;
        _buildTag = buildTag;
        enterDoorName = doorName;
    }

    private void Creat() {
        //随机值
        A_EnterDoorName = enterDoorName;
        // A saved entry for this door means the room is restored with its old layout index.
        if (SL_Control.LoadRoomInfo(A_EnterDoorName)) {
            IsLoad = true;
        } else {
            IsLoad = false;
        }
        foreach (IndoorInfo indoorInfo in IndoorList) {
            if (indoorInfo._BuildTag == _buildTag && indoorInfo.RoomList.Count != 0) {

                if (IsLoad) {
                    randomIndex = SL_Control.RoomAttribute.RoomIndex;
                } else {
                    randomIndex = Random.Range(0, indoorInfo.RoomList.Count);
                    while (randomIndex == indoorInfo.A_LastIndex && indoorInfo.RoomList.Count != 1) {//防止本次随机的房间与上次相同，只有一个房间时例外
                        randomIndex = Random.Range(0, indoorInfo.RoomList.Count);
                    }
                }

                // Also updated for loaded rooms, so the next fresh pick avoids the restored
                // layout.
                indoorInfo.A_LastIndex = randomIndex;//记录本次随机到的值

                //清理孩子（不是室内场景不需要清理）
                DestroyChild();

                // Instantiate with a parent keeps the source's position as the local position.
                // Zeroing it places the room at this object's origin, which is where IndoorPortal
                // sends entering survivors.
                indoorInfo.RoomList[randomIndex].transform.position = Vector3.zero;
                room = Instantiate(indoorInfo.RoomList[randomIndex], transform);
                // Only the first matching entry is used; with no match, nothing is cleared or
                // created.
                break;
            }
        }
    }
    /// <summary>
    /// 删除已有的
    /// </summary>
    private void DestroyChild() {

        // The shared zombie target list is emptied together with the room.
        Range_GetZombies.TargetList.Clear();
        // Delays the next transfer step by 0.2 s.
        nextEnter = Time.time + 0.2f;
        for (int i = 0; i < transform.childCount; i++) {
            // Destroy is deferred to the end of the frame, so destroying by index in this loop
            // does not shift the remaining children.
            Destroy(transform.GetChild(i).gameObject);
        }

        foreach (GameObject item in GameObject.FindGameObjectsWithTag("Indoor_Corpse")) {
            Destroy(item);
        }
    }
}
