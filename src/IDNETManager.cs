using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's bridge to the id.net service: login, logout, leaderboard and achievement windows,
/// score posts, unlocks and the logged-in player's stored values. The first instance is kept across
/// scenes.
/// </summary>
[System.Serializable]
public class IDNETManager : MonoBehaviour {

	public static IDNETManager instance;

	// Set by the login that a score submit opens; MenuEnd then posts the score once logged in.
	[System.NonSerialized]
	public bool submitScoreAfterLogin = false;

	// -1 nothing posted, -2 a post in progress, 1 a post that went through.
	[System.NonSerialized]
	public int scorePosted = -1;

	// Raised by an unlock; GameManager shows the popup and lowers it.
	[System.NonSerialized]
	public bool achievementUnlocked = false;

	// The service's answers by key; a key is absent until its answer has come, and holds null
	// when the service has no value for it.
	private Dictionary<string, string> answers = new Dictionary<string, string>();

	void Awake () {
		if(!instance) {
			DontDestroyOnLoad(this);
			instance = this;
		}
	}

	public void LoginRegisterExampleCode() {
		Idnet.I.ShowLogin();
	}

	public void LogoutExampleCode() {
		Idnet.I.Logout();
	}

	public void LeaderboardExampleCode() {
		Idnet.I.ShowLeaderboard();
	}

	public void ListAchievementsExampleCode() {
		Idnet.I.ShowAchievements();
	}

	public void PostScoreExampleCode(int score) {
		scorePosted = -2;
		Idnet.I.PostScore(score, posted => scorePosted = posted ? 1 : -1);
	}

	public void UnlockAchievement(string name, string key) {
		Debug.Log("Achievement unlocked: " + name);
		Idnet.I.UnlockAchievement(key, unlocked => achievementUnlocked |= unlocked);
	}

	public void GetInt(string key) {
		GetString(key);
	}

	public void GetString(string key) {
		answers.Remove(key);
		Idnet.I.Get(key, value => answers[key] = value);
	}

	public bool KeyToValue(string key, ref int value) {
		string answer;
		if (!answers.TryGetValue(key, out answer)) return false;
		int number;
		if (int.TryParse(answer, out number)) value = number;
		return true;
	}

	public bool KeyToValue(string key, ref string value) {
		string answer;
		if (!answers.TryGetValue(key, out answer)) return false;
		if (answer != null) value = answer;
		return true;
	}

	public void SaveInt(string key, int value) {
		Idnet.I.Set(key, value.ToString());
	}

	public void SaveString(string key, string value) {
		Idnet.I.Set(key, value);
	}

}
