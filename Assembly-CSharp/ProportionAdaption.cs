/*
 * Swaps the object's scale to Proportion_4_3 on an exact 4:3 screen, and otherwise restores the
 * scale captured in Awake.
 */
using UnityEngine;

public class ProportionAdaption : MonoBehaviour
{
    public Vector3 Proportion_4_3;
    Vector3 v3;
    void Awake()
    {
        v3 = transform.localScale;
        Change();
    }
    void OnEnable()
    {
        Change();
    }
    void Change() {
        // Integer math: a 1024x768 screen gives 1024*3/4 = 768, so it matches, while 1920x1080
        // gives 1440 and does not.
        if (Screen.width * 3 / 4 == Screen.height)
        {
            transform.localScale = Proportion_4_3;
        }
        else {
            transform.localScale = v3;
        }
    }
}
