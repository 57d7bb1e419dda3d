/*
 * On each enable, shows "Level Cleared" or "Level Failed" according to
 * GameManager.instance.gameWin.
 */
using System;
using UnityEngine;

[Serializable]
public class LabelAfterGame : MonoBehaviour
{
    public virtual void OnEnable()
    {
        if (GameManager.instance.gameWin)
            GetComponent<GUIText>().text = "Level Cleared";
        else
            GetComponent<GUIText>().text = "Level Failed";
    }
}
