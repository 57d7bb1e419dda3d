/*
 * On Awake, tints the attached renderer's material with the inspector-set color.
 */
using System;
using UnityEngine;

[Serializable]
public class TextMeshColor : MonoBehaviour {
public Color color = Color.white;
    void Awake()
    {
        GetComponent<Renderer>().material.color = color;
    }
}
