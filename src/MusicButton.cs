/*
 * Toggles music from a button whose stop icon is visible exactly when music is off. Start and
 * OnEnable sync the icon from AudioManager.musicEnabled.
 */
using System;
using UnityEngine;
[Serializable]
public class MusicButton : MonoBehaviour
{
	public GameObject iconStop;

	public virtual void Start()
	{
		if (AudioManager.musicEnabled != 0)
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

	public virtual void MusicState()
	{
		iconStop.GetComponent<GUITexture>().enabled = !iconStop.GetComponent<GUITexture>().enabled;
		// The icon is flipped first, and its new hidden state is passed on as "music on".
		AudioManager.instance.SetMusicState(!iconStop.GetComponent<GUITexture>().enabled);
	}
}
