/*
 * Moves a ship each frame using values held in a Wars_ShipStatus component on the same GameObject,
 * so Start must cache that component before Update runs shipMovement. When the ship is not
 * networked, the turn angle and speed are first clamped and eased, and SpeedSmooth keeps
 * acceleration in the shared accelSpeed field between frames. The player's ship then poses its
 * motor, propeller, radar and fire hose. After that, engine pitch, yaw, forward position and pan
 * drift come from the stored speed and turn angle.
 */
using UnityEngine;

[System.Serializable]
public class Wars_ShipManager   : MonoBehaviour {
	#region | ! Ship Status Variables ! |
	private Wars_ShipStatus shipStatus;
	private float motorY;
	#endregion
	#region | ! Ship Start Function ! |
	public virtual void Start () {
		//Ship Status Values Get From ShipStatus Script In Same GimeObject
		shipStatus = GetComponent(typeof(Wars_ShipStatus)) as Wars_ShipStatus;
		// Stored once so the motor is posed as an offset from its starting yaw rather than
		// accumulating each frame.
		if (shipStatus.motor != null) motorY = shipStatus.motor.localEulerAngles.y;
	}
	#endregion
	#region | ! Ship Updater Function ! |
	//Calling ShipMovement Function ..
	public virtual void Update () {
		shipMovement();
	}
	#endregion
	#region | ! Ship Movement Function ! |
	public virtual void shipMovement () {
		//If Ship In Online Not Calling Ship Movement !
		if (!shipStatus.isNetwork) {
			// TurnAngle Arrangement With Speed And MaxTurnAngle
			shipStatus.trueTurnAngle = checkAngle(shipStatus.trueTurnAngle,shipStatus.maxTurnAngle);
			//Ship Turning Function
			if (shipStatus.moveSpeed != 0 || shipStatus.trueSpeed != 0) shipStatus.turnAngle = Mathf.SmoothStep(shipStatus.turnAngle,shipStatus.trueTurnAngle, shipStatus.turnLag*Time.deltaTime);
			else if (shipStatus.moveSpeed == 0 && shipStatus.trueSpeed == 0) shipStatus.turnAngle = shipStatus.trueTurnAngle;
			// SmoothStep only approaches its target, so angles within ±0.001 are snapped to zero
			// to let a turn end.
			if (shipStatus.turnAngle >= -0.001f && shipStatus.turnAngle <= 0.001f && shipStatus.turnAngle != 0) shipStatus.turnAngle = 0;
			//Moving Speed Arrangement With minSpeed And maxSpeed And moveSpeed Damp
			shipStatus.trueSpeed = checkSpeed(shipStatus.trueSpeed,shipStatus.maxSpeed,shipStatus.minSpeed);
			shipStatus.moveSpeed = SpeedSmooth(shipStatus.moveSpeed, shipStatus.trueSpeed, shipStatus.accelSpeed);
			shipStatus.moveSpeed = checkSpeed(shipStatus.moveSpeed,shipStatus.maxSpeed,shipStatus.minSpeed);
			// Snaps only when the target is zero, so a slow ship easing toward a nonzero target
			// keeps moving.
			if (shipStatus.moveSpeed >= -0.001f && shipStatus.moveSpeed <= 0.001f && shipStatus.moveSpeed != 0 && shipStatus.trueSpeed == 0) shipStatus.moveSpeed = 0;
		}
		float motorYaw, hoseY, hoseX, camLift, turnStep;
		if (shipStatus.isPlayer) {
		if (shipStatus.motor != null) {
			// With maxTurnAngle 30, trueTurnAngle 15 and motorMaxan 35, the motor sits at motorY −
			// 17.5 degrees, or +17.5 with motorInver set.
			motorYaw = motorY + shipStatus.trueTurnAngle/shipStatus.maxTurnAngle*shipStatus.motorMaxan*(!shipStatus.motorInver ? -1 : 1);
			Vector3 motorAngles = shipStatus.motor.localEulerAngles;
			motorAngles.y = motorYaw;
			shipStatus.motor.localEulerAngles = motorAngles;
		}
		if (shipStatus.propeller != null) shipStatus.propeller.Rotate(0, 0, shipStatus.moveSpeed*2);
		if (shipStatus.radar != null) shipStatus.radar.Rotate(0, 3, 0);
		if (shipStatus.fireHose != null) {
			hoseY = Camera.main.transform.localEulerAngles.y;
			Vector3 hoseParentAngles = shipStatus.fireHose.parent.localEulerAngles;
			hoseParentAngles.y = hoseY;
			shipStatus.fireHose.parent.localEulerAngles = hoseParentAngles;
			camLift = Mathf.Abs(Camera.main.transform.localEulerAngles.x - 360);
			bool hoseLocked = false;
			// In auto-camera mode with all three accelerometer axes nonzero, the hose pitch is
			// fixed at −30 and camera pitch is ignored.
			if ((Camera.main.GetComponent(typeof(Ships_MouseLook)) as Ships_MouseLook).IsAutoCam()){
				if (Input.acceleration.x != 0){
					if (Input.acceleration.z != 0){
						if (Input.acceleration.y != 0){
							hoseX = -30;
							Vector3 lockedHoseAngles = shipStatus.fireHose.localEulerAngles;
							lockedHoseAngles.x = hoseX;
							shipStatus.fireHose.localEulerAngles = lockedHoseAngles;
							hoseLocked = true;
						}
					}
				}
			}
			
			if (!hoseLocked) {
			camLift = camLift <= 180 ? camLift : 0;
			
			// Lift is capped at 5 and scaled by −7, so hose pitch spans 0 to −35; a camera X of
			// 357 gives camLift 3 and pitch −21, while X 10 gives 350, treated as 0.
			hoseX = Mathf.Clamp(camLift, 0, 5)* 7 * -1;
			Vector3 hoseAngles = shipStatus.fireHose.localEulerAngles;
			hoseAngles.x = hoseX;
			shipStatus.fireHose.localEulerAngles = hoseAngles;
			}
		}
		}
		if (shipStatus.audioPos != null) {
			shipStatus.audioPos.pitch = Mathf.Clamp01(Mathf.Abs(shipStatus.moveSpeed)/0.51444f/50) * 1 + 0.8f;
			if (!shipStatus.audioPos.isPlaying) {
				shipStatus.audioPos.pitch = 0;
				shipStatus.audioPos.Play();
			}
		}
		// The last factor is the sign of moveSpeed, so steering reverses when moving backward; at
		// zero speed it is 0/0, which the next line's guard keeps from being applied.
		turnStep = turningForce(shipStatus.moveSpeed,shipStatus.maxSpeed,135,0) * shipStatus.turnAngle/10 * Time.deltaTime * (shipStatus.moveSpeed/Mathf.Abs(shipStatus.moveSpeed));
		if (Mathf.Abs(shipStatus.moveSpeed/shipStatus.maxSpeed) != 0 && shipStatus.turnAngle != 0) transform.Rotate(0, turnStep, 0);
		// Decays by its own size per second, so 10 loses about 0.17 in a 60 fps frame, and is
		// applied as degrees per second.
		if (!Mathf.Approximately(shipStatus.forceRotate,0)) shipStatus.forceRotate = shipStatus.forceRotate + (-1) * shipStatus.forceRotate * Time.deltaTime;
		transform.Rotate(0, shipStatus.forceRotate * Time.deltaTime, 0);
		transform.position = transform.position + shipStatus.moveSpeed * transform.forward * Time.deltaTime;
		if (shipStatus.maxPanX != 0) shipStatus.panValueX = shipStatus.panValueX - ((Mathf.Abs(shipStatus.moveSpeed)/0.51444f) * shipStatus.turnAngle/shipStatus.maxTurnAngle * Time.deltaTime);
	}
	#endregion
	#region | ! Check Angle Function ! |
	public virtual float checkAngle (float comingAngle, float maxTurnAngle) {
		comingAngle = comingAngle < maxTurnAngle ? comingAngle : maxTurnAngle;
		comingAngle = comingAngle > maxTurnAngle * -1 ? comingAngle : maxTurnAngle * -1;
		if (comingAngle >= -2 && comingAngle <= 2 && Input.GetButtonUp("Horizontal")) comingAngle = 0;
		return comingAngle;
	}
	#endregion
	#region | ! Check Damp Function ! |
	public virtual float checkDamp (float Speed, float moveSpeed) {
		if (shipStatus.trueSpeed > -0.02f && shipStatus.trueSpeed < 0.02f && Input.GetButtonUp("Vertical")) shipStatus.trueSpeed = 0;
		if (shipStatus.trueSpeed < 0 && moveSpeed > 0) Speed = 0;
		if (shipStatus.trueSpeed > 0 && moveSpeed < 0) Speed = 0;
		return Speed;
	}
	#endregion
	#region | ! Check Speed ! |
	//Checking Speed And Speed Arrangement..
	public virtual float checkSpeed (float comingSpeed, float maxSpeed, float minSpeed) {
		// Bounds are scaled by 0.51444: maxSpeed 20 and minSpeed −5 give −2.57 to 10.29, and the
		// lower bound wins if they cross.
		comingSpeed = comingSpeed < maxSpeed * 0.51444f ? comingSpeed : maxSpeed * 0.51444f;
		comingSpeed = comingSpeed > minSpeed * 0.51444f ? comingSpeed : minSpeed * 0.51444f;
		return comingSpeed;
	}
	#endregion
	#region | ! Turning Force ! |
	/// <summary>
	/// Speed becomes a 0–1 fraction that reaches 1 at 20% of the scaled maximum, then goes through
	/// a sine over 0–135 degrees; the result peaks at 1 at fraction 2/3 and settles near 0.71 from
	/// 20% upward.
	/// </summary>
	public virtual float turningForce (float moveSpeed, float maxSpeed, float range, float shiftValue) {
		float resultX = Mathf.Abs(moveSpeed/maxSpeed/0.51444f/0.2f);
		resultX = resultX < 1 ? resultX : 1;
		float resultY = Mathf.Sin((resultX*range+shiftValue)*Mathf.Deg2Rad);
		return resultY;
	}
	#endregion
	#region | ! Speed Smooth Acceleration ! |
	/// <summary>
	/// Combines drag opposing current motion with an acceleration in shipStatus.accelSpeed that
	/// builds by 0.05*accRate per second toward the target's sign.
	/// </summary>
	public virtual float SpeedSmooth (float moveSpeed, float Speed, float accelrate) {
		float result;
		if (moveSpeed != Speed) {
			float maxForSpeed = Speed < 0 ? shipStatus.minSpeed : shipStatus.maxSpeed;
			float forSign = 0;if (Speed != 0) forSign = Speed/Mathf.Abs(Speed);
			float actSign = 0;if (moveSpeed != -0) actSign = moveSpeed/Mathf.Abs(moveSpeed);
			// actSign is 0 when stopped, so there is no drag then; moveSpeed 5 with resistance 1
			// gives −0.15.
			float tangentForce = Mathf.Clamp(0.03f * shipStatus.resistance * Mathf.Abs(0 - moveSpeed),0.1f,100) * actSign * -1;
			shipStatus.accelSpeed = shipStatus.accelSpeed + 0.05f * shipStatus.accRate * forSign * Time.deltaTime;
			// Caps acceleration in proportion to the target's share of its limit: maxAccel 0.5
			// allows 0.5 for a full target, 0.25 for half.
			if (Mathf.Abs(shipStatus.accelSpeed) >= shipStatus.maxAccel * Mathf.Abs(Speed/maxForSpeed/0.51444f)) shipStatus.accelSpeed = shipStatus.maxAccel * Mathf.Abs(Speed/maxForSpeed/0.51444f) * shipStatus.accelSpeed / Mathf.Abs(shipStatus.accelSpeed);
			if (Mathf.Abs(shipStatus.accelSpeed) > Mathf.Abs(Speed - moveSpeed)) shipStatus.accelSpeed = Speed - moveSpeed;
			if (moveSpeed >= Speed && Speed >= 0) shipStatus.accelSpeed = 0;
			if (moveSpeed <= Speed && Speed <= 0) shipStatus.accelSpeed = 0;
			if (Speed == 0) shipStatus.accelSpeed = 0;
			// While accelerating, drag opposing the acceleration is dropped, but drag pointing the
			// same way, as when reversing, still helps.
			if (shipStatus.accelSpeed != 0) {
				if (shipStatus.accelSpeed >= 0 && tangentForce <= 0) tangentForce = 0;
				if (shipStatus.accelSpeed <= 0 && tangentForce >= 0) tangentForce = 0;
			}

			moveSpeed = moveSpeed + (tangentForce + shipStatus.accelSpeed) * Time.deltaTime;
			if (tangentForce > 0 && moveSpeed > 0) shipStatus.accelSpeed = 0;
			if (tangentForce < 0 && moveSpeed < 0) shipStatus.accelSpeed = 0;
			result = moveSpeed;
		}
		else result = moveSpeed;
		return result;
	}
	#endregion
}
