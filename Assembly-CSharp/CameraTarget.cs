using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 摄像机目标: stays at the centre of the SurvivorGroup's members.
/// </summary>
public class CameraTarget : MonoBehaviour
{
    //室内传送中的幸存者（Room 与 IndoorCreator 填入，IndoorCreator.MoveOver 清空）
    public static List<GameObject> survivorGroup_indoor = new List<GameObject>();
    private Transform survivorGroup;

    void Start()
    {
        survivorGroup = GameObject.Find("SurvivorGroup").transform;
    }

    void Update()
    {
        if (survivorGroup.childCount == 0)
        {
            return;
        }
        Vector3 sum = Vector3.zero;
        for (int i = 0; i < survivorGroup.childCount; i++)
        {
            sum += survivorGroup.GetChild(i).position;
        }
        sum = sum / survivorGroup.childCount;
        transform.position = new Vector3(sum.x, sum.y, transform.position.z);
    }
}
