/*
 * Builds each scene the game loads out of GameObjects and hand-wired components; Program hands Lay
 * to Host as its layout function. Lay picks the splash, the menus, the Pirated notice or, for any
 * other name, a level. Every object goes through Make, which records it in named under its
 * parent's path plus its own name, so buttons and labels can later be found with Get. Art makes
 * blank named objects; the static textures are made once and shared by every scene, so a drawn
 * texture can be matched against them. Some builders fetch objects that earlier ones registered,
 * so their call order matters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's scenes as the Unity player would load them: the first scene's managers and splash,
/// the menus, the Pirated notice and the levels ("world-level"). Art is blank placeholders with a
/// name. Every object made is listed by its path ("MenuAfterGame/LabelScore") in <see cref="named"/>.
/// </summary>
public static class Scenes
{
    public const string First = "Splash";

    /// <summary>
    /// Entries are never removed: objects from earlier scenes stay listed, and a path made again,
    /// by a reload or a repeated name, keeps only the newest object.
    /// </summary>
    public static readonly Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();

    public static readonly Texture2D logo = Art<Texture2D>("Logo"), hands = Art<Texture2D>("Hands"),
        star = Art<Texture2D>("Star"), padlock = Art<Texture2D>("Padlock"), buttonArt = Art<Texture2D>("ButtonLevel"),
        nicknameBG = Art<Texture2D>("NicknameBG");

    /// <summary>
    /// Indexes the dictionary directly, so an unknown path throws KeyNotFoundException; Program
    /// uses named.TryGetValue where a path may be missing.
    /// </summary>
    public static GameObject Get(string path) { return named[path]; }

    public static T Get<T>(string path) where T : Component { return named[path].GetComponent<T>(); }

    /// <summary>Lays out the named scene: Host.layout.</summary>
    public static void Lay(string scene)
    {
        // Only the exact names "Splash", "MenuMain" and "Pirated" are special; any other name,
        // such as "2-3", is built as a level.
        if (scene == First) Splash();
        else if (scene == "MenuMain") Menus();
        else if (scene == "Pirated") Make("Pirated").AddComponent<Pirated>().guiSkin = Art<GUISkin>("Skin");
        else Level(scene);
    }

    static T Art<T>(string name) where T : UnityEngine.Object, new()
    {
        // Each call makes a new object, so two calls with the same name give two distinct objects;
        // only the static fields above are reused.
        return new T { name = name };
    }

    /// <summary>
    /// The path is the parent's registered key, a slash and the name. Paths chain through nesting:
    /// the stop icon under ButtonMusic becomes "MenuSettings/ButtonMusic/IconStop".
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        string path = name;
        if (parent != null)
        {
            go.transform.parent = parent.transform;
            // Finds the parent's key by scanning all of named for that exact object, so each child
            // costs time linear in the number of objects made so far.
            foreach (KeyValuePair<string, GameObject> pair in named)
                if (ReferenceEquals(pair.Value, parent)) path = pair.Key + "/" + name;
        }
        named[path] = go;
        // Activation is set after registering, so inactive menus are still found by Get.
        go.SetActive(active);
        return go;
    }

    static GameObject Label(string name, GameObject parent, float x, float y, string text)
    {
        GameObject go = Make(name, parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        go.AddComponent<GUIText>().text = text;
        return go;
    }

    static GameObject Picture(string name, GameObject parent, float x, float y)
    {
        GameObject go = Make(name, parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        // A zero x and y scale makes the size come from pixelInset alone: a 120 by 60 pixel
        // rectangle centred on the viewport point, whose middle Player.Click hits.
        go.transform.localScale = new Vector3(0, 0, 1);
        GUITexture texture = go.AddComponent<GUITexture>();
        // Each picture gets its own blank texture named after the object, not one of the shared
        // statics.
        texture.texture = Art<Texture2D>(name);
        texture.pixelInset = new Rect(-60, -30, 120, 60);
        return go;
    }

    /// <summary>A GUI button at viewport (x, y) that sends a message, opens a menu or loads a level.</summary>
    static Button Button(string name, GameObject parent, float x, float y, string function = null, string parameter = null)
    {
        // Callers that pass no function give the button a menuToLoad, levelToLoad or urlToOpen
        // instead.
        Button button = Picture(name, parent, x, y).AddComponent<Button>();
        button.functionToCall = function;
        button.functionParameterString = parameter;
        return button;
    }

    static IDNET_MenuHelper Helper(string name, GameObject parent, float x, float y, string function)
    {
        // Returns the helper, not the Button; callers that need the object take its gameObject.
        Button button = Button(name, parent, x, y, function);
        return button.gameObject.AddComponent<IDNET_MenuHelper>();
    }

    static T With<T>(GameObject go) where T : Component, new() { return go.AddComponent<T>(); }

    /// <summary>The first scene: StaticVariables, AudioManager and IDNETManager, kept across scenes, and
    /// the splash screen.</summary>
    public static void Splash()
    {
        // Only the StaticVariables object is marked to survive scene loads here; IDNETManager
        // marks its first instance in its own Awake.
        GameObject statics = Make("StaticVariables");
        StaticVariables variables = statics.AddComponent<StaticVariables>();
        variables.lTexture = logo;
        variables.hTexture = hands;
        UnityEngine.Object.DontDestroyOnLoad(statics);
        GameObject audio = Make("AudioManager");
        AudioManager manager = audio.AddComponent<AudioManager>();
        manager.musicClip1 = With<AudioSource>(Make("Music", audio));
        manager.soundButtonSource = With<AudioSource>(Make("ButtonSound", audio));
        // GetFields lists public fields only, so each public AudioClip field of AudioManager gets
        // a blank clip named after the field, whatever clips the class declares.
        foreach (System.Reflection.FieldInfo field in typeof(AudioManager).GetFields())
            if (field.FieldType == typeof(AudioClip)) field.SetValue(manager, Art<AudioClip>(field.Name));
        Make("IDNETManager").AddComponent<IDNETManager>();
        Make("SplashScreen").AddComponent<SplashScreen>();
    }

    /// <summary>The menus: main, settings, login or guest, the two world menus, the level choice and
    /// the credits.</summary>
    public static void Menus()
    {
        // Only MenuMain starts active; every other menu starts inactive until a button opens it.
        With<MenuCameraMovement>(Make("MenuCamera")).gameObject.AddComponent<Camera>();
        GameObject manager = Make("MenuManager");
        GameObject main = Make("MenuMain");
        GameObject settings = Make("MenuSettings", null, false);
        GameObject login = Make("MenuLoginOrGuest", null, false);
        GameObject world1 = Make("MenuChooseWorld1_4", null, false);
        GameObject world5 = Make("MenuChooseWorld5_8", null, false);
        GameObject level = Make("MenuChooseLevel", null, false);
        GameObject credits = Make("MenuCredits", null, false);
        MenuManager menuManager = manager.AddComponent<MenuManager>();
        menuManager.menuMain = main;
        menuManager.menuChooseLevel = level;

        MenuMain menuMain = main.AddComponent<MenuMain>();
        menuMain.logoObject1 = Picture("Logo", main, 0.5f, 0.85f);
        menuMain.logoObject2 = Picture("Hands", main, 0.5f, 0.7f);
        Button("ButtonPlay", main, 0.5f, 0.5f).menuToLoad = login;
        Helper("ButtonSettings", main, 0.1f, 0.1f, "SettingsMenuChange");
        Helper("ButtonFullscreen", main, 0.25f, 0.1f, "SwitchFullscreen");
        Helper("ButtonHighScores", main, 0.75f, 0.3f, "ShowHighScoresWindow");
        Helper("ButtonAchievements", main, 0.75f, 0.15f, "ShowAchivementsWindow");
        Helper("ButtonIdnet", main, 0.9f, 0.1f, "OpenIDNETLink");
        Button("ButtonCredits", main, 0.25f, 0.3f).menuToLoad = credits;
        With<LabelPlayerName>(Label("LabelPlayerName", main, 0.5f, 0.05f, string.Empty));
        // The outputs go straight into MenuMain's fields, so the more-games pictures belong to the
        // main menu object.
        MoreGames(main, out menuMain.staticY8Logo, out menuMain.dynamicY8Logo, out menuMain.staticMoreGamesCircle,
            out menuMain.dynamicMoreGamesCircle, out menuMain.moreGamesObjects);
        menuMain.menuSettings = settings;

        // The Button call runs before the right-hand side, so Get finds the button just registered
        // and the stop icon becomes its child.
        Button("ButtonMusic", settings, 0.1f, 0.2f, "MusicState").gameObject.AddComponent<MusicButton>().iconStop = Picture("IconStop", Get("MenuSettings/ButtonMusic"), 0, 0);
        Button("ButtonSound", settings, 0.25f, 0.2f, "SoundState").gameObject.AddComponent<SoundButton>().iconStop = Picture("IconStop", Get("MenuSettings/ButtonSound"), 0, 0);
        ButtonControl control = Button("ButtonControl", settings, 0.4f, 0.2f, "ControlState").gameObject.AddComponent<ButtonControl>();
        control.iconKeyboard = Picture("IconKeyboard", control.gameObject, 0, 0);
        control.iconMouse = Picture("IconMouse", control.gameObject, 0, 0);

        MenuLoginOrGuest loginMenu = login.AddComponent<MenuLoginOrGuest>();
        loginMenu.menuToLoad = world1;
        loginMenu.logoObject1 = Picture("Logo", login, 0.5f, 0.85f);
        loginMenu.logoObject2 = Picture("Hands", login, 0.5f, 0.7f);
        // Program clicks ButtonGuest; both the guest and the online button open the worlds 1 to 4
        // menu.
        Helper("ButtonGuest", login, 0.3f, 0.5f, "LocalSlot").menuToLoad = world1;
        Helper("ButtonOnline", login, 0.7f, 0.5f, "OnlineSlot").menuToLoad = world1;
        loginMenu.logoutButton = Helper("ButtonLogout", login, 0.7f, 0.3f, "Logout").gameObject;
        loginMenu.logoutLabel = Label("LabelLogout", login, 0.7f, 0.2f, "Logout");
        Button("ButtonBack", login, 0.1f, 0.1f).menuToLoad = main;

        // The first menu gets worlds 1 to 4 at x 0.2, 0.4, 0.6 and 0.8; the second gets world 5
        // alone at x 0.2. Only the first menu gets a Back button.
        WorldMenu(world1, 1, 4, level);
        WorldMenu(world5, 5, 5, level);
        Button("ButtonNext", world1, 0.95f, 0.5f).menuToLoad = world5;
        Button("ButtonPrevious", world5, 0.05f, 0.5f).menuToLoad = world1;
        Button("ButtonBack", world1, 0.1f, 0.1f).menuToLoad = login;

        MenuChooseLevel chooseLevel = level.AddComponent<MenuChooseLevel>();
        // Slot i holds level i + 1, so the arrays must hold as many entries as the loop makes.
        chooseLevel.buttonArray = new GameObject[21];
        chooseLevel.labelArray = new GameObject[21];
        chooseLevel.padlockTexture = padlock;
        chooseLevel.buttonTexture = buttonArt;
        chooseLevel.starTexture = star;
        for (int i = 0; i < 21; i++)
        {
            // Seven columns and three rows, where MenuChooseLevel draws its padlocks and stars.
            float x = 0.08f + (i % 7) * 0.14f, y = 0.88f - (i / 7) * 0.23f;
            // Level 1 (i = 0) sits at (0.08, 0.88) and level 21 (i = 20, column 6, row 2) at
            // (0.92, 0.42). Each button's parameter is its level number as text, and its number
            // label sits on the same point.
            Button button = Button("ButtonLevel" + (i + 1), level, x, y, "LoadLevel", (i + 1).ToString());
            ButtonChooseLevel choose = button.gameObject.AddComponent<ButtonChooseLevel>();
            choose.menuChooseWorld1_4 = world1;
            choose.menuChooseWorld5_8 = world5;
            chooseLevel.buttonArray[i] = button.gameObject;
            chooseLevel.labelArray[i] = Label("LabelLevel" + (i + 1), level, x, y, (i + 1).ToString());
        }
        // The Back button also gets both world menus, like the level buttons.
        ButtonChooseLevel back = Button("ButtonBack", level, 0.1f, 0.1f, "Back").gameObject.AddComponent<ButtonChooseLevel>();
        back.menuChooseWorld1_4 = world1;
        back.menuChooseWorld5_8 = world5;
        With<LabelWorldName>(Label("LabelWorldName", level, 0.5f, 0.1f, string.Empty));

        credits.AddComponent<MenuCredits>();
        Button("ButtonBack", credits, 0.1f, 0.1f).menuToLoad = main;
    }

    /// <summary>
    /// Worlds are spaced 0.2 apart from x 0.2: world 3 in a menu starting at world 1 sits at 0.6,
    /// with its name label above at y 0.6 and its open label below at y 0.4.
    /// </summary>
    static void WorldMenu(GameObject menu, int first, int last, GameObject levelMenu)
    {
        MenuChooseWorld chooseWorld = menu.AddComponent<MenuChooseWorld>();
        for (int w = first; w <= last; w++)
        {
            float x = 0.2f + (w - first) * 0.2f;
            Button button = Button("ButtonWorld" + w, menu, x, 0.5f, "World", w.ToString());
            button.menuToLoad = levelMenu;
            button.gameObject.AddComponent<ButtonChooseWorld>();
            GameObject name = Label("LabelWorld" + w, menu, x, 0.6f, "World " + w);
            // The open label is told its world number and the name label above it.
            LabelWorldOpen open = With<LabelWorldOpen>(Label("LabelWorldOpen" + w, menu, x, 0.4f, string.Empty));
            open.worldNumber = w;
            open.labelWorld = name;
        }
        MoreGames(menu, out chooseWorld.staticY8Logo, out chooseWorld.dynamicY8Logo, out chooseWorld.staticMoreGamesCircle,
            out chooseWorld.dynamicMoreGamesCircle, out chooseWorld.moreGamesObjects);
    }

    /// <summary>The Y8 logos, the more-games circles and the more-games button of a menu.</summary>
    static void MoreGames(GameObject menu, out GameObject staticLogo, out GameObject dynamicLogo, out GameObject staticCircle,
        out GameObject dynamicCircle, out GameObject[] moreGames)
    {
        // The static and dynamic logos share one point, as do the two circles below them.
        staticLogo = Picture("StaticY8Logo", menu, 0.9f, 0.9f);
        dynamicLogo = Picture("DynamicY8Logo", menu, 0.9f, 0.9f);
        staticCircle = Picture("StaticMoreGamesCircle", menu, 0.9f, 0.75f);
        dynamicCircle = Picture("DynamicMoreGamesCircle", menu, 0.9f, 0.75f);
        Button more = Button("ButtonMoreGames", menu, 0.9f, 0.3f);
        more.urlToOpen = "http://games.example";
        moreGames = new[] { more.gameObject };
    }

    /// <summary>A level scene, "world-level": the arena with its bricks, the ship circling the centre,
    /// the ball and bonus prefabs, the HUD, and the pause and after-game menus.</summary>
    public static void Level(string scene)
    {
        GameObject managerObject = Make("GameManager");
        GameManager game = managerObject.AddComponent<GameManager>();
        game.ballStartSpeed = 12;
        game.ballMaxSpeed = 20;
        game.shipSpeed = 120;
        game.cameraLocalMinY = 2;
        game.cameraDeviationSpeed = 4;
        game.cameraDeviationBackSpeed = 2;
        game.cameraDeviationMax = 1.5f;
        game.shipMeshRotationMultiplier = 360;
        game.bonusSpeed = 4;
        // The chained assignments give every bonus the same 10 duration.
        game.bonusFireBallDuration = game.bonusGiantBallDuration = game.bonusTeslaBallDuration = 10;
        game.bonusSpeedBallDuration = game.bonusShipSizeDuration = game.bonusShipBulletTimeDuration = game.bonusShipShieldDuration = 10;
        game.bonusGiantBallSize = 2.5f;
        game.bonusSpeedSpeed = 18;
        game.bonusShipSizeSize = 1.75f;
        game.nicknameBG = nicknameBG;

        // CenterPoint is the parent of the ship, the ball respawn point and the camera, so they
        // move with it. The respawn point is 2 units in front of the ship toward the centre, and
        // the camera is 9 units behind and 6 above it.
        GameObject center = Make("CenterPoint");
        game.centerPointObject = center;
        GameObject ship = Make("Ship", center);
        ship.transform.localPosition = new Vector3(0, 1, -15);
        ship.AddComponent<Ship>().centerPoint = center;
        ship.AddComponent<BoxCollider>().size = new Vector3(4, 1, 1);
        game.shipObject = ship;
        game.shipMeshGroupObject = Make("ShipMeshGroup", ship);
        game.shipMeshObject = Make("ShipMesh", game.shipMeshGroupObject);
        game.shipMeshObject.AddComponent<Renderer>();
        game.leftJetEmitter = With<ParticleEmitter>(Make("LeftJet", ship));
        game.rightJetEmitter = With<ParticleEmitter>(Make("RightJet", ship));
        game.insideParticleEmitter = With<ParticleEmitter>(Make("InsideParticles", ship));
        game.bulletTimeEmitter = With<ParticleEmitter>(Make("BulletTimeParticles", ship));
        // The shields sit 3 units to either side of the ship with emitting and colliders off.
        game.leftShieldObject = Shield("LeftShield", ship, -3);
        game.rightShieldObject = Shield("RightShield", ship, 3);
        game.ballRespawnObject = Make("BallRespawn", center);
        game.ballRespawnObject.transform.localPosition = new Vector3(0, 1, -13);
        GameObject cameraObject = Make("Camera", center);
        cameraObject.transform.localPosition = new Vector3(0, 6, -24);
        game.cameraObject = cameraObject.AddComponent<Camera>();

        // The ball and bonus prefabs are built with Make at top level, so they and their children
        // are listed in named like scene objects.
        game.ballPrefab = Host.Prefab(BallPrefab());
        // Seven bonus prefabs, stored in the order of these names.
        string[] bonusNames = { "BonusFireBall", "BonusGiantBall", "BonusLightningBall", "BonusSpeedBall", "BonusGiantShip", "BonusBulletTime", "BonusShields" };
        game.bonusesPrefabs = new GameObject[bonusNames.Length];
        for (int i = 0; i < bonusNames.Length; i++)
        {
            GameObject bonus = Make(bonusNames[i]);
            bonus.AddComponent<Bonus>().bonusMesh = Make("Mesh", bonus);
            bonus.AddComponent<Rigidbody>().useGravity = false;
            SphereCollider trigger = bonus.AddComponent<SphereCollider>();
            trigger.isTrigger = true;
            game.bonusesPrefabs[i] = Host.Prefab(bonus);
        }
        // Program reads the TextMesh text and Renderer colour of each active popup through
        // game.scorePointTexts.
        GameObject popup = Make("ScorePointText");
        popup.AddComponent<TextMesh>();
        popup.AddComponent<Renderer>();
        popup.AddComponent<ScorePointText>();
        game.scorePointTextPrefab = Host.Prefab(popup);

        // Hud must come before PauseMenu, which fetches the MenuPause object Hud makes and points
        // Resume at the HUD. The easter-egg menu also needs game.menuGamePlayHUD.
        Arena();
        Hud(game);
        PauseMenu(game);
        AfterGameMenu(game);
        game.menuEasterEgg1 = Make("MenuEasterEgg1", null, false);
        game.menuEasterEgg1.AddComponent<MenuEasterEgg1>().menuToHide = game.menuGamePlayHUD;
        With<FPSDisplayer>(Label("FPS", null, 0.05f, 0.95f, string.Empty));
    }

    static GameObject Shield(string name, GameObject ship, float x)
    {
        GameObject shield = Make(name, ship);
        shield.transform.localPosition = new Vector3(x, 0, 0);
        shield.AddComponent<ParticleEmitter>().emit = false;
        shield.AddComponent<BoxCollider>().enabled = false;
        return shield;
    }

    static GameObject BallPrefab()
    {
        GameObject ballObject = Make("Ball");
        // Mass 50 with gravity off; the tesla trigger below has radius 3.
        Ball ball = ballObject.AddComponent<Ball>();
        Rigidbody body = ballObject.AddComponent<Rigidbody>();
        body.mass = 50;
        body.useGravity = false;
        ballObject.AddComponent<SphereCollider>();
        ball.shadowObject = Make("Shadow", ballObject);
        ball.shadowObject.AddComponent<Renderer>();
        ball.startShadowPositionY = 0.05f;
        ball.normalBallMesh = Mesh("NormalBallMesh", ballObject);
        ball.fireBallMesh = Mesh("FireBallMesh", ballObject);
        ball.teslaBallMesh = Mesh("TeslaBallMesh", ballObject);
        ball.normalEmitter = With<ParticleEmitter>(Make("NormalParticles", ballObject));
        ball.fireEmitter = With<ParticleEmitter>(Make("FireParticles", ballObject));
        ball.teslaEmitter = With<ParticleEmitter>(Make("TeslaParticles", ballObject));
        ball.speedEmitter = With<ParticleEmitter>(Make("SpeedParticles", ballObject));
        ball.teslaCollider = Make("TeslaCollider", ballObject);
        SphereCollider tesla = ball.teslaCollider.AddComponent<SphereCollider>();
        tesla.radius = 3;
        tesla.isTrigger = true;
        return ballObject;
    }

    static GameObject Mesh(string name, GameObject parent)
    {
        GameObject mesh = Make(name, parent);
        mesh.AddComponent<Renderer>();
        return mesh;
    }

    /// <summary>The bricks lie on the line the ball takes from the ship across the centre to the
    /// launcher, which throws it back: one-hit, two-hit and solid bricks, and a TNT brick whose
    /// blast reaches the two bricks beside it.</summary>
    static void Arena()
    {
        // Brick takes z before x, so this brick sits at (0, 1, -8). Bricks on x 0 lie at z -8, -4
        // (two hits), 0 (solid) and 8, with the TNT at z 4 between two more bricks at x -3 and 3.
        // All normal bricks share the path "Brick Normal", so named keeps only the last, at (3, 1,
        // 4).
        Brick("Brick Normal", -8, 0);
        Brick("Brick Normal", -4, 0).brickHitTimes = 2;
        Brick solid = Brick("Brick Solid", 0, 0);
        solid.solidBrick = true;
        solid.solidBrick1 = Mesh("Solid1", solid.gameObject);
        solid.solidBrick2 = Mesh("Solid2", solid.gameObject);
        solid.solidBrick3 = Mesh("Solid3", solid.gameObject);
        solid.solidBrick4 = Mesh("Solid4", solid.gameObject);
        Brick("Brick Normal", 8, 0);
        Brick("Brick Normal", 4, -3);
        Brick("Brick Normal", 4, 3);
        GameObject tnt = Make("Brick TNT");
        tnt.transform.position = new Vector3(0, 1, 4);
        BrickTNT brickTNT = tnt.AddComponent<BrickTNT>();
        tnt.AddComponent<BoxCollider>().size = new Vector3(2, 1, 1);
        tnt.AddComponent<Rigidbody>().useGravity = false;
        tnt.AddComponent<Renderer>();
        brickTNT.boomEmitter = With<ParticleEmitter>(Make("BoomParticles", tnt));
        BoxCollider boom = Make("BoomCollider", tnt).AddComponent<BoxCollider>();
        // The blast box is 8 wide centred on the TNT, covering x -4 to 4. The side bricks at x ±3,
        // 2 wide, span 2 to 4, so both fall inside. It stays disabled until enabled.
        boom.size = new Vector3(8, 2, 2);
        boom.isTrigger = true;
        boom.enabled = false;
        brickTNT.boomCollider = boom;

        GameObject launcherObject = Make("Launcher");
        launcherObject.transform.position = new Vector3(0, 1, 16);
        // The launcher stands at z 16, turned 180 degrees so it faces -z, on the same line as the
        // ship at z -15.
        launcherObject.transform.rotation = Quaternion.Euler(0, 180, 0);
        launcherObject.AddComponent<BoxCollider>().size = new Vector3(6, 2, 1);
        launcherObject.AddComponent<Renderer>();
        Launcher launcher = launcherObject.AddComponent<Launcher>();
        launcher.boost = 4;
        launcher.force = 30;
        launcher.fireEmitter = With<ParticleEmitter>(Make("LauncherParticles", launcherObject));
    }

    /// <summary>
    /// Every brick gets a 2 by 1 by 1 box collider and a Rigidbody without gravity.
    /// </summary>
    static Brick Brick(string name, float z, float x)
    {
        GameObject brickObject = Make(name);
        brickObject.transform.position = new Vector3(x, 1, z);
        Brick brick = brickObject.AddComponent<Brick>();
        brickObject.AddComponent<BoxCollider>().size = new Vector3(2, 1, 1);
        brickObject.AddComponent<Rigidbody>().useGravity = false;
        brickObject.AddComponent<Renderer>();
        return brick;
    }

    static void Hud(GameManager game)
    {
        GameObject hud = Make("MenuGamePlayHUD");
        game.menuGamePlayHUD = hud;
        MenuGamePlayHUD menu = hud.AddComponent<MenuGamePlayHUD>();
        GameObject stars = Make("Stars", hud);
        // Star2 and StarBlack2 share x 0.5, between the other two stars.
        menu.star1 = Picture("Star1", stars, 0.45f, 0.9f);
        menu.star2 = Picture("Star2", stars, 0.5f, 0.9f);
        menu.starBlack2 = Picture("StarBlack2", stars, 0.5f, 0.9f);
        menu.starBlack3 = Picture("StarBlack3", stars, 0.55f, 0.9f);
        Button pauseButton = Button("ButtonPause", hud, 0.95f, 0.95f, "PauseOn");
        // The pause menu is made here, inactive and at top level, as the Pause button's target;
        // PauseMenu then fills it.
        pauseButton.gameObject.AddComponent<Pause>().menuToLoad = Make("MenuPause", null, false);
        // Get fetches the SpeedoMeter just made, so its icon becomes its child.
        With<SpeedoMeter>(Make("SpeedoMeter", hud)).icon = Picture("SpeedoIcon", Get("MenuGamePlayHUD/SpeedoMeter"), 0.5f, 0.05f);
        // The countdown label is made at top level, outside the HUD object.
        game.labelCountdown = Label("LabelCountdown", null, 0.5f, 0.6f, string.Empty).GetComponent<GUIText>();
    }

    static void PauseMenu(GameManager game)
    {
        // Throws unless Hud has already registered MenuPause.
        GameObject pause = Get("MenuPause");
        game.menuPause = pause;
        MenuPause menu = pause.AddComponent<MenuPause>();
        menu.starTexture = star;
        With<LabelPause>(Label("LabelPause", pause, 0.5f, 0.8f, string.Empty));
        Button resume = Button("ButtonResume", pause, 0.5f, 0.6f, "PauseOff");
        resume.gameObject.AddComponent<Pause>().menuToLoad = game.menuGamePlayHUD;
        // Restart gets the name "RESTART", while the menu button loads "MenuMain", which Lay
        // builds with Menus.
        Button("ButtonRestart", pause, 0.3f, 0.3f).levelToLoad = "RESTART";
        Button("ButtonMenu", pause, 0.7f, 0.3f).levelToLoad = "MenuMain";
        MoreGames(pause, out menu.staticY8Logo, out menu.dynamicY8Logo, out menu.staticMoreGamesCircle,
            out menu.dynamicMoreGamesCircle, out menu.moreGamesObjects);
        AchievementPopup(pause, out menu.achPopup1, out menu.achPopup2, out menu.achPopup3, out menu.achPopup4);
    }

    static void AfterGameMenu(GameManager game)
    {
        // Starts inactive; Program's Play waits for this object to turn active.
        GameObject after = Make("MenuAfterGame", null, false);
        game.menuAfterGame = after;
        after.AddComponent<MenuAfterGame>().starTexture = star;
        MenuEnd end = after.AddComponent<MenuEnd>();
        With<LabelAfterGame>(Label("LabelAfterGame", after, 0.5f, 0.85f, string.Empty));
        With<LabelLevelName>(Label("LabelLevelName", after, 0.5f, 0.75f, string.Empty));
        // Program reads these three score labels and the two above by path once the menu opens.
        With<LabelScoreNumber>(Label("LabelScore", after, 0.3f, 0.65f, string.Empty));
        With<LabelHighScoreNumber>(Label("LabelHighScore", after, 0.5f, 0.65f, string.Empty));
        With<LabelOverallHighScoreNumber>(Label("LabelOverallHighScore", after, 0.7f, 0.65f, string.Empty));
        Button next = Button("ButtonNextLevel", after, 0.8f, 0.2f, "NextLevel");
        // The loading menu is an inactive top-level object, and its label is attached through Get.
        next.gameObject.AddComponent<ButtonNextLevel>().menuLoading = Make("MenuLoading", null, false);
        Label("LabelLoading", Get("MenuLoading"), 0.5f, 0.5f, "Loading...");
        Button("ButtonRestart", after, 0.5f, 0.2f).levelToLoad = "RESTART";
        Button("ButtonMenu", after, 0.2f, 0.2f).levelToLoad = "MenuMain";
        end.submitScoreObjects = new[] { Helper("ButtonSubmitScore", after, 0.5f, 0.4f, "SubmitScore").gameObject,
            Label("LabelSubmitScore", after, 0.5f, 0.33f, "Submit score") };
        end.scoreDoneLabels = new[] { Label("LabelScoreDone", after, 0.5f, 0.4f, "Score submitted") };
        Helper("ButtonHighScores", after, 0.8f, 0.4f, "ShowHighScoresWindow");
        // MenuEnd takes only the circles and more-games objects, so the two logo outputs go to
        // locals.
        MoreGames(after, out GameObject staticLogo, out GameObject dynamicLogo, out end.staticMoreGamesCircle,
            out end.dynamicMoreGamesCircle, out end.moreGamesObjects);
        AchievementPopup(after, out end.achPopup1, out end.achPopup2, out end.achPopup3, out end.achPopup4);
    }

    /// <summary>The popup that lists the achievements just unlocked, with its OK button.</summary>
    static void AchievementPopup(GameObject menu, out GameObject back, out GameObject title, out GameObject list, out GameObject ok)
    {
        // All four parts are centred at x 0.5, stacked from the backdrop down to the OK button.
        back = Picture("AchPopup", menu, 0.5f, 0.5f);
        title = Label("LabelAchTitle", menu, 0.5f, 0.7f, "Achievement unlocked");
        list = Label("LabelAch", menu, 0.5f, 0.55f, string.Empty);
        list.AddComponent<LabelAch>();
        ok = Helper("ButtonAchOK", menu, 0.5f, 0.35f, "AchOff").gameObject;
    }
}
