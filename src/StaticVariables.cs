/*
 * Holds shared game state in static fields: the base screen size, levels per world, the current
 * world and level, and textures copied from inspector fields. Start checks whether the page URL
 * contains one of the listed domains. When protection is on in a web player, Start also compares
 * the file source and page URL against expected prefixes and, on a mismatch, keeps loading the
 * "Pirated" scene. OpenURLTop opens links in the top browser window on web platforms and through
 * the normal URL call elsewhere.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class StaticVariables : MonoBehaviour
{
	[NonSerialized]
	public static string domain = "http://www.studio.example/anoix";

	[NonSerialized]
	public static string[] y8Domains = new string[]{ "y8.com", "pog.com", "dollmania.com", "id.net", "gamepost.com" };

	[NonSerialized]
	public static string gameName = "anoix";

	[NonSerialized]
	public static bool antyPirate;

	[NonSerialized]
	public static GamePlatform currentGamePlatform = GamePlatform.MyWebsite;

	[NonSerialized]
	public static bool isY8Domain;

	[NonSerialized]
	public static string unityFilePath = "game/anoix.unity3d";

	[NonSerialized]
	public static string unityFileTestPath = "game/anoix_test.unity3d";

	[NonSerialized]
	public static Texture2D handsTexture;

	[NonSerialized]
	public static Texture2D logoTexture;

	public Texture2D lTexture;

	public Texture2D hTexture;

	[NonSerialized]
	public static float BASE_WIDTH = 960f;

	[NonSerialized]
	public static float BASE_HEIGHT = 640f;

	[NonSerialized]
	public static int worldCount = 5;

	/// <summary>
	/// The array is sized from worldCount when the class is initialized. OnEnable writes indexes 0
	/// to 4, so worldCount must stay at least 5.
	/// </summary>
	[NonSerialized]
	public static int[] levelsPerWorld = new int[worldCount];

	/// <summary>
	/// -1 means nothing has been chosen yet; ButtonChooseLevel only loads a level when the world is
	/// 0 or above.
	/// </summary>
	[NonSerialized]
	public static int currentWorld = -1;

	[NonSerialized]
	public static int currentLevel = -1;

	public virtual IEnumerator Start()
	{
		for (int i = 0; i < StaticVariables.y8Domains.Length; i++)
		{
			// A match needs a dot or a slash right before the domain, so a host that only ends
			// with the same letters does not count.
			if (Application.absoluteURL.Contains(RuntimeServices.op_Addition(".", StaticVariables.y8Domains[i])) || Application.absoluteURL.Contains(RuntimeServices.op_Addition("/", StaticVariables.y8Domains[i])))
			{
				StaticVariables.isY8Domain = true;
				break;
			}
		}
		bool pirated = false;
		if (Application.isWebPlayer && StaticVariables.antyPirate)
		{
			if (StaticVariables.currentGamePlatform == GamePlatform.MyWebsite)
			{
				// The file source and the page URL must each start with the normal or the test
				// file path; if either one does not, the build is marked.
				if (!Application.srcValue.StartsWith(StaticVariables.unityFilePath) && !Application.srcValue.StartsWith(StaticVariables.unityFileTestPath))
				{
					pirated = true;
				}
				if (!Application.absoluteURL.StartsWith(RuntimeServices.op_Addition(RuntimeServices.op_Addition(StaticVariables.domain, "/"), StaticVariables.unityFilePath)) && !Application.absoluteURL.StartsWith(RuntimeServices.op_Addition(RuntimeServices.op_Addition(StaticVariables.domain, "/"), StaticVariables.unityFileTestPath)))
				{
					pirated = true;
				}
			}
			else if (StaticVariables.currentGamePlatform == GamePlatform.Kongregate)
			{
				if (!Application.srcValue.StartsWith("http://chat.kongregate.com/gamez/"))
				{
					pirated = true;
				}
				if (!Application.absoluteURL.StartsWith("http://chat.kongregate.com/gamez/"))
				{
					pirated = true;
				}
			}
			if (pirated)
			{
				// The coroutine loads the scene again every frame and never reaches the final
				// yield.
				while (true)
				{
					Application.LoadLevel("Pirated");
					yield return null;
				}
			}
		}
		yield return null;
	}

	public virtual void OnEnable()
	{
		// Per-world level counts for the five worlds.
		levelsPerWorld[0] = 21;
		levelsPerWorld[1] = 14;
		levelsPerWorld[2] = 14;
		levelsPerWorld[3] = 14;
		levelsPerWorld[4] = 21;
		this.InitTextures();
	}

	public virtual void InitTextures()
	{
		// Each texture is filled only while it is still unset, so the first enabled instance
		// supplies it and the static value stays across scene loads.
		if (!logoTexture)
		{
			logoTexture = this.lTexture;
		}
		if (!handsTexture)
		{
			handsTexture = this.hTexture;
		}
	}

	public static void OpenURLTop(string url)
	{
		if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.FlashPlayer)
		{
			// Backslashes and single quotes are escaped before the URL is placed inside a
			// single-quoted JavaScript string.
			string safeUrl = (url == null) ? null : url.Replace("\\", "\\\\").Replace("'", "\\'");
			Application.ExternalEval("window.open('" + safeUrl + "','_top');");
		}
		else
		{
			Application.OpenURL(url);
		}
	}

	public static string GuestSuffix()
	{
		// Returns "_GUEST" unless an AudioManager exists with onlineSlot 1. In that case it
		// returns the Idnet user's Nickname, or an empty string when no user is logged in.
		return (!AudioManager.instance || AudioManager.instance.onlineSlot != 1) ? "_GUEST" : ((!Idnet.User.LoggedIn()) ? string.Empty : Idnet.User.Current.Nickname);
	}

	public virtual void Main()
	{
	}

}
