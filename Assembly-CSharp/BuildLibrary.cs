/*
 * On Start, fills the slots tagged Build_Functional with building prefabs of specific types. Slots
 * are split by size. Gun shops, restaurants and shops go only to 2x3 slots; the leftover 2x3 slots
 * and all 4x6 slots are then merged for hospitals, police and schools, and whatever remains is
 * filled from NotEnterLibrary. Each pass filters its library by BuildTag and size, picks random
 * slots, and replaces each one with a random matching prefab.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildLibrary : MonoBehaviour {
    public static int Count;//记录全部
    public static int Max = 3;



    public int HospitalCount;
    public int PoliceCount;
    public int GunShopCount;
    public int ShopCount;
    public int RestaurantCount;
    public int SchoolCount;
    public List<GameObject> FunctionalLibrary;
    public List<GameObject> HouseLibrary;
    public List<GameObject> NotEnterLibrary;

    private List<GameObject> blueprintList;
    private List<GameObject> blueprintList2x3;
    private List<GameObject> blueprintList4x6;
    private List<GameObject> accordBuildings_2x3;
    private List<GameObject> accordBuildings_4x6;
    private int randomBlueprint;
    private int randomBuild;
    private GameObject build;


    // Use this for initialization
    void Start() {
        blueprintList = new List<GameObject>();
        blueprintList2x3 = new List<GameObject>();
        blueprintList4x6 = new List<GameObject>();
        foreach (GameObject blueprint in GameObject.FindGameObjectsWithTag("Build_Functional")) {
            switch (blueprint.GetComponent<Blueprint>().Size) {
                case BuildSize._2x3:
                    blueprintList2x3.Add(blueprint);
                    break;
                case BuildSize._4x6:
                    blueprintList4x6.Add(blueprint);
                    break;
                default:
                    break;
            }
        }
        // Order matters: the 2x3-only types claim small slots first, so the later types take
        // whatever small slots they leave.
        ConfirmBuildType(BuildTag.GunShop,GunShopCount,ref blueprintList2x3, FunctionalLibrary);
        ConfirmBuildType(BuildTag.Restaurant, RestaurantCount, ref blueprintList2x3, FunctionalLibrary);
        ConfirmBuildType(BuildTag.Shop, ShopCount, ref blueprintList2x3, FunctionalLibrary);
        foreach (GameObject item in blueprintList2x3) {
            blueprintList.Add(item);
        }
        foreach (GameObject item in blueprintList4x6) {
            blueprintList.Add(item);
        }

        ConfirmBuildType(BuildTag.Hospital, HospitalCount, ref blueprintList, FunctionalLibrary);
        ConfirmBuildType(BuildTag.Police, PoliceCount, ref blueprintList, FunctionalLibrary);
        ConfirmBuildType(BuildTag.School, SchoolCount, ref blueprintList, FunctionalLibrary);

        //确定不可进入建筑
        ConfirmBuildType(BuildTag.NotEnter, int.MaxValue,ref blueprintList, NotEnterLibrary);



    }
    /// <summary>
    /// Makes up to buildCount attempts. Each attempt picks a random slot and builds from the prefab
    /// list for that slot's size. An attempt whose size list is empty places nothing and leaves the
    /// slot for later passes. For example, with PoliceCount 2 and only 2x3 police prefabs, one
    /// building is placed if one of the two picks lands on a 4x6 slot.
    /// </summary>
    void ConfirmBuildType(BuildTag buildTag,int buildCount, ref List<GameObject> _blueprintList, List<GameObject> buildLibrary) {
        accordBuildings_2x3 = new List<GameObject>();
        accordBuildings_4x6 = new List<GameObject>();
        foreach (GameObject item in buildLibrary) {
            if(item.GetComponent<BuildPrefab>()._BuildTag == buildTag) {
                switch (item.GetComponent<BuildPrefab>()._BuildSize) {
                    case BuildSize._2x3:
                        accordBuildings_2x3.Add(item);
                        break;
                    case BuildSize._4x6:
                        accordBuildings_4x6.Add(item);
                        break;
                    default:
                        break;
                }
            }
        }

        for (int i = 0;i< buildCount; i++) {
            if (_blueprintList.Count == 0) {
                break;
            }
            // randomBlueprint is a field so that Build can reach the chosen slot without taking a
            // parameter.
            randomBlueprint= Random.Range(0, _blueprintList.Count);
            switch (_blueprintList[ randomBlueprint].GetComponent<Blueprint>().Size) {
                case BuildSize._2x3:
                    Build(accordBuildings_2x3, ref _blueprintList);
                    break;
                case BuildSize._4x6:
                    Build(accordBuildings_4x6, ref _blueprintList);
                    break;
                default:
                    break;
            }
        }
        
    }
   
    /// <summary>
    /// Returns without touching the slot when no prefab fits, so the slot stays available.
    /// </summary>
    void Build(List<GameObject> accordBuildings, ref List<GameObject> _blueprintList) {
        if(accordBuildings.Count <= 0) {
            return;
        }
        randomBuild = Random.Range(0, accordBuildings.Count);
        // Parented to the slot's parent so that copying the local position lands the building on
        // the slot.
        build = Instantiate(accordBuildings[randomBuild], _blueprintList[randomBlueprint].transform.parent);
        build.transform.localPosition = _blueprintList[randomBlueprint].transform.localPosition;

        // Destroy is deferred to the end of the frame, but RemoveAt takes the slot out of later
        // picks at once.
        Destroy(_blueprintList[randomBlueprint]);
        _blueprintList.RemoveAt(randomBlueprint);
    }
}
