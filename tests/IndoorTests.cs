/*
 * Runs whole level transitions and indoor rooms through the test host, checking what is saved and
 * what is put back. In the first test, the squad reaching the Exit trigger writes the GameControl
 * and SurvivorGroup saves and opens Story. A fresh level with an SL_Control then restores the
 * squad, counters and day time from those saves. In the second test, an IndoorCreator names a door
 * and builds a room from its list when the door is clicked. It moves the squad in, records the
 * room state under the door's name on leaving, and rebuilds the same room from that record on the
 * next visit. Both tests register a WildSurvivorCreator through Creators before spawning
 * survivors.
 */
using System.Linq;
using SaveGameFree;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class IndoorTests : GameTest
{
    /// <summary>
    /// Registers a WildSurvivorCreator inside Host.Load with the given prefabs, a ResultTime of 10
    /// and a _DestroyDistance of 20. It is called again for the second level that the first test
    /// builds.
    /// </summary>
    static void Creators(GameObject survivor, GameObject big)
    {
        Host.Load(() =>
        {
            WildSurvivorCreator creator = Game.Make("WildSurvivorCreator").AddComponent<WildSurvivorCreator>();
            (creator.Survivor, creator.BigSurvivor, creator.ResultTime, creator._DestroyDistance) = (survivor, big, 10, 20);
        });
    }

    [Fact]
    public void ExitSavesTheSquadOnceAndTheNextLevelPutsItBack()
    {
        Game.Reset();
        // The 40 ammo and 30 food given here are overwritten before the exit, so the saved values
        // are the later 60 and 40.
        World.Level(ammo: 40, food: 30);
        World.Control.GetComponent<ProfessionLibrary>().Police = SquadTests.Look("police");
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
        // Only survivor a ends up with a saved skin list ("Heads"). Survivor b, a Police using the
        // library look, saves a null SkinList.
        RandomImage heads = SquadTests.Heads(prefab, "Heads", true, 6, "A", "B", "C");
        prefab.GetComponent<ProfessionAppearance>()._Profession = Profession.Homeboy;
        GameObject a = World.Survivor(new Vector3(3, 0, 0), prefab);
        prefab.GetComponent<ProfessionAppearance>()._Profession = Profession.Police;
        GameObject b = World.Survivor(new Vector3(0, 0, 0), prefab);
        b.GetComponent<SurvivorAttributes>().Exp = 10;
        (DateFromGame.Day, DateFromGame.IsNight, SurvivorGroup.KillZombieCount, SurvivorGroup.MaxLvCount) = (4, true, 12, 1);
        // The day animation starts at normalized time 0.25. By the time the save is written it is
        // expected to be about 0.25 + 0.22 = 0.47, checked to two decimals.
        World.Camera.GetComponent<Animator>().Play(Animator.StringToHash("Day"), 0, 0.25f);
        Host.Run(0.2f);
        b.GetComponent<Health>().Value = 70;
        (b.GetComponent<SurvivorAI>().ATK, b.GetComponent<SurvivorAI>().MeleeIndex, SurvivorGroup.AmmoCount, SurvivorGroup.FoodCount) = (15, 0, 60, 40);
        int look = a.transform.Find("Body/Heads").GetComponent<RandomImage>().Index;
        Gender gender = b.GetComponent<ProfessionAppearance>()._Gender;
        // With a alone inside the exit trigger at x = 10, the transition Animator's Play is set
        // but the level does not change.
        a.transform.position = new Vector3(9.5f, 0, 0);
        Game.Frames(2);
        Assert.Equal(1, GameControl.Level);
        Assert.True(GameObject.Find("Transitions").GetComponent<Animator>().GetBool("Play"));
        // Once b also reaches the exit, both saves are written with Level 1.
        b.transform.position = new Vector3(9.6f, 0, 0);
        Game.Frames(2);
        Assert.Equal(1, GameControl.Level);
        Assert.Equal(1, Saver.Load<Save_GameControl>("GameControl").Level);
        Save_SurvivorGroupInfo saved = Saver.Load<Save_SurvivorGroupInfo>("SurvivorGroup");
        Assert.Equal((60, 40, 4, true, 12), (saved.Ammo, saved.Food, saved.Day, saved.IsNight, saved.KillZombieCount));
        Assert.Equal(0.25f + 0.22f, saved.DayTime, 2);
        Assert.Equal(new[] { "Heads" }, saved.SurvivorGroup[0].SkinList.ConvertAll(s => s._Name));
        Assert.Null(saved.SurvivorGroup[1].SkinList);
        // One second after the save, the Story scene is active.
        Host.Run(1f);
        Assert.Equal("Story", SceneManager.GetActiveScene().name);

        (SurvivorGroup.AmmoCount, SurvivorGroup.FoodCount, DateFromGame.Day, DateFromGame.IsNight, SurvivorGroup.KillZombieCount) = (0, 0, 1, false, 0);
        World.Level(ammo: 5, food: 5);
        World.Control.GetComponent<ProfessionLibrary>().Police = SquadTests.Look("police");
        Creators(prefab, big);
        // Adding SL_Control to the level control object triggers the restore, which is checked
        // after 0.2 s.
        World.Control.AddComponent<SL_Control>();
        Host.Run(0.2f);
        Assert.Equal((1, 60, 40, 4, true, 12, 1), (GameControl.Level, SurvivorGroup.AmmoCount, SurvivorGroup.FoodCount, DateFromGame.Day, DateFromGame.IsNight, SurvivorGroup.KillZombieCount, SurvivorGroup.MaxLvCount));
        // The day animation resumes from the saved 0.47 and advances about 0.18 more during the
        // 0.2 s run, giving about 0.65.
        Assert.Equal(0.25f + 0.22f + 0.18f, World.Camera.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime, 2);
        Assert.Equal(2, World.Group.transform.childCount);
        // The squad is rebuilt as two children in the order it was saved.
        GameObject a2 = World.Group.transform.GetChild(0).gameObject, b2 = World.Group.transform.GetChild(1).gameObject;
        // Survivor a keeps Homeboy and has A_DontRadnomSkin set, so its saved head Index is kept
        // rather than rolled again. It also returns to its saved position of 9.5.
        Assert.Equal((Profession.Homeboy, true), (a2.GetComponent<ProfessionAppearance>()._Profession, a2.GetComponent<ProfessionAppearance>().A_DontRadnomSkin));
        Assert.Equal(look, a2.transform.Find("Body/Heads").GetComponent<RandomImage>().Index);
        Assert.True(new Vector3(9.5f, 0, 0) == a2.transform.position);
        // Survivor b gets back its gender, level 1, 10 exp, 70 health, ATK 15 and melee index 0.
        Assert.Equal((gender, 1, 10f, 70, 15, 0), (b2.GetComponent<ProfessionAppearance>()._Gender, b2.GetComponent<SurvivorAttributes>().Level, b2.GetComponent<SurvivorAttributes>().Exp, b2.GetComponent<Health>().Value, b2.GetComponent<SurvivorAI>().ATK, b2.GetComponent<SurvivorAI>().MeleeIndex));
        Assert.Equal("Survivor", b2.tag);
        // After raising Exp to 15, the Health attribute of the restored survivor reads 140 on the
        // next frame.
        b2.GetComponent<SurvivorAttributes>().Exp = 15;
        Game.Frames(1);
        Assert.Equal(140, b2.GetComponent<SurvivorAttributes>().Health);
    }

    /// <summary>
    /// Simulates a door click with a hover message and one frame of the left button held. Callers
    /// advance more frames afterwards for the response.
    /// </summary>
    static void Enter(GameObject door)
    {
        door.SendMessage("OnMouseOver");
        Host.SetMouseButton(0, true);
        Game.Frames(1);
        Host.SetMouseButton(0, false);
    }

    [Fact]
    public void DoorsBuildRoomsMoveTheSquadInAndOutAndRoomsComeBackAsLeft()
    {
        Game.Reset();
        World.Level();
        GameObject prefab = World.SurvivorPrefab(), big = World.SurvivorPrefab("Big");
        Creators(prefab, big);
        PropsLibrary library = World.Control.GetComponent<PropsLibrary>();
        library.Ammo = World.Drop(PropType.Ammo);
        // The indoor zombie group prefab has a ZombieMaxCount of (2, 2), so each room spawns
        // exactly two zombies.
        ZombieGroup indoor = Game.Prefab("IndoorGroup").AddComponent<ZombieGroup>();
        indoor.tag = "ZombieGroup";
        (indoor.ZobieModel_Nomal, indoor.ZombieMaxCount, indoor.A_IsIndoorZombie, indoor.DontPatrol, indoor.DontDestroy) = (World.ZombiePrefab(), new Vector2(2, 2), true, true, true);
        // The stray prefab is marked wild and NotRelease with the Strong profession, which later
        // shows up in the room save.
        GameObject wild = World.SurvivorPrefab("Stray");
        (wild.GetComponent<SurvivorAI>().IsWild, wild.GetComponent<SurvivorAI>().NotRelease, wild.GetComponent<ProfessionAppearance>()._Profession) = (true, true, Profession.Strong);
        // Both rooms are built alike: a Door_Down 3 units below, one ammo drop at (3, -2) with
        // ResultIndex 1, the zombie group at (3, 3), the stray at (-3, 3), and a RoomDoor portal.
        // Because the rooms match, the one chosen can only be read from houses.A_LastIndex.
        GameObject Room(string name)
        {
            GameObject room = Game.Prefab(name);
            room.AddComponent<Room>();
            GameObject down = Game.Make("Down", room, "Door_Down");
            down.transform.localPosition = new Vector3(0, -3, 0);
            Game.Make("Point", down);
            GameObject drops = Game.Make("Drops", room);
            drops.AddComponent<SL_Group>()._Type = ObjectType.Props;
            GameObject item = Object.Instantiate(library.Ammo, drops.transform);
            (item.GetComponent<GainProp>().ResultIndex, item.transform.localPosition) = (1, new Vector3(3, -2, 0));
            GameObject roles = Game.Make("Roles", room);
            roles.AddComponent<SL_Group>()._Type = ObjectType.Role;
            Object.Instantiate(indoor.gameObject, roles.transform).transform.localPosition = new Vector3(3, 3, 0);
            Object.Instantiate(wild, roles.transform).transform.localPosition = new Vector3(-3, 3, 0);
            GameObject exit = Game.Make("RoomDoor", room, "RoomDoor");
            Game.Make("UI_Door", exit);
            exit.AddComponent<CircleCollider2D>().isTrigger = true;
            exit.AddComponent<IndoorPortal>();
            return room;
        }
        GameObject creatorRoom = GameObject.Find("CreatorRoom"), door = null;
        // The creator room sits at (100, 0), so arrival, camera placement and saved positions are
        // all measured from that origin.
        creatorRoom.transform.position = new Vector3(100, 0, 0);
        IndoorInfo houses = new IndoorInfo { _BuildTag = BuildTag.Houses, RoomList = new System.Collections.Generic.List<GameObject> { Room("RoomA"), Room("RoomB") } };
        Host.Load(() =>
        {
            IndoorCreator creator = creatorRoom.AddComponent<IndoorCreator>();
            (creator.ZombieGroup_Indoor, creator.IndoorList) = (indoor.gameObject, new System.Collections.Generic.List<IndoorInfo> { houses });
            door = Game.Make("Door");
            door.transform.position = new Vector3(0, 0.5f, 0);
            Game.Make("UI_Door", door);
            Game.Make("Point", door).transform.localPosition = new Vector3(0, -1.5f, 0);
            door.AddComponent<CircleCollider2D>().isTrigger = true;
            door.AddComponent<IndoorPortal>();
        });
        for (int i = 0; i < 4; i++) World.Survivor(new Vector3(i * 0.1f, 0, 0), prefab);
        Game.Frames(2);
        // After two frames the door has been renamed with the Door_Houses_ prefix, and its UI_Door
        // stays hidden until it is clicked.
        Assert.StartsWith("Door_Houses_", door.name);
        Assert.False(door.transform.Find("UI_Door").gameObject.activeSelf);

        Enter(door);
        Assert.True(door.transform.Find("UI_Door").gameObject.activeSelf);
        Game.Frames(3);
        Assert.True(GameControl.IsIndoor);
        // Entering builds exactly one room under the creator room, named from A_LastIndex
        // ("AB"[index]), and suspends camera follow.
        Assert.Equal(1, creatorRoom.transform.childCount);
        GameObject room = creatorRoom.transform.GetChild(0).gameObject;
        Assert.Equal("Room" + "AB"[houses.A_LastIndex] + "(Clone)", room.name);
        Assert.False(World.Camera.GetComponent<Camera2DFollow>().enabled);
        Host.Run(0.2f);
        // The squad arrives one by one: 3 of the 4 survivors are within 0.5 of (100, 0) after 0.2
        // s, and all 4 after 0.3 s. The camera is then at (100, 0, -10).
        Assert.Equal(3, World.Group.transform.Cast<Transform>().Count(t => Vector2.Distance(t.position, new Vector2(100, 0)) <= 0.5f));
        Host.Run(0.1f);
        Assert.Equal(4, World.Group.transform.Cast<Transform>().Count(t => Vector2.Distance(t.position, new Vector2(100, 0)) <= 0.5f));
        Assert.True(new Vector3(100, 0, -10) == World.Camera.transform.position);
        Assert.False(IndoorCreator.IsMoveOver);
        Host.Run(0.6f);
        // By 0.9 s the move is over, follow is back on, and every squad member has a ClickToMove.
        Assert.True(IndoorCreator.IsMoveOver && World.Camera.GetComponent<Camera2DFollow>().enabled);
        Assert.All(World.Group.transform.Cast<Transform>(), t => Assert.NotNull(t.GetComponent<ClickToMove>()));
        Assert.Equal(2, GameObject.FindGameObjectWithTag("Indoor_Roles").transform.GetChild(0).childCount);

        Transform zombies = GameObject.FindGameObjectWithTag("Indoor_Roles").transform.GetChild(0);
        // One zombie is killed and the other left at 7 health, which produces a single
        // Indoor_Corpse.
        zombies.GetChild(0).GetComponent<Health>().Value = 0;
        zombies.GetChild(1).GetComponent<Health>().Value = 7;
        Game.Frames(2);
        Assert.Single(GameObject.FindGameObjectsWithTag("Indoor_Corpse"));
        // Leaving destroys the room and its corpses and saves a Save_RoomAttribute under the
        // door's name.
        Enter(room.transform.Find("RoomDoor").gameObject);
        Game.Frames(3);
        Assert.True(room == null);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Indoor_Corpse"));
        Save_RoomAttribute saved = Saver.Load<Save_RoomAttribute>(door.name);
        Assert.Equal((BuildTag.Houses, houses.A_LastIndex, PropType.Ammo, 1), (saved._BuildTag, saved.RoomIndex, saved.PropList[0].PropType, saved.PropList[0].Index));
        // The zombie group's saved position is the room origin plus its offset: (100 + 3, 0 + 3,
        // 0).
        Assert.Equal(new Vector3(103, 3, 0), saved.ZombieGroup[0].ZombiePostion);
        Assert.Equal((7, -1), (saved.ZombieGroup[0].ZombieList[0].Health, saved.ZombieGroup[0].ZombieList[0].EliteIndex));
        Assert.Equal(Profession.Strong, saved.SurviorList[0].Profession);
        // The squad returns near (0, -1), the door at (0, 0.5) plus its Point offset of -1.5.
        // IsIndoor stays true until a further 0.6 s has passed.
        Host.Run(0.32f);
        Assert.All(World.Group.transform.Cast<Transform>(), t => Assert.True(Vector2.Distance(t.position, new Vector2(0, -1)) <= 1f));
        Assert.True(GameControl.IsIndoor);
        Host.Run(0.6f);
        Assert.False(GameControl.IsIndoor);

        int index = houses.A_LastIndex;
        // The squad is moved back onto the door before it is entered again.
        foreach (Transform t in World.Group.transform) t.position = new Vector3(0, 0.5f, 0);
        Game.Frames(2);
        Enter(door);
        Game.Frames(3);
        // The second visit reuses the saved room index and restores the ammo drop with ResultIndex
        // 1.
        Assert.Equal(index, houses.A_LastIndex);
        GainProp ammo = GameObject.FindGameObjectWithTag("Indoor_Drops").GetComponentInChildren<GainProp>();
        Assert.Equal(1, ammo.ResultIndex);
        Transform group = GameObject.FindGameObjectWithTag("Indoor_Roles").transform.Find("IndoorGroup(Clone)");
        // The group returns at (103, 3, 0) with only the surviving zombie. That zombie is within
        // 0.3 of its saved position and still has 7 health.
        Assert.True(new Vector3(103, 3, 0) == group.position);
        Assert.Equal(1, group.childCount);
        Assert.True(Vector2.Distance(saved.ZombieGroup[0].ZombieList[0].Postion, group.GetChild(0).position) < 0.3f);
        Assert.Equal(7, group.GetChild(0).GetComponent<Health>().Value);
        // The wild survivor is rebuilt from the Big prefab with NotRelease and Health.DontDestroy
        // set.
        GameObject stray = GameObject.Find("Big(Clone)");
        Assert.True(stray.GetComponent<SurvivorAI>().NotRelease && stray.GetComponent<Health>().DontDestroy);
    }
}
