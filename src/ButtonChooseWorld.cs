/*
 * Stores the world number parsed from its string argument as the current world.
 */
using System;
using UnityEngine;

[Serializable]
public class ButtonChooseWorld : MonoBehaviour
{
	public virtual void World(string worldNumber)
	{
		StaticVariables.currentWorld = int.Parse(worldNumber);
	}

	public virtual void Main()
	{
	}

}
