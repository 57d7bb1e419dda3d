/*
 * Shows the loaded scene's name each time the object is enabled.
 */
using System;
using UnityEngine;

[Serializable]
public class LabelLevelName : MonoBehaviour
{
    public virtual void OnEnable()
    {
        GetComponent<GUIText>().text = Application.loadedLevelName;
    }
}
