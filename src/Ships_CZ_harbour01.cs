/*
 * Every 0.2 seconds, ray-tests this object's collider from the player ship; on a miss it moves the
 * saved day time into the scene status data, zeroes the saved value and loads harbour01. Start
 * destroys the object when a level selection is stored.
 */
using UnityEngine;

public class Ships_CZ_harbour01 : MonoBehaviour {
	
	private float triggerTimer = 0.0f;
	private Transform playerShip;
	
	void Start ()
	{
		if (PlayerPrefs.GetInt("LevelSelect") != 0 || PlayerPrefs.GetInt("LevelSelect") != 0 )Destroy(gameObject);
		playerShip = ((Ships_SceneStatus)GameObject.FindWithTag("SceneStatus").GetComponent(typeof(Ships_SceneStatus))).playerShip;
	}
	
	void Update ()
	{
		triggerTimer += Time.deltaTime;

		if (triggerTimer >= 0.2f)
		{
				triggerTimer = 0;
				Vector3 distToPlayer = transform.position - playerShip.position;
				Ray detectRay = new Ray(playerShip.position,distToPlayer.normalized);
				RaycastHit hit;
				// A miss also covers a ray that starts inside the collider, since Collider.Raycast
				// does not report that case.
				if (!collider.Raycast(detectRay, out hit, Vector3.Distance(transform.position, playerShip.position)))
				{
					((Ships_SceneStatus)GameObject.FindWithTag("SceneStatus").GetComponent(typeof(Ships_SceneStatus))).prefabData.dayTime = PlayerPrefs.GetInt("DayTime");
					PlayerPrefs.SetInt("DayTime",0);
					((Ships_Returner)GameObject.FindWithTag("Returner").GetComponent(typeof(Ships_Returner))).LoadLevelNow("harbour01");
				}
		}
	}
}
