using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 近战武器的图片列表
/// </summary>
public class MeleeImgList : MonoBehaviour {
    //武器图片列表
    public List<Sprite> HandMeleeList;
}
