/*
 * Counts frames and shows the rate in the attached GUIText every half second.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent (typeof(GUIText))]
public class FPSDisplayer : MonoBehaviour {

	private float updatePeriod = 0.5f;
	private float nextUpdate;
	private float frames;
	private float fps;

	void Update () {
		frames++;
		if (Time.time >= nextUpdate)  {
			// Adds the overshoot past nextUpdate to the period, so 31 frames over 0.52 s gives
			// 59.6, shown as 60.
			fps = Mathf.Round(frames / (updatePeriod + (Time.time - nextUpdate)));
			GetComponent<GUIText>().text = "FPS: " + fps;
			nextUpdate = Time.time + updatePeriod;
			frames = 0;
		}
	}

}
