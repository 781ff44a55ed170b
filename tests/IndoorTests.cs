using SaveGameFree;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class IndoorTests : GameTest
{
    static void Creators(GameObject survivor, GameObject big)
    {
        Host.Load(() =>
        {
            WildSurvivorCreator creator = Game.Make("WildSurvivorCreator").AddComponent<WildSurvivorCreator>();
            (creator.Survivor, creator.BigSurvivor, creator.ResultTime) = (survivor, big, 10);
        });
    }

    [Fact]
    public void ExitSavesTheSquadOnceAndTheNextLevelPutsItBack()
    {
        Game.Reset();
        World.Level(ammo: 40, food: 30);
        GameObject prefab = World.SurvivorPrefab(), big = World.SurvivorPrefab("Big");
        Creators(prefab, big);
        GameObject exit = null;
        Host.Load(() =>
        {
            Game.Make("Transitions").AddComponent<Animator>();
            exit = Game.Make("Exit");
            exit.transform.position = new Vector3(10, 0, 0);
            exit.AddComponent<CircleCollider2D>().isTrigger = true;
            exit.AddComponent<Exit>();
        });
        RandomImage heads = SquadTests.Heads(prefab, "Heads", true, 6, "A", "B", "C");
        prefab.GetComponent<ProfessionAppearance>()._Profession = Profession.Homeboy;
        GameObject a = World.Survivor(new Vector3(3, 0, 0), prefab);
        prefab.GetComponent<ProfessionAppearance>()._Profession = Profession.Normal;
        GameObject b = World.Survivor(new Vector3(0, 0, 0), prefab);
        (b.GetComponent<SurvivorAttributes>().Level, b.GetComponent<SurvivorAttributes>().Exp) = (2, 3);
        (b.GetComponent<SurvivorAI>().ATK, b.GetComponent<SurvivorAI>().MeleeIndex) = (15, 1);
        (DateFromGame.Day, DateFromGame.IsNight, SurvivorGroup.KillZombieCount, SurvivorGroup.MaxLvCount) = (4, true, 12, 1);
        World.Camera.GetComponent<Animator>().Play(Animator.StringToHash("Day"), 0, 0.25f);
        Host.Run(0.2f);
        b.GetComponent<Health>().Value = 70;
        int look = a.transform.Find("Body/Heads").GetComponent<RandomImage>().Index;
        Gender gender = b.GetComponent<ProfessionAppearance>()._Gender;
        a.transform.position = new Vector3(9.5f, 0, 0);
        Game.Frames(2);
        Assert.Equal(1, GameControl.Level);
        Assert.True(GameObject.Find("Transitions").GetComponent<Animator>().GetBool("Play"));
        b.transform.position = new Vector3(9.6f, 0, 0);
        Game.Frames(2);
        Assert.Equal(1, GameControl.Level);
        Assert.Equal(1, Saver.Load<Save_GameControl>("GameControl").Level);
        Save_SurvivorGroupInfo saved = Saver.Load<Save_SurvivorGroupInfo>("SurvivorGroup");
        Assert.Equal((40, 30, 4, true, 12), (saved.Ammo, saved.Food, saved.Day, saved.IsNight, saved.KillZombieCount));
        Assert.Equal(0.25f + 0.22f, saved.DayTime, 2);
        Assert.Equal(new[] { "Heads" }, saved.SurvivorGroup[0].SkinList.ConvertAll(s => s._Name));
        Assert.Null(saved.SurvivorGroup[1].SkinList);
        Host.Run(1f);
        Assert.Equal("Story", SceneManager.GetActiveScene().name);

        (SurvivorGroup.AmmoCount, SurvivorGroup.FoodCount, DateFromGame.Day, DateFromGame.IsNight, SurvivorGroup.KillZombieCount) = (0, 0, 1, false, 0);
        World.Level(ammo: 5, food: 5);
        Creators(prefab, big);
        World.Control.AddComponent<SL_Control>();
        Host.Run(0.2f);
        Assert.Equal((1, 40, 30, 4, true, 12, 1), (GameControl.Level, SurvivorGroup.AmmoCount, SurvivorGroup.FoodCount, DateFromGame.Day, DateFromGame.IsNight, SurvivorGroup.KillZombieCount, SurvivorGroup.MaxLvCount));
        Assert.Equal(0.25f + 0.22f + 0.18f, World.Camera.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime, 2);
        Assert.Equal(2, World.Group.transform.childCount);
        GameObject a2 = World.Group.transform.GetChild(0).gameObject, b2 = World.Group.transform.GetChild(1).gameObject;
        Assert.Equal((Profession.Homeboy, true), (a2.GetComponent<ProfessionAppearance>()._Profession, a2.GetComponent<ProfessionAppearance>().A_DontRadnomSkin));
        Assert.Equal(look, a2.transform.Find("Body/Heads").GetComponent<RandomImage>().Index);
        Assert.True(new Vector3(9.5f, 0, 0) == a2.transform.position);
        Assert.Equal((gender, 2, 3f, 70, 15, 1), (b2.GetComponent<ProfessionAppearance>()._Gender, b2.GetComponent<SurvivorAttributes>().Level, b2.GetComponent<SurvivorAttributes>().Exp, b2.GetComponent<Health>().Value, b2.GetComponent<SurvivorAI>().ATK, b2.GetComponent<SurvivorAI>().MeleeIndex));
        Assert.Equal("Survivor", b2.tag);
    }
}
