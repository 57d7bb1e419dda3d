/*
 * Checks where level progress is saved and read. Guest wins go to PlayerPrefs under "_GUEST" keys.
 * Online players load from Idnet's data, have it merged with local values, and send results back,
 * while PlayerPrefs keeps a copy under nick-suffixed keys. Replays only add their gain to the
 * overall high score and never lower the open or finished level counts.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ProgressTests
{
    [Fact]
    public void GuestWinSavesProgressUnderGuestKeysAndTheNextStartLoadsIt()
    {
        GameManager game = Game.Level(1, 1);
        Game.PlayToEnd(game);
        Assert.True(game.gameWin);
        string score = game.score.ToString();
        Assert.Equal(score, PlayerPrefs.GetString("1-1_highScore_GUEST"));
        Assert.Equal(score, PlayerPrefs.GetString("_OverallHighScore_GUEST"));
        Assert.Equal(3, PlayerPrefs.GetInt("1-1_stars_GUEST"));
        Assert.Equal(1, PlayerPrefs.GetInt("finishedLevels_GUEST"));
        // Winning level 1 opens up to level 2 in world 1, and nothing reaches the service.
        Assert.Equal(2, PlayerPrefs.GetInt("1_openLevels_GUEST"));
        Assert.Empty(Idnet.I.data);
        // Reload rereads PlayerPrefs from its file before the level loads again, so the new
        // GameManager reads back what the win stored.
        PlayerPrefs.Reload();
        Host.Load("1-1");
        Host.Frame();
        game = GameManager.instance;
        Assert.Equal(score, game.highScore.ToString());
        Assert.Equal(score, game.overallHighScore.ToString());
        Assert.Equal(3, game.highStars);
        Assert.Equal(1, game.finishedLevels);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void OnlinePlayerLoadsProgressFromTheServiceAndSendsTheWinBack()
    {
        GameManager game = OnlineTests.Level("ann", "_OverallHighScore", "3000", "finishedLevels", "4", "achivementsUnlockedBitFlag", "2");
        Host.Frame();
        Assert.Equal(3000UL, game.overallHighScore);
        Assert.Equal(4, game.finishedLevels);
        Assert.Equal("3000", PlayerPrefs.GetString("_OverallHighScoreann"));
        Game.PlayToEnd(game);
        Dictionary<string, string> online = Idnet.I.data["ann"];
        Assert.Equal(game.score.ToString(), online["1-1_highScore"]);
        // The win adds its score to the stored 3000, raises finishedLevels from 4 to 5 and opens
        // level 2. The guest keys are left untouched.
        Assert.Equal((3000 + game.score).ToString(), online["_OverallHighScore"]);
        Assert.Equal("3", online["1-1_stars"]);
        Assert.Equal("5", online["finishedLevels"]);
        Assert.Equal("2", online["1_openLevels"]);
        Assert.Equal("38", online["achivementsUnlockedBitFlag"]);
        Assert.Equal(0, PlayerPrefs.GetInt("finishedLevels_GUEST"));
    }

    [Fact]
    public void OnlyHigherMergeKeepsTheLargerOfEachFieldButTheStoredAchievementBits()
    {
        GameManager game = OnlineTests.Level("ann", "1-1_highScore", "500", "1-1_stars", "1",
            "_OverallHighScore", "3000", "finishedLevels", "1", "achivementsUnlockedBitFlag", "6");
        // Local 800 beats 500 and 3 beats 1, so both are written back. The stored 3000 beats 900,
        // so it is kept, and finishedLevels 2 beats 1. The stored bits 6 replace the local 1.
        game.highScore = 800;
        game.highStars = 3;
        game.overallHighScore = 900;
        game.finishedLevels = 2;
        game.achivementsUnlockedBitFlag = 1;
        // The assertions follow immediately, so they rely on the merge completing within this
        // StartCoroutine call.
        game.StartCoroutine(game.LoadPrefs(true));
        Assert.Equal(800UL, game.highScore);
        Assert.Equal(3, game.highStars);
        Assert.Equal(3000UL, game.overallHighScore);
        Assert.Equal(2, game.finishedLevels);
        Assert.Equal(6, game.achivementsUnlockedBitFlag);
        Assert.Equal("800", Idnet.I.data["ann"]["1-1_highScore"]);
        Assert.Equal("3", Idnet.I.data["ann"]["1-1_stars"]);
        Assert.Equal("2", Idnet.I.data["ann"]["finishedLevels"]);
        Assert.Equal("800", PlayerPrefs.GetString("1-1_highScoreann"));
    }

    [Fact]
    public void LoggingInDuringALevelMergesTheStoredProgressInsteadOfOverwritingIt()
    {
        GameManager game = Game.Level(1, 1);
        // Service data for ann is seeded before the login, with values above anything a fresh
        // guest run holds.
        Idnet.I.data["ann"] = new Dictionary<string, string> { { "1-1_highScore", "5000" }, { "_OverallHighScore", "9000" }, { "finishedLevels", "7" } };
        Player.Frames(2);
        Idnet.I.LogIn("ann");
        Host.Frame();
        Assert.Equal(1, AudioManager.instance.onlineSlot);
        // The login switches to the online slot and takes the stored 5000 high score. The stored
        // overall and finished counts are not overwritten.
        Assert.Equal(5000UL, game.highScore);
        Assert.Equal("9000", Idnet.I.data["ann"]["_OverallHighScore"]);
        Assert.Equal("7", Idnet.I.data["ann"]["finishedLevels"]);
    }

    [Fact]
    public void OverallHighScoreAddsOnlyABetterReplaysGain()
    {
        GameManager game = Replay("100", "5000");
        Assert.True(game.newHighScore);
        // With an old best of 100 and an overall of 5000, the new score beats 100, so the overall
        // becomes 5000 - 100 + score. With a best of 999999 the run sets no record and the overall
        // stays at 5000.
        Assert.Equal(5000UL - 100 + game.score, game.overallHighScore);
        game = Replay("999999", "5000");
        Assert.False(game.newHighScore);
        Assert.Equal(999999UL, game.highScore);
        Assert.Equal("5000", PlayerPrefs.GetString("_OverallHighScore_GUEST"));
    }

    /// <summary>
    /// Seeds the guest's best and overall as strings, sets world and level before loading, then
    /// plays to the end.
    /// </summary>
    static GameManager Replay(string best, string overall)
    {
        Game.Start();
        PlayerPrefs.SetString("1-1_highScore_GUEST", best);
        PlayerPrefs.SetString("_OverallHighScore_GUEST", overall);
        StaticVariables.currentWorld = StaticVariables.currentLevel = 1;
        Host.Load("1-1");
        Game.PlayToEnd(GameManager.instance);
        return GameManager.instance;
    }

    [Fact]
    public void GuestReplayOfAnEarlierLevelKeepsOpenLevelsAndFinishedLevels()
    {
        GameManager game = Game.Level(1, 1);
        // Unlocking after levels 1, 2, 3 and then 1 again leaves openLevels at 4 and
        // finishedLevels at 3. The replay of level 1 neither lowers the open count nor counts as a
        // new finish.
        foreach (int level in new[] { 1, 2, 3, 1 })
        {
            StaticVariables.currentLevel = level;
            game.StartCoroutine(game.UnlockNextLevel());
        }
        Assert.Equal(4, PlayerPrefs.GetInt("1_openLevels_GUEST"));
        Assert.Equal(3, PlayerPrefs.GetInt("finishedLevels_GUEST"));
        Assert.Equal(3, game.finishedLevels);
    }
}
