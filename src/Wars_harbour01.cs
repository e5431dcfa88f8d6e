/*
 * Sets up the harbour scene: Start places the player ship 3000 units along +Z, facing back toward
 * the origin, and rebuilds the sea around it. Update returns to the Demo scene once the player is
 * over 3500 units from the origin, first storing the current day time in PlayerPrefs and flagging
 * the return in the scene status data.
 */
using UnityEngine;

public class Wars_harbour01 : MonoBehaviour {

//variables registered from inspector
	public Transform nelson;
	private Transform playerShip;//the player's boat

	void Start ()
	{
		if (Random.value > 1.9f)
		{
			((Ships_Navigation)nelson.GetComponent(typeof(Ships_Navigation))).enabled = false;
			((Wars_ShipStatus)nelson.GetComponent(typeof(Wars_ShipStatus))).moveSpeed = 0;
			((Wars_ShipStatus)nelson.GetComponent(typeof(Wars_ShipStatus))).trueSpeed = 0;
			
			nelson.position = Vector3.zero;
			nelson.eulerAngles = new Vector3(0,10,0);
		}
		
//-->>		... reset player ship position
		playerShip = ((Ships_SceneStatus)GameObject.FindWithTag("SceneStatus").GetComponent(typeof(Ships_SceneStatus))).playerShip;
		playerShip.position = new Vector3 (0,0,3000);
		playerShip.eulerAngles = new Vector3(0,180,0);
		((Ships_SceneStatus)GameObject.FindWithTag("SceneStatus").GetComponent(typeof(Ships_SceneStatus))).SetSeaWithPlayerPos();
	}
	
	void Update ()
	{
		// The player starts 3000 units out, so it must get at least 500 units farther from the
		// origin before this fires.
		if (Vector3.Distance(playerShip.position,Vector3.zero) > 3500) //undetectable area
		{ //back to Demo scene
			PlayerPrefs.SetInt("DayTime",((Ships_SceneStatus)GameObject.FindWithTag("SceneStatus").GetComponent(typeof(Ships_SceneStatus))).prefabData.dayTime);
			((Ships_SceneStatus)GameObject.FindWithTag("SceneStatus").GetComponent(typeof(Ships_SceneStatus))).prefabData.backToDemo = true; //trigger a single scene restoran turn off
			((Ships_Returner)GameObject.FindWithTag("Returner").GetComponent(typeof(Ships_Returner))).LoadLevelNow("Demo");
		}
	}
}
