/*
 * Draws the logo centred and scaled by screen width over BASE_WIDTH, then loads MenuMain once two
 * seconds have passed.
 */
using System;
using UnityEngine;

[Serializable]
public class SplashScreen : MonoBehaviour {
float splashTimer;
float horizRatio;

void OnGUI()
{
	Vector3 splashPosition = new Vector3();
	splashPosition.x = 0.5f * Screen.width;
	splashPosition.y = 0.5f * Screen.height;
	if (StaticVariables.logoTexture != null)
		GUI.DrawTexture(new Rect(splashPosition.x-217*horizRatio, splashPosition.y-90*horizRatio, 434*horizRatio, 180*horizRatio), StaticVariables.logoTexture);
}
void Update()
{
	horizRatio = Screen.width/StaticVariables.BASE_WIDTH;
	splashTimer += Time.deltaTime;
	if (splashTimer >= 2)
		Application.LoadLevel("MenuMain");
}
}
