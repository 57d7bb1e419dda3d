/*
 * Shows one of two icons for the input mode: the keyboard icon when
 * AudioManager.mouseControlEnabled is 0, the mouse icon otherwise, and applies this again on every
 * enable. ControlState swaps both icons and passes the mouse icon's new visibility to
 * AudioManager, which keeps the icons and the setting in step.
 */
using System;
using UnityEngine;

[Serializable]
public class ButtonControl : MonoBehaviour
{
    public GameObject iconKeyboard;
    public GameObject iconMouse;

    public virtual void Start()
    {
        if (AudioManager.mouseControlEnabled == 0)
        {
            iconKeyboard.GetComponent<GUITexture>().enabled = true;
            iconMouse.GetComponent<GUITexture>().enabled = false;
        }
        else
        {
            iconKeyboard.GetComponent<GUITexture>().enabled = false;
            iconMouse.GetComponent<GUITexture>().enabled = true;
        }
    }

    public virtual void OnEnable()
    {
        Start();
    }

    public virtual void ControlState()
    {
        iconKeyboard.GetComponent<GUITexture>().enabled = !iconKeyboard.GetComponent<GUITexture>().enabled;
        iconMouse.GetComponent<GUITexture>().enabled = !iconMouse.GetComponent<GUITexture>().enabled;
        AudioManager.instance.SetMouseControlState(iconMouse.GetComponent<GUITexture>().enabled);
    }
}
