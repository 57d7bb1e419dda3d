/*
 * Each frame, hides the direct children while the Idnet GUI is open, keeping the two logo objects
 * active regardless, and shows the logout button and label only while a user is logged in.
 */
using UnityEngine;

[System.Serializable]
public class MenuLoginOrGuest : MonoBehaviour {
	
	public GameObject menuToLoad;
	
	public GameObject logoObject1;
	public GameObject logoObject2;
	
	public GameObject logoutButton;
	public GameObject logoutLabel;
	
	public virtual void  Update (){
		for(var i=0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.active = !Idnet.I.IsShowingGui();
			if (transform.GetChild(i).gameObject == logoObject1 || transform.GetChild(i).gameObject == logoObject2)
				transform.GetChild(i).gameObject.active = true;
		}
		if (Idnet.User.LoggedIn ()) {
			logoutButton.SetActiveRecursively(true);
			logoutLabel.SetActiveRecursively(true);
		} else {
			logoutButton.SetActiveRecursively(false);
			logoutLabel.SetActiveRecursively(false);
		}
	}
}
