/*
 * Checks menu buttons: the messages they send, menu swaps, opened URLs, tinting and scaling while
 * pressed, repeats while held, small buttons, and scene loads. Buttons are either taken from
 * MenuMain or laid under it with Lay. Mouse input goes through Press, which takes effect one frame
 * later.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ButtonTests
{
    /// <summary>
    /// Records the parameter of every Hit message, which is the functionToCall that the tests give
    /// the laid buttons.
    /// </summary>
    class Receiver : MonoBehaviour
    {
        public List<string> got = new List<string>();
        void Hit(string p) { got.Add(p); }
    }

    static void Menu()
    {
        Game.Start();
        Host.Load("MenuMain");
        Host.Frame();
    }

    static T Lay<T>(bool text = false) where T : MonoBehaviour, new()
    {
        T button = null;
        Host.Lay(() =>
        {
            GameObject go = new GameObject("Laid");
            go.transform.parent = Scenes.Get("MenuMain").transform;
            go.transform.localPosition = new Vector3(0.5f, 0.3f, 0);
            // The anchor sits at 0.5 and 0.3 of the 960 by 640 screen, which is pixel (480, 192);
            // x and y scale are zero, so the texture's area is its 120 by 60 inset centred on that
            // point.
            go.transform.localScale = new Vector3(0, 0, 1);
            if (text) go.AddComponent<GUIText>().text = "Laid";
            else go.AddComponent<GUITexture>().pixelInset = new Rect(-60, -30, 120, 60);
            go.AddComponent<Receiver>();
            button = go.AddComponent<T>();
        });
        return button;
    }

    /// <summary>
    /// Input.SetMouse takes effect from the next frame, so one frame is run to make the press or
    /// release visible.
    /// </summary>
    static void Press(Vector3 at, bool down)
    {
        Input.SetMouse(at, down);
        Host.Frame();
    }

    [Fact]
    public void ButtonsSendTheirMessageSwapMenusAndOpenTheUrl()
    {
        Menu();
        // The test expects one opened URL and the button sound playing.
        Player.Click(Scenes.Get("MenuMain/ButtonMoreGames"));
        Assert.Equal(new[] { "http://games.example" }, Application.opened);
        Assert.True(AudioManager.instance.soundButtonSource.isPlaying);
        Player.Click(Scenes.Get("MenuMain/ButtonPlay"));
        Assert.False(Scenes.Get("MenuMain").active);
        Assert.True(Scenes.Get("MenuLoginOrGuest").active);
        Player.Click(Scenes.Get("MenuLoginOrGuest/ButtonGuest"));
        Player.Click(Scenes.Get("MenuChooseWorld1_4/ButtonWorld2"));
        Assert.Equal(2, StaticVariables.currentWorld);
        Assert.True(Scenes.Get("MenuChooseLevel").active);
    }

    [Fact]
    public void PressTintsHoverScalesAndAReleaseOutsideCancels()
    {
        Menu();
        GameObject play = Scenes.Get("MenuMain/ButtonPlay");
        GUITexture texture = play.GetComponent<GUITexture>();
        // (480, 320) is the screen's centre, where ButtonPlay is expected to lie; while held it
        // turns 0.6 grey and scales to 0.018.
        Press(new Vector3(480, 320, 0), true);
        Assert.Equal(new Color(0.6f, 0.6f, 0.6f, 1), texture.color);
        Assert.Equal(0.018f, play.transform.localScale.x);
        // Releasing away from the button leaves it half-transparent grey and keeps MenuMain shown,
        // so the action was cancelled.
        Press(Vector3.zero, false);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.5f), texture.color);
        Assert.True(Scenes.Get("MenuMain").active);
        Assert.False(Scenes.Get("MenuLoginOrGuest").active);
    }

    [Fact]
    public void OldButtonActsOnAReleaseOverItsText()
    {
        Menu();
        Button_OLD old = Lay<Button_OLD>(true);
        old.functionToCall = "Hit";
        old.functionParameterString = "p";
        old.menuToLoad = Scenes.Get("MenuCredits");
        old.urlToOpen = "http://old.example";
        GUIText text = old.GetComponent<GUIText>();
        Press(new Vector3(480, 192, 0), true);
        // While held the old button's text turns orange; released elsewhere it returns to blue,
        // and it calls nothing until a full click.
        Assert.Equal(new Color(1, 0.75f, 0, 1), text.material.color);
        Press(Vector3.zero, false);
        Assert.Equal(new Color(0, 0.5f, 1, 1), text.material.color);
        Assert.Empty(old.GetComponent<Receiver>().got);
        Player.Click(old.gameObject);
        Assert.Equal(new[] { "p" }, old.GetComponent<Receiver>().got);
        Assert.False(Scenes.Get("MenuMain").active);
        Assert.True(Scenes.Get("MenuCredits").active);
        Assert.Equal(new[] { "http://old.example" }, Application.opened);
        // The whole click is expected to play the button sound only once.
        Assert.Equal(new[] { AudioManager.instance.soundButton }, AudioSource.played);
    }

    [Fact]
    public void AHeldSpecialButtonRepeatsUntilReleased()
    {
        Menu();
        Button special = Lay<Button>();
        special.functionToCall = "Hit";
        special.functionParameterString = "s";
        special.specialButton = true;
        Vector3 at = new Vector3(480, 192, 0);
        Press(at, true);
        Player.Frames(60);
        int held = special.GetComponent<Receiver>().got.Count;
        // A 60-frame hold is expected to repeat between 5 and 9 times, and the release adds
        // exactly one more call.
        Assert.InRange(held, 5, 9);
        Press(at, false);
        Assert.Equal(held + 1, special.GetComponent<Receiver>().got.Count);
    }

    [Fact]
    public void ASmallButtonActsOnAClickNotOnAHover()
    {
        Menu();
        Button small = Lay<Button>();
        small.functionToCall = "Hit";
        small.functionParameterString = "s";
        small.smallButton = true;
        Vector3 at = new Vector3(480, 192, 0);
        // Hovering without a press for three frames calls nothing; a press and a release give
        // exactly one call.
        Press(at, false);
        Player.Frames(3);
        Assert.Empty(small.GetComponent<Receiver>().got);
        Press(at, true);
        Press(at, false);
        Player.Frames(3);
        Assert.Single(small.GetComponent<Receiver>().got);
    }

    static void Load(MonoBehaviour button, string scene)
    {
        GameObject menu = Scenes.Get("MenuMain");
        // The time scale is set to 0 before the click so the test can check that the load restores
        // 1; MenuMain is expected to be gone afterwards.
        Time.timeScale = 0;
        Player.Click(button.gameObject);
        Assert.Equal(scene, Application.loadedLevelName);
        Assert.True(menu == null);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void RestartReloadsTheCurrentSceneAndLoadsRunAtNormalSpeed()
    {
        Menu();
        Button button = Lay<Button>();
        // RESTART reloads the current scene, here MenuMain, and each Lay afterwards lays its
        // button under the reloaded menu; any other name loads the scene with that name.
        button.levelToLoad = "RESTART";
        Load(button, "MenuMain");
        Button_OLD old = Lay<Button_OLD>();
        old.levelToLoad = "RESTART";
        Load(old, "MenuMain");
        button = Lay<Button>();
        button.levelToLoad = "Pirated";
        Load(button, "Pirated");
    }
}
