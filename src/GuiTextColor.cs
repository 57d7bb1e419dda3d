/*
 * On Awake, tints the attached GUIText material with the inspector-set color.
 */
using System;
using UnityEngine;

[Serializable]
public class GuiTextColor : MonoBehaviour {
public Color color = Color.white;
    public void Awake()
    {
        GetComponent<GUIText>().material.color = color;
    }
}
