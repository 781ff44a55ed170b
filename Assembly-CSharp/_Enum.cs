using UnityEngine;
/// <summary>
/// 枚举类
/// </summary>
public class _Enum : MonoBehaviour {

}
