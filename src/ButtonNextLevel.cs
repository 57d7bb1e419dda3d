/*
 * Hides itself when it is enabled unless the game was won. NextLevel restores normal time, swaps
 * this menu for the loading menu and asks GameManager to load the next level.
 */
using System;
using UnityEngine;

[Serializable]
public class ButtonNextLevel : MonoBehaviour
{
	public GameObject menuLoading;

	public virtual void OnEnable()
	{
		if (!GameManager.instance.gameWin)
		{
			base.gameObject.SetActiveRecursively(false);
		}
	}

	public virtual void NextLevel()
	{
		Time.timeScale = 1f;
		base.transform.parent.gameObject.SetActiveRecursively(false);
		this.menuLoading.SetActiveRecursively(true);
		GameManager.instance.LoadNextLevel();
	}

	public virtual void Main()
	{
	}

}
