/*
 * Shows a world's progress as "opened/total" levels. When a fully opened world's last level has
 * stars, this label and labelWorld turn gold. Start shows the local PlayerPrefs copy first. For a
 * logged-in player on the online slot, a coroutine then fetches the same keys from IDNETManager,
 * caches them locally with the guest suffix and redraws. World 2 with 8 of 8 levels open uses
 * "2_openLevels" and "2-8_stars".
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class LabelWorldOpen : MonoBehaviour
{
    public int worldNumber;
    public GameObject labelWorld;

    public LabelWorldOpen()
    {
        // -1 means no world is assigned, so Start returns before anything is read or started.
        worldNumber = -1;
    }

    public virtual void Start()
    {
        if (worldNumber < 0) return;

        string availableLevelsKeyS = string.Empty;
        availableLevelsKeyS += worldNumber;
        availableLevelsKeyS += "_openLevels";
        // Defaults to 1, so a world with no saved progress shows one level open.
        int availableLevels =
            PlayerPrefs.GetInt(availableLevelsKeyS + StaticVariables.GuestSuffix(), 1);

        string labelWorldStr = string.Empty;
        labelWorldStr += availableLevels;
        labelWorldStr += "/";
        // worldNumber counts from 1 here; world 2 with 3 levels open out of 10 reads "3/10".
        labelWorldStr += StaticVariables.levelsPerWorld[worldNumber - 1];
        GetComponent<GUIText>().text = labelWorldStr;

        var stars = 0;

        // Stars are read only when every level is open, and only for the last level; otherwise the
        // colors are left unchanged.
        if (availableLevels == StaticVariables.levelsPerWorld[worldNumber - 1])
        {
            string avaLevelsStarKeyS = string.Empty;
            avaLevelsStarKeyS += worldNumber;
            avaLevelsStarKeyS += "-";
            avaLevelsStarKeyS += availableLevels;
            avaLevelsStarKeyS += "_stars";

            stars = PlayerPrefs.GetInt(avaLevelsStarKeyS + StaticVariables.GuestSuffix());

            if (stars > 0)
            {
                GetComponent<GUIText>().material.color = new Color(1.0f, 0.85f, 0);
                labelWorld.GetComponent<GUIText>().material.color = new Color(1.0f, 0.85f, 0);
            }
            else
            {
                GetComponent<GUIText>().material.color = new Color(1.0f, 1.0f, 1.0f);
                labelWorld.GetComponent<GUIText>().material.color = new Color(1.0f, 1.0f, 1.0f);
            }
        }

        // Starts with the local values as seeds, so the label keeps local data until the online
        // values arrive.
        base.StartCoroutine(LoadFromIDNET(availableLevels, stars));
    }

    public virtual IEnumerator LoadFromIDNET(int availableLevels, int stars)
    {
        if (Idnet.User.LoggedIn() && (AudioManager.instance.onlineSlot == 1))
        {
            {
                if (worldNumber < 0) yield break;

                string availableLevelsKeyS = string.Empty;
                availableLevelsKeyS += worldNumber;
                availableLevelsKeyS += "_openLevels";
                // GetInt starts the request; KeyToValue is polled once per frame until it delivers
                // the value into availableLevels. The remote key has no guest suffix, but the
                // local one does.
                IDNETManager.instance.GetInt(availableLevelsKeyS);
                while (!IDNETManager.instance.KeyToValue(availableLevelsKeyS, ref availableLevels))
                    yield return null;

                PlayerPrefs.SetInt(availableLevelsKeyS + StaticVariables.GuestSuffix(),
                    availableLevels);

                string labelWorldStr = string.Empty;
                labelWorldStr += availableLevels;
                labelWorldStr += "/";
                labelWorldStr += StaticVariables.levelsPerWorld[worldNumber - 1];
                GetComponent<GUIText>().text = labelWorldStr;

                if (availableLevels == StaticVariables.levelsPerWorld[worldNumber - 1])
                {
                    string avaLevelsStarKeyS = string.Empty;
                    avaLevelsStarKeyS += worldNumber;
                    avaLevelsStarKeyS += "-";
                    avaLevelsStarKeyS += availableLevels;
                    avaLevelsStarKeyS += "_stars";

                    IDNETManager.instance.GetInt(avaLevelsStarKeyS);
                    while (!IDNETManager.instance.KeyToValue(avaLevelsStarKeyS, ref stars)) yield return null;

                    PlayerPrefs.SetInt(avaLevelsStarKeyS + StaticVariables.GuestSuffix(),
                        stars);

                    if (stars > 0)
                    {
                        GetComponent<GUIText>().material.color = new Color(1.0f, 0.85f, 0);
                        labelWorld.GetComponent<GUIText>().material.color = new Color(1.0f, 0.85f, 0);
                    }
                    else
                    {
                        GetComponent<GUIText>().material.color = new Color(1.0f, 1.0f, 1.0f);
                        labelWorld.GetComponent<GUIText>().material.color = new Color(1.0f, 1.0f, 1.0f);
                    }
                }

                // Writes the cached values to disk.
                PlayerPrefs.Save();
            }
        }
    }

    public virtual void OnEnable()
    {
        // Unity calls OnEnable before Start, so the first activation runs the refresh twice; every
        // later enable refreshes again.
        Start();
    }
}
