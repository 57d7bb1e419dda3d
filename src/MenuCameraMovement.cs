/*
 * Orbits the camera around the point (0,0,4) about world Y at 100 degrees per second, keeping it
 * aimed at that point.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuCameraMovement : MonoBehaviour {
    Transform cacheTransform;
void Awake()
{
    cacheTransform = transform;
}
void Update()
{
    cacheTransform.RotateAround(new Vector3(0,0,4), Vector3.up, 100*Time.deltaTime);
    cacheTransform.LookAt(new Vector3(0,0,4));
}
}
