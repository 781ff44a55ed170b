/*
 * Drives the survivor squad and its zombies through simulated frames and seconds. The tests cover
 * group counters and their UI text, levelling, targeting and melee hits, health effects and death,
 * ranged fire and ammo, click-to-move with camera and map follow, profession looks, and facing
 * flips. Each test calls Game.Reset first, usually builds a level, spawns objects from prefabs,
 * then advances with Game.Frames or Host.Run before asserting, so results depend on how much time
 * has passed. Static counters on SurvivorGroup, ZombieCreator and SteamHost hold shared state that
 * the assertions read.
 */
using System.Linq;
using Facepunch.Steamworks;
using UnityEngine;
using Xunit;

public class SquadTests : GameTest
{
    /// <summary>
    /// GameObject.Find returns only active objects, so each UI text read through this helper must
    /// be active when it is called.
    /// </summary>
    static TextMesh Text(string name) { return GameObject.Find(name).GetComponent<TextMesh>(); }

    [Fact]
    public void SurvivorGroupCountsFeedsArmsSharesExperienceAndEndsTheGameWithoutFood()
    {
        Game.Reset();
        // The level starts with 50 ammo and 5 food, the baseline for the ammo and food figures
        // asserted below.
        World.Level(ammo: 50, food: 5);
        GameObject over = null;
        // Population_R starts disabled so that switching to remote mode later shows up as it
        // turning on and Population_M turning off.
        Host.Load(() =>
        {
            GameObject population = Game.Make("UI_Population");
            Game.Make("Population_M", population).AddComponent<SpriteRenderer>();
            Game.Make("Population_R", population).AddComponent<SpriteRenderer>().enabled = false;
            population.AddComponent<UI_Population>();
            // The game-over panel starts inactive, and the end of the test checks that it appears
            // only some time after the game ends.
            over = Game.Make("GameOverPanel");
            over.SetActive(false);
            Game.Make("GameOverUI").AddComponent<GameOverUI>().ui = over.transform;
        });
        GameObject prefab = World.SurvivorPrefab();
        GameObject a = World.Survivor(new Vector3(0, 0, 0), prefab);
        GameObject b = World.Survivor(new Vector3(1, 0, 0), prefab);
        GameObject dog = World.Survivor(new Vector3(0, 1, 0), prefab);
        // The third survivor gets an Animal component, and the count below is 2 out of three, so
        // animals are left out of SurvivorCount.
        dog.AddComponent<Animal>();
        Game.Frames(2);
        Assert.Equal((2, "2"), (SurvivorGroup.SurvivorCount, Text("PopulationText").text));

        // 50 plus 10 is 60, yet the text reads 54 after four frames and 60 later, so the ammo text
        // climbs toward the new total over frames instead of jumping.
        SurvivorGroup.AmmoCount += 10;
        Game.Frames(4);
        Assert.Equal("54", Text("AmmoText").text);
        // After 18 seconds food has dropped from 5 to 3, matching the -2 shown in FoodReduce, and
        // food at 3 is still drawn white.
        Host.Run(18f);
        Assert.Equal(3, SurvivorGroup.FoodCount);
        Assert.Equal("-2", Text("FoodReduce").text);
        Assert.Equal(("60", "3", Color.white), (Text("AmmoText").text, Text("FoodText").text, Text("FoodText").color));
        // At 1 food the text turns red, so the low-food colour threshold lies somewhere between 1
        // and 3.
        SurvivorGroup.FoodCount = 1;
        Game.Frames(1);
        Assert.Equal(Color.red, Text("FoodText").color);

        // A right-button press and release, one frame each, switches the squad into remote mode
        // and swaps the weapon and population icons.
        Host.SetMouseButton(1, true);
        Game.Frames(1);
        Host.SetMouseButton(1, false);
        Game.Frames(1);
        Assert.True(SurvivorGroup.IsRemote);
        Assert.True(GameObject.Find("SwitchWeaponRemote").activeSelf);
        Assert.True(GameObject.Find("Population_R").GetComponent<SpriteRenderer>().enabled);
        Assert.False(GameObject.Find("Population_M").GetComponent<SpriteRenderer>().enabled);
        // With no ammo left, remote mode switches back off and the ammo text turns red.
        SurvivorGroup.AmmoCount = 0;
        Game.Frames(1);
        Assert.False(SurvivorGroup.IsRemote);
        Assert.Equal(Color.red, Text("AmmoText").color);

        // The experience pool of 8 is shared among the survivors below level 3: a and the dog get
        // 4 each, b at level 3 gets nothing, and the pool drains to 0. The animal does take part
        // in experience even though it is not counted as a survivor.
        b.GetComponent<SurvivorAttributes>().Level = 3;
        SurvivorGroup.ExpPool = 8;
        Game.Frames(1);
        Assert.Equal((4f, 0f, 4f, 0f), (a.GetComponent<SurvivorAttributes>().Exp, b.GetComponent<SurvivorAttributes>().Exp, dog.GetComponent<SurvivorAttributes>().Exp, SurvivorGroup.ExpPool));

        // Eight more survivors bring the counted members to ten, with the dog still excluded, and
        // the Team achievement is unlocked.
        for (int i = 0; i < 8; i++) World.Survivor(new Vector3(i * 0.1f, -1, 0), prefab);
        Game.Frames(1);
        Assert.Contains("Team", SteamHost.Unlocked);

        // With zero food the whole group dies within half a second. All 11 members, dog included,
        // are counted in DeathCount, and the game is over.
        SurvivorGroup.FoodCount = 0;
        Host.Run(0.5f);
        Assert.Equal(0, World.Group.transform.childCount);
        Assert.True(GameControl.IsGameOver);
        Assert.Equal(11, SurvivorGroup.DeathCount);
        // The UI camera animation starts at once, but the game-over panel stays hidden until a
        // further second has passed.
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
        // LevelUI gets one child per level, named 0 to 3, and only the child for the current level
        // is expected to be active.
        GameObject levels = Game.Make("LevelUI", Game.Make("UI", s));
        foreach (string n in new[] { "0", "1", "2", "3" }) Game.Make(n, levels);
        levels.AddComponent<SurvivorLevelUI>();
        // The weapon's attack effect is given the max-level sprite, which it is checked to show
        // once level 3 is reached.
        Sprite max = World.Image("max");
        GameObject effect = Game.Make("Effect", s.transform.Find("Body/Weapon").gameObject);
        effect.AddComponent<SpriteRenderer>();
        effect.AddComponent<AttackEffect>().MaxLevelEffect = max;
        SurvivorAttributes a = s.GetComponent<SurvivorAttributes>();
        Transform bar = s.transform.Find("HealthBar");
        Game.Frames(2);
        // At full health the back of the health bar is hidden.
        Assert.False(bar.Find("Back").GetComponent<SpriteRenderer>().enabled);

        // 10 experience gives level 1. The next threshold becomes 15, and health and max health
        // rise from 100 to 120.
        a.Exp = 10;
        Game.Frames(2);
        Assert.Equal((1, 15f, 120, 120), (a.Level, a.UpgradeExp, a.Health, s.GetComponent<Health>().MaxHealth));
        // Levelling up spawns a LevelUp effect as a child, and that child is gone within 1.1
        // seconds.
        Assert.NotNull(s.transform.Find("LevelUp(Clone)"));
        Assert.True(bar.Find("Back").GetComponent<SpriteRenderer>().enabled);
        Assert.Equal((false, true), (levels.transform.Find("0").gameObject.activeSelf, levels.transform.Find("1").gameObject.activeSelf));
        Host.Run(1.1f);
        Assert.Null(s.transform.Find("LevelUp(Clone)"));

        // 100 experience lifts the survivor two more levels and it stops at 3. The thresholds grow
        // by 1.5 each level (15, 22.5, then 33.75 = 15 × 1.5 × 1.5), and health grows by 20 per
        // level (120 up to 160). Reaching the top adds one to MaxLvCount (4 to 5) and unlocks
        // YOOO.
        SurvivorGroup.MaxLvCount = 4;
        a.Exp = 100;
        Game.Frames(5);
        Assert.Equal((3, 33.75f, 160, 5), (a.Level, a.UpgradeExp, a.Health, SurvivorGroup.MaxLvCount));
        Assert.Contains("YOOO", SteamHost.Unlocked);
        Assert.True(levels.transform.Find("3").gameObject.activeSelf);
        Assert.Same(max, effect.GetComponent<SpriteRenderer>().sprite);
        // At max level an attack sets the Attack2 bool instead of Attack.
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
        // Level 2 with 25 percent attack growth sets up the 15 damage asserted below, where the
        // zombie's health goes from 30 to 15.
        s.GetComponent<SurvivorAttributes>().Level = 2;
        s.GetComponent<SurvivorAttributes>().AtkGrowPre = 25;
        ZombieGroup group = World.Zombies(new Vector3(2, 2, 0), new Vector3(0.5f, 0, 0), new Vector3(2.5f, 0, 0), new Vector3(0, 5, 0));
        GameObject near = group.transform.GetChild(0).gameObject;
        SurvivorAI chaser = World.Survivor(new Vector3(4.5f, 0, 0)).GetComponent<SurvivorAI>();
        group.transform.GetChild(1).GetComponent<ZombieAI>().AtkRange = 2.5f;
        Host.Run(0.7f);
        // The chaser at (4.5, 0) takes child 1 as its target, not child 0.
        Assert.Same(group.transform.GetChild(1).gameObject, chaser.Target);
        SurvivorAI ai = s.GetComponent<SurvivorAI>();
        ZombieAI zombie = near.GetComponent<ZombieAI>();
        Assert.Same(near, ai.Target);
        Assert.True(s.GetComponent<Animator>().GetBool("Attack"));
        // While attacking, the targeted zombie halts its navigation agent and makes its body
        // kinematic, so physics forces no longer move it.
        Assert.Same(s, zombie.Target);
        Assert.True(near.GetComponent<Animator>().GetBool("Attack"));
        Assert.True(near.GetComponent<PolyNavAgent>().IsStop);
        Assert.True(near.GetComponent<Rigidbody2D>().isKinematic);

        // Hits are applied by sending AttackEvent directly instead of waiting for the animation to
        // raise it.
        s.SendMessage("AttackEvent");
        Assert.Equal(30 - 15, near.GetComponent<Health>().Value);
        Assert.True(near.GetComponent<Animator>().GetBool("BeHit"));
        near.SendMessage("AttackEvent");
        // The zombie's hit takes the survivor from 100 to 90, and the survivor's Health keeps a
        // reference to the attacking zombie's group transform.
        Assert.Equal(90, s.GetComponent<Health>().Value);
        Assert.True(s.GetComponent<Animator>().GetBool("BeHit"));
        Assert.Same(group.transform, s.GetComponent<Health>().ZombieGroup);
    }

    static bool Child(GameObject parent, string name) { return parent.transform.Find(name) != null; }

    [Fact]
    public void SurvivorHealthShowsHitsAndCuresAndDeathDropsWeaponsAndTurnsIntoAZombie()
    {
        Game.Reset();
        World.Level();
        ZombieGroup zombies = World.Zombies(new Vector3(9, 9, 0));
        GameObject prefab = World.SurvivorPrefab();
        // The EvilDead prefab and the male gender decide what the dead survivor turns into and
        // which gendered audio clones spawn.
        prefab.GetComponent<Health>().EvilDead = World.ZombiePrefab("EvilDead");
        prefab.GetComponent<ProfessionAppearance>()._Gender = Gender.Male;
        GameObject s = World.Survivor(new Vector3(1, 1, 0), prefab);
        World.Survivor(Vector3.zero, prefab);
        Health h = s.GetComponent<Health>();
        Game.Frames(2);
        // A living survivor is registered in Range_GetSurvivors.TargetList.
        Assert.Contains(s, Range_GetSurvivors.TargetList);

        // A drop to 80 spawns the blood, hit and male hit-audio clones but no cure effect. A later
        // rise spawns the cure effect and is clamped to the maximum of 100.
        h.Value = 80;
        Game.Frames(1);
        Assert.True(Child(s, "BloodEffect(Clone)") && Child(s, "HitEffect(Clone)") && Child(s, "HitAudioMale(Clone)"));
        Assert.False(Child(s, "CureEffect(Clone)"));
        h.Value = 500;
        Game.Frames(1);
        Assert.True(Child(s, "CureEffect(Clone)"));
        Assert.Equal(100, h.Value);

        SurvivorAI ai = s.GetComponent<SurvivorAI>();
        // These weapon indexes are carried into the dropped pickups: DropMelee gets ResultIndex 1
        // and DropRemote gets 0.
        ai.MeleeIndex = 1;
        ai.RemoteIndex = 0;
        // Death removes the survivor from the target list, detaches it from its parent, counts one
        // death, and strips its collider and navigation agent.
        h.Value = 0;
        Game.Frames(1);
        Assert.DoesNotContain(s, Range_GetSurvivors.TargetList);
        Assert.True(s.GetComponent<Animator>().GetBool("Death"));
        Assert.Null(s.transform.parent);
        Assert.Equal(1, SurvivorGroup.DeathCount);
        Assert.True(Child(s, "DeadAudioMale(Clone)"));
        Assert.Null(s.GetComponent<CircleCollider2D>());
        Assert.Null(s.GetComponent<PolyNavAgent>());
        GameObject melee = GameObject.Find("DropMelee(Clone)");
        Assert.Equal((1, true), (melee.GetComponent<GainProp>().ResultIndex, melee.GetComponent<Pickup>().IsThrow));
        // The dropped melee pickup shows the sprite found at its ResultIndex in ItemList.
        Assert.Same(melee.GetComponent<GainProp>().ItemList[1], melee.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(0, GameObject.Find("DropRemote(Clone)").GetComponent<GainProp>().ResultIndex);
        // Three frames later the thrown melee drop has a dynamic body with nonzero velocity.
        Game.Frames(3);
        Assert.Equal(RigidbodyType2D.Dynamic, melee.GetComponent<Rigidbody2D>().bodyType);
        Assert.NotEqual(Vector2.zero, melee.GetComponent<Rigidbody2D>().velocity);

        // EvilDeadEvent destroys the survivor and puts a zombie into the existing group at the
        // same position. The zombie is flagged as converted from a survivor, keeps head index 2,
        // is male, and has the Normal profession.
        ai._RandomImgAttribute.HeadImgIndex = 2;
        s.SendMessage("EvilDeadEvent");
        Game.Frames(1);
        Assert.True(s == null);
        GameObject turned = zombies.transform.GetChild(0).gameObject;
        Assert.True(new Vector3(1, 1, 0) == turned.transform.position);
        Assert.True(turned.GetComponent<ZombieAI>().IsSurvivorChange);
        Assert.Equal(2, turned.GetComponent<ZombieAI>()._RandomImgAttribute.HeadImgIndex);
        Assert.Equal((Profession.Normal, Gender.Male), (turned.GetComponent<Z_ProfessionAppearance>()._Profession, turned.GetComponent<Z_ProfessionAppearance>()._Gender));
    }

    /// <summary>
    /// Builds a trigger circle on the Explode layer with a piercing ATK of 5. zombieSide sets
    /// whether the blast counts as a zombie attack, and the next test checks which side each kind
    /// damages.
    /// </summary>
    static GameObject Blast(Vector3 at, bool zombieSide)
    {
        GameObject blast = Game.Make("Blast");
        blast.layer = World.Layer("Explode");
        blast.transform.position = at;
        blast.AddComponent<CircleCollider2D>().isTrigger = true;
        ATK atk = blast.AddComponent<ATK>();
        (atk.Value, atk.IsZombieATK, atk.Piercer) = (5, zombieSide, true);
        return blast;
    }

    [Fact]
    public void DeadZombiesLeaveCorpsesExperienceAndKillCountsAndFarOnesAreRemoved()
    {
        Game.Reset();
        World.Level();
        GameObject s = World.Survivor(new Vector3(-3, 0, 0));
        // The first position places the group, and the five positions after it become z[0] to
        // z[4].
        ZombieGroup group = World.Zombies(Vector3.zero, new Vector3(3, 0, 0), new Vector3(3, 2, 0), new Vector3(3, -2, 0), new Vector3(30, 0, 0), new Vector3(0, 30, 0));
        GameObject[] z = group.transform.Cast<Transform>().Select(t => t.gameObject).ToArray();
        // z[1] is marked as a room zombie, z[2] as a boss, and the far-off z[4] as DontDestroy.
        z[1].GetComponent<ZombieAI>().A_IsRoomZombie = true;
        z[2].GetComponent<ZombieAI>().IsBoss = true;
        z[4].GetComponent<Health>().DontDestroy = true;
        // Within two frames the distant z[3] at (30, 0) is removed and ZombieCount drops from 5 to
        // 4. The equally distant z[4] survives because of DontDestroy.
        ZombieCreator.ZombieCount = 5;
        SurvivorGroup.KillZombieCount = 8;
        Game.Frames(2);
        Assert.True(z[3] == null);
        Assert.Equal(4, ZombieCreator.ZombieCount);
        Assert.True(z[4] != null);

        // The survivor-side blast at z[0]'s spot takes it from 30 to 25. The survivor-side blast
        // on the survivor leaves it at 100.
        Blast(new Vector3(3, 0, 0), false);
        Blast(new Vector3(-3, 0, 0), false);
        Game.Frames(2);
        Assert.Equal(25, z[0].GetComponent<Health>().Value);
        Assert.Equal(100, s.GetComponent<Health>().Value);
        // A zombie-side blast on the survivor does hurt it: 100 − 5 = 95.
        Blast(new Vector3(-3, 0, 0), true);
        Game.Frames(2);
        Assert.Equal(95, s.GetComponent<Health>().Value);

        // Killing three zombies lowers ZombieCount from 4 to 1, but KillZombieCount only rises
        // from 8 to 10, while KillBossCount gets the boss.
        foreach (GameObject zombie in z.Take(3)) zombie.GetComponent<Health>().Value = 0;
        Game.Frames(1);
        Assert.True(z[0] == null && z[1] == null && z[2] == null);
        Assert.Equal((10, 1, 1), (SurvivorGroup.KillZombieCount, SurvivorGroup.KillBossCount, ZombieCreator.ZombieCount));
        Assert.Contains("Zombie enemies", SteamHost.Unlocked);
        Assert.Contains("Boss killer", SteamHost.Unlocked);
        // The room zombie leaves a corpse tagged Indoor_Corpse, and the other two leave untagged
        // Corpse clones.
        Assert.Single(GameObject.FindGameObjectsWithTag("Indoor_Corpse"));
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Untagged").Count(g => g.name == "Corpse(Clone)"));
        // The hint reads EXP+6, and a frame later the lone survivor holds 18 experience, three
        // times the amount shown.
        Assert.Equal("EXP+6", GameObject.Find("ExpHint(Clone)").transform.Find("EXPPrompt/Word").GetComponent<TextMesh>().text);
        Game.Frames(1);
        Assert.Equal(18f, s.GetComponent<SurvivorAttributes>().Exp);
        // The experience hint is gone within 1.5 seconds.
        Host.Run(1.5f);
        Assert.Null(GameObject.Find("ExpHint(Clone)"));
    }

    [Fact]
    public void HealthBarFollowsHealthShowsWhileHurtAndHoldsAShowRequest()
    {
        Game.Reset();
        World.Level();
        GameObject s = World.Survivor(Vector3.zero);
        Transform bar = s.transform.Find("HealthBar/HealthBar");
        SpriteRenderer back = s.transform.Find("HealthBar/Back").GetComponent<SpriteRenderer>();
        Game.Frames(2);
        Assert.False(back.enabled);

        // At 30 of 100 health the bar's x scale is 0.3, the fraction of max health, and both the
        // bar and its back are shown.
        s.GetComponent<Health>().Value = 30;
        Game.Frames(2);
        Assert.Equal(0.3f, bar.localScale.x, 4);
        Assert.True(back.enabled && bar.GetComponent<SpriteRenderer>().enabled);
        // Once health is back at full, the bar hides again.
        s.GetComponent<Health>().Value = 100;
        Game.Frames(1);
        Assert.False(back.enabled);

        // Setting Show keeps the bar visible at full health: it is still shown after 2.9 seconds
        // and hidden after 3.1.
        bar.GetComponent<HealthBar>().Show = true;
        Game.Frames(1);
        Assert.True(back.enabled);
        Host.Run(2.9f);
        Assert.True(back.enabled);
        Host.Run(0.2f);
        Assert.False(back.enabled);
    }

    [Fact]
    public void RangedSurvivorsAimSeeFireAndSpendAmmoAndBulletsStopWhereTheyShould()
    {
        Game.Reset();
        World.Level(ammo: 20);
        GameObject prefab = World.SurvivorPrefab();
        prefab.transform.Find("Body/Weapon/Remote").gameObject.AddComponent<AutoShot>();
        BulletEmitter gun = World.Gun();
        GameObject s = World.Survivor(Vector3.zero, prefab);
        Transform remote = s.transform.Find("Body/Weapon/Remote");
        // The gun's parent object is cloned under the Remote mount, which arms the survivor.
        Object.Instantiate(gun.transform.parent.gameObject, remote);
        SurvivorGroup.IsRemote = true;
        // The group sits at the origin with one zombie at (-2, -1.5). The small Scene-layer wall
        // at (-0.28, -0.21) lies on the straight line to that zombie, since -0.28 × 0.75 = -0.21.
        ZombieGroup group = World.Zombies(Vector3.zero, new Vector3(-2, -1.5f, 0));
        Health zombie = group.GetComponentInChildren<Health>();
        GameObject wall = Game.Make("Wall");
        wall.layer = World.Layer("Scene");
        wall.transform.position = new Vector3(-0.28f, -0.21f, 0);
        wall.AddComponent<CircleCollider2D>().radius = 0.1f;
        // While the wall blocks the line, the survivor targets and aims at the zombie but uses no
        // ammo. 36.87° is atan(1.5 / 2), the angle of the zombie's direction below the horizontal.
        Host.Run(3.5f);
        Assert.Same(zombie.gameObject, s.GetComponent<SurvivorAI>().Target);
        Assert.Equal(36.87f, remote.rotation.eulerAngles.z, 1);
        Assert.Equal(20, SurvivorGroup.AmmoCount);

        // With the wall gone there is still no bullet after one more second, but one exists 0.06
        // seconds later. It carries 10 damage, is not piercing, and has a 4-unit destroy distance,
        // and ammo falls from 20 to 18.
        Object.Destroy(wall);
        Host.Run(1f);
        Assert.Null(GameObject.Find("Bullet(Clone)"));
        Host.Run(0.06f);
        ATK bullet = GameObject.Find("Bullet(Clone)").GetComponent<ATK>();
        Assert.Equal((10, false, false, 4f), (bullet.Value, bullet.IsZombieATK, bullet.Piercer, bullet.destroyDistance));
        Assert.Equal(18, SurvivorGroup.AmmoCount);
        // Within 0.3 seconds the zombie is down to 10 health and the non-piercing bullet is gone.
        Host.Run(0.3f);
        Assert.Equal(10, zombie.Value);
        Assert.Null(GameObject.Find("Bullet(Clone)"));

        // DartleConsume and Piercer make the emitter fire Bullet2. Level 3 with 25 percent growth
        // gives 10 × (1 + 3 × 0.25) = 17.5, cut to 17, and this shot costs one ammo (18 to 17).
        BulletEmitter emitter = remote.GetComponentInChildren<BulletEmitter>();
        (emitter.DartleConsume, emitter.Piercer) = (true, true);
        (s.GetComponent<SurvivorAttributes>().Level, s.GetComponent<SurvivorAttributes>().AtkGrowPre) = (3, 25);
        Host.Run(1.74f);
        ATK piercer = GameObject.Find("Bullet2(Clone)").GetComponent<ATK>();
        Assert.Equal((17, true), (piercer.Value, piercer.Piercer));
        Assert.Equal(17, SurvivorGroup.AmmoCount);
        // The piercing bullet kills the zombie but keeps existing, and it is destroyed within
        // another 0.2 seconds.
        Host.Run(0.1f);
        Assert.True(zombie == null);
        Assert.True(piercer != null);
        Host.Run(0.2f);
        Assert.True(piercer == null);

        // The zombie shooter is assembled on a prefab: the remote flag, a Remote mount whose
        // AutoShot aims at survivors, and a gun that needs no ammo.
        GameObject shooterPrefab = World.ZombiePrefab("Shooter");
        shooterPrefab.GetComponent<ZombieAI>().IsRemote = true;
        GameObject zombieRemote = Game.Make("Remote", Game.Make("Weapon", shooterPrefab.transform.Find("Body").gameObject));
        zombieRemote.AddComponent<AutoShot>().ShotSurvivor = true;
        BulletEmitter zombieGun = World.Gun("ZombieGun");
        zombieGun.DontNeedAmmo = true;
        Object.Instantiate(zombieGun.transform.parent.gameObject, zombieRemote.transform);
        GameObject shooter = Object.Instantiate(shooterPrefab, group.transform);
        shooter.transform.position = new Vector3(3, 0, 0);
        Game.Frames(10);
        Assert.Same(s, shooter.GetComponent<ZombieAI>().Target);
        // The shooter's AttackEvent spawns a zombie-side bullet with 10 damage, and squad ammo
        // stays at 17 because the zombie gun is marked DontNeedAmmo.
        shooter.SendMessage("AttackEvent");
        Game.Frames(1);
        ATK zombieBullet = GameObject.Find("Bullet(Clone)").GetComponent<ATK>();
        Assert.Equal((10, true), (zombieBullet.Value, zombieBullet.IsZombieATK));
        Assert.Equal(17, SurvivorGroup.AmmoCount);
    }

    [Fact]
    public void SquadWalksToTheMouseAndTheCameraAndMapFollowIt()
    {
        Game.Reset();
        World.Level();
        GameObject prefab = World.SurvivorPrefab();
        GameObject a = World.Survivor(new Vector3(0, 0, 0), prefab);
        GameObject b = World.Survivor(new Vector3(1, 0, 0), prefab);
        // The wild flag is set only after a and b are spawned, so only the later instance is wild,
        // and the checks below show it ignores the mouse order.
        prefab.GetComponent<SurvivorAI>().IsWild = true;
        GameObject wild = Object.Instantiate(prefab, new Vector3(-2, 0, 0), Quaternion.identity);
        // The map material's _Coord starts at (1, 2, 0, 0). Later checks expect x and y to stay
        // unchanged while z follows the camera.
        Material map = new Material(Shader.Find("Map"));
        map.SetVector("_Coord", new Vector4(1, 2, 0, 0));
        Host.Load(() =>
        {
            GameObject m = Game.Make("Map");
            m.AddComponent<SpriteRenderer>().sharedMaterial = map;
            m.AddComponent<Map>().Proportion = 40;
        });
        Game.Frames(2);
        // The follow target is at (0.5, 0), the centre of a and b, so the wild survivor at (-2, 0)
        // is left out. The camera keeps its z at -10.
        Assert.True(new Vector3(0.5f, 0, 0) == World.Target.transform.position);
        Assert.Equal(new Vector2(0.5f, 0), Camera2DFollow.CameraPosition);
        Assert.Equal(-10f, World.Camera.transform.position.z);

        // The mouse sits 216 pixels right of and 108 above the 960 × 540 centre, and it maps to
        // world (2.5, 1). That is an offset of (2, 1) from the camera at (0.5, 0), or 108 pixels
        // per world unit.
        Host.SetMousePosition(new Vector3(960 + 216, 540 + 108));
        Host.SetMouseButton(0, true);
        Game.Frames(1);
        Vector2 goal = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Assert.True(new Vector2(2.5f, 1) == goal);
        Assert.Equal(goal, a.GetComponent<PolyNavAgent>().primeGoal);
        Host.Run(0.5f);
        Host.SetMouseButton(0, false);
        // Stopping both agents freezes them in place, so the check can confirm they moved right
        // toward the goal.
        a.GetComponent<PolyNavAgent>().Stop();
        b.GetComponent<PolyNavAgent>().Stop();
        Game.Frames(1);
        Assert.True(a.transform.position.x > 1 && b.transform.position.x > 1.5f);
        Assert.True(new Vector3(-2, 0, 0) == wild.transform.position);
        Assert.False(wild.GetComponent<PolyNavAgent>().hasPath);
        // The camera position equals the new centre of a and b, and _Coord.z becomes -centre.x /
        // 40, where 40 is the map's Proportion.
        Vector3 centre = (a.transform.position + b.transform.position) / 2;
        Assert.True(new Vector2(centre.x, centre.y) == Camera2DFollow.CameraPosition);
        Vector4 coord = GameObject.Find("Map").GetComponent<Renderer>().material.GetVector("_Coord");
        Assert.Equal(-centre.x / 40, coord.z, 4);
        Assert.Equal(new Vector2(1, 2), (Vector2)coord);

        // Setting ClickToMove.Target directly becomes the agent's goal on the next frame.
        ClickToMove move = a.GetComponent<ClickToMove>();
        move.Target = new Vector2(5, 5);
        Game.Frames(1);
        Assert.Equal(new Vector2(5, 5), a.GetComponent<PolyNavAgent>().primeGoal);
        // The delayed move takes effect only after its 0.5-second delay. At 0.4 seconds the goal
        // is still (5, 5), and at 0.6 seconds it is (3, 1.9), 0.1 below the requested y.
        move.Target = Vector2.zero;
        move.SetMoveTargetDelay(new Vector2(3, 2), 0.5f);
        Host.Run(0.4f);
        Assert.Equal(new Vector2(5, 5), a.GetComponent<PolyNavAgent>().primeGoal);
        Host.Run(0.2f);
        Assert.True(new Vector2(3, 1.9f) == a.GetComponent<PolyNavAgent>().primeGoal);
        // Stop clears the agent's path straight away.
        move.Stop();
        Assert.False(a.GetComponent<PolyNavAgent>().hasPath);

        // A shake of (0.5, 1) offsets the camera from the follow target by more than 0 and at most
        // 0.5. One second later the offset is back to zero.
        Camera2DFollow.CameraShake(0.5f, 1f);
        Game.Frames(1);
        Vector3 offset = World.Camera.transform.position - World.Target.transform.position;
        Assert.True(new Vector2(offset.x, offset.y).magnitude is > 0 and <= 0.5f);
        Host.Run(1f);
        offset = World.Camera.transform.position - World.Target.transform.position;
        Assert.True(new Vector2(offset.x, offset.y) == Vector2.zero);

        // A child under CreatorRoom hides the map, and two frames after that child is destroyed
        // the map shows again.
        Game.Make("Room", GameObject.Find("CreatorRoom"));
        Game.Frames(1);
        Assert.False(GameObject.Find("Map").GetComponent<SpriteRenderer>().enabled);
        Object.Destroy(GameObject.Find("Room"));
        Game.Frames(2);
        Assert.True(GameObject.Find("Map").GetComponent<SpriteRenderer>().enabled);
    }

    /// <summary>
    /// Builds a profession look in which every sprite is named p plus its part, with MeleeATK 25,
    /// MeleeIndex 1 and Heath 150.
    /// </summary>
    internal static SurvivorAttribute Look(string p)
    {
        SurvivorAttribute sa = new SurvivorAttribute();
        (sa.Head, sa.Head_Hit, sa.Head_Dead, sa.UperBody, sa.Leg, sa.MeleeImg) = (World.Image(p + "head"), World.Image(p + "hit"), World.Image(p + "dead"), World.Image(p + "body"), World.Image(p + "leg"), World.Image(p + "knife"));
        (sa.Z_Head_Day, sa.Z_Head_Night, sa.Z_UperBody, sa.Z_Leg, sa.Z_Arm_1, sa.Z_Arm_2) = (World.Image(p + "zday"), World.Image(p + "znight"), World.Image(p + "zbody"), World.Image(p + "zleg"), World.Image(p + "arm1"), World.Image(p + "arm2"));
        (sa.MeleeATK, sa.MeleeIndex, sa.Heath) = (25, 1, 150);
        return sa;
    }

    /// <summary>
    /// The sprite count should equal ListCount (2) times the number of children, so each look index
    /// picks a block of consecutive sprites, one per child renderer.
    /// </summary>
    internal static RandomImage Heads(GameObject root, string name, bool survivor, int sprites, params string[] children)
    {
        GameObject set = Game.Make(name, root.transform.Find("Body").gameObject);
        foreach (string c in children) Game.Make(c, set).AddComponent<SpriteRenderer>();
        RandomImage ri = set.AddComponent<RandomImage>();
        (ri.IsSurvivor, ri.ListCount) = (survivor, 2);
        for (int i = 0; i < sprites; i++)
        {
            ri.SpriteList.Add(World.Image("look" + i));
            ri.EvilDeadList.Add(World.Image("evil" + i));
        }
        return ri;
    }

    [Fact]
    public void ProfessionsDressSurvivorsAndHomeboysGetARecordedRandomLook()
    {
        Game.Reset();
        World.Level();
        ProfessionLibrary library = World.Control.GetComponent<ProfessionLibrary>();
        library.Cook = Look("cook");
        // Only the cook entry gets a remote weapon prefab and RemoteIndex 2.
        library.Cook.Remote = Game.Prefab("CookGun");
        library.Cook.RemoteIndex = 2;
        library.Homeboy = Look("homeboy");
        GameObject prefab = World.SurvivorPrefab();
        prefab.GetComponent<ProfessionAppearance>()._Profession = Profession.Cook;
        // The prefab's profession is changed between instantiations, so each clone is spawned with
        // a different profession.
        GameObject cook = World.Survivor(Vector3.zero, prefab);
        prefab.GetComponent<ProfessionAppearance>()._Profession = Profession.Normal;
        GameObject normal = World.Survivor(Vector3.one, prefab);
        prefab.GetComponent<ProfessionAppearance>()._Profession = Profession.Homeboy;
        GameObject homeboy = World.Survivor(new Vector3(-1, 0, 0), prefab);
        RandomImage heads = Heads(homeboy, "Heads", true, 6, "A", "B", "C");
        Host.Run(0.1f);

        Transform body = cook.transform.Find("Body");
        // The cook comes out male, and the normal survivor is given some gender other than Null.
        Assert.Equal(Gender.Male, cook.GetComponent<ProfessionAppearance>()._Gender);
        Assert.Same(library.Cook.Head, body.Find("Head").GetComponent<SpriteRenderer>().sprite);
        Assert.Same(library.Cook.UperBody, body.Find("UperBody").GetComponent<SpriteRenderer>().sprite);
        Assert.All(body.Find("Leg").GetComponentsInChildren<SpriteRenderer>(), r => Assert.Same(library.Cook.Leg, r.sprite));
        Assert.Same(library.Cook.MeleeImg, body.Find("Weapon/Melee").GetComponent<SpriteRenderer>().sprite);
        SurvivorAI ai = cook.GetComponent<SurvivorAI>();
        // ATK 25 and melee index 1 come from the library entry, and remote index 2 comes from the
        // cook's own setting.
        Assert.Equal((25, 1, 2), (ai.ATK, ai.MeleeIndex, ai.RemoteIndex));
        Transform remote = body.Find("Weapon/Remote");
        Assert.NotNull(remote.Find("CookGun(Clone)"));
        Assert.NotEqual(Gender.Null, normal.GetComponent<ProfessionAppearance>()._Gender);

        // After the cook's gun is destroyed, a Gun2 clone is under Remote within two frames.
        Object.Destroy(remote.GetChild(0).gameObject);
        Game.Frames(2);
        Assert.NotNull(remote.Find("Gun2(Clone)"));

        // The homeboy's chosen look index is recorded in _RandomImgAttribute and matches
        // heads.Index. With three renderers, look i shows sprites look(3i) to look(3i + 2).
        int look = homeboy.GetComponent<SurvivorAI>()._RandomImgAttribute.HeadImgIndex;
        Assert.Equal(look, heads.Index);
        Assert.Equal(new[] { "look" + look * 3, "look" + (look * 3 + 1), "look" + (look * 3 + 2) },
            heads.GetComponentsInChildren<SpriteRenderer>().Select(r => r.sprite.name));
    }

    [Fact]
    public void ZombiesWearTheirProfessionKeepAConvertedLookChangeAtNightAndAnimateTheirWalk()
    {
        Game.Reset();
        World.Level();
        ProfessionLibrary library = World.Control.GetComponent<ProfessionLibrary>();
        library.Cook = Look("cook");
        library.Homeboy = Look("homeboy");
        ZombieCreator.MoveRange = 5;
        ZombieGroup group = World.Zombies(Vector3.zero, new Vector3(3, 0, 0), new Vector3(-3, 0, 0), new Vector3(0, -3, 0));
        GameObject cook = group.transform.GetChild(0).gameObject;
        GameObject turned = group.transform.GetChild(1).gameObject;
        cook.GetComponent<Z_ProfessionAppearance>()._Profession = Profession.Cook;
        cook.transform.Find("Body/Head_Day").gameObject.AddComponent<NightChange>();
        turned.GetComponent<Z_ProfessionAppearance>()._Profession = Profession.Homeboy;
        // Because the zombie is flagged as converted with head index 1, its heads come from the
        // evil list at block 1 of two sprites, evil2 and evil3.
        turned.GetComponent<ZombieAI>().IsSurvivorChange = true;
        turned.GetComponent<ZombieAI>()._RandomImgAttribute = new RandomImgAttribute { HeadImgIndex = 1 };
        RandomImage heads = Heads(turned, "Heads", false, 4, "Head_Day", "Head_Night");
        heads.NightChange = true;
        // A plain zombie also gets night-changing heads but no converted flag, and its day head is
        // set to plainday so the later check can see which sprite it shows.
        RandomImage plain = Heads(group.transform.GetChild(2).gameObject, "Heads", false, 4, "Head_Day", "Head_Night");
        SpriteRenderer plainHead = plain.transform.Find("Head_Day").GetComponent<SpriteRenderer>();
        (plain.NightChange, plainHead.sprite) = (true, World.Image("plainday"));
        GameObject boss = Object.Instantiate(World.ZombiePrefab("Boss"), group.transform);
        boss.GetComponent<ZombieAI>().IsBoss = true;
        Host.Run(0.1f);

        Transform body = cook.transform.Find("Body");
        // The cook zombie wears the library's zombie sprites, and its NightChange is handed
        // Z_Head_Night as its night sprite.
        Assert.Same(library.Cook.Z_Head_Day, body.Find("Head_Day").GetComponent<SpriteRenderer>().sprite);
        Assert.Same(library.Cook.Z_Head_Night, body.Find("Head_Night").GetComponent<SpriteRenderer>().sprite);
        Assert.Same(library.Cook.Z_Head_Night, body.Find("Head_Day").GetComponent<NightChange>().NightSprite);
        Assert.Same(library.Cook.Z_UperBody, body.Find("UperBody").GetComponent<SpriteRenderer>().sprite);
        Assert.All(body.Find("Leg").GetComponentsInChildren<SpriteRenderer>(), r => Assert.Same(library.Cook.Z_Leg, r.sprite));
        Assert.Same(library.Cook.Z_Arm_2, body.Find("Arm_2").GetComponent<SpriteRenderer>().sprite);
        SpriteRenderer turnedHead = heads.transform.Find("Head_Day").GetComponent<SpriteRenderer>();
        Assert.Equal(("evil2", "evil3"), (turnedHead.sprite.name, heads.transform.Find("Head_Night").GetComponent<SpriteRenderer>().sprite.name));

        // At night the turned zombie's day head shows evil3 and the cook's day head shows
        // Z_Head_Night.
        DateFromGame.IsNight = true;
        Host.Run(0.3f);
        Assert.Equal("evil3", turnedHead.sprite.name);
        Assert.Same(library.Cook.Z_Head_Night, body.Find("Head_Day").GetComponent<SpriteRenderer>().sprite);
        // A regular zombie sets Walk2 while walking, and the boss sets Walk but not Walk2.
        Assert.True(cook.GetComponent<Animator>().GetBool("Walk2"));
        Assert.True(boss.GetComponent<Animator>().GetBool("Walk"));
        Assert.False(boss.GetComponent<Animator>().GetBool("Walk2"));
        // By day the turned head is back to evil2, and the plain zombie's day head shows plainday.
        DateFromGame.IsNight = false;
        Host.Run(0.2f);
        Assert.Equal(("evil2", "plainday"), (turnedHead.sprite.name, plainHead.sprite.name));
    }

    [Fact]
    public void FacingFollowsMovementOrTargetAndConstrainedChildrenFollowTheirParent()
    {
        Game.Reset();
        GameObject walker = Game.Make("Walker");
        AutoFlip flip = walker.AddComponent<AutoFlip>();
        GameObject shadow = Game.Make("Shadow", walker);
        shadow.transform.localScale = new Vector3(2, 3, 1);
        shadow.AddComponent<FlipConstraint>();
        Game.Frames(1);
        // Moving right flips the walker's x scale to -1, and the constrained child mirrors its own
        // x from 2 to -2 while keeping y and z.
        walker.transform.position = new Vector3(1, 0, 0);
        Game.Frames(1);
        Assert.Equal(-1f, walker.transform.localScale.x);
        Assert.Equal(new Vector3(-2, 3, 1), shadow.transform.localScale);
        // Moving back left restores the walker's scale to 1 and the child's x scale to 2.
        walker.transform.position = new Vector3(0, 0, 0);
        Game.Frames(1);
        Assert.Equal(1f, walker.transform.localScale.x);
        Assert.Equal(new Vector3(2, 3, 1), shadow.transform.localScale);
        // A target to the right flips the walker without it moving.
        flip.Target = new Vector2(5, 0);
        Game.Frames(1);
        Assert.Equal(-1f, walker.transform.localScale.x);
        // With IsStop set, facing is frozen, so a target on the left does not flip it back.
        flip.IsStop = true;
        flip.Target = new Vector2(-5, 0);
        Game.Frames(1);
        Assert.Equal(-1f, walker.transform.localScale.x);
        // A constrained child added later takes the parent's current facing of -1 within one
        // frame.
        GameObject hat = Game.Make("Hat", walker);
        hat.AddComponent<FlipConstraint>();
        Game.Frames(1);
        Assert.Equal(-1f, hat.transform.localScale.x);
    }
}
