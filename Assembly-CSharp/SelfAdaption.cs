/*
 * Moves the object's local x as the screen size changes, scaling it against a 1920x1080 reference.
 * The starting y and z stay unchanged.
 */
using UnityEngine;
public class SelfAdaption : MonoBehaviour
{
    public bool ProportionAdaption;
    private const float STANDARD_WIDTH = 1920F;
    private const float STANDARD_HEIGHT = 1080F;
    private float proportion;
    private float tempWidth = STANDARD_WIDTH;
    private float tempHeight = STANDARD_HEIGHT;
    float x;
    float y;
    float z;
    float adaptionX;
    float adaptionY;

    void Start()
    {
        // The height-to-width ratio of the reference screen, 1080/1920.
        proportion = STANDARD_HEIGHT / STANDARD_WIDTH;
        x = transform.localPosition.x;
        y = transform.localPosition.y;
        z = transform.localPosition.z;
    }
    void Update()
    {
        // Both sizes start at the reference, so nothing moves until the screen differs from
        // 1920x1080, and after that only on a size change.
        if (tempWidth != Screen.width
                || tempHeight != Screen.height)
        {
            tempWidth = Screen.width;
            tempHeight = Screen.height;
            // On 1280x1024, h/w is 0.8, so the factor is 0.5625/0.8 ≈ 0.703 and a start x of 100
            // becomes about 70.3.
            adaptionX = proportion / (tempHeight / tempWidth) * x;
            adaptionY = proportion / (tempHeight / tempWidth) * y; 
            transform.localPosition = new Vector3(adaptionX, y, z);
        }
    }
    
}
