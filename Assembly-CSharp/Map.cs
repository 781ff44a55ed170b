/*
 * Scrolls a minimap by shifting the material's _Coord vector as the outdoor camera target moves.
 * It hides the map's sprites while CreatorRoom has children.
 */
using UnityEngine;

public class Map : MonoBehaviour {
    private Transform cameraTarget;
    private Vector2 origin;
    private Material material;
    public float Proportion;//默认数值为40
    private float _proportion;
    private float x;
    private float y;
    private Vector4 mapOrigin;
    private SpriteRenderer[] srArray;

    private bool isHidden;
    private GameObject creatorRoom;

    // Use this for initialization
    void Start() {
        material = gameObject.GetComponent<Renderer>().material;
        cameraTarget = GameObject.Find("CameraTarget_Outdoor").transform;
        origin = cameraTarget.position;
        mapOrigin = material.GetVector("_Coord");
        creatorRoom = GameObject.Find("CreatorRoom");

        // Movement is scaled by the inverse: with Proportion 40, moving the target 4 units right
        // shifts _Coord's z by -0.1.
        _proportion = 1f / Proportion;

    }

    // Update is called once per frame
    void Update() {

        //室内隐藏地图
        if (!isHidden && creatorRoom.transform.childCount > 0) {
            Enabled(false);
        } else if (isHidden && creatorRoom.transform.childCount == 0) {
            Enabled(true);
        }

        //获取目标位置
        x = origin.x - cameraTarget.position.x;
        y = origin.y - cameraTarget.position.y;
        material.SetVector("_Coord", mapOrigin + new Vector4(0, 0, x * _proportion, y * _proportion));
    }
    //禁用地图
    void Enabled(bool enabled) {
        // GetComponentsInChildren without true finds only active sprite renderers, including this
        // object's own.
        isHidden = !enabled;
        srArray = gameObject.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer item in srArray) {
            item.enabled = enabled;
        }
    }

}
