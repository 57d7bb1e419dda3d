/*
 * Drives the game from the command line. Main parses a "world-level" argument, loads the first
 * scene through Host with Scenes.Lay as the scene builder, and walks the menus with Player's
 * simulated clicks until that level's scene is loaded. Player turns each click or key press into
 * input set on Input, followed by Host.Frame calls, so every action spans two frames. Play then
 * steps frames and prints each change it sees in GameManager until the after-game menu opens. The
 * exit code is 0 only when that menu appeared and Host.errors stayed empty.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

/// <summary>What a player does: runs frames, clicks the GUI and presses keys.</summary>
public static class Player
{
    public static void Frames(int count, float step = 1 / 60f)
    {
        for (int i = 0; i < count; i++) Host.Frame(step);
    }

    /// <summary>Presses and releases the left mouse button over a GUI texture or text.</summary>
    public static void Click(GameObject target)
    {
        GUITexture texture = target.GetComponent<GUITexture>();
        // Without a GUITexture, the object's position is read as viewport fractions and scaled to
        // pixels, giving a zero-size rect, so the click lands on that point. With one, the click
        // goes to the middle of its screen rect.
        Rect rect = texture != null ? texture.GetScreenRect() : new Rect(target.transform.position.x * Screen.width, target.transform.position.y * Screen.height, 0, 0);
        Vector3 at = new Vector3(rect.x + rect.width / 2, rect.y + rect.height / 2, 0);
        // The button goes down in one frame and up in the next, so the GUI sees a full press and
        // release.
        Input.SetMouse(at, true);
        Host.Frame();
        Input.SetMouse(at, false);
        Host.Frame();
    }

    /// <summary>Holds a key for one frame and releases it on the next.</summary>
    public static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Host.Frame();
        Input.SetKey(key, false);
        Host.Frame();
    }
}

public static class Program
{
    public static int Main(string[] args)
    {
        // With no argument, level 1-1 is played. The text must split into exactly two integers:
        // "2-3" gives world 2 and number 3, while "2", "2-3-1" or "a-3" go to NoLevel.
        string level = args.Length > 0 ? args[0] : "1-1";
        string[] parts = level.Split('-');
        int world, number;
        if (parts.Length != 2 || !int.TryParse(parts[0], out world) || !int.TryParse(parts[1], out number))
            return NoLevel(level);
        // Seeds Unity's random generator with a fixed value, so repeated runs draw the same
        // numbers.
        UnityEngine.Random.InitState(1);
        Host.layout = Scenes.Lay;
        Host.Load(Scenes.First);
        Console.WriteLine("Splash: logo " + (StaticVariables.logoTexture ? "shown" : "missing"));
        while (Application.loadedLevelName != "MenuMain") Host.Frame();
        // The loop above steps frames until the menu scene is loaded and has no frame limit; two
        // more frames follow before the first click.
        Player.Frames(2);
        Console.WriteLine("Menu: Play, Guest, World " + parts[0] + ", Level " + parts[1]);
        Player.Click(Scenes.Get("MenuMain/ButtonPlay"));
        Player.Click(Scenes.Get("MenuLoginOrGuest/ButtonGuest"));
        GameObject worldButton;
        // Worlds above 4 sit on the second world menu, which Scenes builds with world 5 only. So
        // "6-1" or "0-1" find no button and end in NoLevel before the world click. For world 5,
        // ButtonNext is clicked first to open that menu.
        if (!Scenes.named.TryGetValue((world > 4 ? "MenuChooseWorld5_8" : "MenuChooseWorld1_4") + "/ButtonWorld" + world, out worldButton))
            return NoLevel(level);
        if (world > 4) Player.Click(Scenes.Get("MenuChooseWorld1_4/ButtonNext"));
        Player.Click(worldButton);
        Console.WriteLine("World " + world + ": " + Scenes.Get<GUIText>("MenuChooseLevel/LabelWorldName").text);
        // The number is checked against the per-world count, indexed from zero, so world 1 uses
        // levelsPerWorld[0].
        if (number < 1 || number > StaticVariables.levelsPerWorld[world - 1])
            return NoLevel(level);
        GameObject levelButton = Scenes.Get("MenuChooseLevel/ButtonLevel" + number);
        // An inactive level button counts as locked, and the run exits with 1 without clicking it.
        if (!levelButton.active)
        {
            Console.WriteLine("Level " + level + " is locked");
            return 1;
        }
        Player.Click(levelButton);
        Host.Frame();
        // After one more frame, the loaded scene's name must equal the argument text exactly.
        if (Application.loadedLevelName != level)
            return NoLevel(level);
        return Play() ? 0 : 1;
    }

    static int NoLevel(string level)
    {
        Console.WriteLine("No level " + level);
        return 1;
    }

    /// <summary>Runs the level until the after-game menu opens: in real time with the keys from an
    /// attached terminal, or as fast as it can when input is redirected.</summary>
    static bool Play()
    {
        bool live = !Console.IsInputRedirected;
        if (live) Console.WriteLine("Arrows, A/D/Z to steer, P to pause");
        GameManager game = GameManager.instance;
        string countdown = null;
        ulong score = 0;
        int balls = game.ballsLeft, bricks = -1;
        bool paused = false;
        HashSet<GameObject> shown = new HashSet<GameObject>();
        Stopwatch clock = Stopwatch.StartNew();
        double last = 0, release = 0;
        // The cap of 36000 frames is ten minutes at 60 frames a second. With redirected input each
        // step is a fixed 1/60 s; live, each step is the real time since the previous frame.
        for (int frame = 0; frame < 60 * 600; frame++)
        {
            float step = 1 / 60f;
            if (live)
            {
                Thread.Sleep(15);
                double now = clock.Elapsed.TotalSeconds;
                step = (float)(now - last);
                last = now;
                // Arrow keys are released 0.2 s after the last key read, so a terminal's key
                // repeat keeps them held. P sets the release time to the current moment, so unless
                // an arrow follows it, every key is released on the next frame.
                if (now > release) foreach (KeyCode key in new[] { KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.P }) Input.SetKey(key, false);
                while (Console.KeyAvailable)
                {
                    ConsoleKey key = Console.ReadKey(true).Key;
                    KeyCode code = key == ConsoleKey.LeftArrow || key == ConsoleKey.A || key == ConsoleKey.Z ? KeyCode.LeftArrow
                        : key == ConsoleKey.RightArrow || key == ConsoleKey.D ? KeyCode.RightArrow : key == ConsoleKey.P ? KeyCode.P : KeyCode.None;
                    Input.SetKey(code, true);
                    release = now + (code == KeyCode.P ? 0 : 0.2);
                }
            }
            Host.Frame(step);
            // Each value is compared with the last one printed, so a change is printed once.
            // Bricks starts at -1, so the first frame always prints the count. The countdown is
            // printed only while its label is enabled.
            if (game.labelCountdown.text != countdown && game.labelCountdown.enabled)
                Console.WriteLine("Countdown: " + (countdown = game.labelCountdown.text));
            if (game.bricksLeft != bricks) Console.WriteLine("Bricks left: " + (bricks = game.bricksLeft));
            if (game.score != score) Console.WriteLine("Score: " + (score = game.score));
            if (game.ballsLeft != balls) Console.WriteLine("Balls left: " + (balls = game.ballsLeft));
            // A popup is printed when it turns active and dropped from the set when it turns
            // inactive, so the same object shown again later is printed again.
            foreach (GameObject popup in game.scorePointTexts)
            {
                if (popup.active && shown.Add(popup))
                    Console.WriteLine("Popup: " + popup.GetComponent<TextMesh>().text + " " + popup.GetComponent<Renderer>().material.color);
                else if (!popup.active) shown.Remove(popup);
            }
            if (game.menuPause.active != paused) Console.WriteLine((paused = game.menuPause.active) ? "Paused" : "Resumed");
            if (game.menuAfterGame.active)
            {
                // One more frame runs so the after-game menu draws. The star count is the number
                // of GUI.drawn entries whose texture is the shared Scenes.star.
                Host.Frame(step);
                int stars = GUI.drawn.FindAll(d => d.texture == Scenes.star).Count;
                Console.WriteLine(Scenes.Get<GUIText>("MenuAfterGame/LabelAfterGame").text + " (" + Scenes.Get<GUIText>("MenuAfterGame/LabelLevelName").text + ")");
                Console.WriteLine("Score " + Scenes.Get<GUIText>("MenuAfterGame/LabelScore").text + ", high score " + Scenes.Get<GUIText>("MenuAfterGame/LabelHighScore").text
                    + ", overall " + Scenes.Get<GUIText>("MenuAfterGame/LabelOverallHighScore").text);
                Console.WriteLine("Stars: " + stars);
                // A level that ends but logged any error in Host.errors still returns false.
                return Host.errors.Count == 0;
            }
        }
        Console.WriteLine("The level did not end");
        return false;
    }
}
