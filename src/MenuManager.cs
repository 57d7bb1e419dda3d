/*
 * On enable, if both a world and a level are already set above zero, hides the main menu and opens
 * the level chooser.
 */
using UnityEngine;

[System.Serializable]
public class MenuManager : MonoBehaviour {
	
	public GameObject menuMain;
	public GameObject menuChooseLevel;
	
	public virtual void  OnEnable (){
		if(StaticVariables.currentWorld>0 && StaticVariables.currentLevel>0)
		{
			menuMain.SetActiveRecursively(false);
			menuChooseLevel.SetActiveRecursively(true);
		}
	}
	
	public virtual void  OnDisable (){
	}
}
