/*
 * Covers achievements and score submission for logged-in and guest players. The Level helper seeds
 * a nick's service data and the online slot before loading 1-1. Wins and mid-level logins then run
 * GameManager's achievement check, which fills unlockedAchStr, records unlocks with Idnet, and
 * shows a popup in the after-game or pause menu until OK is clicked. Unlocked calls that check
 * directly with chosen stats to pin down its thresholds. The submit tests check what reaches
 * Idnet.I.scores and which window opens.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class OnlineTests
{
    /// <summary>Starts level 1-1 for a player logged in on the online slot, with the values the
    /// service holds for them (key, value, ...).</summary>
    public static GameManager Level(string nick, params string[] data)
    {
        Game.Start();
        Idnet.I.LogIn(nick);
        Dictionary<string, string> stored = Idnet.I.data[nick] = new Dictionary<string, string>();
        // Arguments must come in key, value pairs. With an odd count, data[i + 1] indexes past the
        // end and throws.
        for (int i = 0; i < data.Length; i += 2) stored[data[i]] = data[i + 1];
        // The slot, world and level are set before Host.Load so the level reads this nick's
        // service data as it loads.
        AudioManager.instance.onlineSlot = 1;
        StaticVariables.currentWorld = StaticVariables.currentLevel = 1;
        Host.Load("1-1");
        return GameManager.instance;
    }

    [Fact]
    public void OnlineWinListsNewAchievementsInThePopupUntilOKAndUnlocksEachOnce()
    {
        GameManager game = Level("ann");
        Game.PlayToEnd(game);
        Host.Frame();
        Assert.Equal("- Perfect\n- Bad Boy\n- Nice Time\n- Freshman\n", Scenes.Get<GUIText>("MenuAfterGame/LabelAch").text);
        Assert.True(Scenes.Get("MenuAfterGame/AchPopup").active);
        Assert.False(Scenes.Get("MenuAfterGame/ButtonSubmitScore").active);
        Assert.False(game.menuPause.active);
        Assert.Equal(4, Idnet.I.achievements["ann"].Count);
        Player.Click(Scenes.Get("MenuAfterGame/ButtonAchOK"));
        Host.Frame();
        Assert.False(Scenes.Get("MenuAfterGame/AchPopup").active);
        Assert.True(Scenes.Get("MenuAfterGame/ButtonSubmitScore").active);
        // A replay of the same level by the same nick unlocks nothing new: the string is empty and
        // the service still holds four.
        Host.Load("1-1");
        game = GameManager.instance;
        Game.PlayToEnd(game);
        Assert.Equal("", game.unlockedAchStr);
        Assert.Equal(4, Idnet.I.achievements["ann"].Count);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void AnUnlockDuringPlayPausesWithThePopupOnlyAfterTheCountdownsFirstSecond()
    {
        GameManager game = Game.Level(1, 1);
        // After 30 frames a login only sets showAchPopup; time keeps running and no pause menu
        // opens. After 90 frames the same login pauses within two frames and shows the popup in
        // the pause menu, with resume hidden until OK.
        Player.Frames(30);
        Idnet.I.LogIn("ann");
        Host.Frame();
        Assert.True(game.showAchPopup);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(game.menuPause.active);
        game = Game.Level(1, 1);
        Player.Frames(90);
        Idnet.I.LogIn("ann");
        Player.Frames(2);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Scenes.Get("MenuPause/AchPopup").active);
        Assert.False(Scenes.Get("MenuPause/ButtonResume").active);
        Assert.Equal("- Bad Boy\n- Nice Time\n", Scenes.Get<GUIText>("MenuPause/LabelAch").text);
        Player.Click(Scenes.Get("MenuPause/ButtonAchOK"));
        Host.Frame();
        Assert.False(Scenes.Get("MenuPause/AchPopup").active);
        Assert.True(Scenes.Get("MenuPause/ButtonResume").active);
    }

    [Fact]
    public void AchievementThresholdsUnlockPastTheirEdgesOnceAndOnlyOnTheOnlineSlot()
    {
        GameManager game = Game.Level(1, 1);
        Idnet.I.LogIn("ann");
        // onlineSlot is not 1 yet, so even stats that qualify unlock nothing.
        Assert.Equal("", Unlocked(game, 3, 0, 100000, 1, 84, 35, 100));
        AudioManager.instance.onlineSlot = 1;
        // Each stat sits just below the value the next call uses, and none of them unlock. A timer
        // of 60 is not low enough either.
        Assert.Equal("", Unlocked(game, 2, 9, 99999, 60, 83, 34.9f, 99));
        // At exactly those values six achievements unlock. A timer of 600 does not unlock the two
        // that 600.1 does, and 59.9 crosses the other timer edge. Repeating the first set then
        // returns "", since each achievement unlocks only once.
        Assert.Equal("- Perfect\n- Good Boy\n- Storm\n- Amazing\n- Climber\n- Bounce Master\n", Unlocked(game, 3, 10, 100000, 600, 84, 35, 100));
        Assert.Equal("- Bad Boy\n- Bad Time\n", Unlocked(game, 0, 0, 0, 600.1f, 0, 0, 0));
        Assert.Equal("- Nice Time\n", Unlocked(game, 0, 1, 0, 59.9f, 0, 0, 0));
        Assert.Equal("", Unlocked(game, 3, 0, 100000, 1, 84, 35, 100));
        Assert.Equal(1022, game.achivementsUnlockedBitFlag);
    }

    /// <summary>
    /// Clears unlockedAchStr, sets the stats AchHelper reads, runs it once, and returns only what
    /// that call added.
    /// </summary>
    static string Unlocked(GameManager game, int stars, int bonuses, ulong score, float timer, int finished, float height, int bounces)
    {
        game.unlockedAchStr = "";
        game.highStars = stars;
        game.bonusCount = bonuses;
        game.score = score;
        game.timer = timer;
        game.finishedLevels = finished;
        game.ballMaxHeight = height;
        game.bounceShipCount = bounces;
        game.AchHelper();
        return game.unlockedAchStr;
    }

    [Fact]
    public void GuestSubmitOpensTheLoginThenPostsAndOpensTheLeaderboardOnce()
    {
        GameManager game = Game.Level(1, 1);
        Game.PlayToEnd(game);
        Host.Frame();
        Player.Click(Scenes.Get("MenuAfterGame/ButtonSubmitScore"));
        Assert.Equal("login", Idnet.I.window);
        // Logging in after the submit click completes the submit on the next frame. The overall
        // high score is posted, the slot becomes 1, the level high score is stored and the
        // leaderboard opens. After it closes, the submit controls stay hidden and the score has
        // been posted exactly once.
        Idnet.I.LogIn("ann");
        Host.Frame();
        Assert.Equal(new[] { (int)game.overallHighScore }, Idnet.I.scores["ann"]);
        Assert.Equal(1, AudioManager.instance.onlineSlot);
        Assert.Equal(game.score.ToString(), Idnet.I.data["ann"]["1-1_highScore"]);
        Assert.Equal("leaderboard", Idnet.I.window);
        Idnet.I.CloseWindow();
        Player.Click(Scenes.Get("MenuAfterGame/ButtonAchOK"));
        Player.Frames(2);
        Assert.Null(Idnet.I.window);
        Assert.False(Scenes.Get("MenuAfterGame/ButtonSubmitScore").active);
        Assert.False(Scenes.Get("MenuAfterGame/LabelSubmitScore").active);
        Assert.True(Scenes.Get("MenuAfterGame/LabelScoreDone").active);
        Assert.Single(Idnet.I.scores["ann"]);
    }

    [Fact]
    public void SubmitOnTheOnlineSlotPostsTheOverallHighScoreAtOnce()
    {
        // The stored overall of 3000 plus this run's score is posted right after the click, with
        // no login window in between.
        GameManager game = Level("ann", "_OverallHighScore", "3000", "achivementsUnlockedBitFlag", "1023");
        Game.PlayToEnd(game);
        Host.Frame();
        Player.Click(Scenes.Get("MenuAfterGame/ButtonSubmitScore"));
        Host.Frame();
        Assert.Equal(new[] { 3000 + (int)game.score }, Idnet.I.scores["ann"]);
        Assert.True(Scenes.Get("MenuAfterGame/LabelScoreDone").active);
        Assert.False(Scenes.Get("MenuAfterGame/ButtonSubmitScore").active);
    }

    [Fact]
    public void MainMenuButtonsOpenIdnetTheAchievementsAndTheLeaderboard()
    {
        Game.Start();
        Host.Load("MenuMain");
        Host.Frame();
        Player.Click(Scenes.Get("MenuMain/ButtonIdnet"));
        Assert.Equal(new[] { "http://www.id.net" }, Application.opened);
        Player.Click(Scenes.Get("MenuMain/ButtonAchievements"));
        Assert.Equal("achievements", Idnet.I.window);
        Idnet.I.CloseWindow();
        Host.Frame();
        Player.Click(Scenes.Get("MenuMain/ButtonHighScores"));
        Assert.Equal("leaderboard", Idnet.I.window);
    }
}
