/*
 * Drives the world and level choice menus by clicking through them or by switching them active.
 * Progress is seeded in PlayerPrefs or in the Idnet data for a logged-in nick. The tests then
 * check labels, colours, drawn padlocks and stars, the loaded level, and which world menu the back
 * button reopens. On the guest slot the keys end in "_GUEST", and on the online slot they end in
 * the nick. Service values override local ones and are then written into those PlayerPrefs keys.
 * Every test begins with Game.Start, so prefs, login and static state do not carry over between
 * tests.
 */
using UnityEngine;
using Xunit;

public class ChooseTests
{
    static readonly Color gold = new Color(1, 0.85f, 0);

    static GUIText Text(string path) { return Scenes.Get<GUIText>(path); }

    /// <summary>
    /// Counts the GUI.drawn entries that use the given texture, so padlock and star totals reflect
    /// what the menus actually drew.
    /// </summary>
    static int Drawn(Texture texture) { return GUI.drawn.FindAll(d => d.texture == texture).Count; }

    /// <summary>
    /// Logs the nick in, picks the online slot and replaces that nick's service data with a single
    /// key. Tests add further keys to the same dictionary afterwards.
    /// </summary>
    static void Online(string nick, string key, string value)
    {
        Idnet.I.LogIn(nick);
        AudioManager.instance.onlineSlot = 1;
        Idnet.I.data[nick] = new System.Collections.Generic.Dictionary<string, string> { { key, value } };
    }

    [Fact]
    public void WorldButtonOpensTheLevelChoiceAndLabelsShowLocalProgress()
    {
        Game.Start();
        Host.Load("MenuMain");
        // These values are seeded before the frame and the clicks, so the world menu reads them
        // when it opens. 2-14 is world 2's last level, as the "14/14" label shows.
        PlayerPrefs.SetInt("2_openLevels_GUEST", 14);
        PlayerPrefs.SetInt("2-14_stars_GUEST", 1);
        PlayerPrefs.SetInt("3_openLevels_GUEST", 5);
        Host.Frame();
        Player.Click(Scenes.Get("MenuMain/ButtonPlay"));
        Player.Click(Scenes.Get("MenuLoginOrGuest/ButtonGuest"));
        Assert.Equal("14/14", Text("MenuChooseWorld1_4/LabelWorldOpen2").text);
        Assert.Equal(gold, Text("MenuChooseWorld1_4/LabelWorldOpen2").material.color);
        Assert.Equal(gold, Text("MenuChooseWorld1_4/LabelWorld2").material.color);
        Assert.Equal("5/14", Text("MenuChooseWorld1_4/LabelWorldOpen3").text);
        // World 1 has no stored count yet still shows "1/21", so a missing openLevels value is
        // displayed as one open level.
        Assert.Equal("1/21", Text("MenuChooseWorld1_4/LabelWorldOpen1").text);
        Player.Click(Scenes.Get("MenuChooseWorld1_4/ButtonWorld2"));
        Assert.Equal(2, StaticVariables.currentWorld);
        Assert.False(Scenes.Get("MenuChooseWorld1_4").active);
        Assert.Equal("World 2", Text("MenuChooseLevel/LabelWorldName").text);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void WorldGoesGoldOnlyWithTheLastLevelStarredAndOnlineValuesOverride()
    {
        Game.Start();
        Host.Load("MenuMain");
        PlayerPrefs.SetInt("1_openLevels_GUEST", 21);
        GameObject menu = Scenes.Get("MenuChooseWorld1_4");
        // Activating the menu is what refreshes its labels. The later false/true pairs force a
        // fresh read after the service data changes.
        menu.SetActiveRecursively(true);
        Assert.Equal("21/21", Text("MenuChooseWorld1_4/LabelWorldOpen1").text);
        // All 21 levels are open, but 1-21 has no stars, so the label stays white instead of gold.
        Assert.Equal(Color.white, Text("MenuChooseWorld1_4/LabelWorldOpen1").material.color);
        Online("ann", "1_openLevels", "21");
        Idnet.I.data["ann"]["1-21_stars"] = "2";
        menu.SetActiveRecursively(false);
        menu.SetActiveRecursively(true);
        Assert.Equal(gold, Text("MenuChooseWorld1_4/LabelWorldOpen1").material.color);
        Assert.Equal(21, PlayerPrefs.GetInt("1_openLevelsann"));
        Assert.Equal(2, PlayerPrefs.GetInt("1-21_starsann"));
        // The cached PlayerPrefs value is still 21, but the label follows the service's new 20.
        Idnet.I.data["ann"]["1_openLevels"] = "20";
        menu.SetActiveRecursively(false);
        menu.SetActiveRecursively(true);
        Assert.Equal("20/21", Text("MenuChooseWorld1_4/LabelWorldOpen1").text);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void LevelChoiceShowsOpenLevelsWithStarsPadlocksTheRestAndLoadsTheLevel()
    {
        Game.Start();
        Host.Load("MenuMain");
        PlayerPrefs.SetInt("1_openLevels_GUEST", 2);
        PlayerPrefs.SetInt("1-2_stars_GUEST", 3);
        Host.Frame();
        Player.Click(Scenes.Get("MenuMain/ButtonPlay"));
        Player.Click(Scenes.Get("MenuLoginOrGuest/ButtonGuest"));
        Player.Click(Scenes.Get("MenuChooseWorld1_4/ButtonWorld1"));
        Host.Frame();
        // With 1_openLevels at 2, buttons 1 to 3 are shown and 4 onward are hidden. That leaves 21
        // - 3 = 18 padlocked levels, and the 3 stars come from 1-2_stars.
        Assert.True(Scenes.Get("MenuChooseLevel/ButtonLevel3").active && Scenes.Get("MenuChooseLevel/LabelLevel3").active);
        Assert.False(Scenes.Get("MenuChooseLevel/ButtonLevel4").active || Scenes.Get("MenuChooseLevel/LabelLevel4").active);
        Assert.Equal(18, Drawn(Scenes.padlock));
        Assert.Equal(3, Drawn(Scenes.star));
        Player.Click(Scenes.Get("MenuChooseLevel/ButtonLevel3"));
        Assert.Equal("1-3", Application.loadedLevelName);
        Assert.Equal(3, StaticVariables.currentLevel);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void OnlineLevelValuesOverrideLocalOnesAndAreKept()
    {
        Game.Start();
        Host.Load("MenuMain");
        Online("ann", "3_openLevels", "1");
        Idnet.I.data["ann"]["3-1_stars"] = "2";
        // The local cache says 5, but the service's 1 wins. Buttons 1 and 2 show, 3 is hidden, and
        // world 3's 14 levels leave 14 - 2 = 12 padlocks.
        PlayerPrefs.SetInt("3_openLevelsann", 5);
        StaticVariables.currentWorld = 3;
        Scenes.Get("MenuChooseLevel").SetActiveRecursively(true);
        Host.Frame();
        Assert.True(Scenes.Get("MenuChooseLevel/ButtonLevel2").active);
        Assert.False(Scenes.Get("MenuChooseLevel/ButtonLevel3").active);
        Assert.Equal(12, Drawn(Scenes.padlock));
        Assert.Equal(2, Drawn(Scenes.star));
        Assert.Equal(1, PlayerPrefs.GetInt("3_openLevelsann"));
        Assert.Equal(2, PlayerPrefs.GetInt("3-1_starsann"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void BackReturnsToTheFirstWorldMenuUpToWorldFourElseTheSecond()
    {
        Game.Start();
        Host.Load("MenuMain");
        GameObject level = Scenes.Get("MenuChooseLevel");
        // World 5 is tried first, then 4, because the two world menus split between them. The
        // reopened world menu is switched off after each pass so the next pass starts with both
        // hidden.
        foreach (int world in new[] { 5, 4 })
        {
            StaticVariables.currentWorld = world;
            level.SetActiveRecursively(true);
            Host.Frame();
            Player.Click(Scenes.Get("MenuChooseLevel/ButtonBack"));
            Assert.False(level.active);
            Assert.Equal(world == 4, Scenes.Get("MenuChooseWorld1_4").active);
            Assert.Equal(world == 5, Scenes.Get("MenuChooseWorld5_8").active);
            Scenes.Get(world == 4 ? "MenuChooseWorld1_4" : "MenuChooseWorld5_8").SetActiveRecursively(false);
        }
        Assert.Empty(Host.errors);
    }
}
