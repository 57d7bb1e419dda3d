/*
 * Runs a bonus pickup. StartBonus activates it and launches it in a random horizontal direction.
 * Update spins its mesh and pins its height to the ship's. When the ship touches it,
 * OnTriggerEnter applies the matching effect through GameManager and shows a label. The effect is
 * chosen by comparing this object's name with each entry of GameManager.instance.bonuses, so each
 * pickup object must share its name with exactly the entry whose effect it grants.
 */
using System;
using UnityEngine;
[Serializable]
public class Bonus : MonoBehaviour
{
	public GameObject bonusMesh;

	private Transform cacheTransform;

	private Rigidbody cacheRigidbody;

	private GameObject cacheObject;

	private Transform cacheBonusMeshTransform;

	private Vector3 velocity;

	public virtual void Awake()
	{
		cacheTransform = transform;
		cacheRigidbody = GetComponent<Rigidbody>();
		cacheObject = gameObject;
		cacheBonusMeshTransform = bonusMesh.transform;
	}

	public virtual void Update()
	{
		// Spins the mesh at 500 degrees per second around Y.
		cacheBonusMeshTransform.Rotate(new Vector3(0f, 500f, 0f) * Time.deltaTime);
		// Only Y is overridden, so the pickup keeps its own X and Z drift while staying level with
		// the ship.
		GetComponent<Rigidbody>().MovePosition(new Vector3(GetComponent<Rigidbody>().position.x, GameManager.instance.shipTransform.position.y, GetComponent<Rigidbody>().position.z));
	}

	public virtual void OnTriggerEnter(Collider colliderInfo)
	{
		// Only a collider named "Ship" collects the pickup. Anything else passes through.
		if (!(colliderInfo.name == "Ship"))
		{
			return;
		}
		AudioManager.instance.PlaySound(AudioManager.instance.soundBonus);
		// The count rises before the matching, so it grows even if no entry name matches.
		GameManager.instance.bonusCount = GameManager.instance.bonusCount + 1;
		if (cacheObject.name == GameManager.instance.bonuses[0].@object.name)
		{
			GameManager.instance.bonuses[0].BonusFireBall(true);
			// Ball effects place their label 1.5 units above the current ball. Ship effects at
			// indices 4 to 6 place it 2 units above the ship.
			GameManager.instance.ShowScorePoint("Fire Ball", GameManager.instance.balls[GameManager.instance.currentBall].transform.position + new Vector3(0f, 1.5f, 0f), new Color(1f, 0.85f, 0f));
		}
		else if (cacheObject.name == GameManager.instance.bonuses[1].@object.name)
		{
			GameManager.instance.bonuses[1].BonusGiantBall(true);
			GameManager.instance.ShowScorePoint("Giant Ball", GameManager.instance.balls[GameManager.instance.currentBall].transform.position + new Vector3(0f, 1.5f, 0f), new Color(1f, 1f, 1f));
		}
		else if (cacheObject.name == GameManager.instance.bonuses[2].@object.name)
		{
			GameManager.instance.bonuses[2].BonusTeslaBall(true);
			GameManager.instance.ShowScorePoint("Lightning Ball", GameManager.instance.balls[GameManager.instance.currentBall].transform.position + new Vector3(0f, 1.5f, 0f), new Color(0.58f, 0.58f, 1f));
		}
		else if (cacheObject.name == GameManager.instance.bonuses[3].@object.name)
		{
			GameManager.instance.bonuses[3].BonusSpeedBall(true);
			GameManager.instance.ShowScorePoint("Speed Ball", GameManager.instance.balls[GameManager.instance.currentBall].transform.position + new Vector3(0f, 1.5f, 0f), new Color(0f, 0.72f, 1f));
		}
		else if (cacheObject.name == GameManager.instance.bonuses[4].@object.name)
		{
			GameManager.instance.bonuses[4].BonusShipSize(true);
			GameManager.instance.ShowScorePoint("Giant Ship", GameManager.instance.shipTransform.position + new Vector3(0f, 2f, 0f), new Color(1f, 1f, 1f));
		}
		else if (cacheObject.name == GameManager.instance.bonuses[5].@object.name)
		{
			GameManager.instance.bonuses[5].BonusShipBulletTime(true);
			GameManager.instance.ShowScorePoint("Bullet Time", GameManager.instance.shipTransform.position + new Vector3(0f, 2f, 0f), new Color(0f, 0.72f, 1f));
		}
		else if (cacheObject.name == GameManager.instance.bonuses[6].@object.name)
		{
			GameManager.instance.bonuses[6].BonusShipShield(true);
			GameManager.instance.ShowScorePoint("Shields", GameManager.instance.shipTransform.position + new Vector3(0f, 2f, 0f), new Color(0.58f, 0.58f, 1f));
		}
	}

	public virtual void StartBonus(Vector3 position)
	{
		gameObject.SetActiveRecursively(true);
		// The heading is uniform over 0 to 360 degrees and is turned into a forward vector scaled
		// by GameManager.instance.bonusSpeed.
		float heading = UnityEngine.Random.value * 360f;
		Vector3 eulerAngles = cacheTransform.eulerAngles;
		eulerAngles.y = heading;
		cacheTransform.eulerAngles = eulerAngles;
		velocity = cacheTransform.TransformDirection(Vector3.forward) * GameManager.instance.bonusSpeed;
		cacheRigidbody.velocity = velocity;
		// The position is set after the velocity, so the pickup starts its drift from the given
		// point.
		cacheTransform.position = position;
	}
}
