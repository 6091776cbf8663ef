using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A scripted session, seeded so it always plays the same: from the main menu through every job of
/// the game to a quit from the game-over scene, printing what the game shows after each step.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Seed 7 fixes every Random draw, so each poll loop below ends on the same frame every
        // run.
        UnityEngine.Random.InitState(7);
        Scenes.Register();
        Scenes.Load(0);
        Show("Main menu");
        Scenes.Menu.PlayGame();
        // The first frame ends by building the game scene, which LoadScene only asked for. The
        // second frame runs Start and the first updates of the new scene's behaviours.
        Scenes.Play(0.04f);
        Show("Play");

        Steer(0.5f, "Walk forward 0.5 s", ("Vertical", 1));
        Steer(0.5f, "Walk diagonally 0.5 s", ("Horizontal", 1), ("Vertical", 1));
        Steer(0.5f, "Walk diagonally back", ("Horizontal", -1), ("Vertical", -1));
        Steer(0.5f, "Walk back", ("Vertical", -1));
        Steer(0.2f, "Turn right", ("Mouse X", 1));
        Steer(0.2f, "Turn back", ("Mouse X", -1));
        Steer(0.4f, "Look up past the limit", ("Mouse Y", 1));
        Steer(0.36f, "Look level again", ("Mouse Y", -1));
        Scenes.Tap(KeyCode.Space);
        Show("Jump on the ground, velocity " + Scenes.Player.GetComponent<Rigidbody>().velocity);
        Input.Press(KeyCode.LeftControl);
        Input.Press(KeyCode.W);
        Steer(0.5f, "Sprint (Ctrl+W) 0.5 s", ("Vertical", 1));
        Input.Release(KeyCode.LeftControl);
        Input.Release(KeyCode.W);
        Steer(1f, "Walk back 1 s", ("Vertical", -1));
        Input.Press(KeyCode.Mouse1);
        Scenes.Play(0.5f);
        Show("Aim 0.5 s");
        Input.Release(KeyCode.Mouse1);
        Scenes.Play(0.5f);
        Show("Stop aiming");

        // Zombies() only sees objects in the running scene, so this waits until a spawned clone
        // exists.
        while (Scenes.Zombies().Length == 0) { Scenes.Play(0.02f); }
        Scenes.Tap(KeyCode.Mouse0);
        Show("Pistol: one click at the zombie ahead");
        Scenes.Hold(KeyCode.Mouse0, 0.3f);
        Show("Pistol: button held 0.3 s, one shot");
        Scenes.Tap(KeyCode.R);
        Show("Reload");
        Scenes.Tap(KeyCode.Tab);
        Show("Tab: grenade slot");
        Scenes.Tap(KeyCode.Tab);
        Show("Tab: pistol");

        Fight(() => enemyTracker.wave == 2);
        Show("Wave 1 cleared");

        Steer(0.75f, "Into the pistol shop", ("Vertical", -1));
        Scenes.Tap(KeyCode.F);
        Show("F: refill the pistol");
        Steer(1f, "Into the rifle shop", ("Vertical", -1));
        Scenes.Tap(KeyCode.F);
        Show("F: buy the rifle");
        Steer(1.75f, "Out of the shops", ("Vertical", 1));

        // The loop waits until health leaves 100, the first hit. Its time anchors the 5.4 s and 6
        // s checks below.
        while (Scenes.Actions.playerHealth == 100) { Scenes.Play(0.02f); }
        float hitTime = Time.time;
        Show("A zombie reaches the player");
        // The spawners stand at z 20 and beyond, ahead of the player, so the zombie with the
        // smallest z is taken as the one that bit.
        GameObject biter = Scenes.Zombies().OrderBy(zombie => zombie.transform.position.z).First();
        // A destroyed object leaves GameObject.scene, so Contains turning false marks this
        // zombie's death.
        Fight(() => !GameObject.scene.Contains(biter));
        Show("It is shot down");
        Fight(() => Time.time >= hitTime + 5.4f);
        Show("5.4 s after the hit: regenerating");
        Fight(() => Time.time >= hitTime + 6f);
        Show("6 s after the hit");

        Scenes.Tap(KeyCode.Tab);
        // The throw waits until some zombie is within z 7.
        while (Scenes.Zombies().All(zombie => zombie.transform.position.z > 7)) { Scenes.Play(0.02f); }
        Scenes.Tap(KeyCode.Mouse0);
        Show("Throw a grenade, zombies at " + string.Join(", ", Scenes.Zombies().Select(zombie => zombie.transform.position.z.ToString("F1"))));
        Scenes.Play(2f);
        // Instantiate names each copy after its prefab plus "(Clone)", so clones are counted by
        // that name.
        Show("2 s: explosion, " + GameObject.scene.Count(o => o.name == "Explosion(Clone)") + " in the scene");
        Scenes.Play(0.5f);
        Show("2.5 s: grenade gone, " + GameObject.scene.Count(o => o.name == "Thrown Grenade(Clone)") + " left");
        Scenes.Tap(KeyCode.Tab);

        while (Score() < 3000)
        {
            int wave = enemyTracker.wave;
            // The wave is read before the fight, so each pass prints once per wave cleared. The
            // score test lets the loop stop mid-wave.
            Fight(() => enemyTracker.wave > wave || Score() >= 3000);
            Show("Fighting");
        }
        Steer(1.75f, "Into the rifle shop", ("Vertical", -1));
        Scenes.Tap(KeyCode.F);
        Show("F: buy the rifle");
        Steer(1.75f, "Back to the front", ("Vertical", 1));
        while (Scenes.Zombies().Length == 0) { Scenes.Play(0.02f); }
        Scenes.Hold(KeyCode.Mouse0, 0.5f);
        Show("Rifle: button held 0.5 s");

        Scenes.Tap(KeyCode.Escape);
        Show("Escape: paused, time scale " + Time.timeScale + ", pause menu " + Scenes.PauseMenu.activeSelf);
        Scenes.Hold(KeyCode.Mouse0, 1f);
        Show("Paused 1 s with the button held");
        Scenes.PauseMenu.GetComponent<playGame>().ContinueGame();
        Scenes.Play(0.02f);
        Show("Continue");

        while (SceneManager.activeSceneIndex == 1)
        {
            int health = Scenes.Actions.playerHealth;
            Scenes.Play(0.02f);
            // The scene is checked again, because a load at the end of that frame leaves
            // Scenes.Actions pointing at the old player.
            if (SceneManager.activeSceneIndex == 1 && Scenes.Actions.playerHealth < health) { Show("Hit"); }
        }
        // The new scene is built at the end of the frame that asked for it. This extra frame runs
        // its Start before the cursor state is printed.
        Scenes.Play(0.02f);
        Show("Game over");
        Scenes.Menu.PlayGame();
        Scenes.Play(0.04f);
        Show("Play again");
        while (SceneManager.activeSceneIndex == 1) { Scenes.Play(0.02f); }
        Scenes.Play(0.02f);
        Show("Game over again");
        Scenes.Menu.QuitGame();
        Show("Quit asked: " + Application.quitRequested);
    }

    /// <summary>
    /// The score is parsed from the HUD text, for example "Score: 120" gives 120. Any other text
    /// format throws a FormatException.
    /// </summary>
    private static int Score() => int.Parse(Scenes.Text(Scenes.Stats.ScoreCounter).Replace("Score: ", ""));

    /// <summary>
    /// Holds the axes at the given values for a time, then lets go and shows the step.
    /// </summary>
    private static void Steer(float seconds, string step, params (string axis, float value)[] axes)
    {
        foreach ((string axis, float value) in axes) { Input.SetAxis(axis, value); }
        Scenes.Play(seconds);
        // The axes are zeroed before Show, so the printed state follows the release.
        foreach ((string axis, float value) in axes) { Input.SetAxis(axis, 0); }
        Show(step);
    }

    /// <summary>
    /// Clicks at whatever zombie stands ahead, reloads when the magazine is empty and refills at the
    /// pistol shop when the reserve is out too, until done says so.
    /// </summary>
    private static void Fight(Func<bool> done)
    {
        while (!done())
        {
            // The ammo text takes the form "Bullets: 8/32". A trailing "/0" together with the
            // reload prompt means the magazine and the reserve are both empty, so a shop trip
            // replaces the reload.
            if (Scenes.Stats.ReloadText.activeSelf && Scenes.Text(Scenes.Stats.AmmoCounter).EndsWith("/0"))
            {
                Steer(0.75f, "Out of ammo: into the pistol shop", ("Vertical", -1));
                Scenes.Tap(KeyCode.F);
                Steer(0.75f, "Refilled", ("Vertical", 1));
            }
            else if (Scenes.Stats.ReloadText.activeSelf) { Scenes.Tap(KeyCode.R); }
            else if (Scenes.Zombies().Length > 0) { Scenes.Tap(KeyCode.Mouse0); }
            else { Scenes.Play(0.02f); }
        }
    }

    private static void Show(string step)
    {
        // The HUD objects only exist in scene 1. Elsewhere the line gives only the scene index and
        // the cursor state.
        if (SceneManager.activeSceneIndex != 1)
        {
            Console.WriteLine($"{step} | scene {SceneManager.activeSceneIndex}, cursor {Cursor.lockState}, visible {Cursor.visible}");
            return;
        }
        ScoreAndZombies hud = Scenes.Stats;
        string wave = hud.WaveCounter.activeSelf ? ", " + Scenes.Text(hud.WaveCounter) : "";
        string reload = hud.ReloadText.activeSelf ? ", " + Scenes.Text(hud.ReloadText) : "";
        GameObject[] zombies = Scenes.Zombies();
        string nearest = zombies.Length > 0 ? $", nearest zombie at z {zombies.Min(zombie => zombie.transform.position.z):F2}" : "";
        string shop = hud.ShopText.activeSelf ? ", " + Scenes.Text(hud.ShopText) : "";
        Console.WriteLine($"{step} | {Scenes.Text(hud.ScoreCounter)}, {Scenes.Text(hud.ZombieCounter)}{wave}, {Scenes.Text(hud.AmmoCounter)}{reload}{shop}{nearest}"
            + $" | health {Scenes.Actions.playerHealth}, overlays {Scenes.OverlaysShown()}, HUD {Scenes.Hud.activeSelf}, FOV {Scenes.Camera.fieldOfView:F1}"
            + $", at {Scenes.Player.transform.position}, yaw {Signed(Scenes.Player.transform.eulerAngles.y)}, pitch {Signed(Scenes.CameraPivot.localRotation.eulerAngles.x)}");
    }

    /// <summary>
    /// Signed maps 0 to 360 onto -180 to 180, for example 350 gives -10. The zero section of the
    /// format prints -0.3 as "0", not "-0".
    /// </summary>
    private static string Signed(float degrees) => (degrees > 180 ? degrees - 360 : degrees).ToString("0;-0;0");
}
