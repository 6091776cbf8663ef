/*
 * Runs the game's scripts through whole scenarios. Each test rebuilds scene 1 through NewGame, or
 * registers and loads scenes itself. It then drives keys, mouse buttons and axes through Input and
 * Scenes.Tap or Hold, advances time with Scenes.Play or Engine.Frame, and asserts on HUD text,
 * positions, rigidbody velocities and which objects are in the scene. Static state outlives a test
 * (enemyTracker.wave, the scripts' currentMain fields, Time.timeScale, the cursor, and Physics'
 * set of touching boxes), so NewGame resets what it can and the assembly attribute stops tests
 * from running side by side. Within a test, the order of taps and plays is the scenario.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of the game, then the rules the jobs rest on, each through the example's scenes,
/// the stand-in's input and its frame loop.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Ammo, Score and Shop read the HUD's current text, so a test sees only what a script last
    /// wrote there.
    /// </summary>
    private static string Ammo => Scenes.Text(Scenes.Stats.AmmoCounter);
    private static string Score => Scenes.Text(Scenes.Stats.ScoreCounter);
    private static string Shop => Scenes.Text(Scenes.Stats.ShopText);
    /// <summary>
    /// The player's offset from (0,1,0), the point EnterShop also parks it on; a 1 s walk at 4
    /// units per second gives a magnitude of 4.
    /// </summary>
    private static Vector3 Moved => Scenes.Player.transform.position - new Vector3(0, 1, 0);

    /// <summary>
    /// Scene 1 as a fresh start of the program loads it; the tracker's spawns wait spawnDelay seconds.
    /// </summary>
    private static void NewGame(int wave = 1, float spawnDelay = 1000f)
    {
        // Clears keys and axes held by an earlier test, and undoes a pause's Time.timeScale of 0,
        // before anything reads them.
        Input.ResetInputAxes();
        Time.timeScale = 1;
        // Set before the load because the wave is static and survives scene loads; the wave test's
        // reload still shows "Wave: 2".
        enemyTracker.wave = wave;
        foreach (Type script in new[] { typeof(WeaponShop), typeof(ScoreAndZombies) })
        {
            // Reflection puts the private static currentMain of both scripts back to 1, since
            // statics carry over from the previous test.
            script.GetField("currentMain", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 1);
        }
        // A fixed seed makes spawns, and the share of fast zombies, repeat on every run.
        UnityEngine.Random.InitState(1);
        Scenes.Register();
        SceneManager.LoadScene(1);
        // Runs one frame with no time passing; the tracker's delays are overwritten only after it.
        Engine.Frame(0);
        enemyTracker tracker = Scenes.Tracker.GetComponent<enemyTracker>();
        // With the default of 1000 s no zombie spawns within a test's few seconds, while 0.02 lets
        // spawning begin almost at once.
        tracker.spawnRandomValue1 = tracker.spawnRandomValue2 = spawnDelay;
        Scenes.Play(0.02f);
    }

    /// <summary>
    /// A zombie where the test needs it, set up as a spawner sets one up.
    /// </summary>
    private static GameObject Zombie(float z, int hp = 100)
    {
        // Placed at x 0, height 1 and depth z, on the line the shots in these tests take toward
        // +z.
        GameObject zombie = GameObject.Instantiate(Scenes.ZombiePrefab, new Vector3(0, 1, z), Quaternion.identity);
        // Hands it what a spawner hands over: the player to chase, the tracker, the HUD and its
        // hit points.
        zombie.GetComponent<TargetBehaviour>().setTarget(Scenes.Player.transform, Scenes.Tracker, Scenes.Hud, hp);
        return zombie;
    }

    private static void Fire(int times)
    {
        // Each tap presses and releases, so the pistol, which fires once per press, fires on every
        // tap.
        for (int shot = 0; shot < times; shot++) { Scenes.Tap(KeyCode.Mouse0); }
    }

    private static void EnterShop(GameObject shop, int score)
    {
        // Moving off and playing a step ends any overlap with the shop. Physics.Contacts sends
        // OnTriggerEnter only where an overlap begins, so the second move starts a fresh one, with
        // the new score already set.
        Scenes.Player.transform.position = new Vector3(0, 1, 0);
        Scenes.Play(0.02f);
        Scenes.Stats.updateScore(score);
        Scenes.Player.transform.position = shop.transform.position;
        Scenes.Play(0.02f);
    }

    /// <summary>
    /// Matches by exact name, so spawned copies must be looked up as "Name(Clone)".
    /// </summary>
    private static bool InScene(string name) => GameObject.scene.Any(o => o.name == name);

    [Fact]
    public void MainMenuFreesTheCursorPlaysAndQuits()
    {
        Scenes.Register();
        // The cursor is locked first so that the assertion shows the menu scene freeing it.
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        Scenes.Load(0);
        Assert.Equal((CursorLockMode.None, true), (Cursor.lockState, Cursor.visible));
        Scenes.Menu.PlayGame();
        Scenes.Play(0.02f);
        Assert.Equal(1, SceneManager.activeSceneIndex);

        Scenes.Load(0);
        TextWriter console = Console.Out, log = new StringWriter();
        Console.SetOut(log);
        Scenes.Menu.QuitGame();
        // Console output is restored before asserting, so a failing assertion cannot leave it
        // redirected.
        Console.SetOut(console);
        Assert.Equal(("QUIT GAME", true), (log.ToString().Trim(), Application.quitRequested));
    }

    [Fact]
    public void AxesWalkAndMouseTurnsBodyAndPivotAndCtrlWSprints()
    {
        NewGame();
        Input.SetAxis("Horizontal", 1);
        Input.SetAxis("Vertical", 1);
        Scenes.Play(1f);
        Assert.Equal(4f, Moved.magnitude, 2);

        Input.ResetInputAxes();
        Input.SetAxis("Mouse X", 1);
        Input.SetAxis("Mouse Y", 1);
        Scenes.Play(0.4f);
        // Yaw 100 after 0.4 s, then 102.5 after one more 0.01 s frame, both give 250 degrees per
        // second. The pivot has stopped at 270, straight up, where the camera's forward y is 1.
        Assert.Equal(100f, Scenes.Player.transform.eulerAngles.y, 1);
        Assert.Equal(270f, Scenes.CameraPivot.localRotation.eulerAngles.x, 1);
        Assert.Equal(1f, Scenes.Camera.transform.forward.y, 3);
        Engine.Frame(0.01f);
        Assert.Equal(102.5f, Scenes.Player.transform.eulerAngles.y, 1);

        Input.ResetInputAxes();
        Input.Press(KeyCode.LeftControl);
        Input.Press(KeyCode.W);
        Scenes.Play(0.02f);
        // Ctrl with W widens the view: 63 after one 0.02 s step and 75 after a second. The sprint
        // walk then covers 8 units, twice the 4 above.
        Assert.Equal(63f, Scenes.Camera.fieldOfView, 3);
        Vector3 start = Scenes.Player.transform.position;
        Input.SetAxis("Vertical", 1);
        Scenes.Play(1f);
        Assert.Equal(8f, (Scenes.Player.transform.position - start).magnitude, 2);
        Assert.Equal(75f, Scenes.Camera.fieldOfView, 1);
    }

    [Fact]
    public void AimingWalksAndTurnsSlowerAndNarrowsTheView()
    {
        NewGame();
        // Aim stays pressed through both plays: a 1 s walk covers 2 units and 1 s of Mouse X turns
        // 150 degrees, against 4 and 250 without aiming.
        Input.Press(KeyCode.Mouse1);
        Scenes.Play(0.02f);
        Input.SetAxis("Vertical", 1);
        Scenes.Play(1f);
        Input.SetAxis("Vertical", 0);
        Input.SetAxis("Mouse X", 1);
        Scenes.Play(1f);
        Assert.Equal(2f, Moved.magnitude, 2);
        Assert.Equal(150f, Scenes.Player.transform.eulerAngles.y, 1);
        Assert.Equal(40f, Scenes.Camera.fieldOfView, 1);
    }

    [Fact]
    public void SpaceJumpsOnlyWithGroundWithinReach()
    {
        NewGame();
        // At 1.05 the ground is in reach and the jump adds 5 to the velocity; at 1.2 it is not,
        // because a second AddForce would have made y 10.
        Scenes.Player.transform.position = new Vector3(0, 1.05f, 0);
        Scenes.Tap(KeyCode.Space);
        Scenes.Player.transform.position = new Vector3(0, 1.2f, 0);
        Scenes.Tap(KeyCode.Space);
        Assert.Equal(5f, Scenes.Player.GetComponent<Rigidbody>().velocity.y);
    }

    [Fact]
    public void PistolShotCostsARoundFlashesAndHitsTheZombieAhead()
    {
        NewGame();
        Zombie(10);
        // The flash shows in the frame of the press and is gone 0.1 s later; one round leaves 7 of
        // 8, and the hit scores 10.
        Input.Press(KeyCode.Mouse0);
        Scenes.Play(0.02f);
        Assert.True(Scenes.Actions.raycastFlash.activeSelf);
        Input.Release(KeyCode.Mouse0);
        Scenes.Play(0.1f);
        Assert.False(Scenes.Actions.raycastFlash.activeSelf);
        Assert.Equal(("Bullets: 7/32", "Score: 10"), (Ammo, Score));
    }

    [Fact]
    public void RaysHitOnlyTheTargetLayer()
    {
        NewGame();
        Zombie(10);
        GameObject wall = new GameObject("Wall");
        // A 4 by 4 by 1 box at z 5 stands across the line to the zombie at z 10. The score of 10
        // shows that Raycast skipped it, since a box counts only when its layer is in the mask.
        wall.transform.position = new Vector3(0, 1, 5);
        wall.AddComponent<BoxCollider>().size = new Vector3(4, 4, 1);
        Fire(1);
        Assert.Equal("Score: 10", Score);
    }

    [Fact]
    public void HeldPistolFiresOnceAndReArmsOnRelease()
    {
        NewGame();
        // Holding for half a second fires one round; only a new press after the release fires the
        // next.
        Scenes.Hold(KeyCode.Mouse0, 0.5f);
        Assert.Equal("Bullets: 7/32", Ammo);
        Scenes.Hold(KeyCode.Mouse0, 0.5f);
        Assert.Equal("Bullets: 6/32", Ammo);
    }

    [Fact]
    public void BoughtRifleFiresEveryTenthOfASecondWhileHeld()
    {
        NewGame();
        // 3000 points buy the rifle; held for 0.5 s it fires 5 rounds, one every 0.1 s, taking 30
        // down to 25.
        EnterShop(Scenes.RifleShop, 3000);
        Scenes.Tap(KeyCode.F);
        Assert.Equal(("Bullets: 30/240", true), (Ammo, Scenes.Actions.Rifle.activeSelf));
        Scenes.Hold(KeyCode.Mouse0, 0.5f);
        Assert.Equal("Bullets: 25/240", Ammo);
    }

    [Fact]
    public void ReloadFillsTheMagazineAndThePromptShowsOnlyForAnEmptyGun()
    {
        NewGame();
        // Eight shots empty the 8-round magazine. Switching to grenades hides the prompt, and R
        // back on the pistol moves 8 of the 32 into the magazine, leaving 24.
        Fire(8);
        Assert.True(Scenes.Stats.ReloadText.activeSelf);
        Scenes.Tap(KeyCode.Tab);
        Assert.False(Scenes.Stats.ReloadText.activeSelf);
        Scenes.Tap(KeyCode.Tab);
        Scenes.Tap(KeyCode.R);
        Assert.Equal(("Bullets: 8/24", false), (Ammo, Scenes.Stats.ReloadText.activeSelf));
    }

    [Fact]
    public void PartialReloadEmptiesTheReserveAndRWithNoneLeftDoesNothing()
    {
        NewGame();
        // Starting from 8/32, each volley and R give 8/24, 8/16 and 8/8. Three rounds left plus 5
        // loaded give 8/3, then 3/0, then 0/0, where R has nothing to load and the prompt stays.
        foreach (int shots in new[] { 8, 8, 8, 5, 8, 3 })
        {
            Fire(shots);
            Scenes.Tap(KeyCode.R);
        }
        Assert.Equal(("Bullets: 0/0", true), (Ammo, Scenes.Stats.ReloadText.activeSelf));
    }

    [Fact]
    public void TabTogglesGrenadeSlotAndGun()
    {
        NewGame();
        Scenes.Tap(KeyCode.Tab);
        // A game starts with 2 of 4 grenades and the pistol out.
        Assert.Equal(("Grenades: 2/4", true, false), (Ammo, Scenes.Actions.Grenade.activeSelf, Scenes.Actions.Pistol.activeSelf));
        Scenes.Tap(KeyCode.Tab);
        Assert.Equal(("Bullets: 8/32", false, true), (Ammo, Scenes.Actions.Grenade.activeSelf, Scenes.Actions.Pistol.activeSelf));
    }

    [Fact]
    public void GrenadeSlotWithNoneLeftShowsEmptyHands()
    {
        NewGame();
        Scenes.Tap(KeyCode.Tab);
        Fire(1);
        // 2.5 s covers the 2 s fuse before the next throw; the Tab pair afterwards rewrites the
        // slot, which now holds nothing.
        Scenes.Play(2.5f);
        Fire(1);
        Scenes.Play(2.5f);
        Scenes.Tap(KeyCode.Tab);
        Scenes.Tap(KeyCode.Tab);
        Assert.Equal(("Grenades: 0/4", false, false), (Ammo, Scenes.Actions.Grenade.activeSelf, Scenes.Actions.Pistol.activeSelf));
    }

    [Fact]
    public void GrenadeExplodesAfterTwoSecondsAndHurtsTargetsItTouches()
    {
        NewGame();
        // Near sits at z 5 and far at z 12, so the blast reaches only the first.
        GameObject near = Zombie(5, 300), far = Zombie(12, 300);
        Scenes.Tap(KeyCode.Tab);
        // Only the first tap throws, because the held grenade is hidden after it, so the count
        // falls just to 1.
        Fire(2);
        Assert.Equal(("Grenades: 1/4", false), (Ammo, Scenes.Actions.Grenade.activeSelf));
        GameObject thrown = GameObject.scene.Single(o => o.name == "Thrown Grenade(Clone)");
        Assert.Equal(Scenes.ShootPoint.position, thrown.transform.position);
        // Nothing moves a body by its velocity, so the grenade stays at ShootPoint and explodes
        // there.
        Assert.Equal(10f, thrown.GetComponent<Rigidbody>().velocity.z, 3);
        // At 1.9 s there is no explosion and at 2.0 s there is one. By 2.2 s it is gone along with
        // the near zombie, and by 2.5 s the grenade object is removed and a new one is in hand.
        Scenes.Play(1.9f);
        Assert.False(InScene("Explosion(Clone)"));
        Scenes.Play(0.1f);
        Assert.Equal(thrown.transform.position, GameObject.scene.Single(o => o.name == "Explosion(Clone)").transform.position);
        Scenes.Play(0.2f);
        Assert.Equal((false, false, true), (InScene("Explosion(Clone)"), GameObject.scene.Contains(near), GameObject.scene.Contains(far)));
        Scenes.Play(0.3f);
        Assert.Equal((false, true), (GameObject.scene.Contains(thrown), Scenes.Actions.Grenade.activeSelf));
    }

    [Fact]
    public void GrenadeRefillAddsTwoUpToFour()
    {
        NewGame();
        Scenes.Tap(KeyCode.Tab);
        Fire(1);
        // Each refill adds 2 up to a cap of 4, so 1 becomes 3 and then 3 becomes 4; each Tab pair
        // rewrites the HUD text.
        Scenes.Actions.reloadGrenades();
        Scenes.Tap(KeyCode.Tab);
        Scenes.Tap(KeyCode.Tab);
        Assert.Equal("Grenades: 3/4", Ammo);
        Scenes.Actions.reloadGrenades();
        Scenes.Tap(KeyCode.Tab);
        Scenes.Tap(KeyCode.Tab);
        Assert.Equal("Grenades: 4/4", Ammo);
    }

    [Fact]
    public void EscapeAndContinueTogglePauseAndNothingFiresWhilePaused()
    {
        NewGame();
        GameObject zombie = Zombie(10);
        // Escape sets Time.timeScale to 0; holding fire then spends no round, and the zombie stays
        // put.
        Scenes.Tap(KeyCode.Escape);
        Assert.Equal((CursorLockMode.None, true, false, true, 0f), (Cursor.lockState, Cursor.visible, Scenes.Hud.activeSelf, Scenes.PauseMenu.activeSelf, Time.timeScale));
        Vector3 position = zombie.transform.position;
        Scenes.Hold(KeyCode.Mouse0, 0.5f);
        Assert.Equal(("Bullets: 8/32", position), (Ammo, zombie.transform.position));
        // ContinueGame undoes every part of the pause checked above.
        Scenes.PauseMenu.GetComponent<playGame>().ContinueGame();
        Assert.Equal((CursorLockMode.Locked, false, true, false, 1f), (Cursor.lockState, Cursor.visible, Scenes.Hud.activeSelf, Scenes.PauseMenu.activeSelf, Time.timeScale));
    }

    [Fact]
    public void ZombieContactCostsFortyOnceASecondUntilGameOver()
    {
        NewGame();
        // At z 1.4 the zombie touches the player at once. The first hit takes 40 right away and
        // the second lands between 1.1 s and 1.6 s, leaving 20 with two overlays. A second later
        // game-over scene 2 is active, and its menu's PlayGame returns to scene 1.
        Zombie(1.4f);
        Scenes.Play(0.5f);
        Assert.Equal(60, Scenes.Actions.playerHealth);
        Scenes.Play(0.6f);
        Assert.Equal(60, Scenes.Actions.playerHealth);
        Scenes.Play(0.5f);
        Assert.Equal((20, "##."), (Scenes.Actions.playerHealth, Scenes.OverlaysShown()));
        Scenes.Play(1f);
        Assert.Equal(2, SceneManager.activeSceneIndex);
        Scenes.Play(0.02f);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Scenes.Menu.PlayGame();
        Scenes.Play(0.02f);
        Assert.Equal(1, SceneManager.activeSceneIndex);
    }

    [Fact]
    public void RegenerationResumesFiveSecondsAfterAHitAndOverlaysClearOnlyAtFull()
    {
        NewGame();
        GameObject zombie = Zombie(1.4f);
        Scenes.Play(0.4f);
        // Killing the zombie at 0.4 s stops contact damage at 60. Health stays there 4.9 s in,
        // regrows during the next 0.9 s with one overlay still on, and only reaching 100 clears
        // it.
        zombie.GetComponent<TargetBehaviour>().OnHit(100);
        Scenes.Play(4.5f);
        Assert.Equal(60, Scenes.Actions.playerHealth);
        Scenes.Play(0.9f);
        Assert.InRange(Scenes.Actions.playerHealth, 80, 99);
        Assert.Equal("#..", Scenes.OverlaysShown());
        Scenes.Play(0.5f);
        Assert.Equal((100, "..."), (Scenes.Actions.playerHealth, Scenes.OverlaysShown()));
    }

    [Fact]
    public void OverlaysShowBelowEightyFiftyFiveAndTwenty()
    {
        NewGame();
        // The rows set the thresholds: below 80 shows one overlay, below 55 two, below 20 three.
        // 99 keeps all three, since the overlays clear only at full health.
        foreach ((int health, string shown) in new[] { (80, "..."), (79, "#.."), (55, "#.."), (54, "##."), (20, "##."), (19, "###"), (99, "###") })
        {
            Scenes.Overlays.checkDamage(health);
            Assert.Equal(shown, Scenes.OverlaysShown());
        }
    }

    [Fact]
    public void WaveEndsWhenItsZombiesDieAndCarriesOverAReload()
    {
        // After 0.5 s, 5 zombies are out, each heading for the player's position.
        NewGame(spawnDelay: 0.02f);
        Scenes.Play(0.5f);
        Assert.Equal((5, "Zombies: 5"), (Scenes.Zombies().Length, Scenes.Text(Scenes.Stats.ZombieCounter)));
        Assert.All(Scenes.Zombies(), zombie => Assert.Equal(Scenes.Player.transform.position, zombie.GetComponent<NavMeshAgent>().destination));
        // Killing every zombie ends the wave at once, refilling grenades to 4. After 5 s the wave
        // banner hides and wave 2's 8 zombies are out; reloading scene 1 keeps the static wave.
        foreach (GameObject zombie in Scenes.Zombies()) { zombie.GetComponent<TargetBehaviour>().OnHit(100); }
        Assert.Equal((2, "Wave: 2"), (enemyTracker.wave, Scenes.Text(Scenes.Stats.WaveCounter)));
        Scenes.Tap(KeyCode.Tab);
        Assert.Equal("Grenades: 4/4", Ammo);
        Scenes.Play(5f);
        Assert.Equal((false, 8), (Scenes.Stats.WaveCounter.activeSelf, Scenes.Zombies().Length));
        Scenes.Load(1);
        Assert.Equal("Wave: 2", Scenes.Text(Scenes.Stats.WaveCounter));
    }

    [Theory]
    [InlineData(3, 11, 120, 0)]
    [InlineData(7, 21, 160, -1)]
    [InlineData(13, 21, 220, 21)]
    public void LaterWavesAreLargerTougherCappedAndFaster(int wave, int counted, int hp, int fast)
    {
        // fast -1 means at least one zombie, but not all, has speed 3. The rows fit 5 zombies plus
        // 3 per later wave, capped at 21 (wave 7 would make 23), and 100 hp plus 10 per later wave
        // (wave 13 gives 220).
        NewGame(wave, 0.02f);
        Scenes.Play(3f);
        TargetBehaviour[] zombies = Scenes.Zombies().Select(zombie => zombie.GetComponent<TargetBehaviour>()).ToArray();
        Assert.Equal(counted, zombies.Length);
        // Reflection reads each zombie's private hp field.
        Assert.All(zombies, zombie => Assert.Equal(hp, typeof(TargetBehaviour).GetField("hp", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(zombie)));
        int fastOnes = zombies.Count(zombie => zombie.GetComponent<NavMeshAgent>().speed == 3f);
        Assert.InRange(fastOnes, fast < 0 ? 1 : fast, fast < 0 ? counted - 1 : fast);
    }

    [Fact]
    public void HitsScoreAndKnockUpAndTheKillIsReported()
    {
        NewGame(spawnDelay: 0.02f);
        Scenes.Play(0.5f);
        // The lowest z is the nearest along the line of fire, so it takes the shots.
        GameObject zombie = Scenes.Zombies().OrderBy(z => z.transform.position.z).First();
        Fire(1);
        // One hit scores 10 and knocks the zombie up with a y velocity of 5 while its agent stays
        // on. Five hits make 50, so the kill adds the other 50 of the 100.
        Assert.Equal(("Score: 10", 5f, true), (Score, zombie.GetComponent<Rigidbody>().velocity.y, zombie.GetComponent<NavMeshAgent>().enabled));
        Fire(4);
        Assert.Equal((false, "Score: 100", "Zombies: 4"), (GameObject.scene.Contains(zombie), Score, Scenes.Text(Scenes.Stats.ZombieCounter)));
    }

    [Fact]
    public void ZombieHitInTheAirWalksAgainOnceItLands()
    {
        NewGame();
        GameObject zombie = Zombie(10);
        zombie.transform.position = new Vector3(0, 3, 10);
        // Hit at height 3, the zombie has its agent switched off and stays at z 10; back at height
        // 1, its agent walks it toward the player.
        zombie.GetComponent<TargetBehaviour>().OnHit(20);
        Scenes.Play(0.1f);
        Assert.Equal((false, 10f), (zombie.GetComponent<NavMeshAgent>().enabled, zombie.transform.position.z));
        zombie.transform.position = new Vector3(0, 1, 10);
        Scenes.Play(0.1f);
        Assert.True(zombie.transform.position.z < 10f);
    }

    [Fact]
    public void ShopPromptsByTheHeldWeaponSellsAndHidesThePromptOnLeaving()
    {
        NewGame();
        // At the start, each shop shows its own weapon model.
        Assert.Equal((true, true), (Scenes.PistolShop.GetComponent<WeaponShop>().Pistol.activeSelf, Scenes.RifleShop.GetComponent<WeaponShop>().Rifle.activeSelf));
        EnterShop(Scenes.PistolShop, 500);
        Assert.Equal("[F] Refill Pistol ammo for 500", Shop);
        Scenes.Tap(KeyCode.F);
        // The pistol refill costs exactly 500 and leaves 8 in the magazine and 80 in reserve;
        // leaving the shop hides the prompt.
        Assert.Equal(("Score: 0", "Bullets: 8/80"), (Score, Ammo));
        Scenes.Player.transform.position = new Vector3(0, 1, 0);
        Scenes.Play(0.02f);
        Assert.False(Scenes.Stats.ShopText.activeSelf);
    }

    [Fact]
    public void FourShopPricesFollowTheHeldWeaponAndOneShortIsNotEnough()
    {
        NewGame();
        (GameObject shop, string prompt, int price, string ammo)[] sales =
        {
            (Scenes.RifleShop, "[F] Buy Rifle for 3000", 3000, "Bullets: 30/240"),
            (Scenes.RifleShop, "[F] Refill Rifle ammo for 1500", 1500, "Bullets: 30/240"),
            (Scenes.PistolShop, "[F] Buy Pistol for 1000", 1000, "Bullets: 8/80"),
            (Scenes.PistolShop, "[F] Refill Pistol ammo for 500", 500, "Bullets: 8/80"),
        };
        foreach ((GameObject shop, string prompt, int price, string ammo) in sales)
        {
            // One shot first leaves the magazine short, so the sale shows it filled again. In list
            // order the player buys the rifle with the pistol in hand, refills once the rifle is
            // held, then does the same for the pistol. A score one below the price is refused and
            // left untouched, and one more point completes the sale at 0.
            Fire(1);
            EnterShop(shop, price - 1);
            Assert.Equal(prompt, Shop);
            Scenes.Tap(KeyCode.F);
            Assert.Equal(("Not enough points.", "Score: " + (price - 1)), (Shop, Score));
            Scenes.Stats.updateScore(1);
            Scenes.Tap(KeyCode.F);
            Assert.Equal(("Score: 0", ammo), (Score, Ammo));
        }
    }
}
