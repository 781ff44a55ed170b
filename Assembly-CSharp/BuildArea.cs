/*
 * Fills this object's child blueprint slots when it wakes. Slots are first split by NotEnter.
 * FunctionalBuildCount random enterable slots are only tagged Build_Functional and left in place
 * for BuildLibrary to fill. Then HousesCount random enterable slots get house prefabs, and every
 * remaining slot, enterable or not, gets a not-enterable prefab. Each placement copies a random
 * prefab of the slot's size to the slot's local position and destroys the slot.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildArea : MonoBehaviour {
    public int FunctionalBuildCount;
    public int HousesCount;

    private int buildCount;
    private int randomIndex;
    private List<GameObject> blueprintList;
    private List<GameObject> notEnterList;
    private List<GameObject> buildList2x3;
    private List<GameObject> buildList4x6;
    private GameObject build;
    private void Awake() {
        blueprintList = new List<GameObject>();
        notEnterList = new List<GameObject>();
        for (int i = 0; i < transform.childCount; i++) {
            if (!transform.GetChild(i).gameObject.GetComponent<Blueprint>().NotEnter) {
                blueprintList.Add(transform.GetChild(i).gameObject);
            } else {
                notEnterList.Add(transform.GetChild(i).gameObject);
            }
        }

        //设置功能建筑
        while (buildCount < FunctionalBuildCount) {
            randomIndex = Random.Range(0, blueprintList.Count);
            // Tagging in Awake matters because BuildLibrary.Start finds these slots by tag, and
            // Awake of scene-loaded objects runs before any Start.
            blueprintList[randomIndex].tag = "Build_Functional";
            // The slot is removed only from the list, not destroyed, so it survives for
            // BuildLibrary and stays out of the house and filler passes.
            blueprintList.RemoveAt(randomIndex);
            buildCount++;
        }
        // buildCount is shared with ConfirmBuildType as its placement counter, so it has to start
        // at zero before the house pass.
        buildCount = 0;

        ConfirmBuildType(GameObject.Find("BuildLibrary").GetComponent<BuildLibrary>().HouseLibrary, HousesCount);

        for (int i = 0; i < blueprintList.Count; i++) {
            notEnterList.Add(blueprintList[i]);
        }
        // Leftover enterable slots join the not-enterable ones. With int.MaxValue as the cap, the
        // filler pass stops only when this list empties.
        blueprintList = notEnterList;
        ConfirmBuildType(GameObject.Find("BuildLibrary").GetComponent<BuildLibrary>().NotEnterLibrary, int.MaxValue);




    }

    /// <summary>
    /// Sorts the library prefabs into 2x3 and 4x6 lists. It then fills random slots from
    /// blueprintList until buildCount reaches the cap or the list runs out, taking each prefab from
    /// the list that matches the slot's Size.
    /// </summary>
    private void ConfirmBuildType(List<GameObject> buildLibrary, int _buildCount) {
        if (_buildCount <= 0) {
            return;
        }
        buildList2x3 = new List<GameObject>();
        buildList4x6 = new List<GameObject>();
        foreach (GameObject item in buildLibrary) {
            switch (item.GetComponent<BuildPrefab>()._BuildSize) {
                case BuildSize._2x3:
                    buildList2x3.Add(item);
                    break;
                case BuildSize._4x6:
                    buildList4x6.Add(item);
                    break;
                default:
                    break;
            }
        }

        //设置建筑
        while (buildCount < _buildCount) {
            randomIndex = Random.Range(0, blueprintList.Count);
            if (blueprintList.Count == 0) {
                return;
            }
            switch (blueprintList[randomIndex].GetComponent<Blueprint>().Size) {
                case BuildSize._2x3:
                    Build(buildList2x3);
                    break;
                case BuildSize._4x6:
                    Build(buildList4x6);
                    break;
                default:
                    break;
            }
            // Build reads blueprintList[randomIndex], so the slot is destroyed and removed only
            // after it has been copied from.
            Destroy(blueprintList[randomIndex]);
            blueprintList.RemoveAt(randomIndex);
            buildCount++;
            if (blueprintList.Count <= 0) {
                break;
            }
        }
    }
    /// <summary>
    /// The copy is parented to this area, the same parent as the slots, so copying localPosition
    /// puts it exactly on the slot.
    /// </summary>
    void Build(List<GameObject> buildList) {
        build = Instantiate(buildList[Random.Range(0, buildList.Count)], transform);
        build.transform.localPosition = blueprintList[randomIndex].transform.localPosition;
    }
}
