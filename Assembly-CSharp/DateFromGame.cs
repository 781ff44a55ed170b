/*
 * Tracks the in-game day and night through static fields that other scripts read. Each frame it
 * updates the day label and week number when the day changes, and spawns a day or night audio
 * object when the night flag flips. InNight and InDay are the public calls that change this shared
 * state.
 */
using UnityEngine;

public class DateFromGame : MonoBehaviour
{
    public static bool IsNight;
    public static int Day;
    public static int Week = 1;

    public GameObject DayAudio;
    public GameObject NightAudio;

    private TextMesh dayText;
    private int lastDay;
    private float nextTime;
    private bool isNightTemp;

    void Start()
    {
        dayText = GameObject.Find("DayText").GetComponent<TextMesh>();
        // Seeding from the current flag stops Update from playing audio for the state already in
        // effect.
        isNightTemp = IsNight;
        Data();
    }

    private void Data()
    {
        if (lastDay != Day)
        {
            lastDay = Day;
            dayText.text = string.Format("Day {0}", Day);
            // Integer division: days 0–6 give week 1, and day 7 gives week 2.
            Week = (Day / 7) + 1;
        }
    }

    private void Update()
    {
        Data();

        if (isNightTemp != IsNight)
        {
            isNightTemp = IsNight;
            if (IsNight)
            {
                Instantiate(NightAudio, Vector3.zero, new Quaternion(0, 0, 0, 0));
            }
            else
            {
                Instantiate(DayAudio, Vector3.zero, new Quaternion(0, 0, 0, 0));
            }
        }
    }

    public void InNight()
    {
        IsNight = true;
    }

    public void InDay()
    {
        // A one-second cooldown, so repeated calls within a second add only one day.
        if (nextTime < Time.time)
        {
            nextTime = Time.time + 1;
            IsNight = false;
            Day += 1;
        }
    }
}
