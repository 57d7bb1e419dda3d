/*
 * After-game IMGUI overlay, hidden while GameManager shows the achievement popup. It draws one
 * star per remaining ball, then, for a logged-in player on the online slot, the nickname over its
 * background. Update refreshes horizRatio, the width scale used for star size.
 */
using System;
using Idnet;
using Vector3 = UnityEngine.Vector3;

[Serializable]
public class MenuAfterGame : UnityEngine.MonoBehaviour
{
    public UnityEngine.Texture starTexture;
    private float horizRatio;

    public virtual void Update()
    {
        horizRatio = UnityEngine.Screen.width / StaticVariables.BASE_WIDTH;
    }

    public virtual void OnGUI()
    {
        if (!GameManager.instance.showAchPopup)
        {
            var starPos = new Vector3();

            for (int j = 0; j < GameManager.instance.ballsLeft; j++)
            {
                // Positions come from a 960x768 layout scaled to the screen; at 1920 wide, star 1
                // is centred at (440 + 40) / 960 * 1920 = 960.
                starPos.x = (440 + 40 * j) / 960f * UnityEngine.Screen.width;
                starPos.y = 390 / 768f * UnityEngine.Screen.height;

                // Each star is 44 base units square, scaled by horizRatio and centred on its
                // point.
                UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(starPos.x - 22 * horizRatio,
                            starPos.y - 22 * horizRatio, 44 * horizRatio,
                            44 * horizRatio), starTexture);
            }

            if (User.LoggedIn() && (AudioManager.instance.onlineSlot == 1))
            {
                var nickStyle = new UnityEngine.GUIStyle();
                nickStyle.fontSize = 30;

                // The background strip starts 60 px above the bottom edge, centred by flexible
                // spaces on both sides.
                UnityEngine.GUILayout.BeginArea(new UnityEngine.Rect(0, UnityEngine.Screen.height - 60,
                    UnityEngine.Screen.width, 50));
                UnityEngine.GUILayout.BeginHorizontal();
                UnityEngine.GUILayout.FlexibleSpace();
                UnityEngine.GUILayout.Label(GameManager.instance.nicknameBG);
                UnityEngine.GUILayout.FlexibleSpace();
                UnityEngine.GUILayout.EndHorizontal();
                UnityEngine.GUILayout.EndArea();

                UnityEngine.GUILayout.BeginArea(new UnityEngine.Rect(0, UnityEngine.Screen.height - 50,
                    UnityEngine.Screen.width, 50));
                // The nickname is drawn twice with one style, black first and then white. Changing
                // textColor affects only later labels. Space(-36) pulls the white row back up over
                // the black one, and Space(2) offsets the black copy slightly.
                nickStyle.normal.textColor = UnityEngine.Color.black;
                UnityEngine.GUILayout.BeginHorizontal();
                UnityEngine.GUILayout.FlexibleSpace();
                UnityEngine.GUILayout.Space(2);
                UnityEngine.GUILayout.Label(User.Current.Nickname, nickStyle);
                UnityEngine.GUILayout.FlexibleSpace();
                UnityEngine.GUILayout.EndHorizontal();
                UnityEngine.GUILayout.Space(-36);
                nickStyle.normal.textColor = UnityEngine.Color.white;
                UnityEngine.GUILayout.BeginHorizontal();
                UnityEngine.GUILayout.FlexibleSpace();
                UnityEngine.GUILayout.Space(0);
                UnityEngine.GUILayout.Label(User.Current.Nickname, nickStyle);
                UnityEngine.GUILayout.FlexibleSpace();
                UnityEngine.GUILayout.EndHorizontal();
                UnityEngine.GUILayout.EndArea();
            }
        }
    }
}
