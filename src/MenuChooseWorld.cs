/*
 * Each frame, shows every direct child while the Idnet GUI is closed and hides them all while it
 * is open, then picks the static or dynamic logo and more-games set by StaticVariables.isY8Domain.
 */
using UnityEngine;

[System.Serializable]
public class MenuChooseWorld : MonoBehaviour {
	
	public GameObject staticY8Logo;
	public GameObject dynamicY8Logo;
	
	public GameObject staticMoreGamesCircle;
	public GameObject dynamicMoreGamesCircle;
	
	public GameObject[] moreGamesObjects;
	
	public virtual void  Update (){
		int i;
		for(i=0; i < transform.childCount; i++)
		{
			if (!Idnet.I.IsShowingGui())
				transform.GetChild(i).gameObject.active = true;
			else
				transform.GetChild(i).gameObject.active = false;
		}
		
		// Runs after the child loop, so it overrides any of these objects that are children; the
		// circles and moreGamesObjects entries are not null-checked and must be assigned.
		if(!Idnet.I.IsShowingGui())
			if(StaticVariables.isY8Domain)
			{
				if(staticY8Logo)
					staticY8Logo.active = true;
				if(dynamicY8Logo)
					dynamicY8Logo.active = false;
				for(i=0; i<moreGamesObjects.Length; i++)
					moreGamesObjects[i].active = false;
				staticMoreGamesCircle.active = true;
				dynamicMoreGamesCircle.active = false;
			}
			else
			{
				if(staticY8Logo)
					staticY8Logo.active = false;
				if(dynamicY8Logo)
					dynamicY8Logo.active = true;
				for(i=0; i<moreGamesObjects.Length; i++)
					moreGamesObjects[i].active = true;
				staticMoreGamesCircle.active = false;
				dynamicMoreGamesCircle.active = true;
			}
	}
}
