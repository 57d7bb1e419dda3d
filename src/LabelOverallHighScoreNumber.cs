using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class LabelOverallHighScoreNumber : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Same grouping as the high score label. For "123456", len%3 is 0, so a space goes at i=3,
    /// giving "123 456".
    /// </summary>
    public virtual void OnEnable()
    {
        string highScoreStr = GameManager.instance.overallHighScore.ToString();
        string numberString = string.Empty;

        for (var i = 0; i < Extensions.get_length(highScoreStr); i++)
        {
            if ((i > 0) && ((i - Extensions.get_length(highScoreStr) % 3) % 3 == 0))
                numberString = RuntimeServices.op_Addition(numberString, " ");
            numberString = RuntimeServices.op_Addition(numberString, highScoreStr[i]);
        }

        GetComponent<UnityEngine.GUIText>().text = numberString;
    }
}
