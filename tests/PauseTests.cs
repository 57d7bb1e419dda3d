/*
 * Checks the pause menu. P, lost focus and application pause only stop time once the countdown's
 * first second has passed, and P resumes. The menu draws stars, the nickname, and a title that
 * alternates between "Pause" and the level name.
 */
using UnityEngine;
using Xunit;

public class PauseTests
{
    /// <summary>
    /// Counts the star textures in GUI.drawn.
    /// </summary>
    static int Stars() { return GUI.drawn.FindAll(d => d.texture == Scenes.star).Count; }

    [Fact]
    public void PPausesTheLevelAfterTheCountdownsFirstSecondAndPResumesIt()
    {
        GameManager game = Game.Level(1, 1);
        GameObject menu = Scenes.Get("MenuPause");
        Player.Frames(30);
        // Thirty frames in, P is ignored; thirty frames later it pauses.
        Player.Press(KeyCode.P);
        Assert.False(menu.active);
        Assert.Equal(1, Time.timeScale);
        Player.Frames(30);
        Player.Press(KeyCode.P);
        Host.Frame();
        Assert.True(menu.active);
        Assert.False(game.menuGamePlayHUD.active);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("", game.labelCountdown.text);
        // With no login, no nickname background is drawn.
        Assert.DoesNotContain(GUI.drawn, d => d.texture == Scenes.nicknameBG);
        Player.Press(KeyCode.P);
        Assert.False(menu.active);
        Assert.True(game.menuGamePlayHUD.active);
        Assert.Equal(1, Time.timeScale);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void LosingFocusOrTheApplicationPausesExceptInTheCountdownsFirstSecond()
    {
        Game.Level(1, 1);
        GameObject menu = Scenes.Get("MenuPause");
        Player.Frames(30);
        Host.ApplicationFocus(false);
        Assert.Equal(1, Time.timeScale);
        Player.Frames(40);
        Host.ApplicationFocus(false);
        Assert.Equal(0, Time.timeScale);
        // A second focus loss leaves the menu open rather than toggling it off.
        Host.ApplicationFocus(false);
        Assert.True(menu.active);
        Player.Press(KeyCode.P);
        // ApplicationPause only takes effect on the next frame, so timeScale stays 1 until
        // Host.Frame runs.
        Host.ApplicationPause(true);
        Assert.Equal(1, Time.timeScale);
        Host.Frame();
        Assert.Equal(0, Time.timeScale);
        Assert.True(menu.active);
    }

    [Fact]
    public void PauseMenuDrawsAStarPerBallAndTheNicknameAndAlternatesPauseWithLevelName()
    {
        GameManager game = RuleTests.Go("Ace");
        RuleTests.Lose(game);
        Player.Press(KeyCode.P);
        Host.Frame();
        Assert.Equal(2, Stars());
        Assert.Equal(2, GUI.drawn.FindAll(d => d.text == "Ace").Count);
        Assert.Contains(GUI.drawn, d => d.texture == Scenes.nicknameBG);
        GUIText label = Scenes.Get<GUIText>("MenuPause/LabelPause");
        string texts = label.text;
        for (int i = 0; i < 3; i++)
        {
            // Sampled every 65 frames, the title reads Pause, 1-1, Pause, 1-1.
            Player.Frames(65);
            texts += " " + label.text;
        }
        Assert.Equal("Pause 1-1 Pause 1-1", texts);
    }
}
