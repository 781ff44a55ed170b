/*
 * At Start, spawns 2000 copies of aaa as children of the MainCamera-tagged camera, each at a
 * random point inside a circle of radius Range around it.
 */
using UnityEngine;
public class RangeTest : MonoBehaviour
{
    public GameObject aaa;
    public float Range;
    private GameObject copy;
    private Transform cameraTransform;
    // Use this for initialization
    void Start()
    {
        cameraTransform = GameObject.FindGameObjectWithTag("MainCamera").transform;
        for (int i = 0; i < 2000; i++)
        {
            copy = Instantiate(aaa, cameraTransform);
            copy.transform.localPosition = Random.insideUnitCircle * Range;
        }
    }
}
