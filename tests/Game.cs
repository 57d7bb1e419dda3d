using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game afresh for a test: the engine, the id.net stand-in, PlayerPrefs in a
/// file of the test's own, the game's static state, and the example's first scene.</summary>
public static class Game
{
    public static void Start()
    {
        Host.Reset();
        Idnet.I.Reset();
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests-prefs.json");
        PlayerPrefs.DeleteAll();
        StaticVariables.currentWorld = StaticVariables.currentLevel = -1;
        StaticVariables.isY8Domain = StaticVariables.antyPirate = false;
        StaticVariables.logoTexture = StaticVariables.handsTexture = null;
        UnityEngine.Random.InitState(1);
        Host.layout = Scenes.Lay;
        Host.Load(Scenes.First);
    }

    /// <summary>Starts the game and loads a level as the level menu would.</summary>
    public static GameManager Level(int world, int level)
    {
        Start();
        StaticVariables.currentWorld = world;
        StaticVariables.currentLevel = level;
        Host.Load(world + "-" + level);
        return GameManager.instance;
    }

    /// <summary>Runs frames until the after-game menu opens, at most a game-time minute.</summary>
    public static void PlayToEnd(GameManager game)
    {
        for (int i = 0; i < 3600 && !game.menuAfterGame.active; i++) Host.Frame();
    }
}
