/*
 * Boots the game the way its first scene does and checks the result. The first test adds the Steam
 * and logo scripts to one object and checks four things: the Steam client opens, the cursor is
 * hidden, quality level 5 is set, and MainScene becomes active only after three seconds,
 * destroying the boot object. The second test checks that unlocked achievements reach
 * SteamHost.Unlocked in call order, and that they stop reaching it once the client is disposed.
 */
using Facepunch.Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void BootSceneOpensSteamHidesCursorAndLoadsMenuAfterThreeSeconds()
    {
        Game.Reset();
        GameObject boot = Game.Make("Steamworks");
        boot.AddComponent<Steamworks_PP>();
        boot.AddComponent<Logo>();

        // Running 2.9 seconds here and 0.2 more below brackets the three-second delay, so the
        // scene must change between the two checks.
        Host.Run(2.9f);
        Assert.True(Steamworks_PP.SteamClient.IsValid);
        Assert.False(Cursor.visible);
        Assert.Equal(5, QualitySettings.GetQualityLevel());
        Assert.Equal("", SceneManager.GetActiveScene().name);

        Host.Run(0.2f);
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        Assert.True(boot == null);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AchievementsReachTheClientByTheirSteamIdUntilItIsDisposed()
    {
        Game.Reset();
        Game.Make("Steamworks").AddComponent<Steamworks_PP>();
        Game.Frames(1);

        Steamworks_PP.GetAchievement(Achievements.RuffRuff);
        Steamworks_PP.GetAchievement(Achievements.ZombieEnemies);
        Assert.Equal(new[] { "Ruff Ruff", "Zombie enemies" }, SteamHost.Unlocked);

        Steamworks_PP.SteamClient.Dispose();
        Steamworks_PP.GetAchievement(Achievements.Messiah);
        Assert.Equal(2, SteamHost.Unlocked.Count);
    }
}
