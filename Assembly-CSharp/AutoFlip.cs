using UnityEngine;
/// <summary>
/// 自动翻转: faces Target when it is set, else the way the object moved. Facing is the sign of
/// localScale.x, positive facing left.
/// </summary>
public class AutoFlip : MonoBehaviour
{
    public Vector2 Target;
    public bool IsStop;
    private Vector3 lastPosition;

    void Start()
    {
        lastPosition = transform.position;
    }

    void Update()
    {
        float x = Vector2.zero != Target ? Target.x - transform.position.x : transform.position.x - lastPosition.x;
        lastPosition = transform.position;
        if (IsStop || x == 0)
        {
            return;
        }
        float scaleX = Mathf.Abs(transform.localScale.x) * (x < 0 ? 1 : -1);
        transform.localScale = new Vector3(scaleX, transform.localScale.y, transform.localScale.z);
    }
}
