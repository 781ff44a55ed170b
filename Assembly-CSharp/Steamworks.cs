/*
 * Starts a Steam client with Facepunch.Steamworks and then, after a three-second delay, loads the
 * main menu scene. It also exposes a static entry point that other scripts call to unlock
 * achievements. The shared static SteamClient links the two: Start creates it, and GetAchievement
 * triggers the Steam achievement whose API name AchievementID maps from an Achievements value. If
 * Steam is unavailable, the game still proceeds to the menu and achievement calls do nothing.
 */
using Facepunch.Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;

public enum Achievements
{
    ZombieEnemies,
    ZombieKiller,
    ZombieSlayer,
    Messiah,
    BossKiller,
    BossSlayer,
    BossExterminator,
    DemolitionCaptain,
    MissMiao,
    IronCans,
    BlueFireGatling,
    Team,
    DoomsdaySquad,
    AnArmyOfSurvivors,
    YOOO,
    WOW,
    RuffRuff,
    Nurse,
    Doctor,
    Cook,
    Police,
    YesSir,
    Courier,
    HomeBoy,
    OldHunter,
    Billy,
    Pontiff,
    Full,
    Granary,
    Clip,
    Magazine,
}

public class Steamworks_PP : MonoBehaviour
{
    /// <summary>
    /// Shared by every caller of GetAchievement. It stays null if the constructor throws.
    /// </summary>
    public static Client SteamClient;
    // placeholder: set the game's Steam app id
    private const uint SteamAppId = 0;

    private void Start()
    {
        // Exceptions from creating the client are swallowed so that startup always reaches the
        // scene load below. An invalid client is disposed but still kept in the field.
        try {
          SteamClient = new Client(SteamAppId);
                if (!SteamClient.IsValid)
                    SteamClient.Dispose();
        }
        catch {
        }
        // Invoke looks the method up by its string name, so renaming Scene breaks this delayed
        // load.
        Invoke("Scene", 3f);
    }
    private void Scene()
    {
        SceneManager.LoadScene("MainScene");
    }
    
    /// <summary>
    /// Triggers only when a client exists and reports valid, so a failed Steam startup makes every
    /// call a no-op.
    /// </summary>
    public static void GetAchievement(Achievements _Achievements)
    {
        if (SteamClient != null && SteamClient.IsValid) {         
            SteamClient.Achievements.Trigger(AchievementID(_Achievements));
        }        
    }       
    /// <summary>
    /// Maps each enum value to the achievement name string used by Steam, which can differ from the
    /// enum name (MissMiao becomes "Miss miao").
    /// </summary>
    public static string AchievementID(Achievements _Achievements)
    {
        // A value with no case, such as an out-of-range cast integer, falls through and returns
        // string.Empty.
        string temp = string.Empty;
        switch (_Achievements)
        {
            case Achievements.ZombieEnemies:
                temp = "Zombie enemies";
                break;
            case Achievements.ZombieKiller:
                temp = "Zombie killer";
                break;
            case Achievements.ZombieSlayer:
                temp = "Zombie slayer";
                break;
            case Achievements.Messiah:
                temp = "Messiah";
                break;
            case Achievements.BossKiller:
                temp = "Boss killer";
                break;
            case Achievements.BossSlayer:
                temp = "Boss slayer";
                break;
            case Achievements.BossExterminator:
                temp = "Boss exterminator";
                break;
            case Achievements.DemolitionCaptain:
                temp = "Demolition captain";
                break;
            case Achievements.MissMiao:
                temp = "Miss miao";
                break;
            case Achievements.IronCans:
                temp = "Iron cans";
                break;
            case Achievements.BlueFireGatling:
                temp = "Blue fire Gatling";
                break;
            case Achievements.Team:
                temp = "Team";
                break;
            case Achievements.DoomsdaySquad:
                temp = "Doomsday squad";
                break;
            case Achievements.AnArmyOfSurvivors:
                temp = "An army of survivors";
                break;
            case Achievements.YOOO:
                temp = "YOOO";
                break;
            case Achievements.WOW:
                temp = "WOW";
                break;
            case Achievements.RuffRuff:
                temp = "Ruff Ruff";
                break;
            case Achievements.Nurse:
                temp = "Nurse";
                break;
            case Achievements.Doctor:
                temp = "Doctor";
                break;
            case Achievements.Cook:
                temp = "Cook";
                break;
            case Achievements.Police:
                temp = "Police";
                break;
            case Achievements.YesSir:
                temp = "YesSir";
                break;
            case Achievements.Courier:
                temp = "Courier";
                break;
            case Achievements.HomeBoy:
                temp = "HomeBoy";
                break;
            case Achievements.OldHunter:
                temp = "Old hunter";
                break;
            case Achievements.Billy:
                temp = "Billy";
                break;
            case Achievements.Pontiff:
                temp = "Pontiff";
                break;
            case Achievements.Full:
                temp = "Full";
                break;
            case Achievements.Granary:
                temp = "Granary";
                break;
            case Achievements.Clip:
                temp = "Clip";
                break;
            case Achievements.Magazine:
                temp = "Magazine";
                break;
        }
        return temp;
    }
}
