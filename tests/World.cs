// Test helpers: the objects a level scene holds, and the survivor, zombie and drop prefabs the
// game's scripts expect (child names and components as the scripts look them up).
using System.Collections.Generic;
using Facepunch.Steamworks;
using UnityEngine;

public static class World
{
    /// <summary>
    /// Scene handles filled in by Level. Survivor parents new survivors under Group, and tests move
    /// Target or read Camera to steer and check the view, so Level has to run before any of them is
    /// used.
    /// </summary>
    public static GameObject Control, Group, Camera, Target;

    public static int Layer(string name) { return LayerMask.NameToLayer(name); }

    /// <summary>
    /// Adds a SpriteRenderer and hands back the same object, so it can wrap a Game.Make call and
    /// still be chained.
    /// </summary>
    static GameObject Sprite(GameObject go)
    {
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    /// <summary>
    /// Builds an 8x8 sprite on a blank texture with its pivot at the lower-left corner. Only the
    /// name and the instance matter, since tests compare names such as "Ammo2" or "hand2" and use
    /// Assert.Same on the sprites.
    /// </summary>
    public static Sprite Image(string name)
    {
        Sprite s = UnityEngine.Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero);
        s.name = name;
        return s;
    }

    /// <summary>
    /// A level scene's standing objects: control, squad with its HUD, camera and ranges, a signed-in
    /// Steam client, and the removal distances the level's creators publish.
    /// </summary>
    public static void Level(int ammo = 50, int food = 50)
    {
        Steamworks_PP.SteamClient = new Client(0);
        // Static distances shared by every creator. Tests that add a creator of their own still
        // set its _DestroyDistance field separately.
        ZombieCreator.DestroyDistance = WildSurvivorCreator.DestroyDistance = 20;
        // Order inside the callback matters: Target is made before the two ranges, which become
        // its children, and before the camera, whose Camera2DFollow is pointed at Target's
        // transform.
        Host.Load(() =>
        {
            Control = Game.Make("GameControl");
            Control.AddComponent<GameControl>();
            Control.AddComponent<PropsLibrary>();
            Control.AddComponent<ProfessionLibrary>();
            // Scripts find these HUD objects by name. The day clock test builds its own DayText
            // the same way and reads its TextMesh back as "Day 6".
            foreach (string text in new[] { "PopulationText", "AmmoText", "FoodText", "DayText" }) Game.Make(text).AddComponent<TextMesh>();
            Game.Make("SwitchWeapon").AddComponent<Animator>();
            Game.Make("SwitchWeaponRemote");
            Game.Make("SwitchWeaponMelee");
            GameObject reduce = Game.Make("FoodReduce");
            reduce.AddComponent<TextMesh>();
            reduce.AddComponent<FoodReduce>().TransparentSpeed = 0.05f;
            Game.Make("UICamera").AddComponent<Animator>();
            Game.Make("CreatorRoom");
            Target = Game.Make("CameraTarget_Outdoor");
            Target.AddComponent<CameraTarget>();
            // Two trigger circles of radius 6 hang under Target, so they follow the camera target
            // wherever a test moves it.
            Range<Range_GetZombies>("ZombieRange");
            Range<Range_GetSurvivors>("SurvivorRange");
            Camera = Game.Make("Main Camera", tag: "MainCamera");
            Camera.transform.position = new Vector3(0, 0, -10);
            Camera.AddComponent<Camera>();
            Camera.AddComponent<Animator>();
            Camera.AddComponent<Camera2DFollow>().target = Target.transform;
            Group = Game.Make("SurvivorGroup");
            SurvivorGroup group = Group.AddComponent<SurvivorGroup>();
            // The squad starts with these supplies. The loot test passes 5 and 5, so a food drop
            // worth 20 and an ammo drop worth 30 give its expected 25 and 35.
            group.Ammo = ammo;
            group.Food = food;
        });
    }

    static void Range<T>(string name) where T : Component
    {
        GameObject range = Game.Make(name, Target);
        CircleCollider2D trigger = range.AddComponent<CircleCollider2D>();
        trigger.isTrigger = true;
        trigger.radius = 6;
        range.AddComponent<T>();
    }

    /// <summary>
    /// Fills the effect and audio slots that survivor and zombie Health share, each with its own
    /// prefab. The nested call builds EXPPrompt under ExpHint, then a Word with a TextMesh under
    /// that.
    /// </summary>
    static void Effects(Health h)
    {
        h.CureEffect = Game.Prefab("CureEffect");
        h.BloodEffect = Game.Prefab("BloodEffect");
        h.HitEffect = Game.Prefab("HitEffect");
        h.HitAudioMale = Game.Prefab("HitAudioMale");
        h.HitAudioFemale = Game.Prefab("HitAudioFemale");
        h.DeadAudioMale = Game.Prefab("DeadAudioMale");
        h.DeadAudioFemale = Game.Prefab("DeadAudioFemale");
        h.ExpHint = Game.Prefab("ExpHint");
        Game.Make("Word", Game.Make("EXPPrompt", h.ExpHint)).AddComponent<TextMesh>();
    }

    /// <summary>A weapon or item lying on the ground: three strengths, worth 10, 20 and 30.</summary>
    public static GameObject Drop(PropType type, List<GameObject> guns = null)
    {
        // The prefab is named Drop plus the type, e.g. DropMelee. The loot test looks up a melee
        // thrown from a survivor as DropMelee(Clone)(Clone).
        GameObject drop = Game.Prefab("Drop" + type);
        Sprite(drop).AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        GainProp prop = drop.AddComponent<GainProp>();
        prop._PropType = type;
        // The three lists run in parallel by strength index: index 2 shows a sprite named like
        // Ammo2, is worth 30 and has a weight of 30 in 100 (the weights add to 100).
        prop.ItemList = new List<Sprite> { Image(type + "0"), Image(type + "1"), Image(type + "2") };
        prop.ValueList = new List<int> { 10, 20, 30 };
        prop.ProbabilityList = new List<int> { 40, 30, 30 };
        // Guns are also indexed by strength. The loot test gives Pistol and Rifle and picks index
        // 1, so Rifle(Clone) ends up under the survivor's Remote slot.
        prop.PrefabList = guns ?? new List<GameObject>();
        // Hand sprites follow the same index, so taking a melee of index 2 shows hand2 on the
        // survivor.
        drop.AddComponent<MeleeImgList>().HandMeleeList = new List<Sprite> { Image("hand0"), Image("hand1"), Image("hand2") };
        Pickup pickup = drop.AddComponent<Pickup>();
        (pickup.PickupEffect, pickup.EffectDestroyTime) = (Game.Prefab("PickupEffect"), 1);
        pickup.PickupEffect.AddComponent<GetProps>();
        // Make returns the inner Word, so Props is placed by finding Information under the effect
        // again. WordShadow goes under Word, and tests read Information/Word and
        // Information/Props.
        GameObject word = Game.Make("Word", Game.Make("Information", pickup.PickupEffect));
        word.AddComponent<TextMesh>();
        Game.Make("WordShadow", word).AddComponent<TextMesh>();
        Sprite(Game.Make("Props", pickup.PickupEffect.transform.Find("Information").gameObject));
        return drop;
    }

    /// <summary>The survivor prefab: Body (head parts, legs, Weapon/Melee and Remote), HealthBar and Help.</summary>
    public static GameObject SurvivorPrefab(string name = "Survivor")
    {
        GameObject s = Game.Prefab(name);
        s.tag = "Survivor";
        s.layer = Layer("Survivor");
        GameObject body = Game.Make("Body", s);
        foreach (string part in new[] { "Head", "Head_Hit", "Head_Dead", "UperBody" }) Sprite(Game.Make(part, body));
        GameObject leg = Game.Make("Leg", body);
        Sprite(Game.Make("L", leg));
        Sprite(Game.Make("R", leg));
        GameObject weapon = Game.Make("Weapon", body);
        Sprite(Game.Make("Melee", weapon));
        Game.Make("Remote", weapon);
        GameObject bar = Game.Make("HealthBar", s);
        Sprite(Game.Make("Back", bar));
        Sprite(Game.Make("HealthBar", bar)).AddComponent<HealthBar>();
        // Help/Mark is the marker the stray test expects shown on wild survivors and gone once one
        // joins the squad.
        Sprite(Game.Make("Mark", Game.Make("Help", s)));
        s.AddComponent<Animator>();
        s.AddComponent<Rigidbody2D>();
        s.AddComponent<CircleCollider2D>().radius = 0.2f;
        s.AddComponent<AutoFlip>();
        s.AddComponent<ClickToMove>();
        SurvivorAttributes a = s.AddComponent<SurvivorAttributes>();
        a.Health = 100;
        a.UpgradeExp = 10;
        a.ExpGrowPre = 150;
        a.HealthGrowPre = 20;
        a.AtkGrowPre = 20;
        a.Effect = Game.Prefab("LevelUp");
        Health h = s.AddComponent<Health>();
        Effects(h);
        // Each call builds fresh melee and remote drop prefabs. The remote one holds three guns,
        // one for each strength index.
        h.DropMelee = Drop(PropType.Melee);
        h.DropRemote = Drop(PropType.Remote, new List<GameObject> { Game.Prefab("Gun0"), Game.Prefab("Gun1"), Game.Prefab("Gun2") });
        // The stray test checks that wild survivors' heads use this material and that a survivor
        // who joined no longer does.
        s.AddComponent<SurvivorAI>().WildMaterial = new Material(Shader.Find("Wild"));
        ProfessionAppearance p = s.AddComponent<ProfessionAppearance>();
        // Find works by child name, so these lookups only succeed because the Body parts were
        // created above under these names.
        Transform b = body.transform;
        (p.Head, p.Head_Hit, p.Head_Dead, p.UperBody, p.Leg) = (b.Find("Head"), b.Find("Head_Hit"), b.Find("Head_Dead"), b.Find("UperBody"), b.Find("Leg"));
        (p.Helee, p.Remote) = (weapon.transform.Find("Melee"), weapon.transform.Find("Remote"));
        s.AddComponent<RoleAnimController>();
        return s;
    }

    /// <summary>A recruited survivor in the squad.</summary>
    public static GameObject Survivor(Vector3 position, GameObject prefab = null)
    {
        // With no prefab, a new one is built on each call. Passing one lets a test reuse a prefab
        // it has tweaked. The copy is parented to Group, then placed in world space.
        GameObject s = Object.Instantiate(prefab ?? SurvivorPrefab(), Group.transform);
        s.transform.position = position;
        return s;
    }

    /// <summary>The zombie prefab: Body with day and night heads, legs and arms.</summary>
    public static GameObject ZombiePrefab(string name = "Zombie")
    {
        GameObject z = Game.Prefab(name);
        z.tag = "Zombie";
        z.layer = Layer("Zombie");
        GameObject body = Game.Make("Body", z);
        foreach (string part in new[] { "Head_Day", "Head_Night", "UperBody", "Arm_1", "Arm_2" }) Sprite(Game.Make(part, body));
        GameObject leg = Game.Make("Leg", body);
        Sprite(Game.Make("L", leg));
        Sprite(Game.Make("R", leg));
        z.AddComponent<Animator>();
        z.AddComponent<Rigidbody2D>();
        z.AddComponent<CircleCollider2D>().radius = 0.2f;
        z.AddComponent<AutoFlip>();
        z.AddComponent<RandomMove>().MinDistanceToTarget = 0.1f;
        Health h = z.AddComponent<Health>();
        h.MaxHealth = 30;
        h.Exp = 6;
        Effects(h);
        h.Corpse = Game.Prefab("Corpse");
        z.AddComponent<ZombieAI>();
        Z_ProfessionAppearance p = z.AddComponent<Z_ProfessionAppearance>();
        Transform b = body.transform;
        (p.Head_Day, p.Head_Night, p.UperBody, p.Leg, p.Arm_1, p.Arm_2) = (b.Find("Head_Day"), b.Find("Head_Night"), b.Find("UperBody"), b.Find("Leg"), b.Find("Arm_1"), b.Find("Arm_2"));
        z.AddComponent<RoleAnimController>();
        return z;
    }

    /// <summary>A patrolling group that spawns nothing itself, holding the given zombies.</summary>
    public static ZombieGroup Zombies(Vector3 position, params Vector3[] zombies)
    {
        // The prefab is built outside the callback, and the group is captured from inside it, so
        // the returned value is the one made when Host.Load ran the callback.
        GameObject prefab = ZombiePrefab();
        ZombieGroup group = null;
        Host.Load(() =>
        {
            GameObject g = Game.Make("ZombieGroup", tag: "ZombieGroup");
            g.transform.position = position;
            group = g.AddComponent<ZombieGroup>();
            group.DontDestroy = true;
            group.ChangeRouteTime = new Vector2(5, 5);
            group.ZobieModel_Nomal = prefab;
            // Each zombie is cloned under the group and then moved to its given world position, so
            // the points are absolute rather than relative to the group.
            foreach (Vector3 z in zombies) Object.Instantiate(prefab, g.transform).transform.position = z;
        });
        return group;
    }

    /// <summary>A bullet: a small trigger on the Explode layer carrying ATK.</summary>
    public static GameObject Bullet(string name)
    {
        GameObject bullet = Game.Prefab(name);
        bullet.layer = Layer("Explode");
        bullet.AddComponent<Rigidbody2D>().mass = 0.01f;
        CircleCollider2D c = bullet.AddComponent<CircleCollider2D>();
        c.isTrigger = true;
        c.radius = 0.05f;
        bullet.AddComponent<ATK>();
        return bullet;
    }

    /// <summary>A gun prefab for a Remote slot: Gun/Emitter (BulletEmitter)/Aim, the art facing left.</summary>
    public static BulletEmitter Gun(string name = "Gun")
    {
        GameObject gun = Game.Prefab(name);
        GameObject emitter = Game.Make("Emitter", gun);
        emitter.AddComponent<SpriteRenderer>();
        // Aim sits one unit to the emitter's left, on the side the gun art faces.
        Game.Make("Aim", emitter).transform.localPosition = new Vector3(-1, 0, 0);
        BulletEmitter e = emitter.AddComponent<BulletEmitter>();
        (e.Bullet, e.Bullet2) = (Bullet("Bullet"), Bullet("Bullet2"));
        (e.ShotRate, e.ShotForce, e.DartleCount, e.RateOfDartle, e.ATK, e.BulletRange) = (new Vector2(2, 2), 10, 2, 0.1f, 10, new Vector2(4, 4));
        return e;
    }
}
