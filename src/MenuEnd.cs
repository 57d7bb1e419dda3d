/*
 * Drives the end screen each frame from the Idnet GUI state, the achievement popup flag and
 * IDNETManager.scorePosted. While either overlay is up, every child but the four achievement
 * popups is hidden, and the popups follow showAchPopup. It also posts the high score once a player
 * logs in after asking to submit, then opens the leaderboard after the post reports success, with
 * sub limiting that to a single call.
 */
using UnityEngine;

[System.Serializable]
public class MenuEnd : MonoBehaviour {
	
	public GameObject[] submitScoreObjects;
	public GameObject[] scoreDoneLabels;
	
	public GameObject staticMoreGamesCircle;
	public GameObject dynamicMoreGamesCircle;
	
	public GameObject[] moreGamesObjects;
	
	public GameObject achPopup1;
	public GameObject achPopup2;
	public GameObject achPopup3;
	public GameObject achPopup4;
	
	/// <summary>
	/// Starts true so the leaderboard stays closed until a post from this screen clears it;
	/// NonSerialized keeps the constructor value from being replaced by saved data.
	/// </summary>
	[System.NonSerialized]
	public bool sub;
	
	public MenuEnd()
	{
		sub = true;
	}
	
	public virtual void  Update (){
		int i;
		for(i=0; i < transform.childCount; i++)
		{
			if (!Idnet.I.IsShowingGui() && !GameManager.instance.showAchPopup)
				transform.GetChild(i).gameObject.active = true;
			else
			{
				if (transform.GetChild(i).gameObject != achPopup1 && transform.GetChild(i).gameObject != achPopup2 && transform.GetChild(i).gameObject != achPopup3 && transform.GetChild(i).gameObject != achPopup4)
					transform.GetChild(i).gameObject.active = false;
			}
			
			// Runs after the general pass, so the popups end up active exactly when showAchPopup
			// is set, even where the first branch just activated them.
			if(GameManager.instance.showAchPopup)
			{
				if (transform.GetChild(i).gameObject == achPopup1 || transform.GetChild(i).gameObject == achPopup2 || transform.GetChild(i).gameObject == achPopup3 || transform.GetChild(i).gameObject == achPopup4)
					transform.GetChild(i).gameObject.active = true;
			}
			else
			{
				if (transform.GetChild(i).gameObject == achPopup1 || transform.GetChild(i).gameObject == achPopup2 || transform.GetChild(i).gameObject == achPopup3 || transform.GetChild(i).gameObject == achPopup4)
					transform.GetChild(i).gameObject.active = false;
			}
		}
		
		if (!Idnet.I.IsShowingGui() && !GameManager.instance.showAchPopup)
		{
			// scorePosted -2 or 1 hides the submit buttons; the done labels show only at 1.
			if(IDNETManager.instance.scorePosted==-2 || IDNETManager.instance.scorePosted==1)
			{
				for(i=0; i < submitScoreObjects.Length; i++)
					submitScoreObjects[i].active = false;
			}
			else if(IDNETManager.instance.scorePosted!=1)
			{
				for(i=0; i < submitScoreObjects.Length; i++)
					submitScoreObjects[i].active = true;
			}
			if(IDNETManager.instance.scorePosted==1)
			{
				for(i=0; i < scoreDoneLabels.Length; i++)
					scoreDoneLabels[i].active = true;
			}
			else
			{
				for(i=0; i < scoreDoneLabels.Length; i++)
					scoreDoneLabels[i].active = false;
			}
			
			if(StaticVariables.isY8Domain)
			{
				for(i=0; i<moreGamesObjects.Length; i++)
					moreGamesObjects[i].active = false;
				staticMoreGamesCircle.active = true;
				dynamicMoreGamesCircle.active = false;
			}
			else
			{
				for(i=0; i<moreGamesObjects.Length; i++)
					moreGamesObjects[i].active = true;
				staticMoreGamesCircle.active = false;
				dynamicMoreGamesCircle.active = true;
			}
		}

		if(Idnet.User.LoggedIn() && IDNETManager.instance.scorePosted==-1 && IDNETManager.instance.submitScoreAfterLogin)
		{
			// Switches to online slot 1 first; StartCoroutine returns at LoadPrefs' first yield,
			// so AchHelper and SavePrefs run in this same frame.
			if(AudioManager.instance.onlineSlot!=1) {
				AudioManager.instance.onlineSlot = 1;
						StartCoroutine(GameManager.instance.LoadPrefs(true));
				GameManager.instance.AchHelper();
				GameManager.instance.SavePrefs();
			}
			if(GameManager.instance)
				IDNETManager.instance.PostScoreExampleCode((int)GameManager.instance.overallHighScore);
			IDNETManager.instance.submitScoreAfterLogin = false;
			sub = false;
		}
		if(IDNETManager.instance.scorePosted==1 && !sub) {
			sub = true;						
			if(Idnet.User.LoggedIn() && AudioManager.instance.onlineSlot ==1) IDNETManager.instance.LeaderboardExampleCode();
		}
	}

	public virtual void  OnGUI (){
	}
}
