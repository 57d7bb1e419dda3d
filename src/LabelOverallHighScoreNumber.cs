/*
 * Shows overallHighScore once per enable, with digits in space-separated groups of three.
 */
using System;

[Serializable]
public class LabelOverallHighScoreNumber : UnityEngine.MonoBehaviour
{
    public virtual void OnEnable()
    {
        string highScoreStr = GameManager.instance.overallHighScore.ToString();
        string numberString = string.Empty;

        for (var i = 0; i < highScoreStr.Length; i++)
        {
            // With 7 digits, length%3 is 1, so spaces go before indices 1 and 4: 1234567 becomes
            // "1 234 567".
            if ((i > 0) && ((i - highScoreStr.Length % 3) % 3 == 0))
                numberString += " ";
            numberString += highScoreStr[i];
        }

        GetComponent<UnityEngine.GUIText>().text = numberString;
    }
}
