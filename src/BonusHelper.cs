/*
 * Runs one timed power-up. Each Bonus method switches an effect on (true) or off (false). Service
 * is called repeatedly: it moves the timer forward, animates the growing and shrinking phases of
 * the giant-ball and ship-size bonuses, and calls the matching off method once the timer reaches
 * duration. The on and off methods write timers in GameManager.instance.bonuses at fixed slots 0
 * to 6: fire, giant, tesla, speed, ship size, bullet time and shield. Ball effects act on the ball
 * at GameManager.instance.currentBall.
 */
using System;
using UnityEngine;

[Serializable]
public class BonusHelper
{
	/// <summary>
	/// 0 means idle. Service only counts from 0.1 up, which is why every on branch starts a slot at
	/// 0.1.
	/// </summary>
	public float timer;

	public float duration;

	public BONUSES bonusType;

	public GameObject @object;

	public Transform transform;

	public Rigidbody rigidbody;

	public Bonus bonusComponent;

	public virtual void Service()
	{
		if (this.timer >= 0.1f)
		{
			if (this.bonusType == BONUSES.SHIP_BULLET_TIME)
			{
				// Dividing by the time scale measures this bonus in unscaled seconds; at timeScale
				// 0.5 a deltaTime of 0.01 adds 0.02.
				this.timer += Time.deltaTime * (1 / Time.timeScale);
			}
			else
			{
				this.timer += Time.deltaTime;
			}
			int ballIndex = GameManager.instance.currentBall;
			float size = 0f;
			// During the first 1.5 seconds the ball grows at 2 units of scale per second, to a
			// size of 1 + 2 × timer capped at bonusGiantBallSize; at timer 0.6 the size is 2.2. It
			// is also lifted by deltaTime each frame, and growth stops once the scale reaches the
			// cap.
			if (this.bonusType == BONUSES.GIANT_BALL)
			{
				if (this.timer <= 1.5f)
				{
					if (GameManager.instance.balls[ballIndex].@object.transform.localScale.y < GameManager.instance.bonusGiantBallSize)
					{
						size = 1 + this.timer * 2;
						if (size > GameManager.instance.bonusGiantBallSize)
						{
							size = GameManager.instance.bonusGiantBallSize;
						}
						GameManager.instance.balls[ballIndex].@object.transform.localScale = new Vector3(size, size, size);
						float newY = GameManager.instance.balls[ballIndex].@object.transform.position.y + Time.deltaTime;
						Vector3 position = GameManager.instance.balls[ballIndex].@object.transform.position;
						position.y = newY;
						GameManager.instance.balls[ballIndex].@object.transform.position = position;
					}
				}
				// The shrink phase begins 1.5 seconds before the end. The size falls by 2 per
				// second from the cap; with a cap of 3, a duration of 10 and a timer of 9, the
				// size is 3 − (9 − 8.5) × 2 = 2.
				if (this.timer >= this.duration - 1.5f && GameManager.instance.balls[ballIndex].@object.transform.localScale.y > 1f)
				{
					size = GameManager.instance.bonusGiantBallSize - (this.timer - (this.duration - 1.5f)) * 2;
					// Once the size would drop below 1, it is pinned at 1. The object is then
					// toggled twice, which leaves it in its original active state but sets all of
					// its children to that state.
					if (size < 1f)
					{
						size = 1f;
						GameManager.instance.balls[ballIndex].@object.transform.localScale = new Vector3(size, size, size);
						GameManager.instance.balls[ballIndex].@object.SetActiveRecursively(!GameManager.instance.balls[ballIndex].@object.active);
						GameManager.instance.balls[ballIndex].@object.SetActiveRecursively(!GameManager.instance.balls[ballIndex].@object.active);
					}
					else
					{
						GameManager.instance.balls[ballIndex].@object.transform.localScale = new Vector3(size, size, size);
					}
				}
			}
			else if (this.bonusType == BONUSES.SHIP_SIZE)
			{
				// The ship grows the same way at 0.5 per second, up to bonusShipSizeSize, and the
				// inside particle sizes follow at 0.5 and 1 times the scale.
				if (this.timer <= 1.5f)
				{
					if (GameManager.instance.shipMeshGroupTransform.localScale.y < GameManager.instance.bonusShipSizeSize)
					{
						size = 1 + this.timer * 0.5f;
						if (size > GameManager.instance.bonusShipSizeSize)
						{
							size = GameManager.instance.bonusShipSizeSize;
						}
						GameManager.instance.shipMeshGroupTransform.localScale = new Vector3(size, size, size);
						GameManager.instance.insideParticleEmitter.minSize = 0.5f * size;
						GameManager.instance.insideParticleEmitter.maxSize = 1f * size;
					}
				}
				if (this.timer >= this.duration - 1.5f && GameManager.instance.shipMeshGroupTransform.localScale.y > 1f)
				{
					// This mirrors the ship growth: the ship shrinks at 0.5 per second and stops
					// at a scale of 1.
					size = GameManager.instance.bonusShipSizeSize - (this.timer - (this.duration - 1.5f)) * 0.5f;
					if (size < 1f)
					{
						size = 1f;
					}
					GameManager.instance.shipMeshGroupTransform.localScale = new Vector3(size, size, size);
					GameManager.instance.insideParticleEmitter.minSize = 0.5f * size;
					GameManager.instance.insideParticleEmitter.maxSize = 1f * size;
				}
			}
		}
		// The timer is zeroed before the off method runs. BonusSpeedBall and BonusShipSize read
		// their slot's timer to tell an expiry from an early stop.
		if (this.timer >= this.duration)
		{
			this.timer = 0;
			BONUSES type = this.bonusType;
			if (type == BONUSES.FIRE_BALL)
			{
				this.BonusFireBall(false);
			}
			else if (type == BONUSES.GIANT_BALL)
			{
				this.BonusGiantBall(false);
			}
			else if (type == BONUSES.TESLA_BALL)
			{
				this.BonusTeslaBall(false);
			}
			else if (type == BONUSES.SPEED_BALL)
			{
				this.BonusSpeedBall(false);
			}
			else if (type == BONUSES.SHIP_SIZE)
			{
				this.BonusShipSize(false);
			}
			else if (type == BONUSES.SHIP_BULLET_TIME)
			{
				this.BonusShipBulletTime(false);
			}
			else if (type == BONUSES.SHIP_SHIELD)
			{
				this.BonusShipShield(false);
			}
		}
	}

	/// <summary>
	/// The on branch first turns off the other ball bonuses. Their off branches show the normal
	/// mesh and emitter, so the lines after them hide those again and show only the fire mesh and
	/// fire emitter.
	/// </summary>
	public virtual void BonusFireBall(bool state)
	{
		int ballIndex = GameManager.instance.currentBall;
		if (state)
		{
			this.BonusGiantBall(false);
			this.BonusTeslaBall(false);
			this.BonusSpeedBall(false);
			GameManager.instance.balls[ballIndex].ballComponent.normalEmitter.emit = false;
			// This writes slot 0 in GameManager's list, which need not be this instance. This
			// instance's own object is the one that gets deactivated.
			GameManager.instance.bonuses[0].timer = 0.1f;
			this.@object.SetActiveRecursively(false);
			GameManager.instance.balls[ballIndex].ballComponent.HideAllChildren();
			GameManager.instance.balls[ballIndex].ballComponent.fireBallMesh.GetComponent<Renderer>().enabled = true;
			GameManager.instance.balls[ballIndex].ballComponent.fireEmitter.emit = true;
			// The heavy mass applies only while fire is on, and the off branch sets the mass back
			// to 50.
			GameManager.instance.balls[ballIndex].@object.GetComponent<Rigidbody>().mass = 10000;
		}
		else
		{
			GameManager.instance.bonuses[0].timer = 0;
			GameManager.instance.balls[ballIndex].ballComponent.HideAllChildren();
			GameManager.instance.balls[ballIndex].ballComponent.normalBallMesh.GetComponent<Renderer>().enabled = true;
			GameManager.instance.balls[ballIndex].@object.GetComponent<Rigidbody>().mass = 50;
			GameManager.instance.balls[ballIndex].ballComponent.normalEmitter.emit = true;
		}
	}

	public virtual void BonusGiantBall(bool state)
	{
		int ballIndex = GameManager.instance.currentBall;
		if (state)
		{
			this.@object.SetActiveRecursively(false);
			this.BonusFireBall(false);
			this.BonusTeslaBall(false);
			this.BonusSpeedBall(false);
			GameManager.instance.bonuses[1].timer = 0.1f;
			GameManager.instance.balls[ballIndex].ballComponent.HideAllChildren();
			GameManager.instance.balls[ballIndex].ballComponent.normalBallMesh.GetComponent<Renderer>().enabled = true;
			GameManager.instance.balls[ballIndex].ballComponent.normalEmitter.emit = true;
		}
		else
		{
			GameManager.instance.bonuses[1].timer = 0;
			// Stopping early resets the scale to 1 at once, so an early stop skips the gradual
			// shrink that Service does on a normal expiry.
			GameManager.instance.balls[ballIndex].@object.transform.localScale = new Vector3(1, 1, 1);
			GameManager.instance.balls[ballIndex].ballComponent.HideAllChildren();
			GameManager.instance.balls[ballIndex].ballComponent.normalBallMesh.GetComponent<Renderer>().enabled = true;
			GameManager.instance.balls[ballIndex].@object.SetActiveRecursively(!GameManager.instance.balls[ballIndex].@object.active);
			GameManager.instance.balls[ballIndex].@object.SetActiveRecursively(!GameManager.instance.balls[ballIndex].@object.active);
			GameManager.instance.balls[ballIndex].ballComponent.normalEmitter.emit = true;
		}
	}

	public virtual void BonusTeslaBall(bool state)
	{
		int ballIndex = GameManager.instance.currentBall;
		if (state)
		{
			this.BonusGiantBall(false);
			this.BonusFireBall(false);
			this.BonusSpeedBall(false);
			GameManager.instance.balls[ballIndex].ballComponent.normalEmitter.emit = false;
			GameManager.instance.bonuses[2].timer = 0.1f;
			this.@object.SetActiveRecursively(false);
			GameManager.instance.balls[ballIndex].ballComponent.HideAllChildren();
			GameManager.instance.balls[ballIndex].ballComponent.teslaBallMesh.GetComponent<Renderer>().enabled = true;
			GameManager.instance.balls[ballIndex].ballComponent.teslaEmitter.emit = true;
			// Tesla is the only ball bonus that also enables a collider, the one on teslaCollider.
			GameManager.instance.balls[ballIndex].ballComponent.teslaCollider.GetComponent<Collider>().enabled = true;
		}
		else
		{
			GameManager.instance.bonuses[2].timer = 0;
			GameManager.instance.balls[ballIndex].ballComponent.HideAllChildren();
			GameManager.instance.balls[ballIndex].ballComponent.normalBallMesh.GetComponent<Renderer>().enabled = true;
			GameManager.instance.balls[ballIndex].ballComponent.normalEmitter.emit = true;
		}
	}

	public virtual void BonusSpeedBall(bool state)
	{
		int ballIndex = GameManager.instance.currentBall;
		if (state)
		{
			this.BonusGiantBall(false);
			this.BonusFireBall(false);
			this.BonusTeslaBall(false);
			GameManager.instance.bonuses[3].timer = 0.1f;
			this.@object.SetActiveRecursively(false);
			GameManager.instance.balls[ballIndex].ballComponent.HideAllChildren();
			GameManager.instance.balls[ballIndex].ballComponent.normalBallMesh.GetComponent<Renderer>().enabled = true;
			GameManager.instance.balls[ballIndex].ballComponent.speedEmitter.emit = true;
			// The ball speed is set to bonusSpeedSpeed directly; the off branch later chooses the
			// speed the ball falls back to.
			GameManager.instance.balls[ballIndex].ballComponent.ballSpeed = GameManager.instance.bonusSpeedSpeed;
			GameManager.instance.balls[ballIndex].ballComponent.normalEmitter.emit = true;
		}
		else
		{
			// The bonus was running if it expires here, as Service zeroes its timer first, or if
			// another ball bonus ends it with its timer still going.
			bool speedBallRunning = this.bonusType == BONUSES.SPEED_BALL || GameManager.instance.bonuses[3].timer >= 0.1f;
			GameManager.instance.bonuses[3].timer = 0;
			GameManager.instance.balls[ballIndex].ballComponent.HideAllChildren();
			GameManager.instance.balls[ballIndex].ballComponent.normalBallMesh.GetComponent<Renderer>().enabled = true;
			// After the bonus the ball speed is the midpoint of start and max speed, not the speed
			// it had before; a ball that had no speed bonus keeps its speed.
			if (speedBallRunning)
			{
				GameManager.instance.balls[ballIndex].ballComponent.ballSpeed = (GameManager.instance.ballStartSpeed + GameManager.instance.ballMaxSpeed) * 0.5f;
			}
			GameManager.instance.balls[ballIndex].ballComponent.normalEmitter.emit = true;
		}
	}

	/// <summary>
	/// The on branch only clears the other ship bonuses and starts the timer; the scaling itself
	/// happens in Service.
	/// </summary>
	public virtual void BonusShipSize(bool state)
	{
		if (state)
		{
			this.BonusShipBulletTime(false);
			this.BonusShipShield(false);
			this.@object.SetActiveRecursively(false);
			GameManager.instance.bonuses[4].timer = 0.1f;
		}
		else
		{
			// Turning ship size off while it runs does not reset the timer; it jumps to the shrink
			// phase so Service scales the ship back down over 1.5 seconds. On expiry Service has
			// already set the timer to 0, and it stays there.
			if (GameManager.instance.bonuses[4].timer >= 0.1f)
			{
				GameManager.instance.bonuses[4].timer = GameManager.instance.bonuses[4].duration - 1.5f;
			}
			// The particle sizes snap back to their base values right away, even while the mesh is
			// still shrinking.
			GameManager.instance.insideParticleEmitter.minSize = 0.5f;
			GameManager.instance.insideParticleEmitter.maxSize = 1f;
		}
	}

	public virtual void BonusShipBulletTime(bool state)
	{
		if (state)
		{
			this.BonusShipSize(false);
			this.BonusShipShield(false);
			this.@object.SetActiveRecursively(false);
			GameManager.instance.bonuses[5].timer = 0.1f;
			// Only the flag is raised here. The off branch also puts Time.timeScale back to 1.
			GameManager.instance.bulletTime = true;
			GameManager.instance.bulletTimeEmitter.emit = true;
		}
		else
		{
			GameManager.instance.bonuses[5].timer = 0;
			GameManager.instance.bulletTime = false;
			Time.timeScale = 1f;
			GameManager.instance.bulletTimeEmitter.emit = false;
		}
	}

	public virtual void BonusShipShield(bool state)
	{
		if (state)
		{
			this.BonusShipSize(false);
			this.BonusShipBulletTime(false);
			this.@object.SetActiveRecursively(false);
			GameManager.instance.bonuses[6].timer = 0.1f;
			// The shield acts on both sides: each side's emitter and collider are turned on
			// together. The off branch also clears the particles already emitted.
			GameManager.instance.leftShieldObject.GetComponent<ParticleEmitter>().emit = true;
			GameManager.instance.leftShieldObject.GetComponent<Collider>().enabled = true;
			GameManager.instance.rightShieldObject.GetComponent<ParticleEmitter>().emit = true;
			GameManager.instance.rightShieldObject.GetComponent<Collider>().enabled = true;
		}
		else
		{
			GameManager.instance.bonuses[6].timer = 0;
			GameManager.instance.leftShieldObject.GetComponent<ParticleEmitter>().emit = false;
			GameManager.instance.leftShieldObject.GetComponent<ParticleEmitter>().ClearParticles();
			GameManager.instance.leftShieldObject.GetComponent<Collider>().enabled = false;
			GameManager.instance.rightShieldObject.GetComponent<ParticleEmitter>().emit = false;
			GameManager.instance.rightShieldObject.GetComponent<ParticleEmitter>().ClearParticles();
			GameManager.instance.rightShieldObject.GetComponent<Collider>().enabled = false;
		}
	}
}
