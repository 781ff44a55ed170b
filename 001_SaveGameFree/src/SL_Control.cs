using SaveGameFree;
using UnityEngine;

/// <summary>
/// 存储与读取控制: rooms are kept through Saver under their Id, the name of the door they were
/// entered by.
/// </summary>
public class SL_Control : MonoBehaviour
{
    //当前读取的房间
    public static Save_RoomAttribute RoomAtribute;

    public static void SaveRoomInfo(Save_RoomAttribute roomAttribute)
    {
        Saver.Save(roomAttribute, roomAttribute.Id);
    }

    /// <summary>
    /// Returns false and leaves RoomAtribute as it was when no room was kept under that id.
    /// </summary>
    public static bool LoadRoomInfo(string id)
    {
        Save_RoomAttribute roomAttribute = Saver.Load<Save_RoomAttribute>(id);
        if (null == roomAttribute)
        {
            return false;
        }
        RoomAtribute = roomAttribute;
        return true;
    }
}
