/*
 * Handles a brick that breaks when hit by one of the named balls, or when it overlaps an enabled
 * tesla or boom trigger. Start adds the brick to GameManager's bricksLeft and bricksCount, and
 * DestroyBrick removes it from bricksLeft. Disabling the collider marks the brick as destroyed and
 * blocks repeat hits. After that, ScaleDownService sinks and spins it until it drops out of view,
 * and then deactivates it.
 */
using System;
using UnityEngine;
[Serializable]
public class Brick : MonoBehaviour
{
	public bool solidBrick;

	public GameObject solidBrick1;

	public GameObject solidBrick2;

	public GameObject solidBrick3;

	public GameObject solidBrick4;

	public int brickHitTimes;

	private Transform brickTransform;

	private Collider brickCollider;

	private Rigidbody brickRigidbody;

	private float startPosY;

	private float scaleTimer;

	private int solidBrickState;

	public Brick()
	{
		// An ordinary brick breaks after this many ball hits. The default of 1 means a single hit.
		brickHitTimes = 1;
	}

	public virtual void Awake()
	{
		brickTransform = transform;
		brickCollider = GetComponent<Collider>();
		brickRigidbody = GetComponent<Rigidbody>();
		scaleTimer = 0f;
		// A solid brick starts on its first visual stage, and each hit swaps the stage shown.
		if (solidBrick)
		{
			solidBrick1.active = true;
			solidBrick2.active = false;
			solidBrick3.active = false;
			solidBrick4.active = false;
		}
	}

	public virtual void Start()
	{
		GameManager.instance.bricksLeft = GameManager.instance.bricksLeft + 1;
		GameManager.instance.bricksCount = GameManager.instance.bricksCount + 1;
	}

	public virtual void Update()
	{
		ScaleDownService();
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		// A disabled collider means DestroyBrick has already run, so further contacts are ignored.
		if (!brickCollider.enabled)
		{
			return;
		}
		if (collision.gameObject.name == "Ball" || collision.gameObject.name == "SceneBall Blue" || collision.gameObject.name == "SceneBall Red" || collision.gameObject.name == "SceneBall Green")
		{
			if (solidBrick)
			{
				solidBrickState++;
				if (solidBrickState == 1)
				{
					solidBrick1.active = false;
					solidBrick2.active = true;
					solidBrickState = 2;
				}
				if (solidBrickState == 2)
				{
					solidBrick2.active = false;
					solidBrick3.active = true;
					AudioManager.instance.PlaySound(AudioManager.instance.soundHit2);
				}
				if (solidBrickState == 3)
				{
					solidBrick3.active = false;
					solidBrick4.active = true;
					AudioManager.instance.PlaySound(AudioManager.instance.soundHit2);
				}
				if (solidBrickState >= 4)
				{
					DestroyBrick();
				}
			}
			else
			{
				brickHitTimes--;
				// A brick with brickHitTimes of 3 plays the hit sound twice and breaks on the
				// third hit.
				if (brickHitTimes < 1)
				{
					DestroyBrick();
				}
				else
				{
					AudioManager.instance.PlaySound(AudioManager.instance.soundHit2);
				}
			}
		}
	}

	public virtual void OnTriggerEnter(Collider colliderInfo)
	{
		if (brickCollider.enabled && colliderInfo.enabled && (colliderInfo.name == "TeslaCollider" || colliderInfo.name == "BoomCollider"))
		{
			DestroyBrick();
		}
	}

	public virtual void DestroyBrick()
	{
		AudioManager.instance.PlaySound(AudioManager.instance.soundHit1);
		// Turning off the collider and gravity lets ScaleDownService move the brick by hand with
		// no physics interference.
		brickCollider.enabled = false;
		brickRigidbody.useGravity = false;
		startPosY = brickTransform.position.y;
		scaleTimer = 0.1f;
		// About a one-in-three chance of dropping a bonus.
		if (UnityEngine.Random.Range(0f, 1f) > 0.66f)
		{
			GameObject bonusObject = null;
			int tries = 0;
			// The loop picks random bonus slots and launches the first inactive one. It gives up
			// after 20 tries, so no bonus appears when every slot is busy.
			while (true)
			{
				bonusObject = GameManager.instance.bonuses[UnityEngine.Random.Range(0, (int)BONUSES.SIZE)].@object;
				if (!bonusObject.active)
				{
					(bonusObject.GetComponent("Bonus") as Bonus).StartBonus(brickTransform.position);
					break;
				}
				tries++;
				if (!(!bonusObject.active || tries >= 20))
				{
					continue;
				}
				break;
			}
		}
		GameManager.instance.AddScore(brickTransform.position);
		GameManager.instance.bricksLeft = GameManager.instance.bricksLeft - 1;
	}

	public virtual void ScaleDownService()
	{
		if (!(scaleTimer <= 0f))
		{
			scaleTimer += Time.deltaTime;
			// The brick falls 2 units per second from where it broke. Starting at y 0, it passes
			// -4 once scaleTimer reaches 2, roughly 1.9 seconds later, and is then deactivated.
			float y = startPosY - scaleTimer * 2f;
			Vector3 position = brickTransform.position;
			position.y = y;
			brickTransform.position = position;
			if (!(brickTransform.position.y >= -4f))
			{
				gameObject.SetActiveRecursively(false);
				scaleTimer = 0f;
			}
			brickTransform.Rotate(new Vector3(0f, 360f * Time.deltaTime, 0f));
		}
	}
}
