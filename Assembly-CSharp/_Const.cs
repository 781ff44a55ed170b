/*
 * Holds the object names and tags that the code passes to GameObject.Find and
 * FindGameObjectWithTag. Objects and tags in the scene must match these strings exactly, or those
 * lookups find nothing.
 */
using UnityEngine;
/// <summary>
/// 常量类
/// </summary>
/// 
public class _Const : MonoBehaviour {
    public const string MAIN_CAMERA = "MainCamera";
    public const string SURVIVOR = "Survivor";
    public const string WILD_SURVIVOR = "WildSurvivor";
    public const string ZOMBIE = "Zombie";
    public const string SURVIVOR_GROUP = "SurvivorGroup";
    public const string ZOMBIE_GROUP = "ZombieGroup";
    public const string Scene = "Scene";
    public const string BUILD_LIBRARY = "BuildLibrary";
    public const string GAME_CONTROL = "GameControl";
    public const string BUILD_FUNCTIONAL = "Build_Functional";
    public const string BUILD_HOUSES = "Build_Houses";
    public const string BUILD_NOTENTER = "Build_NotEnter";
    public const string EXPLODE = "Explode";
    public const string ROOM_DOOR = "RoomDoor";

    /// <summary>
    /// SL_Group assigns these tags to its load groups, and Pickup looks up the drops group by its
    /// tag.
    /// </summary>
    public const string INDOOR_DROPS = "Indoor_Drops";
    public const string INDOOR_ROLES = "Indoor_Roles";
    public const string INDOOR_CORPSE = "Indoor_Corpse";
    // Use this for initialization
    void Start () {
		
	}
	
}
