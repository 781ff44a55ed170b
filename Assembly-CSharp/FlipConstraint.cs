using UnityEngine;

/// <summary>
/// Gives this object's x scale the sign of the parent's x scale; needs a parent.
/// </summary>
public class FlipConstraint : MonoBehaviour
{
    private float x;
    private float y;
    private float parentX;
    private int flipCoefficient;
    
    void Awake()
    {
        x = transform.localScale.x;
        y = transform.localScale.y;
        // NaN never equals a scale, so the first Flip applies the parent's sign even when the
        // parent is already flipped.
        parentX = float.NaN;
        Flip();
    }

    void Update()
    {
        Flip();
    }

	/// <summary>
    /// 翻转
    /// </summary>
    void Flip()
    {
        if(parentX != transform.parent.localScale.x)
        {
            if(transform.parent.localScale.x < 0)
                flipCoefficient = -1;
            else
                flipCoefficient = 1;

            // Rebuilt from the x and y stored in Awake, so later scale edits are overwritten and z
            // becomes 1.
            transform.localScale = new Vector3(x * flipCoefficient, y, 1);
            parentX = transform.parent.localScale.x;
        }
    }

}
