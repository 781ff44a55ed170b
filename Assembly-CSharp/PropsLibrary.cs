using UnityEngine;
/// <summary>
/// 资源库
/// </summary>
public class PropsLibrary : MonoBehaviour {

    //药物预制体
    public GameObject Medicine;
    //食物预制体
    public GameObject Food;
    //弹药预制体
    public GameObject Ammo;
    //近战预制体
    public GameObject Melee;
    //远程预制体
    public GameObject Remote;
}
