/*
 * Paddle that deflects balls. It maps the first contact point into its own space and clamps its x
 * to the range -2 to 2. It turns that x into a sideways component that grows toward the edges,
 * then sets the ball's velocity along its forward axis tilted by that component. The player ball
 * moves at its own ballSpeed and updates GameManager's bounce count, score and counters; scene
 * balls move at a fixed speed of 30.
 */
using System;
using UnityEngine;

[Serializable]
public class Ship : MonoBehaviour {
public GameObject centerPoint;
void OnCollisionEnter(Collision collision){
	Vector3 relativePoint = Vector3.zero;
	float x = 0;
	ContactPoint[] contacts = collision.contacts;
	// Only the first contact point runs the response, so a collision with two contacts scores,
	// plays sound and counts the bounce once.
	if (contacts.Length > 0)
	{
		ContactPoint point = contacts[0];
		if (collision.gameObject.name == "Ball")
		{
			GameManager.instance.bounceShipCount = GameManager.instance.bounceShipCount + 1;
			AudioManager.instance.PlaySound(AudioManager.instance.soundHit4);
			relativePoint = transform.InverseTransformPoint(point.point);
			if (relativePoint.x > 2)
				relativePoint.x = 2;
			else if (relativePoint.x < -2)
				relativePoint.x = -2;
			// sec(r/2) - 1 is 0 at the centre and about 0.85 at |r| = 2, since 1/cos(1) is about
			// 1.85; the cosine is even, so the sign is restored next.
			x = 1f / Mathf.Cos(relativePoint.x * 0.5f) - 1;
			if (relativePoint.x < 0)
				x *= -1;

			// The direction is not normalized, so an edge hit at (0.85,0,1) leaves about 1.31
			// times faster than ballSpeed.
			collision.gameObject.GetComponent<Rigidbody>().velocity = transform.TransformDirection(new Vector3(x,0,1))*(collision.gameObject.GetComponent("Ball") as Ball).ballSpeed;

			GameManager.instance.ScorePointsService();
			// The cumulation counters are cleared only after ScorePointsService has run, so that
			// call still sees their values.
			GameManager.instance.scoreCumulation = 0;
			GameManager.instance.scoreCumulationTotal = 0;
			GameManager.instance.easterEgg1 = GameManager.instance.easterEgg1 + 1;
			GameManager.instance.easterEgg1Timer = 0;
		}
		else if (collision.gameObject.name == "SceneBall Blue" || collision.gameObject.name == "SceneBall Red" || collision.gameObject.name == "SceneBall Green")
		{
			AudioManager.instance.PlaySound(AudioManager.instance.soundHit4);
			relativePoint = transform.InverseTransformPoint(point.point);
			if (relativePoint.x > 2)
				relativePoint.x = 2;
			else if (relativePoint.x < -2)
				relativePoint.x = -2;
			x = 1f / Mathf.Cos(relativePoint.x * 0.5f) - 1;
			if (relativePoint.x < 0)
				x *= -1;
			collision.gameObject.GetComponent<Rigidbody>().velocity = transform.TransformDirection(new Vector3(x,0,1))*30;
		}
	}
}
}
