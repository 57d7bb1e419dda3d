/*
 * Plays level 1-1 start to finish: two frames in the countdown reads 3, and the run ends on "Level
 * Cleared" with a positive score and three stars drawn.
 */
using UnityEngine;
using Xunit;

public class PlayTests
{
    [Fact]
    public void LevelPlaysFromCountdownToTheAfterGameMenu()
    {
        GameManager game = Game.Level(1, 1);
        Player.Frames(2);
        Assert.Equal("3", game.labelCountdown.text);
        Game.PlayToEnd(game);
        Host.Frame();
        Assert.Equal("Level Cleared", Scenes.Get<GUIText>("MenuAfterGame/LabelAfterGame").text);
        Assert.True(game.score > 0);
        Assert.Equal(3, GUI.drawn.FindAll(d => d.texture == Scenes.star).Count);
        Assert.Empty(Host.errors);
    }
}
