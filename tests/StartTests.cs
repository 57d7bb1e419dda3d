/*
 * Checks startup: the Splash scene fills the static level table and textures, draws the logo and
 * moves on to MenuMain. Stored settings are read only once. The host check chooses between Splash
 * and the Pirated scene. Serve and Y8 set Application's web fields after Game.Start and before any
 * frame, so the check sees them on the first frames.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void SplashStartsKeptManagersDrawsTheLogoAndOpensTheMenuAfterTwoSeconds()
    {
        Game.Start();
        Screen.width = 480;
        Host.Frame();
        // Five worlds, holding 21, 14, 14, 14 and 21 levels.
        Assert.Equal(new[] { 21, 14, 14, 14, 21 }, StaticVariables.levelsPerWorld);
        Assert.Same(Scenes.logo, StaticVariables.logoTexture);
        Assert.Same(Scenes.hands, StaticVariables.handsTexture);
        // At width 480 the 217-wide logo is centred: (480-217)/2 = 131.5.
        Assert.Equal(new Rect(131.5f, 275, 217, 90), GUI.drawn.Find(d => d.texture == Scenes.logo).rect);
        AudioManager audio = AudioManager.instance;
        IDNETManager idnet = IDNETManager.instance;
        Player.Frames(118);
        // The game is still on Splash 119 frames in and reaches MenuMain by 121.
        Assert.Equal("Splash", Application.loadedLevelName);
        Player.Frames(2);
        Assert.Equal("MenuMain", Application.loadedLevelName);
        // The managers and StaticVariables survive the scene change.
        Assert.True(audio && idnet && Scenes.Get("StaticVariables"));
        Assert.True(AudioManager.currentMusic.isPlaying);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void StoredSettingsAreReadOnceAndMouseControlStaysOff()
    {
        Game.Start();
        PlayerPrefs.SetInt("MusicEnabled", 0);
        PlayerPrefs.SetInt("SoundEnabled", 0);
        PlayerPrefs.SetInt("MouseControlEnabled", 1);
        Host.Reset();
        Host.Load(Scenes.First);
        AudioManager first = AudioManager.instance;
        Assert.Equal(0, AudioManager.musicEnabled);
        Assert.Equal(0, AudioManager.soundEnabled);
        // A stored 1 under MouseControlEnabled still leaves the flag at 0.
        Assert.Equal(0, AudioManager.mouseControlEnabled);
        Assert.False(AudioManager.currentMusic.isPlaying);
        PlayerPrefs.SetInt("MusicEnabled", 1);
        Host.Load(Scenes.First);
        // Reloading keeps the same AudioManager and its earlier music value, so the changed stored
        // setting is not read again.
        Assert.Same(first, AudioManager.instance);
        Assert.Equal(0, AudioManager.musicEnabled);
        Assert.False(AudioManager.currentMusic.isPlaying);
    }

    static bool Y8(string url)
    {
        Game.Start();
        Application.absoluteURL = url;
        Host.Frame();
        return StaticVariables.isY8Domain;
    }

    [Fact]
    public void Y8DomainIsAListedNameAfterADotOrSlash()
    {
        Assert.True(Y8("http://www.y8.com/games/anoix"));
        Assert.True(Y8("http://id.net/anoix"));
        // A listed name must follow a dot or slash. A host that merely ends in those characters
        // fails.
        Assert.False(Y8("http://www.my8.com/anoix"));
    }

    static void Serve(string src, string url, bool check = true)
    {
        Game.Start();
        // With antyPirate off, any page passes the host check.
        StaticVariables.antyPirate = check;
        Application.isWebPlayer = true;
        Application.srcValue = src;
        Application.absoluteURL = url;
    }

    [Fact]
    public void AnotherHostKeepsLoadingTheNoticeThatOpensTheGamesAddress()
    {
        Serve("game/anoix.unity3d", "http://copy.example/game/anoix.unity3d");
        Player.Frames(3);
        Assert.Equal("Pirated", Application.loadedLevelName);
        // The notice scene opens StaticVariables.domain twice within these three frames.
        Assert.Equal(new[] { StaticVariables.domain, StaticVariables.domain }, Application.opened);
        Assert.Contains(GUI.drawn, d => d.text == "You can play the game at: www.games-portal.example/anoix");
        Assert.True(Scenes.Get("StaticVariables"));
    }

    [Fact]
    public void HostCheckPassesOnlyTheGamesOwnFileAndPage()
    {
        string page = StaticVariables.domain + "/";
        // Both the game's file and its _test variant pass on the game's own page.
        foreach (string file in new[] { "game/anoix.unity3d", "game/anoix_test.unity3d" })
        {
            Serve(file, page + file);
            Player.Frames(2);
            Assert.Equal("Splash", Application.loadedLevelName);
        }
        Serve("game/anoix.unity3d", "http://copy.example/", false);
        Player.Frames(2);
        Assert.Equal("Splash", Application.loadedLevelName);
        Serve("copy/anoix.unity3d", page + "game/anoix.unity3d");
        Application.platform = RuntimePlatform.WindowsWebPlayer;
        Player.Frames(2);
        // A wrong file path fails even on the right page. On the Windows web player the address
        // opens through JavaScript in the top window, and nothing goes through Application.opened.
        Assert.Equal("Pirated", Application.loadedLevelName);
        Assert.Equal(new[] { "window.open('http://www.studio.example/anoix','_top');" }, Application.evaluated);
        Assert.Empty(Application.opened);
    }
}
