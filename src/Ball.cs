/*
 * Drives a physics ball at a speed of ballSpeed plus a decaying boost, keeps a flat shadow under
 * it and raises ballSpeed after collisions. Update runs a cooldown timer and places the shadow.
 * FixedUpdate rewrites the rigidbody velocity on every physics step, and OnCollisionEnter starts
 * the cooldown.
 */
using System;
using UnityEngine;
[Serializable]
public class Ball : MonoBehaviour
{
	public GameObject shadowObject;

	public ParticleEmitter normalEmitter;

	public ParticleEmitter fireEmitter;

	public ParticleEmitter teslaEmitter;

	public ParticleEmitter speedEmitter;

	public float startShadowPositionY;

	public GameObject normalBallMesh;

	public GameObject fireBallMesh;

	public GameObject teslaBallMesh;

	public GameObject teslaCollider;

	[NonSerialized]
	public float ballSpeed;

	[NonSerialized]
	public float boost;

	private float speedTimer;

	private Rigidbody rigidbodyCache;

	private Transform ballTransform;

	private Transform shadowTransform;

	private Renderer shadowRenderer;

	public virtual void Awake()
	{
		ballSpeed = 0f;
		speedTimer = 0f;
		rigidbodyCache = GetComponent<Rigidbody>();
		ballTransform = transform;
		shadowTransform = shadowObject.transform;
		shadowRenderer = shadowObject.GetComponent<Renderer>();
		// Everything is cleared first, so the normal mesh is the only thing left showing.
		HideAllChildren();
		normalBallMesh.GetComponent<Renderer>().enabled = true;
	}

	public virtual void Update()
	{
		// Zero means there is no cooldown. Once a collision sets the timer to 0.1, it grows each
		// frame and resets after passing 1, so speed rises at most about once every 0.9 seconds.
		if (speedTimer != 0f)
		{
			speedTimer += Time.deltaTime;
		}
		if (!(speedTimer <= 1f))
		{
			speedTimer = 0f;
		}
		shadowTransform.position = new Vector3(ballTransform.position.x, startShadowPositionY, ballTransform.position.z);
		shadowTransform.rotation = Quaternion.identity;
		ShadowService();
	}

	public virtual void FixedUpdate()
	{
		// When both horizontal components are under 0.1, each axis gets a 50% chance of a 0.1
		// nudge, so the normalize below has a direction to scale.
		if (!(Mathf.Abs(rigidbodyCache.velocity.z) >= 0.1f) && !(Mathf.Abs(rigidbodyCache.velocity.x) >= 0.1f))
		{
			float chance = UnityEngine.Random.Range(0f, 1f);
			if (!(chance >= 0.5f))
			{
				Vector3 velocity = rigidbodyCache.velocity;
				velocity.z = 0.1f;
				rigidbodyCache.velocity = velocity;
			}
			chance = UnityEngine.Random.Range(0f, 1f);
			if (!(chance >= 0.5f))
			{
				Vector3 velocity = rigidbodyCache.velocity;
				velocity.x = 0.1f;
				rigidbodyCache.velocity = velocity;
			}
		}
		if (!(boost <= 0f))
		{
			// The boost drains at 3.5 per second, so a boost of 3.5 is gone after one second.
			boost -= Time.deltaTime * 3.5f;
			if (!(boost >= 0f))
			{
				boost = 0f;
			}
		}
		// Only the direction survives. The magnitude is ballSpeed + boost, so 10 + 2 gives 12.
		rigidbodyCache.velocity = rigidbodyCache.velocity.normalized * (ballSpeed + boost);
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		if (speedTimer == 0f && !(ballSpeed >= GameManager.instance.ballMaxSpeed))
		{
			ballSpeed += 0.1f;
			speedTimer = 0.1f;
		}
		if (collision.gameObject.name == "Brick Normal" || collision.gameObject.name.StartsWith("FloorBorderWall"))
		{
			AudioManager.instance.PlaySound(AudioManager.instance.soundHit3);
		}
	}

	public virtual void ShadowService()
	{
		// The shadow grows by 0.1 per unit of height, capped at 5, and fades at the same rate: 2
		// units up gives a scale of 0.7 and an alpha of 0.8.
		float scale = 0.5f + (ballTransform.position.y - startShadowPositionY) * 0.1f;
		if (!(scale <= 5f))
		{
			scale = 5f;
		}
		shadowTransform.localScale = new Vector3(scale, scale, scale);
		float a = 1f - (ballTransform.position.y - startShadowPositionY) * 0.1f;
		Color color = shadowRenderer.material.color;
		color.a = a;
		shadowRenderer.material.color = color;
	}

	public virtual void HideAllChildren()
	{
		normalBallMesh.GetComponent<Renderer>().enabled = false;
		fireBallMesh.GetComponent<Renderer>().enabled = false;
		teslaBallMesh.GetComponent<Renderer>().enabled = false;
		teslaCollider.GetComponent<Collider>().enabled = false;
		normalEmitter.emit = false;
		fireEmitter.emit = false;
		teslaEmitter.emit = false;
		speedEmitter.emit = false;
	}
}
