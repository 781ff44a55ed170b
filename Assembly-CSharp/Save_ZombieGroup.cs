using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Per-group record, nested in Save_RoomAttribute.ZombieGroup.
/// </summary>
[System.Serializable]
public class Save_ZombieGroup
{
    /// <summary>
    /// Null on a new record; assign a list before adding zombies.
    /// </summary>
    public List<Save_ZombieAttribute> ZombieList;
    public Vector3 ZombiePostion;//僵尸组位置
}
