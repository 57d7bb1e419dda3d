/*
 * Shows GameManager's current score once per enable, with spaces between groups of three digits.
 */
using System;

[Serializable]
public class LabelScoreNumber : UnityEngine.MonoBehaviour
{
    public virtual void OnEnable()
    {
        string scoreStr = GameManager.instance.score.ToString();
        string numberString = string.Empty;

        // The number of digits in the leading partial group; for 1000 it is 1, which gives "1
        // 000".
        int startLength = scoreStr.Length % 3;
        for (int i = 0; i < scoreStr.Length; i++)
        {
            if ((i > 0) && (i - startLength) % 3 == 0) numberString += " ";

            numberString += scoreStr[i];
        }

        GetComponent<UnityEngine.GUIText>().text = numberString;
    }
}
