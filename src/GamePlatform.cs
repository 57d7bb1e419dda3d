/*
 * Names two distribution platforms: the game's own website and Kongregate.
 */
using System;
using UnityEngine;

[Serializable]
public enum GamePlatform
{
	MyWebsite,
	Kongregate
}
