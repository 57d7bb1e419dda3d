/*
 * Holds the game's audio settings and one persistent music source in static fields, and restores
 * them from PlayerPrefs when the first instance wakes. The setting methods update both the static
 * flag and PlayerPrefs. PlaySound checks the sound flag before playing a clip. Update also starts
 * a one-time online preferences load once the user is logged in.
 */
using UnityEngine;

[System.Serializable]
public class AudioManager : MonoBehaviour {

	public static AudioManager instance;
	public static AudioSource currentMusic;

	public AudioSource musicClip1;
	public AudioSource soundButtonSource;
	public AudioClip soundButton;
	public AudioClip soundBoom;
	public AudioClip soundHit1;
	public AudioClip soundHit2;
	public AudioClip soundHit3;
	public AudioClip soundHit4;
	public AudioClip soundBonus;
	public AudioClip soundBeep;
	public AudioClip soundStart;
	public AudioClip soundJumpPad;
	public AudioClip soundLauncher;
	public AudioClip soundGameOver;
	public AudioClip soundWin;

	/// <summary>
	/// Settings are stored as ints, with 1 for on and 0 for off, matching the PlayerPrefs values.
	/// </summary>
	public static int musicEnabled;
	public static int soundEnabled;
	public static int mouseControlEnabled;

	[System.NonSerialized]
	public bool showSettingsMenu = false;

	[System.NonSerialized]
	public int onlineSlot = -1;

	void OnGUI() {
		GUIStyle textStyle = new GUIStyle();
		textStyle.fontSize = 8;
		textStyle.normal.textColor = new Color(0.6f, 0.6f, 0f, 0.2f);
		GUILayout.Label(".", textStyle);
	}

	void Awake () {
		// Make sure only one instance exists
		if(!instance) {
			// Keeping this object across scene loads lets later scenes reuse this instance, and
			// the music keeps playing through scene changes.
			DontDestroyOnLoad(this);
			instance = this;
			currentMusic = musicClip1;

			// Read stored settings value
			musicEnabled = PlayerPrefs.GetInt("MusicEnabled", 1);
			soundEnabled = PlayerPrefs.GetInt("SoundEnabled", 1);
			mouseControlEnabled = PlayerPrefs.GetInt("MouseControlEnabled", 0);
			mouseControlEnabled = 0;

			// The stored defaults are 1, so music plays on the first run when no value has been
			// saved.
			if (musicEnabled != 0) currentMusic.Play();
		}
	}
	
	void Update () {
		// Load online save state once logged in
		if (Idnet.User.LoggedIn() && instance.onlineSlot != 1) {
			// Setting onlineSlot to 1 before loading makes this block run only once per session,
			// because both conditions test for it.
			if (GameManager.instance && instance.onlineSlot != 1) {
				instance.onlineSlot = 1;
				StartCoroutine(GameManager.instance.LoadPrefs(true));
				GameManager.instance.AchHelper();
				GameManager.instance.SavePrefs();
			}
		}
	}

	public void SetMusicState(bool state) {
		if (state) {
			musicEnabled = 1;
			PlayerPrefs.SetInt("MusicEnabled", 1);
			// Checking isPlaying first keeps an already playing track from restarting at its
			// beginning.
			if (currentMusic.isPlaying == false) currentMusic.Play();
		} else {
			musicEnabled = 0;
			PlayerPrefs.SetInt("MusicEnabled", 0);
			currentMusic.Stop();
		}
	}

	public void SetSoundState(bool state) {
		if (state) {
			soundEnabled = 1;
			PlayerPrefs.SetInt("SoundEnabled", 1);
		} else {
			soundEnabled = 0;
			PlayerPrefs.SetInt("SoundEnabled", 0);
		}
	}

	public void SetMouseControlState(bool state) {
		mouseControlEnabled = 0;
	}

	public void PlaySound(AudioClip clip, Vector3 position) {
		// PlayClipAtPoint plays the clip from a temporary source at the given position, and only
		// when the sound flag is exactly 1.
		if (soundEnabled == 1) AudioSource.PlayClipAtPoint(clip, position);
	}

	public void PlaySound(AudioClip clip) {
		// Clips played without a position are placed at the world origin.
		PlaySound(clip, Vector3.zero);
	}

}
