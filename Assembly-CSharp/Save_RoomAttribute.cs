/*
 * Serializable save record for one room: an id, a build tag, a room index, and lists of saved
 * props, zombie groups and survivors, each exposed by a plain get/set property.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Save_RoomAttribute {
    private string id;

    public string Id
    {
        get { return id; }
        set { id = value; }
    }

    private BuildTag _buildTag;

    public BuildTag _BuildTag
    {
        get { return _buildTag; }
        set { _buildTag = value; }
    }

    private int roomIndex;

    public int RoomIndex
    {
        get { return roomIndex; }
        set { roomIndex = value; }
    }


    /// <summary>
    /// These lists stay null until a setter assigns them, so any reader must handle a null list.
    /// </summary>
    private List<Save_PropAttribute> propList;

    public List<Save_PropAttribute> PropList
    {
        get { return propList; }
        set { propList = value; }
    }

    private List<Save_ZombieGroup> zombieGroup;

    public List<Save_ZombieGroup> ZombieGroup
    {
        get { return zombieGroup; }
        set { zombieGroup = value; }
    }

    private List<Save_SurvivorAttribute> surviorList;

    public List<Save_SurvivorAttribute> SurviorList
    {
        get { return surviorList; }
        set { surviorList = value; }
    }

}
