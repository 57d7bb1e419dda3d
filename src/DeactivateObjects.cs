/*
 * Component with no members; attaching it adds no behaviour by itself.
 */
using System;
using UnityEngine;

[Serializable]
public class DeactivateObjects : MonoBehaviour {
}
