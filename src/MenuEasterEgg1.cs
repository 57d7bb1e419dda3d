/*
 * Deactivates menuToHide and all its children whenever this object is enabled.
 */
using UnityEngine;

[System.Serializable]
public class MenuEasterEgg1 : MonoBehaviour {
	
	public GameObject menuToHide;
	
	public virtual void  OnEnable (){
		menuToHide.SetActiveRecursively(false);
	}
}
