/*
 * Test buttons: one spawns the fireball prefab at the dragon and launches it left, the other loads
 * scene 0.
 */
using UnityEngine;

public class DragonFireBallLauncher : MonoBehaviour {

	public GameObject m_dragon;
	public GameObject m_fireBallPrefab;

	void OnGUI()
	{
		if (GUI.Button(new Rect(50, 50, 100, 50), "FireBall"))
		{
			GameObject fireBallObj = (GameObject)Instantiate (m_fireBallPrefab, 
			                                     m_dragon.transform.position, Quaternion.identity);

			fireBallObj.rigidbody.velocity = new Vector3(-800, 0, 0);
			// Random spin between -10 and 10 radians per second about z.
			fireBallObj.rigidbody.angularVelocity = new Vector3 (0, 0, Random.Range(-10f, 10f));
		}

		if (GUI.Button(new Rect(50, 150, 100, 50), "Game"))
		{
			Application.LoadLevel (0);
		}
	}
}
