/*
 * Holds one ball's object, transform, rigidbody and Ball component, and handles its respawn and
 * delayed shutdown. Respawn turns the ball on and resets its pose, speed, motion and particle
 * effects. BeginDeactivation starts a timer that Service moves forward on each call until the ball
 * is switched off, and a static counter goes up on respawn and down when deactivation starts.
 */
using System;
using UnityEngine;

[Serializable]
public class BallHelper
{
	[NonSerialized]
	public static int counter;

	public GameObject @object;

	public Transform transform;

	public Rigidbody rigidbody;

	public Ball ballComponent;

	public float deactivationTimer;

	public virtual void Service()
	{
		// The timer only counts once BeginDeactivation has set it to 0.1, and it switches the
		// object off at 2, so about 1.9 seconds of game time pass before the ball disappears.
		if (this.deactivationTimer >= 0.1f)
		{
			this.deactivationTimer += Time.deltaTime;
			if (this.deactivationTimer >= 2f)
			{
				this.@object.SetActiveRecursively(false);
				this.deactivationTimer = 0;
			}
		}
	}

	public virtual void Respawn(Transform ballRespawnTransform, float ballSpeedStart, Vector3 centerPointPosition)
	{
		this.@object.SetActiveRecursively(true);
		this.deactivationTimer = 0;
		this.transform.position = ballRespawnTransform.position;
		this.transform.rotation = ballRespawnTransform.rotation;
		this.ballComponent.ballSpeed = ballSpeedStart;
		this.transform.LookAt(centerPointPosition);
		this.rigidbody.velocity = ballRespawnTransform.TransformDirection(Vector3.forward);
		this.rigidbody.angularVelocity = Vector3.zero;
		this.ballComponent.ShadowService();
		BallHelper.counter++;
		this.ballComponent.fireEmitter.ClearParticles();
		this.ballComponent.teslaEmitter.ClearParticles();
		this.ballComponent.speedEmitter.ClearParticles();
	}

	public virtual void BeginDeactivation()
	{
		this.deactivationTimer = 0.1f;
		// This guard keeps the shared counter at zero or above.
		if (BallHelper.counter > 0)
		{
			BallHelper.counter--;
		}
	}
}
