/*
 * Animates a score label that, once enabled, rises, grows and fades in real time, then deactivates
 * itself after two seconds.
 */
using UnityEngine;

[System.Serializable]
public class ScorePointText : MonoBehaviour {
	
	float timer = 0;
	
	Transform cacheTransform;
	Renderer cacheRenderer;
	
	public virtual void Awake () {
		cacheTransform = transform;
		cacheRenderer  = GetComponent<Renderer>();
	}
	
	public virtual void Update () {
		// Skipping while paused also avoids dividing by zero below.
		if (Time.timeScale == 0)	return;
		if(timer > 0){
			float time = Time.deltaTime;
			// Undoes time scaling so the animation runs in real time.
			if(Time.timeScale != 1.0f)	time *= 1.0f/Time.timeScale;

			timer += time;
			cacheTransform.position = new Vector3(	cacheTransform.position.x,
														cacheTransform.position.y + time,
														cacheTransform.position.z);
			cacheTransform.localScale = new Vector3(1 + timer,1 + timer, 1 + timer);
			
			// Example: timer 1 gives alpha 0.5 and scale 2; timer 2 gives alpha 0.
			float alpha = 1 - timer * 0.5f;
			Color color = cacheRenderer.material.color;
			color.a = alpha;
			cacheRenderer.material.color = color;
		}
		if ( timer >= 2.0f ) {
			timer = 0;
			gameObject.active = false;	
		}
	}
	
	public virtual void OnEnable() {
		// Must start above zero, or Update's animation branch never runs.
		timer = 0.1f;
		float alpha = 1.0f;
		Color color = cacheRenderer.material.color;
		color.a = alpha;
		cacheRenderer.material.color = color;
		cacheTransform.localScale = new Vector3(1,1,1);
	}
}
