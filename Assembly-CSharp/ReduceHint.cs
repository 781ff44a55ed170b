/*
 * Drives a trailing bar behind a sibling named HealthBar. The trail jumps up at once when that bar
 * widens, then shrinks after a delay. In FixedTime mode the delay starts when a gap opens, and the
 * step grows with the gap. In ContinuousBreak mode any change in the bar's width restarts the
 * delay, and the trail shrinks by a fixed step once the bar stays still.
 */
using UnityEngine;

public class ReduceHint : MonoBehaviour {
    Transform TagBar;

    public enum ReduceType
    {
        FixedTime,
        ContinuousBreak,
    }
    public ReduceType Type;
    public float ReduceSpeed;
    public float ReduceTime;

    private float nextTime;
    private float tagWidthTime;
    private float tagWidthTemp;
    private bool isReduce;
    private float reduceSpeedMultiple;
    private float maxWidth;

    // Use this for initialization
    void Start () {
        if(null == TagBar)
        {
            TagBar = transform.parent.Find("HealthBar");
        }

        maxWidth = transform.localScale.x;
        // Starting at zero width lets the first Update snap the trail up to the bar's current
        // width.
        transform.localScale = new Vector3(0, transform.localScale.y);
        nextTime = Time.time;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if(transform.localScale.x < TagBar.localScale.x)
        {
            // Copies the bar's whole scale, so the trail never stays narrower than the bar.
            transform.localScale = TagBar.localScale;
        }

        if (ReduceType.FixedTime == Type)
        {
            if (transform.localScale.x > TagBar.localScale.x && isReduce == false)
            {
                nextTime = Time.time + ReduceTime;
                isReduce = true;
            }

            if (transform.localScale.x > TagBar.localScale.x && nextTime < Time.time)
            {
                // Example: a gap of 0.4 with maxWidth 2 and ReduceSpeed 0.01 gives a multiple of
                // 1.01, so the step is about 0.0101 per frame.
                reduceSpeedMultiple = (transform.localScale.x - TagBar.localScale.x) / maxWidth * 5 + ReduceSpeed;
                transform.localScale = new Vector3(transform.localScale.x - ReduceSpeed * reduceSpeedMultiple, transform.localScale.y);
            }
            else if (transform.localScale.x <= TagBar.localScale.x)
            {
                isReduce = false;
            }
        }
        else if (ReduceType.ContinuousBreak == Type)
        {
            if (tagWidthTemp != TagBar.localScale.x)
            {
                tagWidthTemp = TagBar.localScale.x;

                if (TagBar.localScale.x > 0)
                {
                    tagWidthTime = Time.time + ReduceTime;
                }
                else
                {
                    // When the bar is empty, the delay is skipped and the trail starts shrinking
                    // on the next unchanged frame.
                    tagWidthTime = Time.time;
                }
            }
            else
            {
                if (Time.time > tagWidthTime)
                {
                    if(transform.localScale.x > TagBar.localScale.x)
                    {
                        transform.localScale = new Vector3(transform.localScale.x - ReduceSpeed, transform.localScale.y);
                    }
                }
            }
        }
    }
}
