/*
 * Draws StaticVariables.logoTexture centred at half the width and 15% of the height, 434 by 180
 * base units scaled by horizRatio, when a logo is set.
 */
using UnityEngine;

[System.Serializable]
public class MenuCredits : MonoBehaviour {
	
	private float horizRatio;

	public virtual void  Update (){
		horizRatio = Screen.width/StaticVariables.BASE_WIDTH;
	}
	
	public virtual void  OnGUI (){
		Vector3 v = new Vector3();
		v.x = 0.5f*Screen.width;
		v.y = 0.15f*Screen.height;
		if (StaticVariables.logoTexture)
			GUI.DrawTexture(new Rect(v.x-217*horizRatio,v.y-90*horizRatio,434*horizRatio,180*horizRatio), StaticVariables.logoTexture);
	}
}
