/*
 * Each frame, recomputes horizRatio as the screen width over StaticVariables.BASE_WIDTH.
 */
using UnityEngine;

[System.Serializable]
public class MenuHelp : MonoBehaviour {
	
	private float horizRatio;

	public virtual void  Update (){
		horizRatio = Screen.width/StaticVariables.BASE_WIDTH;
	}

	public virtual void  OnGUI (){
		Vector3 v = new Vector3();
		v.x = 0.5f*Screen.width;
		v.y = 0.35f*Screen.height;
	}
}
