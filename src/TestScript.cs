/*
 * Holds one GameObject reference set in the inspector and has no behaviour.
 */
using System;
using UnityEngine;

[Serializable]
public class TestScript : MonoBehaviour {
public GameObject bbb;
}
