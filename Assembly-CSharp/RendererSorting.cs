using UnityEngine;
/// <summary>
/// 渲染排序: gives its object's Renderer this sorting layer and order.
/// </summary>
public class RendererSorting : MonoBehaviour
{
    public string SortingLayerName;
    public int SortingOrder;

    void Start()
    {
        gameObject.GetComponent<Renderer>().sortingLayerName = SortingLayerName;
        gameObject.GetComponent<Renderer>().sortingOrder = SortingOrder;
    }
}
