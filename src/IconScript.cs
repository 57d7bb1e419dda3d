/*
 * On Awake, sets the scene's ambient light to a mid grey.
 */
using System;
using UnityEngine;

[Serializable]
public class IconScript : MonoBehaviour {
void Awake()
{
RenderSettings.ambientLight = new Color(0.6f, 0.6f, 0.6f, 1.0f);
}
}
