/*
 * Every frame sets the icon's x to 0.5 plus half of GameManager.publicRotationDelta, so a delta of
 * -1 maps to 0 and 1 maps to 1.
 */
using System;
using UnityEngine;

[Serializable]
public class SpeedoMeter : MonoBehaviour {
public GameObject icon;
    Transform iconTransform;
void Awake()
{
	iconTransform = icon.transform;
}
void Update()
{
	float iconX = 0.5f + GameManager.instance.publicRotationDelta * 0.5f;
	Vector3 tempPos = iconTransform.position;
	tempPos.x = iconX;
	iconTransform.position = tempPos;
}
}
