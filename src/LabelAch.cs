/*
 * Mirrors GameManager.instance.unlockedAchStr into this GUIText on enable and every frame.
 */
using System;
using UnityEngine;

[Serializable]
public class LabelAch : MonoBehaviour
{
    public virtual void OnEnable()
    {
        Update();
    }

    public virtual void Update()
    {
        GetComponent<GUIText>().text = GameManager.instance.unlockedAchStr;
    }
}
