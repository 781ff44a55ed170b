/*
 * The end-of-game statistics screen switches the cursor to its Function form. It then writes the
 * static day count and the survivor, death, zombie-kill and boss-kill counters into five TextMesh
 * labels.
 */
using UnityEngine;

public class Statistics:MonoBehaviour
{
    public Transform DaysCount;
    public Transform SurvivorCount;
    public Transform DeathCount;
    public Transform KillZombieCount;
    public Transform KillBossCount;

    private void Start()
    {
        Mouse._MouseType = MouseType.Function;
        // Each assigned Transform must carry a TextMesh, or GetComponent returns null and setting
        // text throws.
        DaysCount.GetComponent<TextMesh>().text = DateFromGame.Day.ToString();
        SurvivorCount.GetComponent<TextMesh>().text = SurvivorGroup.SurvivorCount.ToString();
        DeathCount.GetComponent<TextMesh>().text = SurvivorGroup.DeathCount.ToString();
        KillZombieCount.GetComponent<TextMesh>().text = SurvivorGroup.KillZombieCount.ToString();
        KillBossCount.GetComponent<TextMesh>().text = SurvivorGroup.KillBossCount.ToString();
    }
}
