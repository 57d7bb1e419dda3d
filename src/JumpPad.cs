/*
 * Bounce pad: when the object named Ball or one of the three SceneBall objects hits it, only that
 * body's vertical velocity is replaced with an upward speed, then fire particles and a jump sound
 * play. Every frame it also spins one full turn per second around its local Y axis and steps its
 * material colour through a 0.4-second cycle chosen by colorName.
 */
using System;
using UnityEngine;

[Serializable]
public class JumpPad : MonoBehaviour {
/// <summary>
/// Upward speed given to the object named Ball; forceSceneBall is used for the SceneBall objects
/// instead.
/// </summary>
public float force;
public float forceSceneBall;
public string colorName;
public ParticleEmitter fireEmitter;
    Transform cacheTransform;
    Renderer cacheRenderer;
    float colorTimer;

void Awake()
{
	cacheTransform = transform;
	cacheRenderer = GetComponent<Renderer>();
}
void OnCollisionEnter(Collision collision){
	if (collision.gameObject.name == "Ball")
	{
		// Horizontal velocity is kept, so (3,-8,5) with force 20 becomes (3,20,5).
		collision.gameObject.GetComponent<Rigidbody>().velocity =  new Vector3(collision.gameObject.GetComponent<Rigidbody>().velocity.x, force, collision.gameObject.GetComponent<Rigidbody>().velocity.z);
		fireEmitter.Emit();
		AudioManager.instance.PlaySound(AudioManager.instance.soundJumpPad);
	}
	else if (collision.gameObject.name == "SceneBall Blue" || collision.gameObject.name == "SceneBall Red" || collision.gameObject.name == "SceneBall Green")
	{
		collision.gameObject.GetComponent<Rigidbody>().velocity =  new Vector3(collision.gameObject.GetComponent<Rigidbody>().velocity.x, forceSceneBall, collision.gameObject.GetComponent<Rigidbody>().velocity.z);
		fireEmitter.Emit();
		AudioManager.instance.PlaySound(AudioManager.instance.soundJumpPad);
	}
}
void Update()
{
	cacheTransform.Rotate(new Vector3(0,360*Time.deltaTime,0));
	colorTimer += Time.deltaTime;
	// Wrapping at 0.4 s gives four 0.1 s colour steps per cycle.
	if (colorTimer >= 0.4f)
		colorTimer = 0;
	// Any colorName other than Green or Blue leaves the material colour untouched.
	if (colorName == "Green")
	{
		if (colorTimer <= 0.1f)
		{
			cacheRenderer.material.color = new Color(0,1,1);
		}
		else if (colorTimer <= 0.2f)
		{
			cacheRenderer.material.color = new Color(0.5f,1,1);
		}
		else if (colorTimer <= 0.3f)
		{
			cacheRenderer.material.color = new Color(1,1,1);
		}
		else if (colorTimer <= 0.4f)
		{
			cacheRenderer.material.color = new Color(0.5f,1,1);
		}
	}
	else if (colorName == "Blue")
	{
		if (colorTimer <= 0.1f)
		{
			cacheRenderer.material.color = new Color(1,1,1);
		}
		else if (colorTimer <= 0.2f)
		{
			cacheRenderer.material.color = new Color(1,0,1);
		}
		else if (colorTimer <= 0.3f)
		{
			cacheRenderer.material.color = new Color(1,1,1);
		}
		else if (colorTimer <= 0.4f)
		{
			cacheRenderer.material.color = new Color(1,0,1);
		}
	}
}
}
