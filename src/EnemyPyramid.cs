/*
 * Spins its object around Y at rotation degrees per second. A rotation of zero skips the work.
 */
using System;
using UnityEngine;
[Serializable]
public class EnemyPyramid : MonoBehaviour
{
	public float rotation;

	private Transform cacheTransform;

	public virtual void Awake()
	{
		cacheTransform = transform;
	}

	public virtual void Update()
	{
		if (rotation != 0f)
		{
			cacheTransform.Rotate(new Vector3(0f, rotation * Time.deltaTime, 0f));
		}
	}
}
