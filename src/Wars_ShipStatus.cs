/*
 * Holds a ship's tuning, live motion state and optional part references as public Inspector
 * fields, read and rewritten each frame by the ship manager on the same GameObject.
 */
using UnityEngine;

[System.Serializable]
public class Wars_ShipStatus : MonoBehaviour {
	[Header ("General Options :")]
	public bool bigShip;
	public float mainHP;
	/// <summary>
	/// Both limits are multiplied by 0.51444 before the manager compares speeds against them.
	/// </summary>
	public float maxSpeed;
	public float minSpeed;
	public float moveSpeed = 0.0f;
	public float trueSpeed = 0.0f;
	public float accelSpeed = 0.0f;
	public float maxAccel = 0.5f;
	public float resistance = 1;
	public float accRate = 1;
	public float trueTurnAngle = 0.0f;
	public float maxTurnAngle;
	public float turnAngle = 0.0f;
	public float turnLag;
	public float forceRotate = 0;
	public float panValueX;
	public float panValueZ;
	public float maxPanX;
	public float maxPanZ;
	
	[Header ("Audio Source :")]
	public AudioSource audioPos;

	[Header ("Moto Options :")]
	public Transform motor;
	public bool motorInver;
	public float motorMaxan = 35;
	
	[Header ("Ship Details :")]
	public Transform propeller;
	public Transform radar;
	public Transform cargo;
	public Transform fireHose;
	public ParticleSystem waterOut;
	public bool longRange;
	public bool isSinking;
	public bool isNetwork;
	public bool isPlayer;
}
