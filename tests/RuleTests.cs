/*
 * Drives GameManager frame by frame through Host.Frame and Player.Frames to check the gameplay
 * rules of level 1-1: countdown, steering, ball loss, ship bounces, brick hits, speed-ups, score
 * popups, the forced lightning ball and level end. The static helpers build the shared starting
 * state. Go waits for the first ball and launches it upward out of play. Lose drops the current
 * ball off the board and waits for the counter to fall. Probe and Hit move a separate "Ball"
 * rigidbody onto a spot and back, so collisions happen without steering the real ball. Each test
 * builds its own game first, through Go or Game.Level.
 */
using UnityEngine;
using Xunit;

public class RuleTests
{
    /// <summary>
    /// Parking spot for probes, away from every coordinate the tests hit, so a probe resting here
    /// triggers nothing between hits.
    /// </summary>
    static readonly Vector3 far = new Vector3(30, 1, 30);

    /// <summary>Level 1-1 at GO!, its ball sent straight up, out of the bricks' way.</summary>
    internal static GameManager Go(string nick = null)
    {
        GameManager game = Game.Level(1, 1);
        // The login and online slot are set before any frame runs, so the game sees an online
        // player from its first update.
        if (nick != null) { Idnet.I.LogIn(nick); AudioManager.instance.onlineSlot = 1; }
        // The first ball only becomes active at GO!, so this waits for it. If 300 frames pass
        // first, Until gives up silently.
        Until(() => game.balls[0].@object.active);
        Up(game);
        return game;
    }

    internal static void Until(System.Func<bool> done)
    {
        // Checks done before each frame and stops after at most 300 frames without failing, so
        // callers must assert the outcome themselves.
        for (int i = 0; i < 300 && !done(); i++) Host.Frame();
    }

    /// <summary>
    /// currentBall changes after a loss, so callers read the ball through this each time instead of
    /// keeping game.balls[0].
    /// </summary>
    internal static BallHelper Ball(GameManager game) { return game.balls[game.currentBall]; }

    /// <summary>
    /// Moving straight up at 12 units per second keeps the ball off the board plane, clear of
    /// bricks and ship while a test works.
    /// </summary>
    static void Up(GameManager game) { Ball(game).rigidbody.velocity = Vector3.up * 12; }

    internal static void Lose(GameManager game)
    {
        int left = game.ballsLeft;
        // At z -40 the ball is counted as lost. The assertion below checks that exactly one ball
        // was taken.
        Ball(game).transform.position = new Vector3(0, 1, -40);
        Until(() => game.ballsLeft < left);
        Assert.Equal(left - 1, game.ballsLeft);
        // The respawned ball is sent up again, so it stays out of play just as it does after Go.
        Up(game);
    }

    internal static GameObject Probe()
    {
        // A separate object with a rigidbody and sphere collider, given the real ball's name, so
        // bricks react to it as they would to a ball.
        GameObject probe = new GameObject("Ball");
        probe.AddComponent<Rigidbody>();
        probe.AddComponent<SphereCollider>();
        probe.transform.position = far;
        return probe;
    }

    internal static void Hit(GameObject probe, float x, float z)
    {
        // Two frames on the spot let physics register the contact. Two frames back at the parking
        // spot separate it again, so a second Hit on the same spot counts as a new collision, as
        // the double hit at z -4 needs.
        probe.transform.position = new Vector3(x, 1, z);
        Player.Frames(2);
        probe.transform.position = far;
        Player.Frames(2);
    }

    /// <summary>
    /// Places a boxed, rendered object on the row z 0 at the given x, turned by yaw degrees. Tests
    /// add the component under test afterwards, inside Host.Lay.
    /// </summary>
    static GameObject Lay(string name, float x, float yaw)
    {
        GameObject thing = new GameObject(name);
        thing.transform.position = new Vector3(x, 1, 0);
        thing.transform.rotation = Quaternion.Euler(0, yaw, 0);
        thing.AddComponent<BoxCollider>();
        thing.AddComponent<Renderer>();
        return thing;
    }

    /// <summary>
    /// The lightning ball is read as the enabled state of the current ball's tesla collider.
    /// </summary>
    static bool Tesla(GameManager game) { return Ball(game).ballComponent.teslaCollider.GetComponent<Collider>().enabled; }

    static bool On(string path) { return Scenes.Get(path).active; }

    static bool Star(string name) { return On("MenuGamePlayHUD/Stars/" + name); }

    static string Result() { return Scenes.Get<GUIText>("MenuAfterGame/LabelAfterGame").text; }

    [Fact]
    public void CountdownBeepsEachSecondWhileTheShipComesDownAndTheBallComesAtGo()
    {
        GameManager game = Game.Level(1, 1);
        AudioManager audio = AudioManager.instance;
        string labels = "";
        // 250 frames cover the whole countdown. labels keeps a text only when it differs from the
        // last one recorded, so a label held for many frames appears once.
        for (int i = 1; i <= 250; i++)
        {
            Host.Frame();
            string text = game.labelCountdown.text;
            if (!labels.EndsWith(text + " ")) labels += text + " ";
            // The first ball must be active exactly while the label reads GO!, never before.
            Assert.Equal(text == "GO!", game.balls[0].@object.active);
            // At frame 60 the ship is still coming down, at height 13; by the end it rests at 1.1.
            if (i == 60) Assert.Equal(13, game.shipTransform.position.y, 1);
        }
        Assert.Equal("3 2 1 GO! ", labels);
        // Only beeps and the start sound are kept, so other clips cannot affect the order check:
        // three beeps, then one start.
        Assert.Equal(new[] { audio.soundBeep, audio.soundBeep, audio.soundBeep, audio.soundStart },
            AudioSource.played.FindAll(c => c == audio.soundBeep || c == audio.soundStart));
        Assert.Equal(1.1f, game.shipTransform.position.y, 3);
        Assert.False(game.labelCountdown.enabled);
    }

    [Fact]
    public void KeysSteerWithAccelerationJetsSpeedometerAndCamera()
    {
        GameManager game = Go();
        Transform icon = Scenes.Get("MenuGamePlayHUD/SpeedoMeter/SpeedoIcon").transform;
        // Each key is held and then released in turn. The left arrow, A and Z all steer left.
        foreach (KeyCode key in new[] { KeyCode.LeftArrow, KeyCode.A, KeyCode.Z, KeyCode.RightArrow, KeyCode.D })
        {
            float side = key == KeyCode.RightArrow || key == KeyCode.D ? 1 : -1;
            float angle = game.centerPointTransform.eulerAngles.y;
            Input.SetKey(key, true);
            Host.Frame();
            // After one frame the rotation delta has reached only 0.3 of full (-0.3 for left);
            // after 60 more frames it is a full ±1.
            Assert.Equal(0.3f * side, game.publicRotationDelta, 3);
            // The speedometer icon sits at 0.5 and moves 0.15 toward the steering side: 0.35 for
            // left, 0.65 for right.
            Assert.Equal(0.5f + 0.15f * side, icon.position.x, 3);
            // Steering right fires the left jet, and steering left fires the right jet.
            Assert.Equal((side > 0, side < 0), (game.leftJetEmitter.emit, game.rightJetEmitter.emit));
            // The yaw change is mapped into -180..180 before its sign is checked, so wrapping past
            // 0/360 cannot flip it. For example, 359 to 1 gives (1-359+540)%360-180 = 2. The
            // centre point turns against side.
            Assert.True(((game.centerPointTransform.eulerAngles.y - angle + 540) % 360 - 180) * side < 0);
            Player.Frames(60);
            Assert.Equal(side, game.publicRotationDelta);
            Assert.Equal(-1.5f * side, game.cameraTransform.localPosition.x, 3);
            Input.SetKey(key, false);
            Player.Frames(60);
            // Once the key is up, 60 frames bring the camera back exactly to centre and stop both
            // jets.
            Assert.Equal(0, game.cameraTransform.localPosition.x);
            Assert.False(game.leftJetEmitter.emit || game.rightJetEmitter.emit);
        }
    }

    [Fact]
    public void LostBallRespawnsWithHudStarsAndTheLastLossFailsTheLevel()
    {
        GameManager game = Go();
        // A ball at z -19.5 is expected to stay in play: ballsLeft is still 3 after 65 frames.
        Ball(game).transform.position = new Vector3(0, 1, -19.5f);
        Player.Frames(65);
        Assert.Equal(3, game.ballsLeft);
        Lose(game);
        // A lost ball respawns at (0,1,-13).
        Assert.Equal(new Vector3(0, 1, -13), Ball(game).transform.position);
        // After one loss the HUD shows two stars and a black third. The stars hide again after 125
        // frames, and each further loss turns one more black.
        Assert.True(Star("Star1") && Star("Star2") && Star("StarBlack3"));
        Assert.False(Star("StarBlack2"));
        Player.Frames(125);
        Assert.False(Star("Star1"));
        Lose(game);
        Assert.True(Star("StarBlack2"));
        Assert.False(Star("Star2"));
        // The third loss ends the balls, and after one more frame the after-game label reads Level
        // Failed.
        Lose(game);
        Host.Frame();
        Assert.Equal("Level Failed", Result());
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ShipSendsTheBallTheWayOfItsHitPointAndEndsTheCombo()
    {
        GameManager game = Go();
        Transform ship = game.shipTransform;
        // Turning the centre point half a turn makes the checks run in the ship's own frame rather
        // than world axes.
        game.centerPointTransform.Rotate(new Vector3(0, 180, 0));
        // One score starts a combo, so the last assertion can show that a ship hit resets
        // scoreCumulation to 0.
        game.AddScore(Vector3.zero);
        BallHelper ball = Ball(game);
        foreach (float x in new[] { 1f, 0f, -1f })
        {
            // The ball starts 3 units in front of the ship at sideways offset x, moving toward it
            // at speed 1.
            ball.transform.position = ship.TransformPoint(new Vector3(x, 0, 3));
            ball.rigidbody.velocity = ship.TransformDirection(-Vector3.forward);
            Vector3 local = Vector3.zero;
            // Waits until the velocity, seen in ship space, points away from the ship. local keeps
            // that outgoing direction.
            Until(() => (local = ship.InverseTransformPoint(ship.position + ball.rigidbody.velocity)).z > 0);
            // The outgoing forward speed is above 10, so the bounce speeds the slow ball up.
            Assert.True(local.z > 10);
            // The sideways slope follows the hit offset: for x 1 it is 1/cos(0.5)-1 ≈ 0.1395, for
            // a centre hit 0, and for x -1 the negative.
            Assert.Equal(x * (1 / Mathf.Cos(0.5f) - 1), local.x / local.z, 3);
        }
        Assert.Equal(0UL, game.scoreCumulation);
    }

    [Fact]
    public void BricksTakeTheirHitsAndTntBlastsItsNeighbours()
    {
        GameManager game = Go();
        GameObject probe = Probe();
        // One hit at z -8 leaves 5 bricks. The brick at z -4 needs two hits and drops the count to
        // 4 only on the second.
        Hit(probe, 0, -8);
        Assert.Equal(5, game.bricksLeft);
        Hit(probe, 0, -4);
        Assert.Equal(5, game.bricksLeft);
        Hit(probe, 0, -4);
        Assert.Equal(4, game.bricksLeft);
        string states = "";
        for (int hit = 0; hit < 3; hit++)
        {
            // Before each hit, records which of the four Solid views is active, as its digit or 0.
            for (int i = 1; i <= 4; i++) states += On("Brick Solid/Solid" + i) ? i : 0;
            Hit(probe, 0, 0);
            states += " ";
        }
        // The solid brick shows view 1, then 3, then 4, and falls on the third hit.
        Assert.Equal("1000 0030 0004 ", states);
        Assert.Equal(3, game.bricksLeft);
        // One hit on the TNT at z 4 removes it and a neighbour, taking the count from 3 to 1.
        Hit(probe, 0, 4);
        Assert.Equal(1, game.bricksLeft);
    }

    [Fact]
    public void HitsSpeedTheBallUpOncePerWindowAndPadsAndLaunchersRedirectIt()
    {
        GameManager game = Go();
        JumpPad pad = null;
        Launcher launcher = null;
        // Host.Lay adds objects to the running scene: a pad at x -10 with force 5, and a launcher
        // at x 10, turned 90 degrees, with boost 4.
        Host.Lay(() =>
        {
            pad = Lay("JumpPad", -10, 0).AddComponent<JumpPad>();
            pad.force = 5;
            pad.fireEmitter = pad.gameObject.AddComponent<ParticleEmitter>();
            launcher = Lay("Launcher", 10, 90).AddComponent<Launcher>();
            launcher.boost = 4;
            launcher.fireEmitter = launcher.gameObject.AddComponent<ParticleEmitter>();
        });
        BallHelper ball = Ball(game);
        ball.transform.position = new Vector3(-10, 1, -1);
        // The ball drops onto the pad while drifting 1 unit per second in z.
        ball.rigidbody.velocity = new Vector3(0, -1, 1);
        Until(() => pad.fireEmitter.emitted > 0);
        // The pad sets the vertical speed to its force of 5 and the forward speed to 12/√2 ≈
        // 8.485. This first hit raises ballSpeed to 12.1.
        Assert.Equal(5, ball.rigidbody.velocity.y);
        Assert.Equal(12 / System.MathF.Sqrt(2), ball.rigidbody.velocity.z, 3);
        Assert.Equal(12.1f, ball.ballComponent.ballSpeed, 3);
        ball.transform.position = new Vector3(10, 1, 0);
        Until(() => launcher.fireEmitter.emitted > 0);
        // The launcher stores its boost of 4 and turns the ball along x, at 1 in the contact
        // frame.
        Assert.Equal(4, ball.ballComponent.boost);
        Assert.Equal(1, ball.rigidbody.velocity.x, 3);
        Host.Frame(0.1f);
        // After 0.1 s the speed along x is 12.1 + 4 - 0.35 = 15.75.
        Assert.Equal(12.1f + 4 - 0.35f, ball.rigidbody.velocity.x, 2);
        // The launcher hit falls in the same window as the pad hit, so ballSpeed is not raised
        // again.
        Assert.Equal(12.1f, ball.ballComponent.ballSpeed, 3);
        Up(game);
        Player.Frames(60);
        ball.transform.position = new Vector3(-10, 1, 0);
        Until(() => pad.fireEmitter.emitted > 1);
        // After 60 frames the window has passed, so the next pad hit raises ballSpeed to 12.2.
        Assert.Equal(12.2f, ball.ballComponent.ballSpeed, 3);
    }

    [Fact]
    public void HitsInARowScore100200300AndPopUpEveryThirdOfASecondGoldFrom500()
    {
        GameManager game = Go();
        string popups = "";
        // The hit count carries across rounds: the popups show 100, then 200+300 = 500, then 300
        // again, for 900 in total.
        foreach (int hits in new[] { 1, 2, 1 })
        {
            for (int i = 0; i < hits; i++) game.AddScore(new Vector3(0, 1, 4));
            int shown = game.currentSPT;
            // The popup index holds for 18 frames and has moved by 21, about a third of a second
            // at 60 frames per second.
            Player.Frames(18);
            Assert.Equal(shown, game.currentSPT);
            Player.Frames(3);
            GameObject popup = game.scorePointTexts[game.currentSPT];
            Color color = popup.GetComponent<Renderer>().material.color;
            // Alpha is dropped before the colour is compared, so fading cannot change the result.
            popups += popup.GetComponent<TextMesh>().text + " " + new Color(color.r, color.g, color.b) + " ";
            Assert.Equal(4, popup.transform.position.z);
        }
        // The 500 popup is gold (1, 0.85, 0), and the others are white.
        Assert.Equal("100 " + Color.white + " 500 " + new Color(1, 0.85f, 0) + " 300 " + Color.white + " ", popups);
        Assert.Equal(900UL, game.score);
    }

    [Fact]
    public void LightningBallIsForcedAtHalfTheBricksLeftOrAtTenPastTwenty()
    {
        GameManager game = Go();
        GameObject probe = Probe();
        Hit(probe, 0, -8);
        Hit(probe, 3, 4);
        // The second removal leaves the lightning off. The third reaches half the bricks left and
        // turns it on.
        Assert.False(Tesla(game));
        Hit(probe, -3, 4);
        Assert.True(Tesla(game));

        game = Go();
        probe = Probe();
        Host.Lay(() =>
        {
            // 24 extra bricks are laid on the row z 0, from x 20 at 3-unit steps, so the level
            // holds 30 bricks.
            for (int i = 0; i < 24; i++) Lay("Brick Normal", 20 + 3 * i, 0).AddComponent<Brick>().gameObject.AddComponent<Rigidbody>();
        });
        for (int i = 0; i < 19; i++) Hit(probe, 20 + 3 * i, 0);
        Assert.Equal(30, game.bricksCount);
        // After 19 removals the lightning is still off. The 20th turns it on.
        Assert.False(Tesla(game));
        Hit(probe, 20 + 3 * 19, 0);
        Assert.True(Tesla(game));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void LastBrickClearsTheLevelAfterTheDelayButALossInTheSameFrameComesFirst()
    {
        GameManager game = Go();
        GameObject probe = Probe();
        // These eight hits clear every brick of level 1-1.
        foreach (float z in new[] { -8f, -4, -4, 0, 0, 0, 4, 8 }) Hit(probe, 0, z);
        Player.Frames(40);
        // The after-game menu is still hidden 40 frames after the last brick and reads Level
        // Cleared by 50.
        Assert.False(game.menuAfterGame.active);
        Player.Frames(10);
        Assert.Equal("Level Cleared", Result());

        game = Go();
        probe = Probe();
        Lose(game);
        Lose(game);
        // Two losses leave one ball, and these seven hits leave only the brick at z -8.
        foreach (float z in new[] { -4f, -4, 0, 0, 0, 4, 8 }) Hit(probe, 0, z);
        Until(() => GameManager.timeCounter >= 0.5f);
        // Within one 0.5 s frame the last ball falls out and the probe takes the last brick. Both
        // counters reach 0, and the failure is what shows after the next frame.
        Ball(game).transform.position = new Vector3(0, 1, -40);
        probe.transform.position = new Vector3(0, 1, -8);
        Host.Frame(0.5f);
        Assert.Equal((0, 0), (game.bricksLeft, game.ballsLeft));
        Assert.False(game.menuAfterGame.active);
        Host.Frame(0.5f);
        Assert.Equal("Level Failed", Result());
    }
}
