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

    [Fact]
    public void SurvivorsLevelUpToThreeWithGrowingCostHealthAndLooks()
    {
        Game.Reset();
        World.Level();
        GameObject s = World.Survivor(Vector3.zero);
        GameObject levels = Game.Make("LevelUI", Game.Make("UI", s));
        foreach (string n in new[] { "0", "1", "2", "3" }) Game.Make(n, levels);
        levels.AddComponent<SurvivorLevelUI>();
        Sprite max = World.Image("max");
        GameObject effect = Game.Make("Effect", s.transform.Find("Body/Weapon").gameObject);
        effect.AddComponent<SpriteRenderer>();
        effect.AddComponent<AttackEffect>().MaxLevelEffect = max;
        SurvivorAttributes a = s.GetComponent<SurvivorAttributes>();
        Transform bar = s.transform.Find("HealthBar");
        Game.Frames(2);
        Assert.False(bar.Find("Back").GetComponent<SpriteRenderer>().enabled);

        a.Exp = 10;
        Game.Frames(2);
        Assert.Equal((1, 15f, 120, 120), (a.Level, a.UpgradeExp, a.Health, s.GetComponent<Health>().MaxHealth));
        Assert.NotNull(s.transform.Find("LevelUp(Clone)"));
        Assert.True(bar.Find("Back").GetComponent<SpriteRenderer>().enabled);
        Assert.Equal((false, true), (levels.transform.Find("0").gameObject.activeSelf, levels.transform.Find("1").gameObject.activeSelf));
        Host.Run(1.1f);
        Assert.Null(s.transform.Find("LevelUp(Clone)"));

        SurvivorGroup.MaxLvCount = 4;
        a.Exp = 100;
        Game.Frames(5);
        Assert.Equal((3, 33.75f, 160, 5), (a.Level, a.UpgradeExp, a.Health, SurvivorGroup.MaxLvCount));
        Assert.Contains("YOOO", SteamHost.Unlocked);
        Assert.True(levels.transform.Find("3").gameObject.activeSelf);
        Assert.Same(max, effect.GetComponent<SpriteRenderer>().sprite);
        s.GetComponent<RoleAnimController>().Attack(true);
        Assert.True(s.GetComponent<Animator>().GetBool("Attack2"));
        Assert.False(s.GetComponent<Animator>().GetBool("Attack"));
    }

    [Fact]
    public void SurvivorsAndZombiesTakeTheNearestFoeAndHitItOnTheirAttackEvent()
    {
        Game.Reset();
        World.Level();
        GameObject s = World.Survivor(Vector3.zero);
        s.GetComponent<SurvivorAttributes>().Level = 2;
        s.GetComponent<SurvivorAttributes>().AtkGrowPre = 25;
        ZombieGroup group = World.Zombies(new Vector3(2, 2, 0), new Vector3(0.5f, 0, 0), new Vector3(2.5f, 0, 0), new Vector3(0, 5, 0));
        GameObject near = group.transform.GetChild(0).gameObject;
        Host.Run(0.7f);
        SurvivorAI ai = s.GetComponent<SurvivorAI>();
        ZombieAI zombie = near.GetComponent<ZombieAI>();
        Assert.Same(near, ai.Target);
        Assert.True(s.GetComponent<Animator>().GetBool("Attack"));
        Assert.Same(s, zombie.Target);
        Assert.True(near.GetComponent<Animator>().GetBool("Attack"));
        Assert.True(near.GetComponent<PolyNavAgent>().IsStop);
        Assert.True(near.GetComponent<Rigidbody2D>().isKinematic);

        s.SendMessage("AttackEvent");
        Assert.Equal(30 - 15, near.GetComponent<Health>().Value);
        Assert.True(near.GetComponent<Animator>().GetBool("BeHit"));
        near.SendMessage("AttackEvent");
        Assert.Equal(90, s.GetComponent<Health>().Value);
        Assert.True(s.GetComponent<Animator>().GetBool("BeHit"));
        Assert.Same(group.transform, s.GetComponent<Health>().ZombieGroup);
    }
}
