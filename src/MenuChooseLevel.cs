/*
 * Builds the level-select screen for StaticVariables.currentWorld from saved progress. Start reads
 * the opened-level count and each level's stars from PlayerPrefs under guest-suffixed keys, shows
 * or hides the matching button and label objects, then starts LoadFromIDNET, which repeats that
 * pass with values fetched through IDNETManager and writes them back to PlayerPrefs. OnGUI draws
 * over the same state every frame: padlocks on locked slots, star icons under opened ones.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MenuChooseLevel : MonoBehaviour {

	/// <summary>
	/// Indexed by level from 0 to 20 in every pass, so both arrays need at least buttonNumber
	/// entries.
	/// </summary>
	public GameObject[] buttonArray;
	public GameObject[] labelArray;
	public Texture padlockTexture;
	public Texture buttonTexture;
	public Texture starTexture;
	
	private int buttonNumber;
	
	private int availableLevels;
	private int[] starsPerLevel;
	
	private float horizRatio;

	public MenuChooseLevel()
	{
		buttonNumber = 21;
		availableLevels = 1;
		starsPerLevel = new int[buttonNumber];
	}
	
	public virtual void  Start (){
		horizRatio = Screen.width/StaticVariables.BASE_WIDTH;
		if (StaticVariables.currentWorld < 0)
			return;
		var key = "";
		key += StaticVariables.currentWorld;
		key += "_openLevels";
		// Falls back to 1, so with nothing stored only the first level starts open before the star
		// pass below.
		availableLevels = PlayerPrefs.GetInt(key+StaticVariables.GuestSuffix(), 1);
		for(var lvl=0; lvl<buttonNumber; lvl++)
		{
			// A slot is shown only if it exists in this world and lies below the opened count.
			if(lvl < StaticVariables.levelsPerWorld[StaticVariables.currentWorld-1])
				if(lvl < availableLevels)
				{
					buttonArray[lvl].SetActiveRecursively(true);
					labelArray[lvl].SetActiveRecursively(true);
				}
				else
				{
					buttonArray[lvl].SetActiveRecursively(false);
					labelArray[lvl].SetActiveRecursively(false);
				}
			else
			{
				buttonArray[lvl].SetActiveRecursively(false);
				labelArray[lvl].SetActiveRecursively(false);
			}
			
			key = "";
			key += StaticVariables.currentWorld;
			key += "-";
			key += (lvl+1);
			key += "_stars";
			starsPerLevel[lvl] = PlayerPrefs.GetInt(key+StaticVariables.GuestSuffix(), 0);
			if (starsPerLevel[lvl] > 0)
			{
				// A starred level opens the next one, capped at the world's level total; since
				// this slot was already shown, the rise affects later iterations: with 1 stored
				// and stars on levels 1 and 2, index 0 raises the count to 2, index 1 is shown and
				// raises it to 3, so index 2 is shown too.
				if(availableLevels <= lvl + 1)
				{
					availableLevels = lvl+2;
					if(availableLevels > StaticVariables.levelsPerWorld[StaticVariables.currentWorld-1])
						availableLevels = StaticVariables.levelsPerWorld[StaticVariables.currentWorld-1];
				}
			}
		}
		
		StartCoroutine(LoadFromIDNET(availableLevels));
	}
	
	public virtual IEnumerator  LoadFromIDNET ( int availableLevelsDefValue  ){
		if (Idnet.User.LoggedIn () && AudioManager.instance.onlineSlot ==1) {
			if (StaticVariables.currentWorld < 0)
				yield break;
			var key = "";
			key += StaticVariables.currentWorld;
			key += "_openLevels";
			availableLevels = availableLevelsDefValue;
			// Requests the value, then polls KeyToValue once per frame until it reports the key
			// ready, writing into availableLevels.
			IDNETManager.instance.GetInt(key);
			while(!IDNETManager.instance.KeyToValue(key, ref availableLevels))
				yield return null;
			PlayerPrefs.SetInt(key+StaticVariables.GuestSuffix(), availableLevels);
			for(var lvl=0; lvl<buttonNumber; lvl++)
			{
				if(lvl < StaticVariables.levelsPerWorld[StaticVariables.currentWorld-1])
					if(lvl < availableLevels)
					{
						buttonArray[lvl].SetActiveRecursively(true);
						labelArray[lvl].SetActiveRecursively(true);
					}
					else
					{
						buttonArray[lvl].SetActiveRecursively(false);
						labelArray[lvl].SetActiveRecursively(false);
					}
				else
				{
					buttonArray[lvl].SetActiveRecursively(false);
					labelArray[lvl].SetActiveRecursively(false);
				}
				
				key = "";
				key += StaticVariables.currentWorld;
				key += "-";
				key += (lvl+1);
				key += "_stars";
				IDNETManager.instance.GetInt(key);
				// Levels are fetched one at a time; each reply must arrive before the next level
				// is requested.
				while(!IDNETManager.instance.KeyToValue(key, ref starsPerLevel[lvl]))
					yield return null;
				PlayerPrefs.SetInt(key+StaticVariables.GuestSuffix(), starsPerLevel[lvl]);
				if (starsPerLevel[lvl] > 0)
				{
					if(availableLevels <= lvl + 1)
					{
						availableLevels = lvl+2;
						if(availableLevels > StaticVariables.levelsPerWorld[StaticVariables.currentWorld-1])
							availableLevels = StaticVariables.levelsPerWorld[StaticVariables.currentWorld-1];
					}
				}
			}
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Reruns the local load and the online fetch each time this object becomes active.
	/// </summary>
	public virtual void  OnEnable (){
		Start();
	}
	
	public virtual void  OnGUI (){
		if (StaticVariables.currentWorld < 0)
			return;
		for(var lvl=0; lvl<buttonNumber; lvl++)
		{
			if(lvl < StaticVariables.levelsPerWorld[StaticVariables.currentWorld-1])	// valid level
			{
				Vector2 lvlPos = new Vector2();
				// Seven slots per row: column lvl%7 steps 0.14 of the width from 0.08, row lvl/7
				// steps 0.23 of the height from 0.12; index 8 lands at 0.22 width, 0.35 height.
				lvlPos.x = (0.08f+(lvl%7)*0.14f)*Screen.width;
				lvlPos.y = (1.0f - (0.88f - (lvl/7)*0.23f))*Screen.height;
				if(lvl >= availableLevels)
				{
					GUI.DrawTexture(new Rect(lvlPos.x - 58*horizRatio, lvlPos.y - 58*horizRatio, 116*horizRatio, 116*horizRatio), buttonTexture);
					GUI.DrawTexture(new Rect(lvlPos.x - 28*horizRatio, lvlPos.y - 40*horizRatio, 57*horizRatio, 80*horizRatio), padlockTexture);
				}
				else
				{
					Vector3 lvlStarPos;
					for(var star=0; star<starsPerLevel[lvl]; star++)
					{
						lvlStarPos = lvlPos;
						// Offsets of -40, 0 and +40 in a 960-wide layout for stars 0, 1 and 2
						// centre a row of three below the slot.
						lvlStarPos.x += ((40*star)-40)/960.0f * Screen.width;
						lvlStarPos.y += 0.0625f * Screen.height;
							GUI.DrawTexture(new Rect(lvlStarPos.x - 22*horizRatio, lvlStarPos.y - 22*horizRatio, 44*horizRatio, 44*horizRatio), starTexture);
					}
				}
			}
		}
	}
}
