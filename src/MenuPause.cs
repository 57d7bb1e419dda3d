/*
 * Draws and drives the pause menu. OnGUI draws one star per remaining ball and, when a user is
 * logged in and onlineSlot is 1, the nickname with a drop shadow. Update sets the scale factor
 * horizRatio and shows or hides the child objects, so that an overlay or achievement popup leaves
 * only the popup children visible. It also toggles the logo and more-games objects on the
 * isY8Domain flag. OnEnable calls Update so that horizRatio is set before the first OnGUI.
 */
using System;
using UnityEngine;
[Serializable]
public class MenuPause : MonoBehaviour
{
	public Texture starTexture;

	public GameObject staticY8Logo;

	public GameObject dynamicY8Logo;

	public GameObject staticMoreGamesCircle;

	public GameObject dynamicMoreGamesCircle;

	public GameObject[] moreGamesObjects;

	public GameObject achPopup1;

	public GameObject achPopup2;

	public GameObject achPopup3;

	public GameObject achPopup4;

	private float horizRatio;

	public virtual void OnGUI()
	{
		Vector3 starPos = default(Vector3);
		for (int i = 0; i < GameManager.instance.ballsLeft; i++)
		{
			// Star spacing is based on a 960-wide layout and rescaled to the screen: star 0 sits
			// at 440 and star 1 at 480 on a 960-pixel screen. Each star is 44 by 44 units times
			// horizRatio, centred on that point.
			starPos.x = (440 + 40 * i) / 960f * Screen.width;
			starPos.y = 0.5078125f * Screen.height;
			GUI.DrawTexture(new Rect(starPos.x - 22f * horizRatio, starPos.y - 22f * horizRatio, 44f * horizRatio, 44f * horizRatio), starTexture);
		}
		if (Idnet.User.LoggedIn() && AudioManager.instance.onlineSlot == 1)
		{
			GUIStyle nickStyle = new GUIStyle();
			nickStyle.fontSize = 30;
			GUILayout.BeginArea(new Rect(0f, Screen.height - 60, Screen.width, 50));
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(new GUIContent(GameManager.instance.nicknameBG));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
			// This second area starts 10 pixels lower than the nickname background.
			GUILayout.BeginArea(new Rect(0f, Screen.height - 50, Screen.width, 50));
			nickStyle.normal.textColor = Color.black;
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Space(2f);
			// The black label is drawn 2 pixels right of centre. Space(-36) pulls the white copy
			// up over it, so the black copy shows as a shadow.
			GUILayout.Label(Idnet.User.Current.Nickname, nickStyle);
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.Space(-36f);
			nickStyle.normal.textColor = Color.white;
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Space(0f);
			GUILayout.Label(Idnet.User.Current.Nickname, nickStyle);
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
		}
	}

	public virtual void OnEnable()
	{
		Update();
	}

	public virtual void Update()
	{
		horizRatio = Screen.width / StaticVariables.BASE_WIDTH;
		for (int i = 0; i < base.transform.childCount; i++)
		{
			// With nothing covering the menu, every child is shown. Otherwise every child except
			// the four popups is hidden.
			if (!Idnet.I.IsShowingGui() && !GameManager.instance.showAchPopup)
			{
				base.transform.GetChild(i).gameObject.active = true;
			}
			else if ((!(base.transform.GetChild(i).gameObject == achPopup1)) && (!(base.transform.GetChild(i).gameObject == achPopup2)) && (!(base.transform.GetChild(i).gameObject == achPopup3)) && (!(base.transform.GetChild(i).gameObject == achPopup4)))
			{
				base.transform.GetChild(i).gameObject.active = false;
			}
			// Popup children are shown only while showAchPopup is set, and are hidden otherwise,
			// whatever the first branch did.
			if (GameManager.instance.showAchPopup)
			{
				if ((base.transform.GetChild(i).gameObject == achPopup1) || (base.transform.GetChild(i).gameObject == achPopup2) || (base.transform.GetChild(i).gameObject == achPopup3) || (base.transform.GetChild(i).gameObject == achPopup4))
				{
					base.transform.GetChild(i).gameObject.active = true;
				}
			}
			else if ((base.transform.GetChild(i).gameObject == achPopup1) || (base.transform.GetChild(i).gameObject == achPopup2) || (base.transform.GetChild(i).gameObject == achPopup3) || (base.transform.GetChild(i).gameObject == achPopup4))
			{
				base.transform.GetChild(i).gameObject.active = false;
			}
		}
		// The logo and more-games objects are only touched while nothing covers the menu. Under an
		// overlay they keep their last state.
		if (!Idnet.I.IsShowingGui() && !GameManager.instance.showAchPopup)
		{
			if (StaticVariables.isY8Domain)
			{
				if (staticY8Logo)
				{
					staticY8Logo.active = true;
				}
				if (dynamicY8Logo)
				{
					dynamicY8Logo.active = false;
				}
				for (int j = 0; j < moreGamesObjects.Length; j++)
				{
					moreGamesObjects[j].active = false;
				}
				staticMoreGamesCircle.active = true;
				dynamicMoreGamesCircle.active = false;
			}
			else
			{
				if (staticY8Logo)
				{
					staticY8Logo.active = false;
				}
				if (dynamicY8Logo)
				{
					dynamicY8Logo.active = true;
				}
				for (int k = 0; k < moreGamesObjects.Length; k++)
				{
					moreGamesObjects[k].active = true;
				}
				staticMoreGamesCircle.active = false;
				dynamicMoreGamesCircle.active = true;
			}
		}
	}
}
