/*
 * Shows GameManager's highScore once per enable, with its digits in space-separated groups of
 * three.
 */
using System;

[Serializable]
public class LabelHighScoreNumber : UnityEngine.MonoBehaviour
{
    public virtual void OnEnable()
    {
        string highScoreStr = GameManager.instance.highScore.ToString();
        string numberString = string.Empty;

        for (var i = 0; i < highScoreStr.Length; i++)
        {
            // A space goes before each index whose distance from length%3 divides by 3, so 12345
            // becomes "12 345".
            if (i > 0 && ((i - highScoreStr.Length % 3) % 3 == 0))
                numberString += " ";
            numberString += highScoreStr[i];
        }

        GetComponent<UnityEngine.GUIText>().text = numberString;
    }
}
