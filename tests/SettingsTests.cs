/*
 * Clicks the main menu's settings and fullscreen buttons through Player.Click and checks
 * GUITexture icons, PlayerPrefs, AudioManager state and Screen. Each test starts the game, loads
 * MenuMain and runs one frame before clicking, so the menu objects exist.
 */
using UnityEngine;
using Xunit;

public class SettingsTests
{
    /// <summary>
    /// Reads the GUITexture's enabled flag, since the icons are hidden by disabling it rather than
    /// the object.
    /// </summary>
    static bool Shown(string path) { return Scenes.Get<GUITexture>(path).enabled; }

    [Fact]
    public void SettingsPanelTogglesAndStoresMusicSoundAndControl()
    {
        Game.Start();
        Host.Load("MenuMain");
        Host.Frame();
        Player.Click(Scenes.Get("MenuMain/ButtonSettings"));
        // The panel becomes active only after a frame following the click.
        Host.Frame();
        Assert.True(Scenes.Get("MenuSettings").active);
        Assert.False(Shown("MenuSettings/ButtonMusic/IconStop"));
        Player.Click(Scenes.Get("MenuSettings/ButtonMusic"));
        Assert.True(Shown("MenuSettings/ButtonMusic/IconStop"));
        // The default of 1 in the read makes a missing key fail the check, so a stored 0 is
        // proven.
        Assert.Equal(0, PlayerPrefs.GetInt("MusicEnabled", 1));
        Assert.False(AudioManager.currentMusic.isPlaying);
        Player.Click(Scenes.Get("MenuSettings/ButtonMusic"));
        Assert.True(AudioManager.currentMusic.isPlaying);

        Player.Click(Scenes.Get("MenuSettings/ButtonSound"));
        Assert.True(Shown("MenuSettings/ButtonSound/IconStop"));
        Assert.Equal(0, PlayerPrefs.GetInt("SoundEnabled", 1));
        AudioManager.instance.PlaySound(AudioManager.instance.soundBeep);
        // With sound off, PlaySound records nothing.
        Assert.Empty(AudioSource.played);
        Player.Click(Scenes.Get("MenuSettings/ButtonSound"));
        AudioManager.instance.PlaySound(AudioManager.instance.soundBeep);
        Assert.Equal(new[] { AudioManager.instance.soundBeep }, AudioSource.played);

        Assert.True(Shown("MenuSettings/ButtonControl/IconKeyboard"));
        Player.Click(Scenes.Get("MenuSettings/ButtonControl"));
        Assert.False(Shown("MenuSettings/ButtonControl/IconKeyboard"));
        Assert.True(Shown("MenuSettings/ButtonControl/IconMouse"));
        // The mouse icon shows after the click, yet mouseControlEnabled still reads 0.
        Assert.Equal(0, AudioManager.mouseControlEnabled);

        // Clicking the settings button again closes the panel after a frame.
        Player.Click(Scenes.Get("MenuMain/ButtonSettings"));
        Host.Frame();
        Assert.False(Scenes.Get("MenuSettings").active);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void FullscreenFlipsAtTheLastListedResolution()
    {
        Game.Start();
        Host.Load("MenuMain");
        Host.Frame();
        GameObject button = Scenes.Get("MenuMain/ButtonFullscreen");
        Player.Click(button);
        Assert.True(Screen.fullScreen);
        Screen.resolutions = new[] { new Resolution { width = 800, height = 600 }, new Resolution { width = 1920, height = 1080 } };
        // Leaving fullscreen takes the last listed resolution, 1920 by 1080, not the first.
        Player.Click(button);
        Assert.False(Screen.fullScreen);
        Assert.Equal(1920, Screen.width);
        Assert.Equal(1080, Screen.height);
    }
}
