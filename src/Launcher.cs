/*
 * Launch pad that scrolls its texture every frame and, when a ball hits it, sends the ball along
 * the pad's forward axis with particles and a sound.
 */
using System;
using UnityEngine;

[Serializable]
public class Launcher : MonoBehaviour {
public float boost;
public float force;
public ParticleEmitter fireEmitter;
    Renderer cacheRenderer;
    float offset;
private void Awake()
{
	cacheRenderer = GetComponent<Renderer>();
}
void Update()
{
	// offset grows without limit at 1.5 units per second, and negating it scrolls the texture
	// toward negative U.
	offset += 1.5f*Time.deltaTime;
	cacheRenderer.material.mainTextureOffset = new Vector2(-offset,0);
}
void OnCollisionEnter(Collision collision){
	if (collision.gameObject.name == "Ball")
	{
		// The player ball gets only a unit-length forward velocity plus the pad's boost on its
		// Ball component, while scene balls get forward times force.
		collision.gameObject.GetComponent<Rigidbody>().velocity = gameObject.transform.TransformDirection(Vector3.forward);

		(collision.gameObject.GetComponent("Ball") as Ball).boost = boost;
		fireEmitter.Emit();
		AudioManager.instance.PlaySound(AudioManager.instance.soundLauncher);
	}
	else if (collision.gameObject.name == "SceneBall Blue" || collision.gameObject.name == "SceneBall Red" || collision.gameObject.name == "SceneBall Green")
	{
		collision.gameObject.GetComponent<Rigidbody>().velocity = gameObject.transform.TransformDirection(Vector3.forward) * force;
		fireEmitter.Emit();
		AudioManager.instance.PlaySound(AudioManager.instance.soundLauncher);
	}
}
}
