/*
 * Shows "World N" for StaticVariables.currentWorld on start and on each enable; a negative world
 * leaves the text as it is.
 */
using System;

[Serializable]
public class LabelWorldName : UnityEngine.MonoBehaviour
{
    public virtual void Start()
    {
        if (StaticVariables.currentWorld < 0) return;

        string worldName = string.Empty;
        worldName += "World ";
        worldName += StaticVariables.currentWorld;
        GetComponent<UnityEngine.GUIText>().text = worldName;
    }

    public virtual void OnEnable()
    {
        Start();
    }
}
