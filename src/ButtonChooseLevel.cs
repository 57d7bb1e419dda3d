/*
 * Handlers called by name: LoadLevel builds a scene name from the world and level and loads it,
 * and Back reopens the world menu that covers the current world.
 */
using System;
using UnityEngine;

[Serializable]
public class ButtonChooseLevel : MonoBehaviour
{
	public GameObject menuChooseWorld1_4;

	public GameObject menuChooseWorld5_8;

	public virtual void LoadLevel(string levelNumber)
	{
		if (StaticVariables.currentWorld >= 0)
		{
			// int.Parse throws on text that is not a number. With world 2 and level 7 the scene
			// name is "2-7".
			StaticVariables.currentLevel = int.Parse(levelNumber);
			string levelName = string.Empty;
			levelName += StaticVariables.currentWorld;
			levelName += "-";
			levelName += StaticVariables.currentLevel;
			Application.LoadLevel(levelName);
		}
	}

	public virtual void Back()
	{
		// Any world up to 4, including the unset -1, goes back to the first menu; worlds 5 to 8 go
		// to the second.
		if (StaticVariables.currentWorld <= 4)
		{
			base.transform.parent.gameObject.SetActiveRecursively(false);
			this.menuChooseWorld1_4.SetActiveRecursively(true);
		}
		else if (StaticVariables.currentWorld <= 8)
		{
			base.transform.parent.gameObject.SetActiveRecursively(false);
			this.menuChooseWorld5_8.SetActiveRecursively(true);
		}
	}

	public virtual void Main()
	{
	}

}
