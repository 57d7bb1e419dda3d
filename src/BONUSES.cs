/*
 * Bonus kinds numbered from zero; the trailing SIZE equals the count of bonuses.
 */
using System;
using UnityEngine;

[Serializable]
public enum BONUSES
{
	FIRE_BALL,
	GIANT_BALL,
	TESLA_BALL,
	SPEED_BALL,
	SHIP_SIZE,
	SHIP_BULLET_TIME,
	SHIP_SHIELD,
	SIZE
}
