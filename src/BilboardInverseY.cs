/*
 * Every frame copies the GameManager camera's rotation onto this object, so it keeps facing the
 * same way as the camera.
 */
using System;
using UnityEngine;

[Serializable]
public class BilboardInverseY : MonoBehaviour {
    Transform cacheTransform;
void Awake()
{
    cacheTransform = transform;
}
void Update()
{
    cacheTransform.rotation = GameManager.instance.cameraTransform.rotation;
}
}
