/*
 * Once at Start, multiplies the local Y scale by the screen's aspect ratio divided by the base
 * aspect ratio.
 */
using System;
using UnityEngine;

[Serializable]
public class ResolutionRescaleText : MonoBehaviour {
    float baseWidth;
    float baseHeight;
    float baseRatio;
void Start()
{
    baseWidth = StaticVariables.BASE_WIDTH;
    baseHeight = StaticVariables.BASE_HEIGHT;
    baseRatio = baseWidth/baseHeight;
    // Example: a base of 800x600 (1.33) on a 1920x1080 screen (1.78) multiplies the Y scale by
    // about 1.33.
    float ourRatio = Screen.width / (Screen.height * 1.0f);
    transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y * (ourRatio/baseRatio), transform.localScale.z);
}
}
