using System.Collections.Generic;
using System.Linq;
using Facepunch.Steamworks;
using UnityEngine;
using Xunit;

public class WorldTests : GameTest
{
    static GameObject Building(BuildTag tag, BuildSize size)
    {
        BuildPrefab b = Game.Prefab(tag + "" + size).AddComponent<BuildPrefab>();
        (b._BuildTag, b._BuildSize) = (tag, size);
        return b.gameObject;
    }

    [Fact]
    public void CityReplacesEveryBlueprintWithABuildingOfItsSize()
    {
        Game.Reset();
        GameObject area = null;
        Dictionary<Vector3, BuildSize> slots = new Dictionary<Vector3, BuildSize>();
        Host.Load(() =>
        {
            BuildLibrary library = Game.Make("BuildLibrary").AddComponent<BuildLibrary>();
            (library.GunShopCount, library.RestaurantCount, library.HospitalCount) = (1, 1, 1);
            library.FunctionalLibrary = new List<GameObject> { Building(BuildTag.GunShop, BuildSize._2x3), Building(BuildTag.Restaurant, BuildSize._2x3), Building(BuildTag.Hospital, BuildSize._4x6) };
            library.HouseLibrary = new List<GameObject> { Building(BuildTag.Houses, BuildSize._2x3), Building(BuildTag.Houses, BuildSize._4x6) };
            library.NotEnterLibrary = new List<GameObject> { Building(BuildTag.NotEnter, BuildSize._2x3), Building(BuildTag.NotEnter, BuildSize._4x6) };
            area = Game.Make("Area");
            BuildArea build = area.AddComponent<BuildArea>();
            (build.FunctionalBuildCount, build.HousesCount) = (3, 2);
            BuildSize[] sizes = { BuildSize._2x3, BuildSize._2x3, BuildSize._2x3, BuildSize._2x3, BuildSize._2x3, BuildSize._4x6, BuildSize._4x6 };
            for (int i = 0; i < sizes.Length; i++)
            {
                Blueprint slot = Game.Make("Slot" + i, area).AddComponent<Blueprint>();
                (slot.Size, slot.NotEnter) = (sizes[i], i == 6);
                slot.transform.localPosition = new Vector3(i * 10, 0, 0);
                slots[slot.transform.localPosition] = sizes[i];
            }
        });
        Game.Frames(2);
        BuildPrefab[] built = area.GetComponentsInChildren<BuildPrefab>();
        Assert.Empty(area.GetComponentsInChildren<Blueprint>());
        Assert.Equal(7, built.Length);
        Assert.All(built, b => Assert.Equal(slots[b.transform.localPosition], b._BuildSize));
        Assert.Equal(7, built.Select(b => b.transform.localPosition.x).Distinct().Count());
        Assert.Equal(2, built.Count(b => b._BuildTag == BuildTag.Houses));
        Assert.Equal(1, built.Count(b => b._BuildTag == BuildTag.GunShop));
        Assert.Equal(1, built.Count(b => b._BuildTag == BuildTag.Restaurant));
        Assert.Equal(7, built.Count(b => b._BuildTag != BuildTag.Hospital) + built.Count(b => b._BuildTag == BuildTag.Hospital && b._BuildSize == BuildSize._4x6));
    }

    static GameObject Boss()
    {
        GameObject boss = World.ZombiePrefab("Boss");
        boss.GetComponent<RandomMove>().IsBoss = boss.GetComponent<ZombieAI>().IsBoss = true;
        return boss;
    }

    static GameObject GroupPrefab(int count, GameObject zombie)
    {
        ZombieGroup g = Game.Prefab("Group").AddComponent<ZombieGroup>();
        g.tag = "ZombieGroup";
        (g.ZombieMaxCount, g.ChangeRouteTime, g.ZobieModel_Nomal) = (new Vector2(count, count), new Vector2(5, 5), zombie);
        return g.gameObject;
    }

    [Fact]
    public void ZombieCreatorSpawnsGroupsAroundTheCameraInSpellsAndABossEachWeek()
    {
        Game.Reset();
        World.Level();
        ZombieCreator creator = null;
        Host.Load(() =>
        {
            Game.Make("BossComing_").AddComponent<Animator>();
            creator = Game.Make("ZombieCreator").AddComponent<ZombieCreator>();
            creator.ZombieGroup = GroupPrefab(2, World.ZombiePrefab());
            (creator.ZombieCount_Show, creator._CreatDistance, creator._DestroyDistance, creator._MoveRange) = (4, 10, 30, 5);
            (creator.ResultTime, creator.CreatTime, creator.CreatWaitingTime) = (0.5f, new Vector2(3, 3), new Vector2(2, 2));
            creator.BossList = new List<GameObject> { Boss() };
        });
        Host.Run(2f);
        GameObject[] groups = GameObject.FindGameObjectsWithTag("ZombieGroup");
        Assert.Equal(2, groups.Length);
        Assert.Equal(4, ZombieCreator.ZombieCount);
        Assert.All(groups, g => Assert.Equal(10f, Vector2.Distance(g.transform.position, Camera2DFollow.CameraPostion), 3));
        Host.Run(1.1f);
        Assert.False(creator.A_ActivateCreat);
        Host.Run(2f);
        Assert.True(creator.A_ActivateCreat);

        GameControl.IsIndoor = true;
        ZombieCreator.ZombieCount = 0;
        Host.Run(1f);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("ZombieGroup").Length);
        GameControl.IsIndoor = false;

        DateFromGame.Week = 2;
        Host.Run(0.2f);
        Assert.NotNull(GameObject.Find("Boss(Clone)"));
        Assert.False(GameObject.Find("BossComing_").GetComponent<Animator>().GetBool("Play"));
        Host.Run(0.5f);
        Assert.True(GameObject.Find("BossComing_").GetComponent<Animator>().GetBool("Play"));
        Vector3 shake = World.Camera.transform.position - World.Target.transform.position;
        Assert.NotEqual(Vector2.zero, new Vector2(shake.x, shake.y));
    }

    static ZombieGroup Spawn(GameObject prefab, Vector3 at)
    {
        ZombieGroup g = null;
        Host.Load(() => g = Object.Instantiate(prefab, at, Quaternion.identity).GetComponent<ZombieGroup>());
        return g;
    }

    [Fact]
    public void ZombieGroupsSpawnEmitPatrolAndRemoveThemselves()
    {
        Game.Reset();
        World.Level();
        ZombieCreator.MoveRange = 5;
        GameObject zombie = World.ZombiePrefab();
        GameObject prefab = GroupPrefab(10, zombie);
        ZombieGroup model = prefab.GetComponent<ZombieGroup>();
        model.ZombieModel_Elite = new List<GameObject> { World.ZombiePrefab("Elite") };
        model.EliteRatio = new Vector2(50, 50);
        ZombieGroup big = Spawn(prefab, new Vector3(3, 0, 0));
        (model.ZombieMaxCount, model.EliteRatio, model.IsEmitter, model.EmitterPower, model.A_EmitterFlip) = (new Vector2(3, 3), Vector2.zero, true, new Vector2(100, 100), 1);
        ZombieGroup emitter = Spawn(prefab, new Vector3(-3, 0, 0));
        (model.ZombieMaxCount, model.IsEmitter, model.CloseToCreat, model.CloseCreatRange, model.DontDestroy) = (new Vector2(1, 1), false, true, 5, true);
        ZombieGroup waiting = Spawn(prefab, new Vector3(20, 0, 0));
        (model.CloseToCreat, model.ZombieMaxCount, model.MovePoint, model.DontDestroy) = (false, Vector2.zero, new Vector2(3, 4), false);
        ZombieGroup empty = Spawn(prefab, new Vector3(0, -3, 0));
        Game.Frames(2);
        Assert.Equal(5, big.transform.Cast<Transform>().Count(t => t.name == "Elite(Clone)"));
        Assert.Equal(5, big.transform.Cast<Transform>().Count(t => t.name == "Zombie(Clone)"));
        Assert.Equal(0, big.transform.GetChild(0).GetComponent<ZombieAI>().A_EliteIndex);
        Assert.Equal(13, ZombieCreator.ZombieCount);
        Assert.True(Vector2.Distance(big.MovePoint, Camera2DFollow.CameraPostion) <= 5);
        Assert.Equal(big.MovePoint, big.transform.GetChild(7).GetComponent<PolyNavAgent>().primeGoal);
        big.transform.GetChild(7).GetComponent<RandomMove>().Target = new Vector2(2, 2);
        Assert.Equal(1, emitter.transform.childCount);
        Assert.True(emitter.transform.GetChild(0).GetComponent<Rigidbody2D>().velocity.x < 0);
        Assert.False(emitter.transform.GetChild(0).GetComponent<PolyNavAgent>().enabled);
        Assert.Equal(0, waiting.transform.childCount);
        Assert.True(empty == null);
        Game.Frames(5);
        Assert.Equal(2, emitter.transform.childCount);
        Assert.Equal(new Vector2(2, 2), big.transform.GetChild(7).GetComponent<PolyNavAgent>().primeGoal);

        Host.Run(1f);
        Assert.Equal(3, emitter.transform.childCount);
        Assert.True(emitter.transform.GetChild(0).GetComponent<PolyNavAgent>().enabled);
        World.Target.transform.position = new Vector3(17, 0, 0);
        Game.Frames(2);
        Assert.Equal(1, waiting.transform.childCount);

        GameControl.IsPeaceful = true;
        model.ZombieMaxCount = new Vector2(1, 1);
        ZombieGroup calm = Spawn(prefab, Vector3.zero);
        Host.Run(6f);
        Assert.Equal(new Vector2(3, 4), calm.MovePoint);
    }

    [Fact]
    public void BossesThrowEmitterGroupsTheWayTheyFaceAndObstaclesRemoveWhatEntersThem()
    {
        Game.Reset();
        World.Level();
        GameObject boss = Object.Instantiate(Boss(), new Vector3(5, 0, 0), Quaternion.identity);
        boss.transform.localScale = new Vector3(-1, 1, 1);
        GameObject thrown = GroupPrefab(1, World.ZombiePrefab());
        (thrown.GetComponent<ZombieGroup>().IsEmitter, thrown.GetComponent<ZombieGroup>().EmitterPower) = (true, new Vector2(100, 100));
        boss.AddComponent<BossAbility>().ZombieEmitterGroup = thrown;
        GameObject wall = Game.Make("Obstacle");
        wall.transform.position = new Vector3(-5, 0, 0);
        wall.AddComponent<CircleCollider2D>().isTrigger = true;
        wall.AddComponent<Obstacle>();
        Game.Frames(1);
        boss.SendMessage("ZombieEmission");
        Game.Frames(2);
        ZombieGroup group = GameObject.Find("Group(Clone)").GetComponent<ZombieGroup>();
        Assert.Equal(-1f, group.A_EmitterFlip);
        Assert.True(group.transform.GetChild(0).GetComponent<Rigidbody2D>().velocity.x > 0);

        ZombieCreator.ZombieCount = 3;
        GameObject prefab = World.SurvivorPrefab();
        GameObject squad = World.Survivor(new Vector3(-5, 0, 0), prefab);
        prefab.GetComponent<SurvivorAI>().IsWild = true;
        GameObject wild = Object.Instantiate(prefab, new Vector3(-5, 0, 0), Quaternion.identity);
        Game.Frames(2);
        group.transform.GetChild(0).position = new Vector3(-5, 0, 0);
        Game.Frames(2);
        Assert.True(wild == null);
        Assert.True(squad != null);
        Assert.Equal(0, group.transform.childCount);
        Assert.Equal(2, ZombieCreator.ZombieCount);
    }
}
