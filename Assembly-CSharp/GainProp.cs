/*
 * Picks which variant of a ground item to show. After a 0.2 second delay it either rolls a
 * weighted random index or reuses a ResultIndex set beforehand. It then sets the sprite,
 * ResultValue and, when PrefabList is filled, ResultPrefab from the parallel lists at that index.
 * Survivor items skip all of this and keep their sprite. If the roll lands in no bucket, the
 * object is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 拾取物品
/// </summary>
public class GainProp : MonoBehaviour
{
    //物品类型
    public PropType _PropType;
    //强中弱
    public int ResultValue;
    //武器预制体
    public GameObject ResultPrefab;
    //排序的图片列表
    public List<Sprite> ItemList;
    //排序的值列表
    public List<int> ValueList;
    //排序的几率列表
    public List<int> ProbabilityList;
    //排序的预制体列表
    public List<GameObject> PrefabList;

    //概率
    private int probability;
    //门槛
    private int threshold;
    //正式索引
    public int ResultIndex = -1;
    //索引
    private int index = -1;
    void Awake()
    {
        //将除幸存者以外类型的物品隐藏
        if (_PropType != PropType.Survivor)
        {
            // The sprite is cleared so nothing shows until Show has picked the variant.
            gameObject.GetComponent<SpriteRenderer>().sprite = null;
        }
        //延迟0.2秒显示
        Invoke("Show", 0.2f);
    }

    /// <summary>
    /// 显示
    /// </summary>
    private void Show()
    {
        //如果物品类型为幸存者
        if (_PropType == PropType.Survivor)
        {
            return;
        }

        // A ResultIndex written by a loader or a dropped-weapon copy before Show runs skips the
        // roll, so the saved variant reappears.
        if (ResultIndex < 0)
        {
            //重置门槛
            threshold = 0;
            //设置概率
            probability = Random.Range(1, 100);

            //对每一张图片进行循环
            for (int i = 0; i < ProbabilityList.Count; i++)
            {
                //如果落在该图片的概率范围内，则设置值并且退出循环
                if (probability > threshold && probability <= threshold + ProbabilityList[i])
                {
                    // Buckets are consecutive ranges of the ProbabilityList weights. With weights
                    // 50, 30, 20, a roll of 65 misses 1..50 and falls in 51..80, giving index 1.
                    index = i;
                    break;
                }
                //每增加一个概率，则将门槛进行提升
                threshold += ProbabilityList[i];
            }
        }
        else
        {
            //如果是读取，则设置为读取
            index = ResultIndex;
        }

        //如果为无，则销毁该物品
        if (index == -1)
        {
            // The roll is 1..99, so this happens when it exceeds the sum of all weights and index
            // stays -1.
            Destroy(gameObject);
        }
        else
        {
            //改变渲染图片
            gameObject.GetComponent<SpriteRenderer>().sprite = ItemList[index];
            //设置值
            ResultValue = ValueList[index];
            //设置ResultIndex
            ResultIndex = index;
            //如果列表不为空，则设置预制体
            if(PrefabList.Count != 0)ResultPrefab = PrefabList[index];
        }

    }
}
