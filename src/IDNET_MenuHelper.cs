/*
 * Parameterless menu actions that suit being called by name, for example through Button_OLD's
 * SendMessage: IDNETManager windows, fullscreen, the settings flag and menu swaps.
 * AudioManager.instance.onlineSlot is the shared state. OnlineSlot sets it to 1 only for a
 * logged-in user and LocalSlot sets it to 0. SubmitScore reads it to choose between posting a
 * score and logging in.
 */
using System;
using UnityEngine;

[Serializable]
public class IDNET_MenuHelper : MonoBehaviour
{
    public GameObject menuToLoadWhenLogged;
    public GameObject menuToLoad;

    public virtual void ShowLoginRegisterWindow()
    {
        IDNETManager.instance.LoginRegisterExampleCode();
    }

    /// <summary>
    /// A score is posted only for a logged-in user on the online slot. Otherwise any session is
    /// logged out and the login window opens, and MenuEnd posts the score after the login.
    /// </summary>
    public virtual void SubmitScore()
    {
        if (Idnet.User.LoggedIn() && AudioManager.instance.onlineSlot == 1)
        {
            if (GameManager.instance)
                IDNETManager.instance.PostScoreExampleCode((int)GameManager.instance.overallHighScore);
        }
        else
        {
            if (Idnet.User.LoggedIn()) IDNETManager.instance.LogoutExampleCode();
            IDNETManager.instance.submitScoreAfterLogin = true;
            IDNETManager.instance.LoginRegisterExampleCode();
        }
    }

    public virtual void ShowHighScoresWindow()
    {
        IDNETManager.instance.LeaderboardExampleCode();
    }

    public virtual void ShowAchivementsWindow()
    {
        IDNETManager.instance.ListAchievementsExampleCode();
    }

    public virtual void OpenIDNETLink()
    {
        StaticVariables.OpenURLTop("http://www.id.net");
    }

    public virtual void SwitchFullscreen()
    {
        // Uses the last entry of Screen.resolutions with the fullscreen flag inverted; when the
        // list is empty, only the flag is toggled.
        var resolutions = Screen.resolutions;

        if (resolutions.Length > 0)
            Screen.SetResolution(
                resolutions[resolutions.Length - 1].width,
                resolutions[resolutions.Length - 1].height,
                !Screen.fullScreen,
                resolutions[resolutions.Length - 1].refreshRate);
        else
            Screen.fullScreen = !Screen.fullScreen;
    }

    public virtual void Play()
    {
        if (menuToLoad)
        {
            // Play, OnlineSlot and LocalSlot each hide the whole root hierarchy before showing
            // menuToLoad; when menuToLoad is unset, nothing is hidden.
            transform.root.gameObject.SetActiveRecursively(false);
            menuToLoad.SetActiveRecursively(true);
        }
    }

    public virtual void SettingsMenuChange()
    {
        AudioManager.instance.showSettingsMenu = !AudioManager.instance.showSettingsMenu;
    }

    public virtual void OnlineSlot()
    {
        // Without a login, only the login window opens; the slot and the current menu stay
        // unchanged here.
        if (!Idnet.User.LoggedIn())
        {
            ShowLoginRegisterWindow();
        }
        else
        {
            AudioManager.instance.onlineSlot = 1;

            if (menuToLoad)
            {
                transform.root.gameObject.SetActiveRecursively(false);
                menuToLoad.SetActiveRecursively(true);
            }
        }
    }

    public virtual void LocalSlot()
    {
        AudioManager.instance.onlineSlot = 0;

        if (menuToLoad)
        {
            transform.root.gameObject.SetActiveRecursively(false);
            menuToLoad.SetActiveRecursively(true);
        }
    }

    public virtual void Logout()
    {
        IDNETManager.instance.LogoutExampleCode();
    }

    public virtual void AchOff()
    {
        // Clears the flag that makes MenuAfterGame skip drawing stars and the nickname.
        GameManager.instance.showAchPopup = false;
    }
}
