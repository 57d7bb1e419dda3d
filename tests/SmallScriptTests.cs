/*
 * Checks small behaviour scripts added to a running scene through Host.Lay: rotation, turning,
 * billboards, score popups, the menu camera orbit, GUI rescaling by screen width, render queue,
 * tints, ambient light and the credits logo. Values are read after fixed frame counts, and Near
 * allows ±0.05 for per-frame drift.
 */
using UnityEngine;
using Xunit;

public class SmallScriptTests
{
    static void Near(float expected, float actual) { Assert.InRange(actual, expected - 0.05f, expected + 0.05f); }

    [Fact]
    public void MovingScriptsTurnOrbitFaceTheCameraAndPopupsRiseAndFade()
    {
        GameManager game = Game.Level(1, 1);
        Rotator rotator = null;
        EnemyPyramid turning = null;
        Transform board = null;
        Host.Lay(() =>
        {
            rotator = new GameObject("Rotator").AddComponent<Rotator>();
            // 45 degrees per second on z, so after 60 frames z is near 45.
            rotator.rotationSpeedZ = 45;
            turning = new GameObject("Turning").AddComponent<EnemyPyramid>();
            turning.rotation = 90;
            board = new GameObject("Board").AddComponent<BilboardInverseY>().transform;
            board.rotation = Quaternion.Euler(0, 90, 0);
        });
        GameObject popup = game.scorePointTexts[0];
        // Activating a popup by hand starts its rise and fade without any scoring.
        popup.SetActive(true);
        Player.Frames(60);
        Near(45, rotator.transform.eulerAngles.z);
        Near(90, turning.transform.eulerAngles.y);
        Assert.Equal(game.cameraTransform.rotation, board.rotation);
        // After 60 frames the popup has risen to y 1, grown to scale 2.1 and faded to alpha 0.45.
        // Sixty more frames deactivate it.
        Near(1, popup.transform.position.y);
        Near(2.1f, popup.transform.localScale.x);
        Near(0.45f, popup.GetComponent<Renderer>().material.color.a);
        Player.Frames(60);
        Assert.False(popup.active);

        Host.Load("MenuMain");
        Transform camera = Scenes.Get("MenuCamera").transform;
        // The menu camera starts facing along x. After 54 frames it sits 4 units from (0,0,4), at
        // x ±4, and looks at that centre.
        camera.rotation = Quaternion.Euler(0, 90, 0);
        Player.Frames(54);
        Vector3 centre = new Vector3(0, 0, 4);
        Near(4, Vector3.Distance(centre, camera.position));
        Near(4, Mathf.Abs(camera.position.x));
        Near(0, Vector3.Distance((centre - camera.position).normalized, camera.rotation * Vector3.forward));
    }

    [Fact]
    public void GuiAndColourScriptsRescaleQueueAndTint()
    {
        Game.Start();
        // At width 1920 the scripts double sizes: the 120×60 inset becomes 240×120, and the text's
        // y scale becomes 2.
        Screen.width = 1920;
        RenderSettings.ambientLight = Color.white;
        Host.Load("MenuMain");
        GameObject inset = null, text = null, queue = null;
        Host.Lay(() =>
        {
            inset = new GameObject("Inset");
            inset.AddComponent<GUITexture>().pixelInset = new Rect(-60, -30, 120, 60);
            inset.AddComponent<ResolutionRescale>();
            text = new GameObject("Text");
            text.AddComponent<GUIText>();
            text.AddComponent<ResolutionRescaleText>();
            text.AddComponent<GuiTextColor>().color = Color.black;
            queue = new GameObject("Queue");
            queue.AddComponent<Renderer>();
            queue.AddComponent<RendererQueue>().queue = -1;
            queue.AddComponent<TextMeshColor>().color = Color.black;
            queue.AddComponent<IconScript>();
        });
        Host.Frame();
        Assert.Equal(new Rect(-120, -60, 240, 120), inset.GetComponent<GUITexture>().pixelInset);
        Near(2, text.transform.localScale.y);
        Assert.Equal(Color.black, text.GetComponent<GUIText>().material.color);
        Assert.Equal(9999998, queue.GetComponent<Renderer>().material.renderQueue);
        Assert.Equal(Color.black, queue.GetComponent<Renderer>().material.color);
        // Loading MenuMain lowers the white ambient light to 0.6 grey.
        Assert.Equal(new Color(0.6f, 0.6f, 0.6f, 1), RenderSettings.ambientLight);
        Assert.Contains(GUI.drawn, d => d.text == ".");

        Player.Click(Scenes.Get("MenuMain/ButtonCredits"));
        Host.Frame();
        // The credits logo rectangle depends on the 1920 width set above.
        Assert.Equal(new Rect(526, -84, 868, 360), GUI.drawn.Find(d => d.texture == Scenes.logo).rect);
    }

    [Fact]
    public void HudShowsFpsAndStarsAfterALostBallAndHidesForTheEasterEgg()
    {
        GameManager game = Game.Level(1, 1);
        // 190 frames pass the countdown, long enough for the FPS label to show 60.
        Player.Frames(190);
        Assert.Equal("FPS: 60", Scenes.Get<GUIText>("FPS").text);
        game.balls[game.currentBall].transform.position = new Vector3(100, 1, 100);
        // The loop stops as soon as the off-board ball is counted lost. One more frame lets the
        // HUD update.
        for (int i = 0; i < 120 && game.ballsLeft == 3; i++) Host.Frame();
        Host.Frame();
        Assert.Equal(2, game.ballsLeft);
        foreach (string star in new[] { "Star1", "Star2", "StarBlack3" })
            Assert.True(Scenes.Get("MenuGamePlayHUD/Stars/" + star).active);
        Player.Frames(125);
        Assert.False(Scenes.Get("MenuGamePlayHUD/Stars/Star1").active);
        // Activating the easter egg menu hides the gameplay HUD at once, with no frame in between.
        Scenes.Get("MenuEasterEgg1").SetActive(true);
        Assert.False(game.menuGamePlayHUD.active);
        Assert.Empty(Host.errors);
    }
}
