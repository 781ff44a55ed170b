/*
 * Runs the game's scripts in small scenes built with World and with local prefab helpers, then
 * checks the results: city blocks, zombie and stray spawning, bosses and obstacles, loot pickup,
 * survivor skills, the day clock, shells and corpses. Every test begins with Game.Reset, builds
 * its objects either directly or inside Host.Load callbacks, and advances time with Game.Frames or
 * Host.Run before asserting. Many checks read statics such as ZombieCreator.ZombieCount,
 * SurvivorGroup.FoodCount and DateFromGame.Day, and several tests set statics such as
 * GameControl.IsIndoor to steer the scripts. Unity's overloaded == is used to see that an object
 * or component has been destroyed.
 */
using System.Collections.Generic;
using System.Linq;
using Facepunch.Steamworks;
using UnityEngine;
using Xunit;

public class WorldTests : GameTest
{
    /// <summary>
    /// The prefab name joins the enum names: GunShop and _2x3 give GunShop_2x3. The tag and size
    /// fields are what the city test checks on each building.
    /// </summary>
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
        // Maps each slot's local position to its size. Positions are i * 10 along x, so every key
        // is distinct and each building can be matched back to its slot.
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
            // Five small and two large slots are set against three functional buildings and two
            // houses. The last slot (i == 6) is marked NotEnter.
            BuildSize[] sizes = { BuildSize._2x3, BuildSize._2x3, BuildSize._2x3, BuildSize._2x3, BuildSize._2x3, BuildSize._4x6, BuildSize._4x6 };
            for (int i = 0; i < sizes.Length; i++)
            {
                Blueprint slot = Game.Make("Slot" + i, area).AddComponent<Blueprint>();
                (slot.Size, slot.NotEnter) = (sizes[i], i == 6);
                slot.transform.localPosition = new Vector3(i * 10, 0, 0);
                slots[slot.transform.localPosition] = sizes[i];
            }
        });
        // After two frames no Blueprint should remain, and each building should sit where its slot
        // was and match that slot's size.
        Game.Frames(2);
        BuildPrefab[] built = area.GetComponentsInChildren<BuildPrefab>();
        Assert.Empty(area.GetComponentsInChildren<Blueprint>());
        Assert.Equal(7, built.Length);
        Assert.All(built, b => Assert.Equal(slots[b.transform.localPosition], b._BuildSize));
        // Seven distinct x positions means no two buildings landed on the same slot.
        Assert.Equal(7, built.Select(b => b.transform.localPosition.x).Distinct().Count());
        Assert.Equal(2, built.Count(b => b._BuildTag == BuildTag.Houses));
        Assert.Equal(1, built.Count(b => b._BuildTag == BuildTag.GunShop));
        Assert.Equal(1, built.Count(b => b._BuildTag == BuildTag.Restaurant));
        // Counts every non-hospital plus each 4x6 hospital. Reaching 7 means any hospital present
        // went into a large slot.
        Assert.Equal(7, built.Count(b => b._BuildTag != BuildTag.Hospital) + built.Count(b => b._BuildTag == BuildTag.Hospital && b._BuildSize == BuildSize._4x6));
    }

    /// <summary>
    /// A zombie prefab named Boss, flagged on both its movement and its AI, so the creator test can
    /// find Boss(Clone).
    /// </summary>
    static GameObject Boss()
    {
        GameObject boss = World.ZombiePrefab("Boss");
        boss.GetComponent<RandomMove>().IsBoss = boss.GetComponent<ZombieAI>().IsBoss = true;
        return boss;
    }

    /// <summary>
    /// A group template with both ends of ZombieMaxCount equal to count. The tests expect exactly
    /// that many zombies in each group made from it.
    /// </summary>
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
        ZombieCreator creator = null;
        Host.Load(() =>
        {
            World.Level();
            // Camera and target both start at (6, -4), so CameraPosition reads (6, -4) when the
            // creator places its groups.
            World.Camera.transform.position = World.Target.transform.position = new Vector3(6, -4, -10);
            Game.Make("BossComing_").AddComponent<Animator>();
            creator = Game.Make("ZombieCreator").AddComponent<ZombieCreator>();
            // Showing 4 zombies with groups of 2 yields 2 groups, each made _CreatDistance (10)
            // from the camera, with the distance compared to 3 decimal places.
            creator.ZombieGroup = GroupPrefab(2, World.ZombiePrefab());
            (creator.ZombieCount_Show, creator._CreatDistance, creator._DestroyDistance, creator._MoveRange) = (4, 10, 30, 5);
            (creator.ResultTime, creator.CreatTime, creator.CreatWaitingTime) = (0.5f, new Vector2(3, 3), new Vector2(2, 2));
            creator.BossList = new List<GameObject> { Boss() };
        });
        Host.Run(2f);
        GameObject[] groups = GameObject.FindGameObjectsWithTag("ZombieGroup");
        Assert.Equal((2, new Vector2(6, -4)), (groups.Length, Camera2DFollow.CameraPosition));
        Assert.Equal(4, ZombieCreator.ZombieCount);
        Assert.All(groups, g => Assert.Equal(10f, Vector2.Distance(g.transform.position, Camera2DFollow.CameraPosition), 3));
        // At 3.1 s the 3 s CreatTime has passed, so creating is off. At 5.1 s the 2 s
        // CreatWaitingTime after it (3 + 2 = 5) has also passed, and creating is on again.
        Host.Run(1.1f);
        Assert.False(creator.A_ActivateCreat);
        Host.Run(2f);
        Assert.True(creator.A_ActivateCreat);

        // Indoors, no group is added even with the count reset to 0.
        GameControl.IsIndoor = true;
        ZombieCreator.ZombieCount = 0;
        Host.Run(1f);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("ZombieGroup").Length);
        GameControl.IsIndoor = false;

        // Week 2 brings the boss within 0.2 s, while the warning animation only starts playing
        // after a further 0.5 s.
        DateFromGame.Week = 2;
        Host.Run(0.2f);
        Assert.NotNull(GameObject.Find("Boss(Clone)"));
        Assert.False(GameObject.Find("BossComing_").GetComponent<Animator>().GetBool("Play"));
        Host.Run(0.5f);
        Assert.True(GameObject.Find("BossComing_").GetComponent<Animator>().GetBool("Play"));
        // A nonzero camera-to-target offset in x or y is taken as the shake.
        Vector3 shake = World.Camera.transform.position - World.Target.transform.position;
        Assert.NotEqual(Vector2.zero, new Vector2(shake.x, shake.y));
    }

    /// <summary>
    /// Clones inside a load callback. Instantiate copies the template as it is at that moment, so a
    /// test can change the shared template between spawns and each group keeps the settings it had
    /// when made.
    /// </summary>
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
        // Four groups come from one template: big (10 zombies, half elite), emitter (3, launched),
        // waiting (1, made only near the camera) and empty (0).
        GameObject prefab = GroupPrefab(10, zombie);
        ZombieGroup model = prefab.GetComponent<ZombieGroup>();
        model.ZombieModel_Elite = new List<GameObject> { World.ZombiePrefab("Elite") };
        model.EliteRatio = new Vector2(50, 50);
        ZombieGroup big = Spawn(prefab, new Vector3(3, 0, 0));
        (model.ZombieMaxCount, model.EliteRatio, model.IsEmitter, model.EmitterPower, model.A_EmitterFlip) = (new Vector2(3, 3), Vector2.zero, true, new Vector2(100, 100), 1);
        ZombieGroup emitter = Spawn(prefab, new Vector3(-3, 0, 0));
        (model.ZombieMaxCount, model.IsEmitter, model.CloseToCreat, model.CloseCreatRange, model.DontDestroy) = (new Vector2(1, 1), false, true, 5, false);
        ZombieGroup waiting = Spawn(prefab, new Vector3(20, 0, 0));
        (model.CloseToCreat, model.ZombieMaxCount, model.MovePoint, model.DontDestroy) = (false, Vector2.zero, new Vector2(3, 4), false);
        ZombieGroup empty = Spawn(prefab, new Vector3(0, -3, 0));
        Game.Frames(2);
        // An EliteRatio of 50 splits the 10 into 5 Elite and 5 Zombie clones.
        Assert.Equal(5, big.transform.Cast<Transform>().Count(t => t.name == "Elite(Clone)"));
        Assert.Equal(5, big.transform.Cast<Transform>().Count(t => t.name == "Zombie(Clone)"));
        Assert.Equal(0, big.transform.GetChild(0).GetComponent<ZombieAI>().A_EliteIndex);
        // 13 matches big's 10 plus the emitter's 3, counted before all three have been launched;
        // waiting and empty add nothing yet.
        Assert.Equal(13, ZombieCreator.ZombieCount);
        Assert.True(Vector2.Distance(big.MovePoint, Camera2DFollow.CameraPosition) <= 5);
        Assert.Equal(big.MovePoint, big.transform.GetChild(7).GetComponent<PolyNavAgent>().primeGoal);
        // Setting one zombie's own RandomMove target replaces the group goal on its agent a few
        // frames later.
        big.transform.GetChild(7).GetComponent<RandomMove>().Target = new Vector2(2, 2);
        Assert.Equal(1, emitter.transform.childCount);
        // With A_EmitterFlip 1, the first launched zombie moves toward negative x. Its navigation
        // agent is off at first and on again after a second.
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
        // Moving the target to x = 17 brings the waiting group at x = 20 within its
        // CloseCreatRange of 5, so it makes its one zombie.
        World.Target.transform.position = new Vector3(17, 0, 0);
        Game.Frames(2);
        Assert.Equal(1, waiting.transform.childCount);

        // In peaceful mode the group keeps the MovePoint (3, 4) set on the template, even after 6
        // s, which is past its 5 s route time.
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
        // The boss is mirrored by a negative x scale. The thrown group should take A_EmitterFlip
        // -1 and send its zombie toward positive x.
        boss.transform.localScale = new Vector3(-1, 1, 1);
        GameObject thrown = GroupPrefab(1, World.ZombiePrefab());
        (thrown.GetComponent<ZombieGroup>().IsEmitter, thrown.GetComponent<ZombieGroup>().EmitterPower) = (true, new Vector2(100, 100));
        boss.AddComponent<BossAbility>().ZombieEmitterGroup = thrown;
        GameObject wall = Game.Make("Obstacle");
        wall.transform.position = new Vector3(-5, 0, 0);
        // The obstacle at (-5, 0) is a trigger, and the squad survivor and the wild one both start
        // inside it.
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
        // IsWild is set on the prefab only after the squad copy was made, so only the later copy
        // is wild.
        prefab.GetComponent<SurvivorAI>().IsWild = true;
        GameObject wild = Object.Instantiate(prefab, new Vector3(-5, 0, 0), Quaternion.identity);
        Game.Frames(2);
        // Moving the zombie into the obstacle removes it and lowers the count from 3 to 2. The
        // wild survivor is removed and the squad member is kept.
        group.transform.GetChild(0).position = new Vector3(-5, 0, 0);
        Game.Frames(2);
        Assert.True(wild == null);
        Assert.True(squad != null);
        Assert.Equal(0, group.transform.childCount);
        Assert.Equal(2, ZombieCreator.ZombieCount);
    }

    /// <summary>
    /// A wild survivor of the given profession, given a GainProp of type Survivor and a Pickup like
    /// the loot drops.
    /// </summary>
    static GameObject Wild(Profession profession, string name = "Wild")
    {
        GameObject wild = World.SurvivorPrefab(name);
        (wild.GetComponent<SurvivorAI>().IsWild, wild.GetComponent<ProfessionAppearance>()._Profession) = (true, profession);
        wild.AddComponent<GainProp>()._PropType = PropType.Survivor;
        wild.AddComponent<Pickup>();
        return wild;
    }

    [Fact]
    public void StraysAppearAroundTheCameraAndJoinTheSquadWhenReached()
    {
        Game.Reset();
        World.Level();
        World.Survivor(Vector3.zero);
        WildSurvivorCreator creator = null;
        GameObject portrait = null;
        Sprite[] portraits = { World.Image("cks"), World.Image("knight") };
        Host.Load(() =>
        {
            creator = Game.Make("WildSurvivorCreator").AddComponent<WildSurvivorCreator>();
            // At most 2 strays are shown, each made 8 units from the camera.
            creator.Survivor = Wild(Profession.Normal);
            (creator.SurvivorCount_Max, creator.WildSurvivorCount_Show, creator._CreatDistance, creator._DestroyDistance, creator.ResultTime) = (10, 2, 8, 20, 0.5f);
            portrait = Game.Make("RoleImg");
            portrait.AddComponent<SpriteRenderer>();
            GameObject ui = Game.Make("UI_GetRole");
            ui.AddComponent<Animator>();
            UI_GetRole getRole = ui.AddComponent<UI_GetRole>();
            (getRole.RoleImg, getRole.ProfessionImg) = (portrait.transform, portraits.ToList());
        });
        Host.Run(1.2f);
        GameObject[] strays = GameObject.FindGameObjectsWithTag("WildSurvivor");
        Assert.Equal(2, strays.Length);
        Material wildMaterial = creator.Survivor.GetComponent<SurvivorAI>().WildMaterial;
        // Each stray should wear the shared wild material on its head, show Help/Mark and have its
        // navigation agent off.
        foreach (GameObject stray in strays)
        {
            Assert.Equal(8f, Vector2.Distance(stray.transform.position, Camera2DFollow.CameraPosition), 3);
            Assert.Same(wildMaterial, stray.transform.Find("Body/Head").GetComponent<Renderer>().sharedMaterial);
            Assert.True(stray.transform.Find("Help/Mark").GetComponent<SpriteRenderer>().enabled);
            Assert.False(stray.GetComponent<PolyNavAgent>().enabled);
        }
        // Both strays are moved to x = 30, beyond the 20 unit _DestroyDistance. Only the one
        // marked NotRelease remains, and with the scene indoors no replacement appears.
        strays[1].GetComponent<SurvivorAI>().NotRelease = true;
        strays[0].transform.position = strays[1].transform.position = new Vector3(30, 0, 0);
        GameControl.IsIndoor = true;
        Host.Run(0.3f);
        Assert.True(strays[0] == null && strays[1] != null);
        Host.Run(1f);
        Assert.Single(GameObject.FindGameObjectsWithTag("WildSurvivor"));

        // This stray starts 0.5 units from the squad member at the origin. Within 0.8 s it should
        // join: retagged, parented to Group, given a non-wild material, its Help child removed,
        // movement enabled, the first portrait shown and an unlock recorded in SteamHost.Unlocked.
        GameObject cks = Object.Instantiate(Wild(Profession.CKS, "CKS"), new Vector3(0.5f, 0, 0), Quaternion.identity);
        Host.Run(0.8f);
        Assert.Equal(("Survivor", World.Group.transform), (cks.tag, cks.transform.parent));
        Assert.NotSame(wildMaterial, cks.transform.Find("Body/Head").GetComponent<Renderer>().sharedMaterial);
        Assert.Null(cks.transform.Find("Help"));
        Assert.True(cks.GetComponent<PolyNavAgent>().enabled && cks.GetComponent<ClickToMove>().enabled);
        Assert.Same(portraits[0], portrait.GetComponent<SpriteRenderer>().sprite);
        Assert.Contains("Miss miao", SteamHost.Unlocked);

        // One spot makes a zombie group sized by ZombieCount and the other makes a survivor. After
        // two frames both spot components should be gone.
        RoleCreator zombies = Game.Make("ZombieSpot").AddComponent<RoleCreator>();
        (zombies.ZombieGroupPrefab, zombies.ZombieProbability, zombies.ZombieCount) = (GroupPrefab(0, World.ZombiePrefab()), 100, new Vector2(4, 4));
        RoleCreator survivor = Game.Make("SurvivorSpot").AddComponent<RoleCreator>();
        (survivor.ZombieProbability, survivor.SurvivorProbability, survivor._Profession) = (-1, 200, new List<Profession> { Profession.Strong });
        (survivor.SurvivorPrefab, survivor.BigSurvivorPrefab) = (Wild(Profession.Normal), Wild(Profession.Normal, "Big"));
        Game.Frames(2);
        Assert.True(zombies == null && survivor == null);
        Assert.Equal(new Vector2(4, 4), GameObject.Find("Group(Clone)").GetComponent<ZombieGroup>().ZombieMaxCount);
        GameObject big = GameObject.Find("Big(Clone)");
        // The survivor spot picked the Big prefab, gave it its listed profession and marked it
        // NotRelease and DontDestroy.
        Assert.Equal((Profession.Strong, true, true), (big.GetComponent<ProfessionAppearance>()._Profession, big.GetComponent<SurvivorAI>().NotRelease, big.GetComponent<Health>().DontDestroy));
    }

    [Fact]
    public void LootDropsRollsAndGoesToTheSquadOrStaysWhenNoBetter()
    {
        Game.Reset();
        World.Level(ammo: 5, food: 5);
        PropsLibrary library = World.Control.GetComponent<PropsLibrary>();
        (library.Food, library.Ammo, library.Medicine, library.Melee) = (World.Drop(PropType.Food), World.Drop(PropType.Ammo), World.Drop(PropType.Medicine), World.Drop(PropType.Melee));
        GameObject a = World.Survivor(Vector3.zero);
        GameObject b = World.Survivor(new Vector3(3, 0, 0));
        b.GetComponent<ProfessionAppearance>()._Profession = Profession.Cook;
        // The box sits under Drops, which is where the test then finds the loot it leaves.
        GameObject box = Game.Make("Box", Game.Make("Drops"));
        box.AddComponent<SpriteRenderer>();
        Props props = box.AddComponent<Props>();
        (props.Food, props.Ammo) = (true, true);
        // A single zero weight means this drop rolls no item, and the test expects it removed.
        GameObject none = Object.Instantiate(library.Food, new Vector3(9, 9, 0), Quaternion.identity);
        none.GetComponent<GainProp>().ProbabilityList = new List<int> { 0 };
        Host.Run(0.5f);
        Assert.True(box == null && none == null);
        GainProp dropped = GameObject.Find("Drops").GetComponentInChildren<GainProp>();
        Assert.Contains(dropped._PropType, new[] { PropType.Food, PropType.Ammo });
        // The rolled index decides both the value and the sprite shown.
        Assert.Equal(dropped.ValueList[dropped.ResultIndex], dropped.ResultValue);
        Assert.Same(dropped.ItemList[dropped.ResultIndex], dropped.GetComponent<SpriteRenderer>().sprite);
        Object.Destroy(dropped.gameObject);

        // Medicine worth 30 lifts a from 50 to 80, and b from 95 to 100 rather than 125.
        Health ha = a.GetComponent<Health>(), hb = b.GetComponent<Health>();
        (ha.Value, hb.Value) = (50, 95);
        // Instantiates a drop and fixes its ResultIndex, so the value and the sprite are chosen by
        // the test rather than by the weights.
        GameObject Put(GameObject prefab, Vector3 at, int index)
        {
            GameObject item = Object.Instantiate(prefab, at, Quaternion.identity);
            item.GetComponent<GainProp>().ResultIndex = index;
            return item;
        }
        Put(library.Medicine, new Vector3(0.6f, 0, 0), 2);
        Put(library.Food, new Vector3(0.5f, 0.5f, 0), 1);
        GameObject ammo = Put(library.Ammo, new Vector3(0, 0.5f, 0), 2);
        Host.Run(0.8f);
        Assert.Equal((80, 100), (ha.Value, hb.Value));
        Assert.Equal((25, 35), (SurvivorGroup.FoodCount, SurvivorGroup.AmmoCount));
        // The ammo pickup leaves an effect showing +30 and the Ammo2 sprite.
        Assert.Contains(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == "PickupEffect(Clone)"
            && g.transform.Find("Information/Word").GetComponent<TextMesh>().text == "+30"
            && g.transform.Find("Information/Props").GetComponent<SpriteRenderer>().sprite.name == "Ammo2");

        // With MeleeIndex 0, a melee of index 2 (worth 30) is taken: ATK becomes 30, the hand
        // shows hand2, and the old weapon is thrown back down as a drop of index 0.
        a.GetComponent<SurvivorAI>().MeleeIndex = 0;
        GameObject knife = Put(library.Melee, new Vector3(0, -0.5f, 0), 2);
        Host.Run(0.8f);
        Assert.True(knife == null);
        Assert.Equal((30, 2), (a.GetComponent<SurvivorAI>().ATK, a.GetComponent<SurvivorAI>().MeleeIndex));
        Assert.Equal("hand2", a.transform.Find("Body/Weapon/Melee").GetComponent<SpriteRenderer>().sprite.name);
        GameObject thrown = GameObject.Find("DropMelee(Clone)(Clone)");
        Assert.Equal((0, true), (thrown.GetComponent<GainProp>().ResultIndex, thrown.GetComponent<Pickup>().IsThrow));
        Object.Destroy(thrown);
        // A melee of index 0 is no better than the held one, so it stays on the ground and ATK is
        // unchanged.
        GameObject weak = Put(library.Melee, new Vector3(0, -0.5f, 0), 0);
        Host.Run(0.8f);
        Assert.True(weak != null);
        Assert.Equal(30, a.GetComponent<SurvivorAI>().ATK);
        // A remote drop at index 1 is worth 20 and maps to the second gun, Rifle.
        Put(World.Drop(PropType.Remote, new List<GameObject> { Game.Prefab("Pistol"), Game.Prefab("Rifle") }), new Vector3(0.5f, 0, 0), 1);
        Host.Run(0.8f);
        Assert.Equal((20, 1), (a.GetComponent<SurvivorAI>().RemoteWeaponLevel, a.GetComponent<SurvivorAI>().RemoteIndex));
        Assert.NotNull(a.transform.Find("Body/Weapon/Remote/Rifle(Clone)"));
    }

    /// <summary>
    /// Builds a skill production prefab with a Props sprite child and wraps it in a SkillInfo with
    /// the given cooldown.
    /// </summary>
    static SkillInfo Cast(SkillType type, int value, float cd, int levels = 1)
    {
        GameObject made = Game.Prefab(type.ToString());
        Game.Make("Props", made).AddComponent<SpriteRenderer>();
        Skill_Production production = made.AddComponent<Skill_Production>();
        production._SkillType = type;
        // Each level gets an equal weight of 100 / levels (50 and 50 for two) and a value of value
        // times its level number, so CreatAmmo gives 7 or 14. Images are named like CreatAmmo0.
        for (int i = 0; i < levels; i++)
            production.SkillLevelList.Add(new SkillProductionInfo { Probability = 100 / levels, Value = value * (i + 1), Img = World.Image(type + "" + i) });
        return new SkillInfo { Skill = made, CD = cd };
    }

    [Fact]
    public void SkilledSurvivorsCastOnTheirCooldownAndProductionsHealOrSupply()
    {
        Game.Reset();
        World.Level(ammo: 0, food: 100);
        GameObject prefab = World.SurvivorPrefab();
        Skill skill = prefab.AddComponent<Skill>();
        (skill.Cure, skill.CreatMedicine, skill.CreatAmmo, skill.CreatFood_Cooked, skill.CreatFood_Packaged) =
            (Cast(SkillType.Cure, 30, 2), Cast(SkillType.CreatMedicine, 5, 2, 2), Cast(SkillType.CreatAmmo, 7, 2, 2), Cast(SkillType.CreatFood_Cooked, 3, 2), Cast(SkillType.CreatFood_Packaged, 11, 2, 2));
        skill.RandomSkillCD = 3;
        // The prefab is changed after each copy, so the nurse stays a Nurse, the express stays an
        // Express, and only the third copy is a wild Cook.
        prefab.GetComponent<ProfessionAppearance>()._Profession = Profession.Nurse;
        GameObject nurse = World.Survivor(Vector3.zero, prefab);
        prefab.GetComponent<ProfessionAppearance>()._Profession = Profession.Express;
        GameObject express = World.Survivor(new Vector3(1, 0, 0), prefab);
        prefab.GetComponent<SurvivorAI>().IsWild = true;
        prefab.GetComponent<ProfessionAppearance>()._Profession = Profession.Cook;
        Object.Instantiate(prefab, new Vector3(5, 0, 0), Quaternion.identity);
        Game.Frames(2);
        (nurse.GetComponent<Health>().Value, express.GetComponent<Health>().Value) = (60, 95);
        // The Cure CD is 2 s: nothing at 1.9 s, then a Cure at 2.1 s. It takes the nurse from 60
        // to 90 and fills the express to 100. Food stays at 100 because the wild cook supplies
        // nothing.
        Host.Run(1.9f);
        Assert.Null(nurse.transform.Find("Cure(Clone)"));
        Host.Run(0.2f);
        Assert.NotNull(nurse.transform.Find("Cure(Clone)"));
        Assert.Equal(90, nurse.GetComponent<Health>().Value);
        Assert.Equal(100, express.GetComponent<Health>().Value);
        Assert.Equal(100, SurvivorGroup.FoodCount);

        // After 4 s more the express has made two productions. Every amount is a sum of level
        // values, so ammo stays a multiple of 7 and extra food a multiple of 11.
        Host.Run(4f);
        List<string> cast = express.transform.Cast<Transform>().Select(t => t.name).Where(n => n.StartsWith("Creat")).ToList();
        Assert.Equal(2, cast.Count);
        foreach (Transform made in express.transform)
        {
            Skill_Production production = made.GetComponent<Skill_Production>();
            if (production != null)
                Assert.Contains(made.Find("Props").GetComponent<SpriteRenderer>().sprite, production.SkillLevelList.Select(l => l.Img));
        }
        Assert.True(SurvivorGroup.AmmoCount % 7 == 0 && (SurvivorGroup.FoodCount - 100) % 11 == 0);
        // Supplies rise only when the matching production was made.
        Assert.Equal(cast.Count(n => n == "CreatAmmo(Clone)") > 0, SurvivorGroup.AmmoCount > 0);
        Assert.Equal(cast.Count(n => n == "CreatFood_Packaged(Clone)") > 0, SurvivorGroup.FoodCount > 100);
    }

    [Fact]
    public void DaysAdvanceAtMostOnceASecondAndNightAndDaySoundsPlayOnChange()
    {
        Game.Reset();
        DateFromGame clock = null;
        Host.Load(() =>
        {
            Game.Make("DayText").AddComponent<TextMesh>();
            clock = Game.Make("MainCamera").AddComponent<DateFromGame>();
            (clock.DayAudio, clock.NightAudio) = (Game.Prefab("DayAudio"), Game.Prefab("NightAudio"));
        });
        // Day is a static, so setting it before the first frame shows up as Day 6 in the text.
        DateFromGame.Day = 6;
        Game.Frames(1);
        Assert.Equal("Day 6", GameObject.Find("DayText").GetComponent<TextMesh>().text);
        clock.SendMessage("InNight");
        Game.Frames(1);
        Assert.True(DateFromGame.IsNight);
        Assert.NotNull(GameObject.Find("NightAudio(Clone)"));
        // Two InDay messages in one frame advance the day only once, to 7 with Week 2. After
        // waiting a second, the next InDay reaches 8.
        clock.SendMessage("InDay");
        clock.SendMessage("InDay");
        Game.Frames(1);
        Assert.Equal((7, 2, false), (DateFromGame.Day, DateFromGame.Week, DateFromGame.IsNight));
        Assert.Equal("Day 7", GameObject.Find("DayText").GetComponent<TextMesh>().text);
        Assert.NotNull(GameObject.Find("DayAudio(Clone)"));
        Host.Run(1f);
        clock.SendMessage("InDay");
        Game.Frames(1);
        Assert.Equal(8, DateFromGame.Day);
    }

    [Fact]
    public void ShellsArcAndExplodeAndCorpsesScatterThenSettle()
    {
        Game.Reset();
        GameObject shell = Game.Make("Shell");
        shell.transform.position = new Vector3(2, 3, 0);
        Transform ball = Game.Make("Ball", shell).transform;
        Game.Make("Shadow", shell).AddComponent<SpriteRenderer>();
        Shell s = shell.AddComponent<Shell>();
        (s.Explode, s.ExplodeTime, s.UpSpeed) = (Game.Prefab("Explode"), 1, 0.1f);
        // The shell explodes after ExplodeTime 1 s. At 0.5 s the ball has risen above 3.5 and
        // grown while the shadow shrinks. At 0.9 s it is falling with no explosion yet. By 1.1 s
        // the shell is gone and the explosion sits at its start point (2, 3).
        Host.Run(0.5f);
        float top = ball.position.y;
        Assert.True(top > 3.5f);
        Assert.True(ball.localScale.x > 1 && shell.transform.Find("Shadow").localScale.x < 1);
        Host.Run(0.4f);
        Assert.True(ball.position.y < top);
        Assert.Null(GameObject.Find("Explode(Clone)"));
        Host.Run(0.2f);
        Assert.True(shell == null);
        Assert.True(new Vector3(2, 3, 0) == GameObject.Find("Explode(Clone)").transform.position);

        GameObject corpse = Game.Make("Corpse");
        GameObject broken = Game.Make("Broken", corpse), blood = Game.Make("Blood", corpse);
        // Twenty pieces with bodies and three blood splats. With BrokenProbability 50, some pieces
        // are removed (1 to 19 remain), only one splat stays, and each remaining piece gets a
        // velocity.
        for (int i = 0; i < 20; i++) Game.Make("Piece" + i, broken).AddComponent<Rigidbody2D>();
        for (int i = 0; i < 3; i++) Game.Make("Splat" + i, blood);
        corpse.AddComponent<Animator>();
        Zombie_Corpse z = corpse.AddComponent<Zombie_Corpse>();
        (z.BrokenProbability, z.BrokenForce) = (50, 5);
        Game.Frames(2);
        Assert.InRange(broken.transform.childCount, 1, 19);
        Assert.Equal(1, blood.transform.childCount);
        Assert.All(broken.GetComponentsInChildren<Rigidbody2D>(), rb => Assert.NotEqual(Vector2.zero, rb.velocity));
        // After 2 s the pieces have lost their bodies, and the corpse has dropped its Animator and
        // its Zombie_Corpse.
        Host.Run(2f);
        Assert.Empty(broken.GetComponentsInChildren<Rigidbody2D>());
        Assert.Null(corpse.GetComponent<Animator>());
        Assert.Null(corpse.GetComponent<Zombie_Corpse>());
    }
}
