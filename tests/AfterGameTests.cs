/*
 * Checks the menu shown after a level: the won or failed title, the level name, the space-grouped
 * score labels and stars, and where the next-level button or LoadNextLevel leads. Each test builds
 * its level through the shared Game helper and drives frames through Host and Player.
 */
using UnityEngine;
using Xunit;

public class AfterGameTests
{
    static string Text(string label) { return Scenes.Get<GUIText>("MenuAfterGame/" + label).text; }

    [Fact]
    public void WonLevelShowsItsResultAndNextLevelLoadsTheFollowingOne()
    {
        GameManager game = Game.Level(1, 20);
        while (game.currentBall < 0) Host.Frame();
        // With the bricks gone and two balls left, the test expects a win; the loop waits up to
        // 120 frames for the menu, and one more frame lets its labels fill in.
        game.ballsLeft = 2;
        game.score = 1234;
        game.bricksLeft = 0;
        for (int i = 0; i < 120 && !game.menuAfterGame.active; i++) Host.Frame();
        Host.Frame();
        Assert.Equal("Level Cleared", Text("LabelAfterGame"));
        Assert.Equal("1-20", Text("LabelLevelName"));
        // The expected text is the score grouped with invariant commas, which are then turned into
        // spaces: 1234 becomes "1,234" and then "1 234".
        Assert.Equal(game.score.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture).Replace(",", " "), Text("LabelScore"));
        Assert.Equal(Text("LabelScore"), Text("LabelHighScore"));
        Assert.Equal(Text("LabelScore"), Text("LabelOverallHighScore"));
        // Two balls left are expected to earn exactly two star textures.
        Assert.Equal(2, GUI.drawn.FindAll(d => d.texture == Scenes.star).Count);
        Player.Click(Scenes.Get("MenuAfterGame/ButtonNextLevel"));
        Assert.Equal("1-21", Application.loadedLevelName);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void LostLevelHidesNextLevelAndDrawsTheOnlineNickname()
    {
        GameManager game = Game.Level(1, 1);
        Idnet.I.LogIn("ann");
        AudioManager.instance.onlineSlot = 1;
        Host.Frame();
        game.ballsLeft = 0;
        Player.Frames(2);
        Assert.Equal("Level Failed", Text("LabelAfterGame"));
        Assert.False(Scenes.Get("MenuAfterGame/ButtonNextLevel").active);
        Assert.Empty(GUI.drawn.FindAll(d => d.texture == Scenes.star));
        Assert.Contains(GUI.drawn, d => d.text == "ann");
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ScoreLabelsGroupDigitsInThrees()
    {
        GameManager game = Game.Level(1, 1);
        Host.Frame();
        ulong[] values = { 1234567, 123456, 98765, 100 };
        string[] texts = { "1 234 567", "123 456", "98 765", "100" };
        for (int i = 0; i < 4; i++)
        {
            game.score = values[i];
            // The three fields take values rotated through the array, so over four passes every
            // label sees every value; for i=0 the score is 1234567, the high score 123456 and the
            // overall score 98765.
            game.highScore = values[(i + 1) % 4];
            game.overallHighScore = values[(i + 2) % 4];
            // The menu is switched off and on so that its labels are read again after the new
            // values are set.
            game.menuAfterGame.SetActiveRecursively(false);
            game.menuAfterGame.SetActiveRecursively(true);
            Assert.Equal(texts[i], Text("LabelScore"));
            Assert.Equal(texts[(i + 1) % 4], Text("LabelHighScore"));
            Assert.Equal(texts[(i + 2) % 4], Text("LabelOverallHighScore"));
        }
    }

    [Fact]
    public void NextLevelMovesOnWithinAWorldThenToTheNextWorldThenToTheMenu()
    {
        // Each pair holds a world-level and the scene expected next: 1-21 moves on to world 2,
        // 2-14 and 4-14 move straight on to the next world, and 5-21 returns to MenuMain.
        string[][] cases = { new[] { "1-5", "1-6" }, new[] { "1-21", "2-1" }, new[] { "2-14", "3-1" }, new[] { "4-14", "5-1" }, new[] { "5-21", "MenuMain" } };
        foreach (string[] c in cases)
        {
            string[] wl = c[0].Split('-');
            Game.Level(int.Parse(wl[0]), int.Parse(wl[1])).LoadNextLevel();
            Host.Frame();
            Assert.Equal(c[1], Application.loadedLevelName);
            // MenuMain is not a level, so the world and level numbers are checked only for level
            // targets.
            if (c[1] != "MenuMain") Assert.Equal(c[1], StaticVariables.currentWorld + "-" + StaticVariables.currentLevel);
        }
        Assert.Empty(Host.errors);
    }
}
