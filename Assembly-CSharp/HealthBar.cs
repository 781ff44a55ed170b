/*
 * Sizes this bar to the fraction of health left, reading MaxHealth and Value each frame from a
 * Health component two levels up, and shows or hides every SpriteRenderer under the bar's parent.
 * Setting Show from outside displays the bar for three seconds. Otherwise the bar appears while
 * health is below maximum and hides again at full health. Start schedules a hide shortly after, so
 * the bar begins hidden.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour
{
    public bool Show = false;
    private float width;
    private float maxWidth;
    private float maxHealth;
    private float health;
    private bool isShow;
    private bool setShow;
    private float showTime;

    void Start()
    {
        Invoke("HideBar", 0.002f);
        maxWidth = transform.localScale.x;
    }

    void HideBar()
    {
        ShowBar(false);
    }

    void Update()
    {
        maxHealth = transform.parent.parent.GetComponent<Health>().MaxHealth;
        health = transform.parent.parent.GetComponent<Health>().Value;

        if (health < 0)
        {
            health = 0;
        }

        // Negative health was clamped to 0 above, so the width never goes below zero; e.g. 30 of
        // 120 health with a full width of 2 gives 0.5.
        width = health / maxHealth * maxWidth;

        transform.localScale = new Vector3(width, transform.localScale.y, transform.localScale.z);

        if (Show)
        {
            Show = false;
            showTime = Time.time + 3;

            if (!isShow)
            {
                setShow = true;
                ShowBar(true);
            }
        }
        else
        {
            if (!setShow)
            {
                if (!isShow && health < maxHealth)
                {
                    health = 0;
                    ShowBar(true);
                }
                else if (isShow && health == maxHealth)
                {
                    ShowBar(false);
                }
            }
        }

        // Once its three seconds pass, a forced display hides and hands control back to the
        // health-based rule.
        if (setShow && showTime < Time.time)
        {
            setShow = false;
            ShowBar(false);
        }
    }

    private void ShowBar(bool Enabled)
    {
        isShow = Enabled;

        foreach(SpriteRenderer Renderer in transform.parent.GetComponentsInChildren<SpriteRenderer>())
        {
            Renderer.enabled = Enabled;
        }
    }
}
