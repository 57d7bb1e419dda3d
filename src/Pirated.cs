/*
 * At Start, opens StaticVariables.domain through OpenURLTop; every GUI pass draws a full-width
 * notice label centred vertically.
 */
using System;
using UnityEngine;

[Serializable]
public class Pirated : MonoBehaviour {
    public GUISkin guiSkin;

void Start()
{
	StaticVariables.OpenURLTop(StaticVariables.domain);
}
void OnGUI()
{
		GUI.skin = guiSkin;

		GUI.Label(new Rect(0, Screen.height*0.5f-50, Screen.width, 50), "You can play the game at: www.games-portal.example/anoix", "LabelTitle");
}
}
