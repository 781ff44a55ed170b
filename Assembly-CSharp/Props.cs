/*
 * Turns a placeholder into one random item. 0.2 s after Start it counts the enabled type flags and
 * picks one of them. It instantiates the matching prefab from the PropsLibrary on GameControl
 * under the same parent, then destroys itself. Flags are checked in a fixed order (food, medicine,
 * ammo, melee, remote), and typeIndex advances only on enabled ones, so the roll selects the n-th
 * enabled type.
 */
using UnityEngine;
/// <summary>
/// 物品
/// </summary>
public class Props : MonoBehaviour {

    //食物
    public bool Food;
    //药物
    public bool Medicine;
    //弹药
    public bool Ammo;
    //近战武器
    public bool Weapon_Melee;
    //远程武器
    public bool Weapon_Remote;

    //随机索引
    private int randomIndex;
    //资源类型索引（+1，用于随机判断）
    private int typeIndex;
    //类型数量
    private int typeCount = 1;
    //预制体库
    private PropsLibrary propsLibrary;
    
    // Use this for initialization
    void Start()
    {
        Invoke("Drop", 0.2f);
    }

    /// <summary>
    /// 掉落
    /// </summary>
    private void Drop()
    {
        propsLibrary = GameObject.Find(_Const.GAME_CONTROL).GetComponent<PropsLibrary>();
        //没有物品的色块隐藏
        gameObject.GetComponent<SpriteRenderer>().sprite = null;
        //资源类型数量
        if (Food) typeCount++;
        if (Medicine) typeCount++;
        if (Ammo) typeCount++;
        if (Weapon_Melee) typeCount++;
        if (Weapon_Remote) typeCount++;
        //类型索引
        typeIndex = 0;
        //随机生成类型索引
        randomIndex = UnityEngine.Random.Range(0, typeCount -1);
        //如果符合，则赋予物体
        if (Food)
        {
            if (randomIndex == typeIndex)
            {
                Instantiate(propsLibrary.Food, transform.position, transform.rotation, transform.parent);
            }
            typeIndex++;
        }
        if (Medicine)
        {
            if (randomIndex == typeIndex)
            {
                Instantiate(propsLibrary.Medicine, transform.position, transform.rotation, transform.parent);
            }
            typeIndex++;
        }
        if (Ammo)
        {
            if (randomIndex == typeIndex)
            {
                Instantiate(propsLibrary.Ammo, transform.position, transform.rotation, transform.parent);
            }
            typeIndex++;
        }
        if (Weapon_Melee)
        {
            if (randomIndex == typeIndex)
            {
                Instantiate(propsLibrary.Melee, transform.position, transform.rotation, transform.parent);
            }
            typeIndex++;
        }
        if (Weapon_Remote)
        {
            if (randomIndex == typeIndex)
            {
                Instantiate(propsLibrary.Remote, transform.position, transform.rotation, transform.parent);
            }
            typeIndex++;
        }
        // The placeholder is removed whether or not an item was created.
        Destroy(gameObject);
    }
}
