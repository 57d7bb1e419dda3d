/*
 * Checks how the main, login-or-guest, pause, after-game and world menus react to isY8Domain, to
 * an open Idnet window, and to the login and slot buttons. Menus hide their key buttons while a
 * window is open and show them again a frame after it closes. Login state and onlineSlot decide
 * which buttons appear and which PlayerPrefs suffix GuestSuffix returns.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    static bool On(string path) { return Scenes.Get(path).active; }

    [Fact]
    public void MainMenuHidesUnderAWindowAndShowsStaticY8Art()
    {
        Game.Start();
        Host.Load("MenuMain");
        // The flag is set after the load, so the art switch is seen on the following frame.
        StaticVariables.isY8Domain = true;
        Host.Frame();
        Assert.True(On("MenuMain/StaticY8Logo") && On("MenuMain/StaticMoreGamesCircle"));
        Assert.False(On("MenuMain/DynamicY8Logo") || On("MenuMain/DynamicMoreGamesCircle") || On("MenuMain/ButtonMoreGames"));
        Player.Click(Scenes.Get("MenuMain/ButtonHighScores"));
        Host.Frame();
        Assert.Equal("leaderboard", Idnet.I.window);
        Assert.False(On("MenuMain/ButtonPlay"));
        Assert.True(On("MenuMain/Logo") && On("MenuMain/Hands"));
        Idnet.I.CloseWindow();
        Host.Frame();
        Assert.True(On("MenuMain/ButtonPlay"));
        Assert.Empty(Host.errors);
    }

    /// <summary>
    /// Shared check for a menu already shown with isY8Domain set. It opens the leaderboard through
    /// IDNETManager, expects the child hidden after one frame, then expects it visible again a
    /// frame after the window closes.
    /// </summary>
    static void HiddenUnderWindow(string menu, string child)
    {
        Assert.True(On(menu + "/StaticMoreGamesCircle"));
        Assert.False(On(menu + "/DynamicMoreGamesCircle") || On(menu + "/ButtonMoreGames"));
        IDNETManager.instance.LeaderboardExampleCode();
        Host.Frame();
        Assert.False(On(menu + "/" + child));
        Idnet.I.CloseWindow();
        Host.Frame();
        Assert.True(On(menu + "/" + child));
    }

    [Fact]
    public void PauseEndAndWorldMenusHideUnderAWindowAndShowStaticY8Art()
    {
        GameManager game = Game.Level(1, 1);
        StaticVariables.isY8Domain = true;
        game.menuPause.SetActiveRecursively(true);
        Assert.True(On("MenuPause/StaticY8Logo"));
        Assert.False(On("MenuPause/DynamicY8Logo"));
        HiddenUnderWindow("MenuPause", "ButtonResume");
        game.menuPause.SetActiveRecursively(false);
        // With no balls left the level ends, and two frames later the after-game menu is up and
        // can be checked the same way.
        game.ballsLeft = 0;
        Player.Frames(2);
        HiddenUnderWindow("MenuAfterGame", "ButtonRestart");
        // isY8Domain is still set at this point, since only Game.Start clears it.
        Host.Load("MenuMain");
        Scenes.Get("MenuChooseWorld1_4").SetActiveRecursively(true);
        Host.Frame();
        HiddenUnderWindow("MenuChooseWorld1_4", "ButtonWorld1");
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void BackFromALevelTheMenuOpensTheLevelChoice()
    {
        GameManager game = Game.Level(2, 3);
        Host.Frame();
        game.ballsLeft = 0;
        Player.Frames(2);
        // The Menu button loads MenuMain but opens the level choice straight away, keeping
        // currentWorld 2 from the level just played.
        Player.Click(Scenes.Get("MenuAfterGame/ButtonMenu"));
        Assert.Equal("MenuMain", Application.loadedLevelName);
        Assert.False(On("MenuMain"));
        Assert.True(On("MenuChooseLevel/ButtonLevel1"));
        Assert.Equal("World 2", Scenes.Get<GUIText>("MenuChooseLevel/LabelWorldName").text);
    }

    [Fact]
    public void OnlineSlotAsksForALoginFirstAndLogoutShowsOnlyWhenLoggedIn()
    {
        Game.Start();
        Host.Load("MenuMain");
        Idnet.I.LogIn("ann");
        Host.Frame();
        Assert.Equal("ann", Scenes.Get<GUIText>("MenuMain/LabelPlayerName").text);
        Player.Click(Scenes.Get("MenuMain/ButtonPlay"));
        Host.Frame();
        Player.Click(Scenes.Get("MenuLoginOrGuest/ButtonLogout"));
        Host.Frame();
        Assert.False(Idnet.User.LoggedIn());
        Assert.False(On("MenuLoginOrGuest/ButtonLogout") || On("MenuLoginOrGuest/LabelLogout"));
        // Pressed while logged out, Online opens the login window instead of switching slot. The
        // guest button stays hidden while that window is open.
        Player.Click(Scenes.Get("MenuLoginOrGuest/ButtonOnline"));
        Host.Frame();
        Assert.Equal("login", Idnet.I.window);
        Assert.NotEqual(1, AudioManager.instance.onlineSlot);
        Assert.False(On("MenuLoginOrGuest/ButtonGuest"));
        Assert.True(On("MenuLoginOrGuest/Logo"));
        Idnet.I.LogIn("ann");
        Host.Frame();
        Assert.True(On("MenuLoginOrGuest/ButtonLogout") && On("MenuLoginOrGuest/LabelLogout"));
        // Once logged in, the same button sets onlineSlot to 1 and moves on to the world menu.
        Player.Click(Scenes.Get("MenuLoginOrGuest/ButtonOnline"));
        Assert.Equal(1, AudioManager.instance.onlineSlot);
        Assert.False(On("MenuLoginOrGuest"));
        Assert.True(On("MenuChooseWorld1_4/ButtonWorld1"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void GuestSlotAndPlaySwitchMenusWithoutALogin()
    {
        Game.Start();
        Host.Load("MenuMain");
        Scenes.Get("MenuLoginOrGuest").SetActiveRecursively(true);
        // Sending Play directly bypasses the login check that the click performs, so the world
        // menu opens even with no one logged in.
        Scenes.Get("MenuLoginOrGuest/ButtonOnline").SendMessage("Play");
        Assert.False(On("MenuLoginOrGuest"));
        Assert.True(On("MenuChooseWorld1_4"));
        Scenes.Get("MenuLoginOrGuest").SetActiveRecursively(true);
        Host.Frame();
        Player.Click(Scenes.Get("MenuLoginOrGuest/ButtonGuest"));
        Assert.Equal(0, AudioManager.instance.onlineSlot);
        Assert.True(On("MenuChooseWorld1_4") && !On("MenuLoginOrGuest"));
        Assert.Null(Idnet.I.window);
    }

    [Fact]
    public void GuestSuffixIsGuestOffTheOnlineSlotElseTheNicknameOrNothing()
    {
        Game.Start();
        // Slot 0 gives the guest suffix even while logged in. Slot 1 gives the nick, and gives ""
        // once logged out.
        AudioManager.instance.onlineSlot = 0;
        Idnet.I.LogIn("ann");
        Assert.Equal("_GUEST", StaticVariables.GuestSuffix());
        AudioManager.instance.onlineSlot = 1;
        Assert.Equal("ann", StaticVariables.GuestSuffix());
        Idnet.I.Logout();
        Assert.Equal("", StaticVariables.GuestSuffix());
    }
}
