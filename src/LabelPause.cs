/*
 * Alternates this GUIText between "Pause" and the level name, timed with realtimeSinceStartup,
 * which Time.timeScale does not scale.
 */
using System;
using UnityEngine;

[Serializable]
public class LabelPause : MonoBehaviour
{
    private float textTimer;
    private float prevTime;

    public virtual void OnEnable()
    {
        prevTime = Time.realtimeSinceStartup;
        textTimer = 0;
    }

    public virtual void Update()
    {
        textTimer += Time.realtimeSinceStartup - prevTime;
        prevTime = Time.realtimeSinceStartup;

        // A 2-second cycle: under 1 s shows "Pause", then the level name, then the timer restarts
        // once past 2 s.
        if (textTimer > 2f)
            textTimer = 0;

        if (textTimer < 1f)
            GetComponent<GUIText>().text = "Pause";
        else
            GetComponent<GUIText>().text = Application.loadedLevelName;
    }
}
