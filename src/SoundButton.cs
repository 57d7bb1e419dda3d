/*
 * Toggles sound effects from a button whose stop icon is visible exactly when sound is off. Start
 * and OnEnable sync the icon from AudioManager.soundEnabled.
 */
using System;
using UnityEngine;
[Serializable]
public class SoundButton : MonoBehaviour
{
	public GameObject iconStop;

	public virtual void Start()
	{
		if (AudioManager.soundEnabled != 0)
		{
			iconStop.GetComponent<GUITexture>().enabled = false;
		}
		else
		{
			iconStop.GetComponent<GUITexture>().enabled = true;
		}
	}

	public virtual void OnEnable()
	{
		Start();
	}

	public virtual void SoundState()
	{
		iconStop.GetComponent<GUITexture>().enabled = !iconStop.GetComponent<GUITexture>().enabled;
		// The icon is flipped first, and its new hidden state is passed on as "sound on".
		AudioManager.instance.SetSoundState(!iconStop.GetComponent<GUITexture>().enabled);
	}
}
