using UnityEngine;
public class RangeTest : MonoBehaviour
{
    public GameObject aaa;
    public float Range;
    private GameObject bbb;
    private Transform camerTransform;
    // Use this for initialization
    void Start()
    {
        camerTransform = GameObject.FindGameObjectWithTag("MainCamera").transform;
        // Spawns 2000 copies as children of the camera, spread randomly within a circle of radius
        // Range.
        for (int i = 0; i < 2000; i++)
        {
            bbb = Instantiate(aaa, camerTransform);
            bbb.transform.localPosition = Random.insideUnitCircle * Range;
        }
    }
}
