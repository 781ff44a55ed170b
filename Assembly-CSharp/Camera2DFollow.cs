using UnityEngine;
/// <summary>
/// 摄像机跟随: follows the target in x and y and publishes its position for the other scripts, from
/// the frame it wakes on.
/// </summary>
public class Camera2DFollow : MonoBehaviour
{
    public static Vector2 CameraPosition;
    public Transform target;

    private static float shakeAmount;
    private static float shakeEndTime;
    private Vector3 shakeOffset;

    void Awake()
    {
        CameraPosition = transform.position;
    }

    void LateUpdate()
    {
        Vector3 position = transform.position - shakeOffset;
        if (null != target)
        {
            position = new Vector3(target.position.x, target.position.y, position.z);
        }
        //震动
        shakeOffset = shakeEndTime > Time.time ? (Vector3)(Random.insideUnitCircle * shakeAmount) : Vector3.zero;
        transform.position = position + shakeOffset;
        CameraPosition = transform.position;
    }

    /// <summary>
    /// Shakes the camera by up to amount for that many seconds.
    /// </summary>
    public static void CameraShake(float amount, float time)
    {
        shakeAmount = amount;
        shakeEndTime = Time.time + time;
    }
}
