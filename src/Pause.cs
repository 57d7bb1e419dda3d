/*
 * Pauses and resumes the game by swapping the UI object above this component for menuToLoad and
 * setting Time.timeScale to 0 or 1. The P key toggles the pause, and losing focus or the
 * application pausing triggers PauseOn.
 */
using System;
using System.Collections;
using UnityEngine;
[Serializable]
public class Pause : MonoBehaviour
{
	public GameObject menuToLoad;

	public virtual void Update()
	{
		if (Input.GetKeyUp(KeyCode.P))
		{
			// Only exact time scales of 0 and 1 are acted on. Any other scale ignores the key.
			if (Time.timeScale == 0)
			{
				PauseOff();
			}
			else if (Time.timeScale == 1f)
			{
				PauseOn();
			}
		}
	}

	public virtual void PauseOn()
	{
		// While a GameManager exists, pausing is refused until its startTimer passes 1.
		if (GameManager.instance && !(GameManager.instance.startTimer > 1f))
		{
			return;
		}
		base.transform.parent.gameObject.SetActiveRecursively(false);
		menuToLoad.SetActiveRecursively(true);
		Time.timeScale = 0f;
		if (GameManager.instance)
		{
			GameManager.instance.labelCountdown.text = string.Empty;
		}
	}

	public virtual void PauseOff()
	{
		base.transform.parent.gameObject.SetActiveRecursively(false);
		menuToLoad.SetActiveRecursively(true);
		Time.timeScale = 1f;
	}

	public virtual IEnumerator OnApplicationPause(bool pause)
	{
		if (pause && GameManager.instance && !(Time.timeScale <= 0f))
		{
			// PauseOn runs one frame after the application pause is reported.
			yield return null;
			PauseOn();
		}
	}

	public virtual void OnApplicationFocus(bool focus)
	{
		if (!focus && GameManager.instance && !(Time.timeScale <= 0f))
		{
			PauseOn();
		}
	}
}
