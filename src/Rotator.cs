/*
 * Rotates the object in its local space every frame by the three per-axis speeds, read as degrees
 * per second.
 */
using System;
using UnityEngine;

[Serializable]
public class Rotator : MonoBehaviour {
public float rotationSpeedX;
public float rotationSpeedY;
public float rotationSpeedZ;
    Transform cacheTransform;

void Awake()
{
	cacheTransform = transform;
}
void Update()
{
	cacheTransform.Rotate(new Vector3(rotationSpeedX*Time.deltaTime,rotationSpeedY*Time.deltaTime,rotationSpeedZ*Time.deltaTime));
}
}
