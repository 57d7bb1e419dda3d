/*
 * Achievement flags are distinct powers of two, so several combine into one bitmask.
 */
using System;
using UnityEngine;

[Serializable]
public enum Achivements
{
	Freshman = 1,
	Perfect = 2,
	BadBoy = 4,
	GoodBoy = 8,
	Storm = 16,
	NiceTime = 32,
	BadTime = 64,
	Amazing = 128,
	Climber = 256,
	BounceMaster = 512
}
