/*
 * Shows the star rating for the balls left while timer runs: below 0.1 all four star objects are
 * hidden; from 0.1, timer counts up by frame time and wraps to 0 after 2, hiding them again. Two
 * balls left shows star2, otherwise starBlack2.
 */
using UnityEngine;

[System.Serializable]
public class MenuGamePlayHUD : MonoBehaviour {
	
	public GameObject star1;
	public GameObject star2;
	public GameObject starBlack2;
	public GameObject starBlack3;
	
	[System.NonSerialized]
	public float timer;
	
	private float horizRatio;

	public virtual void  Start (){
		timer = 0;
	}

	public virtual void  OnEnable (){
		Start();
	}

	public virtual void  Update (){
		horizRatio = Screen.width/StaticVariables.BASE_WIDTH;
		if(timer >= 0.1f)
		{
			timer += Time.deltaTime;
			if(timer > 2)
				timer = 0;   
			
			var ballsLeft = GameManager.instance.ballsLeft;
			
			star1.transform.parent.gameObject.SetActive(true);
			star1.SetActive(true);
			starBlack3.SetActive(true);
			if(ballsLeft==2)
				star2.SetActive(true);
			else
				starBlack2.SetActive(true);
			
		}
		else
		{
			star1.SetActive(false);
			star2.SetActive(false);
			starBlack2.SetActive(false);
			starBlack3.SetActive(false);
		}
	}
}
