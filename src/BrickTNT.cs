/*
 * Handles an exploding brick. A ball hit or an enabled tesla or boom trigger calls DestroyBrick.
 * That hides the brick, emits particles, plays a sound and enables boomCollider, so nearby bricks
 * that react to a collider named "BoomCollider" break in a chain. ScaleDownService deactivates the
 * object about 0.9 seconds later.
 */
using System;
using UnityEngine;
[Serializable]
public class BrickTNT : MonoBehaviour
{
	public ParticleEmitter boomEmitter;

	public Collider boomCollider;

	private Transform brickTransform;

	private Collider brickCollider;

	private Rigidbody brickRigidbody;

	private float scaleTimer;

	public virtual void Awake()
	{
		brickTransform = transform;
		brickCollider = GetComponent<Collider>();
		brickRigidbody = GetComponent<Rigidbody>();
		scaleTimer = 0f;
	}

	public virtual void Update()
	{
		ScaleDownService();
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		if (brickCollider.enabled)
		{
			if (collision.gameObject.name == "Ball" || collision.gameObject.name == "SceneBall Blue" || collision.gameObject.name == "SceneBall Red" || collision.gameObject.name == "SceneBall Green")
			{
				DestroyBrick();
			}
		}
	}

	public virtual void OnTriggerEnter(Collider colliderInfo)
	{
		if (colliderInfo.enabled && (colliderInfo.name == "TeslaCollider" || colliderInfo.name == "BoomCollider"))
		{
			DestroyBrick();
		}
	}

	public virtual void DestroyBrick()
	{
		GetComponent<Renderer>().enabled = false;
		brickCollider.enabled = false;
		brickRigidbody.useGravity = false;
		scaleTimer = 0.1f;
		boomEmitter.Emit();
		// This is the collider that neighbouring bricks check for by name in OnTriggerEnter.
		boomCollider.enabled = true;
		AudioManager.instance.PlaySound(AudioManager.instance.soundBoom);
	}

	public virtual void ScaleDownService()
	{
		if (!(scaleTimer <= 0f))
		{
			scaleTimer += Time.deltaTime;
			// The timer starts at 0.1, so deactivation comes about 0.9 seconds after the
			// explosion, leaving the boom collider and particles active in the meantime.
			if (!(scaleTimer < 1f))
			{
				gameObject.SetActiveRecursively(false);
				scaleTimer = 0f;
			}
		}
	}
}
