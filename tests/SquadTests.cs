using System.Linq;
using Facepunch.Steamworks;
using UnityEngine;
using Xunit;

public class SquadTests : GameTest
{
    static TextMesh Text(string name) { return GameObject.Find(name).GetComponent<TextMesh>(); }

    [Fact]
    public void SurvivorGroupCountsFeedsArmsSharesExperienceAndEndsTheGameWithoutFood()
    {
        Game.Reset();
        World.Level(ammo: 50, food: 5);
        GameObject over = null;
        Host.Load(() =>
        {
            GameObject population = Game.Make("UI_Population");
            Game.Make("Population_M", population).AddComponent<SpriteRenderer>();
            Game.Make("Population_R", population).AddComponent<SpriteRenderer>().enabled = false;
            population.AddComponent<UI_Population>();
            over = Game.Make("GameOverPanel");
            over.SetActive(false);
            Game.Make("GameOverUI").AddComponent<GameOverUI>().ui = over.transform;
        });
        GameObject prefab = World.SurvivorPrefab();
        GameObject a = World.Survivor(new Vector3(0, 0, 0), prefab);
        GameObject b = World.Survivor(new Vector3(1, 0, 0), prefab);
        GameObject dog = World.Survivor(new Vector3(0, 1, 0), prefab);
        dog.AddComponent<Animal>();
        Game.Frames(2);
        Assert.Equal((2, "2"), (SurvivorGroup.SurvivorCount, Text("PopulationText").text));

        SurvivorGroup.AmmoCount += 10;
        Game.Frames(4);
        Assert.Equal("54", Text("AmmoText").text);
        Host.Run(18f);
        Assert.Equal(3, SurvivorGroup.FoodCount);
        Assert.Equal("-2", Text("FoodReduce").text);
        Assert.Equal(("60", "3", Color.white), (Text("AmmoText").text, Text("FoodText").text, Text("FoodText").color));
        SurvivorGroup.FoodCount = 1;
        Game.Frames(1);
        Assert.Equal(Color.red, Text("FoodText").color);

        Host.SetMouseButton(1, true);
        Game.Frames(1);
        Host.SetMouseButton(1, false);
        Game.Frames(1);
        Assert.True(SurvivorGroup.IsRemote);
        Assert.True(GameObject.Find("SwitchWeaponRemote").activeSelf);
        Assert.True(GameObject.Find("Population_R").GetComponent<SpriteRenderer>().enabled);
        Assert.False(GameObject.Find("Population_M").GetComponent<SpriteRenderer>().enabled);
        SurvivorGroup.AmmoCount = 0;
        Game.Frames(1);
        Assert.False(SurvivorGroup.IsRemote);
        Assert.Equal(Color.red, Text("AmmoText").color);

        b.GetComponent<SurvivorAttributes>().Level = 3;
        SurvivorGroup.ExpPool = 8;
        Game.Frames(1);
        Assert.Equal((4f, 0f, 4f, 0f), (a.GetComponent<SurvivorAttributes>().Exp, b.GetComponent<SurvivorAttributes>().Exp, dog.GetComponent<SurvivorAttributes>().Exp, SurvivorGroup.ExpPool));

        for (int i = 0; i < 8; i++) World.Survivor(new Vector3(i * 0.1f, -1, 0), prefab);
        Game.Frames(1);
        Assert.Contains("Team", SteamHost.Unlocked);

        SurvivorGroup.FoodCount = 0;
        Host.Run(0.5f);
        Assert.Equal(0, World.Group.transform.childCount);
        Assert.True(GameControl.IsGameOver);
        Assert.Equal(11, SurvivorGroup.DeathCount);
        Assert.True(GameObject.Find("UICamera").GetComponent<Animator>().GetBool("Play"));
        Assert.False(over.activeSelf);
        Host.Run(1f);
        Assert.True(over.activeSelf);
    }
}
