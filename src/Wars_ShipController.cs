/*
 * Drives a player ship each frame by turning touch, keyboard, tilt and axis input into a turn
 * angle and a throttle value (gearSpeed). It writes the resulting trueTurnAngle and trueSpeed onto
 * the Wars_ShipStatus component and rotates the wheel and engine transforms to match. It also
 * ramps the fire pump's water emission and lowers or raises an anchor chain by spawning or
 * destroying link objects. One of the initialize overloads must run before Update does anything.
 * The parameterless one reads the UI controller's parent, so SetController must be called before
 * it.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Wars_ShipController : MonoBehaviour
{
	public Transform topStruct;
	/// <summary>
	/// Each engine transform is tilted about its local x axis by gearSpeed times 60 degrees in
	/// shipMovement.
	/// </summary>
	public Transform[] engineControl;
	public Transform CrossFront;
	public Transform anchorPos;
	public Transform anchor;
	/// <summary>
	/// Prefab cloned at anchorPos for every new chain link while lowering.
	/// </summary>
	public Transform chain;

	/// <summary>
	/// Link nearest the ship, which is the one currently growing or shrinking; it starts as the
	/// anchor itself.
	/// </summary>
	private Transform lastChain;
	/// <summary>
	/// True while the anchor is kinematic and parented to the ship; the first AnchorDown frame
	/// clears it.
	/// </summary>
	private bool lockChain = true;
	private float chainLength;
	/// <summary>
	/// Length a link reaches before a new one is spawned. It drops by 0.1 per added link and rises
	/// by 0.1 per removed link, and lowering adds no length once it is no longer positive.
	/// </summary>
	private float maxLength = 2.0f;
	/// <summary>
	/// Starting anchor-to-anchorPos distance; reeling the anchor back below it locks it to the ship
	/// again.
	/// </summary>
	private float intLength;

	public Transform shipWheel;
	public Transform[] useCam;
	public float camDis = 20.0f;
	public float camHeight = 3.0f;
	private Wars_ShipStatus ShipStatus;
	private Transform Marker;
	private GUIText markDis;
	private GUIText markSpeed;

	private bool focusCam;
	private bool focusPoint;
	private float focusAngle;
	private float resetTime;

	private int gunSets;
	private int gunBarrel;

	private float shootDelay;
	private bool[] singleShoot;
	private bool[] resetGun;

	private bool initialized;
	private	Transform specLight;
	private bool useSpec;
	private Transform headUp;

	private bool usePumps;
	private Ships_Button pumpsGUI;
	private GUITexture stengGUI;
	private GUITexture stopEngine;
	/// <summary>
	/// Particle rate at full pump force: 100, or 300 when the SeaDensityLevel preference is 6 or
	/// more.
	/// </summary>
	private float emissRate = 100;
	/// <summary>
	/// Pump ramp from 0 to 1, moving by 1 per second toward on or off.
	/// </summary>
	private float pumpForce;
	/// <summary>
	/// Throttle from -1 (full reverse) to 1 (full ahead).
	/// </summary>
	private float gearSpeed;
	private Ships_UI_Controller uiController;
	/// <summary>
	/// Set only by the scene overload; makes shipMovement read the controller axes instead of the
	/// keyboard.
	/// </summary>
	private bool controller;
	private Transform sceneStat;

	/// <summary>
	/// Centre of the pump button in screen pixels, used as a circular hit area with a radius of
	/// half the button width.
	/// </summary>
	private Vector2 touchPoint;
	private bool isPumps;

	public Ships_Button[] steerButton;
	private Rect[]  steerRect;
	private bool useSteer;
	/// <summary>
	/// Latched true by a touch on the matching steer button in Update, then read and cleared in
	/// shipMovement.
	/// </summary>
	private bool[] steer = new bool[2];

	/// <summary>
	/// Builds the pump, steer and stop-engine GUI for touch play, sets up the anchor chain, and
	/// sets initialized last so Update waits for all of it.
	/// </summary>
	public virtual void initialize()
	{
		if(anchor != null)
		{
			lastChain = anchor;
			// The chained assignment gives the anchor's maxLength, chainLength and intLength the
			// same starting distance.
			intLength = chainLength = ((Ships_Anchor)lastChain.GetComponent(typeof(Ships_Anchor))).maxLength 
					= Vector3.Distance(lastChain.position,anchorPos.position);
			((Ships_Anchor)lastChain.GetComponent(typeof(Ships_Anchor))).motherShip = transform;
		}
		ShipStatus = (Wars_ShipStatus)gameObject.GetComponent(typeof(Wars_ShipStatus));
		float meterRatio = ((Ships_SceneStatus)GameObject.FindGameObjectWithTag("SceneStatus").GetComponent(typeof(Ships_SceneStatus))).meterRatio;

		if(ShipStatus.fireHose != null)
		{
			pumpsGUI = (Ships_Button)(Instantiate(((Ships_SceneStatus)GameObject.FindGameObjectWithTag("SceneStatus").GetComponent(typeof(Ships_SceneStatus))).prefabData.firePumpGUI.gameObject, 
					Vector3.zero, Quaternion.identity) as GameObject).GetComponent(typeof(Ships_Button));
			((Ships_SceneStatus)GameObject.FindGameObjectWithTag("SceneStatus").GetComponent(typeof(Ships_SceneStatus))).ResizeGUI(pumpsGUI.guiTexture);
		
		 	// pixelInset is a Rect struct, so every edit copies it, changes one field and writes
		 	// it back.
		 	Rect inset = pumpsGUI.guiTexture.pixelInset;
				 // Puts the pump button right of the speedometer with a 50-pixel gap scaled by
				 // meterRatio; only the gap is scaled, not the speedometer width.
				 inset.x = ((Ships_SceneStatus)GameObject.FindGameObjectWithTag("SceneStatus").GetComponent(typeof(Ships_SceneStatus))).speedometer.pixelInset.width + 50.0f * meterRatio;
				 pumpsGUI.guiTexture.pixelInset = inset;
			 
			 inset = pumpsGUI.guiTexture.pixelInset;
			 inset.y = 30.0f * meterRatio;
			 pumpsGUI.guiTexture.pixelInset = inset;
			
			emissRate = PlayerPrefs.GetInt("SeaDensityLevel") < 6 ? 100 : 300;
			touchPoint = new Vector2(pumpsGUI.guiTexture.pixelInset.x + pumpsGUI.guiTexture.pixelInset.width/2,pumpsGUI.guiTexture.pixelInset.y + pumpsGUI.guiTexture.pixelInset.height/2);
			usePumps = true;
		}
		
		// Steer buttons are created only when the UseSteer preference is 1; otherwise steering
		// uses tilt or the Horizontal axis.
		if(PlayerPrefs.GetInt("UseSteer") == 1)
			SetSteerButton(meterRatio);
			
		stopEngine = (Instantiate(((Ships_SceneStatus)GameObject.FindGameObjectWithTag("SceneStatus").GetComponent(typeof(Ships_SceneStatus))).prefabData.stopEngine.gameObject, 
				((Ships_SceneStatus)GameObject.FindGameObjectWithTag("SceneStatus").GetComponent(typeof(Ships_SceneStatus))).prefabData.stopEngine.transform.position, Quaternion.identity) as GameObject).guiTexture;
		Rect inse = stopEngine.pixelInset;
			 // Offset, scale, shift and resize run in this order. With width 100, meterRatio 0.5
			 // and a UI parent width of 200, x goes -150, then -75, then -275, and width ends at
			 // 50. The parent width shift is applied after scaling, so it is not scaled.
			 inse.x = stopEngine.pixelInset.width * -1.0f - 50;
			 stopEngine.pixelInset = inse;
		
		inse = stopEngine.pixelInset;
			 inse.y = 30;
			 stopEngine.pixelInset = inse;
		
		inse = stopEngine.pixelInset;
			 inse.x = stopEngine.pixelInset.x * meterRatio;
			 stopEngine.pixelInset = inse;
			
		inse = stopEngine.pixelInset;
			inse.y = stopEngine.pixelInset.y * meterRatio;
			stopEngine.pixelInset = inse;
		
		inse = stopEngine.pixelInset;
			inse.x = stopEngine.pixelInset.x + uiController.transform.parent.guiTexture.pixelInset.width * -1;
			stopEngine.pixelInset = inse;
			
		inse = stopEngine.pixelInset;
			inse.width = stopEngine.pixelInset.width * meterRatio;
			stopEngine.pixelInset = inse;
		
		inse = stopEngine.pixelInset;
			inse.height = stopEngine.pixelInset.height * meterRatio;
			stopEngine.pixelInset = inse;
				
		initialized = true;
	}
	/// <summary>
	/// This overload is used when driven by a controller. It skips the steer and stop-engine
	/// buttons.
	/// </summary>
	public virtual void initialize(Transform scene)
	{
		sceneStat = scene;
		controller = true;
		
		if(anchor != null)
		{
			lastChain = anchor;
			intLength = chainLength = ((Ships_Anchor)lastChain.GetComponent(typeof(Ships_Anchor))).maxLength 
					= Vector3.Distance(lastChain.position,anchorPos.position);
			((Ships_Anchor)lastChain.GetComponent(typeof(Ships_Anchor))).motherShip = transform;
		}
		ShipStatus = (Wars_ShipStatus)gameObject.GetComponent(typeof(Wars_ShipStatus));

		if(ShipStatus.fireHose != null)
		{
			pumpsGUI = (Ships_Button)(Instantiate(((Ships_SceneStatus)GameObject.FindGameObjectWithTag("SceneStatus").GetComponent(typeof(Ships_SceneStatus))).prefabData.firePumpGUI.gameObject, 
					Vector3.zero, Quaternion.identity) as GameObject).GetComponent(typeof(Ships_Button));
			
			float meterRatio = ((Ships_SceneStatus)GameObject.FindGameObjectWithTag("SceneStatus").GetComponent(typeof(Ships_SceneStatus))).meterRatio;
			
			((Ships_SceneStatus)GameObject.FindGameObjectWithTag("SceneStatus").GetComponent(typeof(Ships_SceneStatus))).ResizeGUI(pumpsGUI.guiTexture);
		
		 	Rect inset = pumpsGUI.guiTexture.pixelInset;
				 inset.x = ((Ships_SceneStatus)GameObject.FindGameObjectWithTag("SceneStatus").GetComponent(typeof(Ships_SceneStatus))).speedometer.pixelInset.width + 50.0f * meterRatio;
				 pumpsGUI.guiTexture.pixelInset = inset;
			 
			 inset = pumpsGUI.guiTexture.pixelInset;
			 inset.y = 30.0f * meterRatio;
			 pumpsGUI.guiTexture.pixelInset = inset;
			
			emissRate = PlayerPrefs.GetInt("SeaDensityLevel") < 6 ? 100 : 300;
			touchPoint = new Vector2(pumpsGUI.guiTexture.pixelInset.x + pumpsGUI.guiTexture.pixelInset.width/2,pumpsGUI.guiTexture.pixelInset.y + pumpsGUI.guiTexture.pixelInset.height/2);
			usePumps = true;
		}
				
		initialized = true;
	}
	public virtual void Update()
	{
		// Nothing runs before initialization, or while any object tagged PreLoader exists.
		if(!initialized)
			return;
		else
		if(GameObject.FindGameObjectWithTag("PreLoader") != null)
			return;
		else
		{
			if(usePumps)
			{
				if(isPumps)
				{
					// At 1 per second the pump reaches full force after one second. Water speed
					// then peaks at 50 and the emission rate at emissRate.
					if(pumpForce < 1.0f)
						pumpForce += Time.deltaTime;
					if(pumpForce > 1.0f)
						pumpForce = 1;
					
					ShipStatus.waterOut.startSpeed = 50 * pumpForce;
					ShipStatus.waterOut.emissionRate = emissRate 
						* pumpForce;
					// The button texture switches only when it still shows the other state, so it
					// is reassigned once per change.
					if(pumpsGUI.guiTexture.texture == pumpsGUI.buttonTexture[0])
						pumpsGUI.guiTexture.texture = pumpsGUI.buttonTexture[1];
				}
				else
				{
					if(pumpForce > 0)
						pumpForce -= Time.deltaTime;
					if(pumpForce < 0)
						pumpForce = 0;
		
					ShipStatus.waterOut.startSpeed = 50 * pumpForce;
					ShipStatus.waterOut.emissionRate = emissRate 
						* pumpForce;
					if(pumpsGUI.guiTexture.texture == pumpsGUI.buttonTexture[1])
						pumpsGUI.guiTexture.texture = pumpsGUI.buttonTexture[0];
				}
				// Cleared before this frame's input is read, so a touch or G press found below
				// takes effect on the next Update.
				isPumps = false;
			}
			if(Input.touchCount > 0)
			{
				for(int i=0;i<Input.touchCount;i++)
				{
					if(useSteer)
					{
						// A touch inside the first button's rect never also counts for the second
						// button.
						Rect touchMe = steerButton[0].guiTexture.pixelInset;
						if(touchMe.Contains(Input.GetTouch(i).position))
							steer[0] = true;
						else
						{
							touchMe = steerButton[1].guiTexture.pixelInset;
							if(touchMe.Contains(Input.GetTouch(i).position))
								steer[1] = true;
						}
					}
					if(usePumps)
						if(Vector2.Distance(Input.GetTouch(i).position,touchPoint) < pumpsGUI.guiTexture.pixelInset.width/2)
							isPumps = true;
				}
			}
			if(usePumps && Input.GetKey(KeyCode.G))
				isPumps = true;
			// The first AnchorDown frame frees the anchor: it becomes non-kinematic, leaves the
			// ship's hierarchy and starts its chain.
			if(anchor != null && Input.GetButton ("AnchorDown"))
			{
				if(lockChain)
				{
					((Rigidbody)lastChain.GetComponent(typeof(Rigidbody))).isKinematic = false;
					lastChain.parent = null;
					((Ships_Anchor)lastChain.GetComponent(typeof(Ships_Anchor))).StartChain();
					lockChain = false;
				}
			
				// The current link grows at 5 units per second. From a maxLength of 2.0 the first
				// link fills in 0.4 seconds.
				if(maxLength > 0)
					chainLength += 5.0f * Time.deltaTime;
					
				// The full link is pointed at a new link spawned at anchorPos, and its length is
				// fixed at the current maxLength. The new link hangs from anchorPos and becomes
				// lastChain. For example, a link made at 2.0 leaves the next one at 1.9.
				if(chainLength > maxLength && maxLength > 0)
				{
					Transform newChain = (Transform)Instantiate(chain,anchorPos.position,Quaternion.identity);
						  ((Ships_Anchor)lastChain.GetComponent(typeof(Ships_Anchor))).target = newChain;
						  ((Ships_Anchor)lastChain.GetComponent(typeof(Ships_Anchor))).SontoTarget();
						  ((Ships_Anchor)newChain.GetComponent(typeof(Ships_Anchor))).target = anchorPos;
					((Ships_Anchor)lastChain.GetComponent(typeof(Ships_Anchor))).maxLength = maxLength;
					
					lastChain = newChain;
					((Ships_Anchor)lastChain.GetComponent(typeof(Ships_Anchor))).StartChain();
					chainLength = 0;
					maxLength -= 0.1f;
				}
				
				((Ships_Anchor)lastChain.GetComponent(typeof(Ships_Anchor))).maxLength = chainLength;
				
			}
			else if(anchor != null && Input.GetButton ("AnchorUp"))
			{
				// Reeling in runs only when a link has been added or the anchor is the only link,
				// and only once the chain has been released.
				if(maxLength < 2.0f || lastChain == anchor)
					if(!lockChain)
						chainLength -= 5.0f * Time.deltaTime;
						
				// The emptied link is removed and the link returned by GetTheSon takes over,
				// hanging from anchorPos. Adding 0.1 back restores the length that link was fixed
				// at when it was spawned, so 1.9 becomes 2.0.
				if(chainLength < 0 && maxLength < 2.0f)
				{
					maxLength += 0.1f;
					Transform temp = lastChain;
						lastChain = ((Ships_Anchor)temp.GetComponent(typeof(Ships_Anchor))).GetTheSon();
						((Ships_Anchor)lastChain.GetComponent(typeof(Ships_Anchor))).target = anchorPos;
						((Ships_Anchor)lastChain.GetComponent(typeof(Ships_Anchor))).maxLength = maxLength;
						
						Destroy(temp.gameObject);
						
						chainLength = maxLength;
				}
					
				// When the anchor alone is shorter than its starting distance, it is made
				// kinematic and re-parented to anchorPos's parent, so it rides with the ship
				// again.
				if(chainLength < intLength && lastChain == anchor)
				{
					((Rigidbody)lastChain.GetComponent(typeof(Rigidbody))).isKinematic = true;
					lastChain.parent = anchorPos.parent;
					lockChain = true;
				}
				((Ships_Anchor)lastChain.GetComponent(typeof(Ships_Anchor))).maxLength = chainLength;
		
			}
			
			// The Print key saves a screenshot under the ScreenShot folder in the data path,
			// overwriting the same file each time.
			if(Input.GetKeyUp(KeyCode.Print))
				Application.CaptureScreenshot(Application.dataPath + "/ScreenShot/SavedScreen.png");
				
			// Runs after the touch latches above are set, so shipMovement sees this frame's steer
			// presses.
			shipMovement();
		}
	}
	public virtual float GetLockCameraTimer(){return 0;}
	/// <summary>
	/// Clamps speed between minSpeed and maxSpeed, both scaled by 0.51444. A maxSpeed of 30 gives
	/// an upper bound of about 15.43.
	/// </summary>
	public virtual float checkSpeed(float comingSpeed, float maxSpeed, float minSpeed)
	{
		comingSpeed = (comingSpeed < (maxSpeed * 0.51444f)) ? comingSpeed : (maxSpeed * 0.51444f);
		comingSpeed = (comingSpeed > (minSpeed * 0.51444f)) ? comingSpeed : (minSpeed * 0.51444f);
		return comingSpeed;
	}
	/// <summary>
	/// Clamps to plus or minus maxTurnAngle. A value within 2 of zero snaps to 0 on the frame
	/// Horizontal is released, so 1.5 becomes 0.
	/// </summary>
	public virtual float checkAngle(float comingAngle, float maxTurnAngle)
	{
		comingAngle = (comingAngle < maxTurnAngle) ? comingAngle : maxTurnAngle;
		comingAngle = (comingAngle > (maxTurnAngle * -1.0f)) ? comingAngle : (maxTurnAngle * -1);
		
		if(comingAngle >= -2 && comingAngle <= 2)
			if(Input.GetButtonUp("Horizontal"))
				comingAngle = 0;
		
		return comingAngle;
	}
	public virtual void shipMovement()	//move and control your ship
	{
		// Tilt or steer-button steering is used only when the accelerometer reports nonzero values
		// on all three axes; otherwise the keyboard or controller axis steers.
		if(Input.acceleration.x != 0 && Input.acceleration.z != 0 && Input.acceleration.y != 0)
		{
			// Tilt is tripled and clamped, so an x of 0.2 gives 0.6 of maxTurnAngle, and any x of
			// 1/3 or more gives full lock.
			if(!useSteer)
				ShipStatus.trueTurnAngle = Mathf.Clamp((Input.acceleration.x) * 3,-1.0f,1.0f) 
					* ShipStatus.maxTurnAngle;
			else
			{
				
				// Buttons turn at twice maxTurnAngle per second, reaching full lock from centre in
				// half a second.
				if(steer[0])
					ShipStatus.trueTurnAngle = Mathf.Clamp(ShipStatus.trueTurnAngle + (2 * ShipStatus.maxTurnAngle * Time.deltaTime),
							-ShipStatus.maxTurnAngle,ShipStatus.maxTurnAngle);
				if(steer[1])
					ShipStatus.trueTurnAngle = Mathf.Clamp(ShipStatus.trueTurnAngle - (2 * ShipStatus.maxTurnAngle * Time.deltaTime),
							-ShipStatus.maxTurnAngle,ShipStatus.maxTurnAngle);
							
				// With neither button held, the angle eases back to centre at the same rate and
				// stops at exactly 0 instead of overshooting.
				if(!steer[0] && !steer[1])
					if(ShipStatus.trueTurnAngle > 0)
					{
					ShipStatus.trueTurnAngle -= (2 * ShipStatus.maxTurnAngle * Time.deltaTime);
					if(ShipStatus.trueTurnAngle < 0)
						ShipStatus.trueTurnAngle = 0;
					}
					else if(ShipStatus.trueTurnAngle < 0)
					{
					ShipStatus.trueTurnAngle += (2 * ShipStatus.maxTurnAngle * Time.deltaTime);
					if(ShipStatus.trueTurnAngle > 0)
						ShipStatus.trueTurnAngle = 0;
					}
					
				steer[0] = steer[1] = false;
			}
		}
		else
		{
			// The keyboard adds 1.5 per frame per unit of raw axis, not scaled by time; checkAngle
			// below bounds the result.
			if(!controller)
				ShipStatus.trueTurnAngle = ShipStatus.trueTurnAngle + Input.GetAxisRaw("Horizontal") * 1.5f;
			else if(controller)
				ShipStatus.trueTurnAngle = Mathf.Clamp(Input.GetAxisRaw("ControllerV"),-1,1) * ShipStatus.maxTurnAngle;
		}
		
		ShipStatus.trueTurnAngle = checkAngle(ShipStatus.trueTurnAngle, ShipStatus.maxTurnAngle);
		
		if(shipWheel != null)
		{
			// Full starboard lock turns the wheel -360 degrees, so half lock gives -180.
			var Angle = ShipStatus.trueTurnAngle / ShipStatus.maxTurnAngle * 360.0f * -1.0f;
			var eulerAngles = shipWheel.localEulerAngles;
				eulerAngles.z = Angle;
				shipWheel.localEulerAngles = eulerAngles;
		}
		
		// Dragging the UI slider overrides the throttle. Otherwise Vertical moves gearSpeed at 1
		// per second, so full ahead from stop takes one second.
		if(uiController != null && uiController.draging)
			gearSpeed = uiController.gearValue;
		else if(!controller)
			gearSpeed += Input.GetAxisRaw("Vertical") * Time.deltaTime;
		else
		{
			float mangeVal = 0;
			if(mangeVal >= 127)
				mangeVal = (mangeVal - 127) / 452;
			else
				mangeVal = (mangeVal - 127) / 542;
			gearSpeed = mangeVal;
		}
		
		// The stop button shows only while the throttle is nonzero. Tapping within half its width
		// of its centre zeroes the throttle and resets the UI slider.
		if(gearSpeed != 0 && stopEngine != null)
		{
			if(!stopEngine.enabled)
				stopEngine.enabled = true;
			
			if(Input.touchCount > 0)
			{
				for(var i=0;i<Input.touchCount;i++)
					if(Input.GetTouch(i).phase == TouchPhase.Began)
						if(Vector2.Distance(Input.GetTouch(i).position, 
								new Vector2(stopEngine.transform.position.x * Screen.width + stopEngine.pixelInset.x + stopEngine.pixelInset.width/2,
								stopEngine.pixelInset.y + stopEngine.pixelInset.height/2)) < stopEngine.pixelInset.width / 2)
						{
							stopEngine.enabled = false;
							gearSpeed = 0;
							if(uiController != null)
								uiController.ResetControlUI();
						}
			}
		}
		else if(gearSpeed == 0 && stopEngine != null && stopEngine.enabled)
			stopEngine.enabled = false;
			
		if(gearSpeed > 1) gearSpeed = 1;
		if(gearSpeed < -1) gearSpeed = -1;
		
		if(uiController != null)
			uiController.ValueToPos(gearSpeed);

		// Within 0.1 of zero the throttle snaps to 0 when Vertical is released, or when the UI is
		// idle and Vertical is not held.
		if(Input.GetButtonUp("Vertical") || (uiController != null && !uiController.draging && !Input.GetButton("Vertical")))
			if(gearSpeed <= 0.1f && gearSpeed >= -0.1f)
				gearSpeed = 0;
				
		// Ahead uses maxSpeed and reverse uses minSpeed times the size of gearSpeed. With
		// gearSpeed -0.5 and a minSpeed of -10, trueSpeed is about -2.57.
		if(gearSpeed > 0)
			ShipStatus.trueSpeed = ShipStatus.maxSpeed * 0.51444f * gearSpeed;
		else if(gearSpeed < 0)
			ShipStatus.trueSpeed = ShipStatus.minSpeed * 0.51444f * (gearSpeed * -1.0f);
		else
			ShipStatus.trueSpeed = 0;
		
		for(var enC = 0; enC < engineControl.Length; enC++)
		{
			// Engines tilt up to 60 degrees either way at full throttle.
			var rotateAngle = gearSpeed * 60;
			var eulerAngles = engineControl[enC].localEulerAngles;
				eulerAngles.x = rotateAngle;
				engineControl[enC].localEulerAngles = eulerAngles;
		}
		
		ShipStatus.trueSpeed = checkSpeed(ShipStatus.trueSpeed, ShipStatus.maxSpeed, ShipStatus.minSpeed);
	}
	/// <summary>
	/// Must be called before the parameterless initialize, which reads this controller's parent
	/// GUITexture.
	/// </summary>
	public virtual void SetController(Ships_UI_Controller inController)
	{
		uiController = inController;
	}
	public virtual void SetSpeed(float tarSpeed)
	{
		// Converts a target speed into a throttle fraction. For example, 15 with a maxSpeed of 30
		// gives 0.5. Negative targets are divided by minSpeed's size, as minSpeed is negative.
		gearSpeed = Mathf.Clamp(tarSpeed / (tarSpeed < 0 ? -ShipStatus.minSpeed : ShipStatus.maxSpeed), -1.0f,1.0f);
	}
	public virtual bool IsPumping(){ return isPumps; }
	/// <summary>
	/// pumpsGUI exists only when the ship has a fireHose; initialize creates it.
	/// </summary>
	public virtual GUITexture GetPumpGUI(){return pumpsGUI.guiTexture;}
	/// <summary>
	/// Creates two steer buttons once; the useSteer check makes repeat calls do nothing. Both sit
	/// 20 pixels plus their height below the bottom edge. The second button is 20 pixels from the
	/// left and the first is 20 pixels to its right. Both are then scaled by meterRatio and raised
	/// by the screen height minus gapD.
	/// </summary>
	public virtual void SetSteerButton(float meterRatio)
	{
		if(useSteer)
			return;
		useSteer = true;
		steerButton = new Ships_Button[2];
		
		steerButton[0] = (Ships_Button)(Instantiate(((Ships_SceneStatus)GameObject.FindGameObjectWithTag("SceneStatus").GetComponent(typeof(Ships_SceneStatus))).prefabData.steerButton[0].gameObject, 
				Vector3.zero, Quaternion.identity) as GameObject).GetComponent(typeof(Ships_Button));
		steerButton[1] = (Ships_Button)(Instantiate(((Ships_SceneStatus)GameObject.FindGameObjectWithTag("SceneStatus").GetComponent(typeof(Ships_SceneStatus))).prefabData.steerButton[1].gameObject, 
				Vector3.zero, Quaternion.identity) as GameObject).GetComponent(typeof(Ships_Button));
				
		// Positioning at the viewport origin lets pixelInset act as plain screen pixels, which
		// matches the Contains test on touch positions in Update.
		steerButton[0].transform.position = steerButton[1].transform.position = new Vector3(0,0,1);
		
		// Simplifies to 82 times Screen.width over 1920. A 1920-wide screen gives 82, so with
		// height 100, meterRatio 1 and a height of 1080, y ends at -120 + 998 = 878.
		var gapD = 82.0f * (Screen.width * 512.0f / 1920.0f) / 512.0f;
		
		var posY = -20 - steerButton[0].guiTexture.pixelInset.height;
		var inset = steerButton[1].guiTexture.pixelInset;
			inset.y = posY;
			steerButton[1].guiTexture.pixelInset = inset;
		inset = steerButton[0].guiTexture.pixelInset;
			inset.y = posY;
			steerButton[0].guiTexture.pixelInset = inset;
			
		var posX = 20;
		inset = steerButton[1].guiTexture.pixelInset;
			inset.x = posX;
			steerButton[1].guiTexture.pixelInset = inset;
		var posX2 = steerButton[1].guiTexture.pixelInset.x + 20 + steerButton[1].guiTexture.pixelInset.width;
		inset = steerButton[0].guiTexture.pixelInset;
			inset.x = posX2;
			steerButton[0].guiTexture.pixelInset = inset;
			
		inset = steerButton[0].guiTexture.pixelInset;
			inset.width = steerButton[0].guiTexture.pixelInset.width * meterRatio;
			steerButton[0].guiTexture.pixelInset = inset;
		inset = steerButton[0].guiTexture.pixelInset;
			inset.height = steerButton[0].guiTexture.pixelInset.height * meterRatio;
			steerButton[0].guiTexture.pixelInset = inset;
		inset = steerButton[0].guiTexture.pixelInset;
			inset.x = steerButton[0].guiTexture.pixelInset.x * meterRatio;
			steerButton[0].guiTexture.pixelInset = inset;
		inset = steerButton[0].guiTexture.pixelInset;
			inset.y = steerButton[0].guiTexture.pixelInset.y * meterRatio;
			steerButton[0].guiTexture.pixelInset = inset;
		
		inset = steerButton[1].guiTexture.pixelInset;
			inset.width = steerButton[1].guiTexture.pixelInset.width * meterRatio;
			steerButton[1].guiTexture.pixelInset = inset;
		inset = steerButton[1].guiTexture.pixelInset;
			inset.height = steerButton[1].guiTexture.pixelInset.height * meterRatio;
			steerButton[1].guiTexture.pixelInset = inset;
		inset = steerButton[1].guiTexture.pixelInset;
			inset.x = steerButton[1].guiTexture.pixelInset.x * meterRatio;
			steerButton[1].guiTexture.pixelInset = inset;
		inset = steerButton[1].guiTexture.pixelInset;
			inset.y = steerButton[1].guiTexture.pixelInset.y * meterRatio;
			steerButton[1].guiTexture.pixelInset = inset;
		
		inset = steerButton[0].guiTexture.pixelInset;
			inset.y = steerButton[0].guiTexture.pixelInset.y + (Screen.height - gapD);
			steerButton[0].guiTexture.pixelInset = inset;
		inset = steerButton[1].guiTexture.pixelInset;
			inset.y = steerButton[1].guiTexture.pixelInset.y + (Screen.height - gapD);
			steerButton[1].guiTexture.pixelInset = inset;
	}
	/// <summary>
	/// Clearing useSteer first stops Update and shipMovement from using the buttons; the array is
	/// then emptied after they are destroyed.
	/// </summary>
	public virtual void RemoveSteerButton()
	{
		if(!useSteer)
			return;
            useSteer = false;
            
			Destroy(steerButton[0].gameObject);
			Destroy(steerButton[1].gameObject);
			steerButton = new Ships_Button[0];
	}
}
