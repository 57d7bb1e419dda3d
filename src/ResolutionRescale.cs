/*
 * Every frame scales the GUITexture's starting pixel inset by screen width divided by
 * StaticVariables.BASE_WIDTH.
 */
using System;
using UnityEngine;

[Serializable]
public class ResolutionRescale : MonoBehaviour {
    float baseWidth;
    Rect startInset;
    Vector3 startPosition;
void Start()
{
    startInset = GetComponent<GUITexture>().pixelInset;
    baseWidth = StaticVariables.BASE_WIDTH;
    startPosition = transform.position;
}
void Update()
{
    Rect inset = startInset;
    float scale = Screen.width / baseWidth;
    float newW = inset.width * scale;
    float newH = inset.height * scale;
    // Position scales by the same factor as size: with base 800 and screen 1600, an inset of
    // (-50,-20,100,40) becomes (-100,-40,200,80).
    float newX = inset.x / inset.width * newW;
    float newY = inset.y / inset.height * newH;
    GetComponent<GUITexture>().pixelInset = new Rect(newX, newY, newW, newH);
}
}
