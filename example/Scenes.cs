/*
 * Does the part of Unity's scene loading that builds scenes. It registers builders for indices 0,
 * 1 and 2. The menu and game-over builders each make one playGame. The game builder makes every
 * object in code, sets the scripts' references and stores what it made in static fields. It sets
 * private serialized fields and the numbered spawner fields by reflection, by name. It also holds
 * the frame and input helpers that Program's steps are made of. The static fields change only when
 * a builder runs again, so after a load they can still point at objects of the previous scene.
 */
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

/// <summary>
/// Does Unity's part: builds in code what the game's three scenes hold, wires the scripts' fields as
/// scene loading would, and keeps what it made reachable.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Set by both the menu and the game-over builders, so this holds the playGame of whichever was
    /// built last.
    /// </summary>
    public static playGame Menu;
    public static GameObject Player, Hud, PauseMenu, Tracker, ZombiePrefab, FastZombiePrefab, GrenadePrefab, PistolShop, RifleShop;
    public static PlayerActions Actions;
    public static PlayerMovement Movement;
    public static ScoreAndZombies Stats;
    public static DamageLevels Overlays;
    public static Camera Camera;
    public static Transform CameraPivot, ShootPoint;
    public static GameObject[] Spawners;

    public static void Register()
    {
        SceneManager.Register(0, () => Menu = new GameObject("Main Menu").AddComponent<playGame>());
        SceneManager.Register(1, BuildGame);
        SceneManager.Register(2, () => Menu = new GameObject("Game Over").AddComponent<playGame>());
    }

    /// <summary>
    /// Loads a scene now and runs its first frame.
    /// </summary>
    public static void Load(int buildIndex)
    {
        SceneManager.LoadScene(buildIndex);
        // LoadScene only records the index. The first zero-length frame builds the scene at its
        // end, and the second runs Start and Update with a delta time of 0.
        Engine.Frame(0);
        Engine.Frame(0);
    }

    /// <summary>
    /// Plays for the given time in frames of 0.02 seconds.
    /// </summary>
    public static void Play(float seconds)
    {
        // The frame count is seconds / 0.02 rounded. For example 0.36 gives 18 frames, and 0.01
        // gives 0.5, which rounds to even and so gives 0 frames. The frames are counted in real
        // time, so paused frames still pass.
        for (int frame = 0; frame < Math.Round(seconds / Engine.fixedDeltaTime); frame++) { Engine.Frame(Engine.fixedDeltaTime); }
    }

    /// <summary>
    /// Presses a key for one frame, then releases it for one.
    /// </summary>
    public static void Tap(KeyCode key)
    {
        Input.Press(key);
        Play(0.02f);
        Input.Release(key);
        Play(0.02f);
    }

    /// <summary>
    /// Holds a key down for the given time, then releases it for one frame.
    /// </summary>
    public static void Hold(KeyCode key, float seconds)
    {
        Input.Press(key);
        // GetKey holds in every frame of the hold, but GetKeyDown only in the first.
        Play(seconds);
        Input.Release(key);
        Play(0.02f);
    }

    public static string Text(GameObject textObject) => textObject.GetComponent<TextMeshProUGUI>().text;

    /// <summary>
    /// AsPrefab keeps the prefabs out of GameObject.scene, so only spawned clones count.
    /// </summary>
    public static GameObject[] Zombies() => GameObject.scene.Where(o => o.GetComponent<TargetBehaviour>() != null).ToArray();

    /// <summary>
    /// The damage overlays, # where shown: "#.." is the first level alone.
    /// </summary>
    public static string OverlaysShown() => string.Concat(new[] { Overlays.Level1, Overlays.Level2, Overlays.Level3 }.Select(level => level.activeSelf ? "#" : "."));

    private static void BuildGame()
    {
        LayerMask.NameLayer(6, "Target");
        LayerMask.NameLayer(7, "Player");
        // A 1-high box centred at y -0.5 puts the ground's top at y 0.
        Box(Child("Ground", null, new Vector3(0, -0.5f, 0)), new Vector3(200, 1, 200));

        Player = Child("Player", null, new Vector3(0, 1, 0));
        Player.layer = 7;
        // The box is 2 high and centred at y 1, so the player stands on the ground. The camera
        // pivot 0.6 above the centre puts the eyes at y 1.6.
        Box(Player, new Vector3(1, 2, 1));
        Player.AddComponent<Rigidbody>();
        Movement = Player.AddComponent<PlayerMovement>();
        Actions = Player.AddComponent<PlayerActions>();
        CameraPivot = Child("Camera Pivot", Player, new Vector3(0, 0.6f, 0)).transform;
        GameObject cameraObject = Child("Camera", CameraPivot.gameObject, new Vector3(0, 0, 0));
        Camera = cameraObject.AddComponent<Camera>();
        ShootPoint = Child("Shoot Point", cameraObject, new Vector3(0, 0, 1)).transform;
        Movement.cameraTransform = Camera.transform;
        Movement.cameraPivot = CameraPivot;
        Movement.cam = Camera;
        // Private fields set by name. See Serialized for what happens if a name is wrong.
        Serialized(Movement, "normalFOV", 60f);
        Serialized(Movement, "zoomFOV", 75f);
        Serialized(Movement, "aimFOV", 40f);
        Serialized(Movement, "speedFOV", 10f);
        Actions.cameraTransform = Camera.transform;
        Actions.shootPoint = ShootPoint;
        Actions.Pistol = Child("Pistol", cameraObject, new Vector3(0.3f, -0.3f, 0.5f));
        // Of the weapon models, only the plain Pistol starts active.
        Actions.PistolAnimated = Child("Pistol Animated", cameraObject, new Vector3(0.3f, -0.3f, 0.5f), false);
        Actions.Rifle = Child("Rifle", cameraObject, new Vector3(0.3f, -0.3f, 0.5f), false);
        Actions.RifleAnimated = Child("Rifle Animated", cameraObject, new Vector3(0.3f, -0.3f, 0.5f), false);
        Actions.Grenade = Child("Grenade", cameraObject, new Vector3(0.3f, -0.3f, 0.5f), false);
        Actions.raycastFlash = Child("Muzzle Flash", cameraObject, new Vector3(0.3f, -0.2f, 0.8f), false);

        Hud = new GameObject("HUD");
        Stats = Hud.AddComponent<ScoreAndZombies>();
        // These texts are the HUD's starting values. Program parses the "Score: " and "x/y" forms
        // of them.
        Stats.ScoreCounter = Text("Score: 0", true);
        Stats.ZombieCounter = Text("Zombies: 0", true);
        Stats.WaveCounter = Text("Wave: 1", false);
        Stats.AmmoCounter = Text("Bullets: 8/32", true);
        Stats.ReloadText = Text("[R] Reload", false);
        Stats.ShopText = Text("", false);
        Actions.guiStats = Hud;

        Actions.damageLevelSystem = new GameObject("Damage Overlay");
        Overlays = Actions.damageLevelSystem.AddComponent<DamageLevels>();
        Overlays.Level1 = Child("Level 1", Overlays.gameObject, new Vector3(0, 0, 0), false);
        Overlays.Level2 = Child("Level 2", Overlays.gameObject, new Vector3(0, 0, 0), false);
        Overlays.Level3 = Child("Level 3", Overlays.gameObject, new Vector3(0, 0, 0), false);

        PauseMenu = Actions.pauseMenu = new GameObject("Pause Menu");
        PauseMenu.AddComponent<playGame>().Player = Player;
        // The pause menu starts hidden.
        PauseMenu.SetActive(false);

        GameObject explosionPrefab = new GameObject("Explosion").AsPrefab();
        Box(explosionPrefab, new Vector3(6, 6, 6));
        explosionPrefab.AddComponent<ExplosionBehaviour>();
        // The thrown grenade is the prefab given to PlayerActions as its bulletPrefab.
        GrenadePrefab = Actions.bulletPrefab = new GameObject("Thrown Grenade").AsPrefab();
        GrenadePrefab.AddComponent<Rigidbody>();
        grenade thrown = GrenadePrefab.AddComponent<grenade>();
        thrown.explosionPrefab = explosionPrefab;
        // This points at the prefab's own transform. Instantiate repoints such a field at the
        // copy's transform, so each grenade explodes where its clone is.
        thrown.explosionPoint = GrenadePrefab.transform;
        ZombiePrefab = Zombie("Zombie");
        FastZombiePrefab = Zombie("Fast Zombie");

        Tracker = new GameObject("Enemy Tracker");
        enemyTracker tracker = Tracker.AddComponent<enemyTracker>();
        tracker.spawnRandomValue1 = 1f;
        tracker.spawnRandomValue2 = 2f;
        tracker.spawnerTracker = Tracker;
        tracker.guiStats = Hud;
        tracker.player = Player;
        // The spawners stand in a row ahead of the player, so it can aim at what comes.
        Spawners = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            Spawners[i] = Child("Spawner " + (i + 1), null, new Vector3(0, 1, 20 + i));
            enemySpawner spawner = Spawners[i].AddComponent<enemySpawner>();
            spawner.enemyPrefab = ZombiePrefab;
            spawner.FASTenemyPrefab = FastZombiePrefab;
            spawner.enemySpawn = Spawners[i].transform;
            spawner.navmeshTarget = Player.transform;
            spawner.guiStats = Hud;
            // Sets the tracker's public fields spawner1 to spawner8 by name. A field not found
            // gives null here, and SetValue then throws.
            typeof(enemyTracker).GetField("spawner" + (i + 1)).SetValue(tracker, Spawners[i]);
        }

        // Both shops stand behind the player start, at z -4 and z -8. The second argument is
        // BuyableWeapon.
        PistolShop = Shop("Pistol Shop", 1, new Vector3(0, 1, -4));
        RifleShop = Shop("Rifle Shop", 2, new Vector3(0, 1, -8));
    }

    private static GameObject Child(string name, GameObject parent, Vector3 localPosition, bool active = true)
    {
        GameObject child = new GameObject(name);
        // A null parent leaves the object at the top level, where its local position is its world
        // position.
        child.transform.parent = parent?.transform;
        child.transform.localPosition = localPosition;
        child.SetActive(active);
        return child;
    }

    private static void Box(GameObject owner, Vector3 size, bool isTrigger = false)
    {
        BoxCollider box = owner.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = isTrigger;
    }

    private static void Serialized(object script, string field, object value)
    {
        // GetField gives null for a name that is not a non-public instance field, so SetValue then
        // throws a NullReferenceException.
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }

    private static GameObject Text(string text, bool active)
    {
        GameObject textObject = Child("Text", Hud, new Vector3(0, 0, 0), active);
        textObject.AddComponent<TextMeshProUGUI>().text = text;
        return textObject;
    }

    private static GameObject Zombie(string name)
    {
        // AsPrefab takes the zombie out of the running scene, so nothing runs on the prefab
        // itself.
        GameObject zombie = new GameObject(name).AsPrefab();
        zombie.layer = 6;
        Box(zombie, new Vector3(1, 2, 1));
        zombie.AddComponent<Rigidbody>();
        zombie.AddComponent<NavMeshAgent>().speed = 1.5f;
        // Instantiate repoints a field holding the original object at the copy, so each clone
        // targets itself.
        zombie.AddComponent<TargetBehaviour>().targetObject = zombie;
        return zombie;
    }

    private static GameObject Shop(string name, int weapon, Vector3 position)
    {
        GameObject shop = Child(name, null, position);
        // A 2 by 3 by 2 trigger box marks the area where the player stands to buy.
        Box(shop, new Vector3(2, 3, 2), true);
        WeaponShop weaponShop = shop.AddComponent<WeaponShop>();
        weaponShop.BuyableWeapon = weapon;
        weaponShop.thisShop = shop;
        weaponShop.Player = Player;
        weaponShop.guistats = Hud;
        weaponShop.Pistol = Child(name + " Pistol Display", shop, new Vector3(0, 0.5f, 0), false);
        weaponShop.Rifle = Child(name + " Rifle Display", shop, new Vector3(0, 0.5f, 0), false);
        return shop;
    }
}
