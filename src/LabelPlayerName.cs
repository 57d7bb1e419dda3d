/*
 * Every frame, shows the logged-in Idnet user's nickname, or an empty string when no one is logged
 * in.
 */
using System;
using Idnet;

[Serializable]
public class LabelPlayerName : UnityEngine.MonoBehaviour
{
    public virtual void Update()
    {
        if (User.LoggedIn())
            GetComponent<UnityEngine.GUIText>().text = User.Current.Nickname;
        else
            GetComponent<UnityEngine.GUIText>().text = string.Empty;
    }
}
