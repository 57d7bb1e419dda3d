/*
 * Checks bonus pickups: a broken brick drops one, the ship collects it, and bonuses of the same
 * kind, ball or ship, replace one another and wear off after a number of frames. It uses RuleTests
 * to set up a game with a ball in play.
 */
using UnityEngine;
using Xunit;

public class BonusTests
{
    static void Collect(GameManager game, BONUSES bonus)
    {
        // The bonus starts at the ship's position, so two frames are enough for the ship to
        // collect it without breaking a brick; the assert checks that the pickup was switched off.
        game.bonuses[(int)bonus].bonusComponent.StartBonus(game.shipTransform.position);
        Player.Frames(2);
        Assert.False(game.bonuses[(int)bonus].@object.active);
    }

    static bool Shown(GameObject mesh) { return mesh.GetComponent<Renderer>().enabled; }

    [Fact]
    public void ABrokenBrickDropsAPickupAndTheShipCollectsIt()
    {
        GameManager game = RuleTests.Go();
        BallHelper ball = RuleTests.Ball(game);
        GameObject pickup = game.bonuses[0].@object;
        GameObject probe = RuleTests.Probe();
        // Two probe hits are expected to break a brick, which leaves exactly one pickup, the
        // first, active at z 8.
        RuleTests.Hit(probe, 0, -8);
        RuleTests.Hit(probe, 0, 8);
        Assert.Single(game.bonuses, bonus => bonus.@object.active);
        Assert.True(pickup.active);
        Assert.Equal(8, pickup.transform.position.z, 0);
        // Placing the pickup on the ship lets the next physics step collect it.
        pickup.transform.position = game.shipTransform.position;
        Player.Frames(2);
        Assert.False(pickup.active);
        Assert.Contains(AudioManager.instance.soundBonus, AudioSource.played);
        Assert.Equal("Fire Ball", game.scorePointTexts[game.currentSPT].GetComponent<TextMesh>().text);
        Assert.True(Shown(ball.ballComponent.fireBallMesh) && ball.ballComponent.fireEmitter.emit);
        Assert.False(Shown(ball.ballComponent.normalBallMesh));
        Assert.Equal(10000, ball.rigidbody.mass);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void BallBonusesExcludeEachOtherAndWearOff()
    {
        GameManager game = RuleTests.Go();
        BallHelper ball = RuleTests.Ball(game);
        Collect(game, BONUSES.FIRE_BALL);
        // Fire ball sets speed 12; giant ball then turns the fire mesh off and gives mass 50,
        // growing the ball to scale 2.5 within 90 frames; speed ball brings the scale back to 1 at
        // speed 18; tesla gives 16 and stops the speed emitter.
        Assert.Equal(12, ball.ballComponent.ballSpeed);
        Collect(game, BONUSES.GIANT_BALL);
        Assert.False(Shown(ball.ballComponent.fireBallMesh));
        Assert.Equal(50, ball.rigidbody.mass);
        Player.Frames(90);
        Assert.Equal(2.5f, ball.transform.localScale.y);
        Collect(game, BONUSES.SPEED_BALL);
        Assert.Equal(1, ball.transform.localScale.y);
        Assert.Equal(18, ball.ballComponent.ballSpeed);
        Collect(game, BONUSES.TESLA_BALL);
        Assert.Equal(16, ball.ballComponent.ballSpeed);
        Assert.False(ball.ballComponent.speedEmitter.emit);
        // The shield is a ship bonus, so the tesla ball keeps running: its collider is still on
        // after 580 frames, off by 600, and the normal mesh is back.
        Collect(game, BONUSES.SHIP_SHIELD);
        Player.Frames(580);
        Assert.True(ball.ballComponent.teslaCollider.GetComponent<Collider>().enabled);
        Player.Frames(20);
        Assert.False(ball.ballComponent.teslaCollider.GetComponent<Collider>().enabled);
        Assert.True(Shown(ball.ballComponent.normalBallMesh) && !Shown(ball.ballComponent.teslaBallMesh));
    }

    [Fact]
    public void ShipBonusesExcludeEachOtherAndWearOff()
    {
        GameManager game = RuleTests.Go();
        Transform ship = game.shipMeshGroupTransform;
        Collider shield = game.leftShieldObject.GetComponent<Collider>();
        Collect(game, BONUSES.SHIP_SIZE);
        Player.Frames(90);
        // The ship grows to 1.75 within 90 frames; the last argument compares to three decimal
        // places.
        Assert.Equal(1.75f, ship.localScale.y, 3);
        Collect(game, BONUSES.SHIP_BULLET_TIME);
        Assert.True(game.bulletTime && game.bulletTimeEmitter.emit);
        Player.Frames(90);
        Assert.Equal(1, ship.localScale.y);
        // Holding D for 60 frames during bullet time is expected to slow the game to a time scale
        // of 0.2.
        Input.SetKey(KeyCode.D, true);
        Player.Frames(60);
        Assert.Equal(0.2f, Time.timeScale);
        Input.SetKey(KeyCode.D, false);
        // The shield ends bullet time and restores a time scale of 1, and both shield colliders
        // are off again after 600 frames.
        Collect(game, BONUSES.SHIP_SHIELD);
        Assert.False(game.bulletTime || game.bulletTimeEmitter.emit);
        Assert.Equal(1, Time.timeScale);
        Assert.True(shield.enabled && game.rightShieldObject.GetComponent<Collider>().enabled);
        Player.Frames(600);
        Assert.False(shield.enabled || game.leftShieldObject.GetComponent<ParticleEmitter>().emit);
    }
}
