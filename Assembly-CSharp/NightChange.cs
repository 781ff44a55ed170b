/*
 * Swaps the sprite between its original day image and NightSprite whenever the shared night flag
 * changes, assigning only on a transition.
 */
using UnityEngine;

public class NightChange : MonoBehaviour
{
    public Sprite NightSprite;

    private Sprite daySprite;
    private SpriteRenderer sr;
    private bool nightImg;

    private int headIndex;

    void Start()
    {
        sr = gameObject.GetComponent<SpriteRenderer>();
        // The sprite present at start is kept as the day image.
        daySprite = sr.sprite;
    }

    void Update()
    {
        if (!nightImg && DateFromGame.IsNight)
        {
            nightImg = true;
            sr.sprite = NightSprite;
        }
        else if (nightImg && !DateFromGame.IsNight)
        {
            nightImg = false;
            sr.sprite = daySprite;
        }
    }
}
