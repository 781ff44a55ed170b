/*
 * Gives game objects a MonoBehaviour base whose Unity callbacks forward to overridable hooks.
 * FixedUpdate calls mFixedUpdate, and Start runs mAwake and then mStart, so subclasses override
 * these hooks rather than the Unity messages.
 */
using UnityEngine;
using FireBird;

namespace FireBird{
public class BaseMonoBehaviour : MonoBehaviour {
	[HideInInspector]
	public int id = -1;
	[HideInInspector]
	public string cid = "s01001";
    void FixedUpdate()
    {
        mFixedUpdate();
    }
    
    public Transform GetTransform()
    {
        return transform;
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }

    public Collider2D[] GetCollider2D() {
        return GetComponents<Collider2D>();
    }

    protected virtual void mFixedUpdate() { }

    public virtual void mAwake() { }

    /// <summary>
    /// mAwake is called from Start, not from Unity's Awake, and it always runs just before mStart.
    /// </summary>
    protected void Start() {
        mAwake();
        mStart();
    }

    protected virtual void mStart() { }

    protected virtual void Update() { }

    public static float trans2dT3dScale = 1f;

    public Vector3 LocalToWorldPos(Vector3 local) { 
        return transform.TransformPoint(local);
    }

    public Vector3 WorldToLocalPos(Vector3 world) {
        return transform.InverseTransformPoint(world);
    }
   
}
}
