/*
 * Runs a scripted in-game tutorial. Update first waits for the scene status object to report a
 * player ship, then types each line of tutorString into displayText one character per frame,
 * wrapping lines by estimated width. A finished line either waits for Return or the confirm
 * button, or, where haveEvent is set, hands every frame to EventHandler, which runs the
 * interactive step matching that line. Each step finishes by calling ResetLineString, which
 * advances to the next line and shows the panels its evenStage value selects. The stage field is
 * shared by all steps: 0 sets a step up, 1 polls it, and it is set back to 0 before moving on so
 * the next step starts fresh.
 */
using System;

using UnityEngine;


[System.Serializable]
public class Ships_Tutorial : MonoBehaviour {
	public GUIText displayText;
	/// <summary>
	/// tutorString, haveEvent and evenStage are all read at the same stringNum index, so they need
	/// one entry per tutorial line.
	/// </summary>
	public String[] tutorString;
	/// <summary>
	/// Line indices at which each interactive step in EventHandler runs; the step is chosen by
	/// matching stringNum against these entries in order.
	/// </summary>
	public int[] eventNum;
	public bool[] haveEvent;
	/// <summary>
	/// Panel layout (0 to 6) applied by ResetLineString when a line starts; EventHandler can
	/// overwrite an entry at runtime.
	/// </summary>
	public int[] evenStage;
	public GUITexture mb;
	public GUITexture ar;
	public GUITexture ps;
	public GUITexture sp;
	public GUITexture tablet;
	public GUITexture barBorder;
	public GUITexture stopBar;

	private Transform playerTrans;

	//UI Button
	public Ships_Button confirmButton;
	public Ships_Button[] camButton;
	public Ships_Button[] controlMod;
	public Ships_GUI shipGUI;
	public GUITexture controlGUI;
	public Ships_UI_Controller controlScript;
	public GUITexture kcount;
	public Transform areaBox;
	public Vector3 stopPos;

	private Transform arrow;
	private Ships_Navigation playerNav;

	//finger tips
	public GUITexture fingerTips;


	private int stringNum;
	/// <summary>
	/// Index of the next character to type from the current line.
	/// </summary>
	private int charNum = 1;
	private char[] words;
	private String displayString = String.Empty;
	private float charTimer;
	private bool displayWords = true;
	private bool waitForConfirm;
	private float flashTimer;
	/// <summary>
	/// Estimated width of the current display line; letters and digits count 1, other printable
	/// ASCII 0.6, anything else 1.86.
	/// </summary>
	private float wordSpace;
	/// <summary>
	/// Number of line breaks already added to displayString, used to shift indices of the original
	/// text when inserting a break.
	/// </summary>
	private int splited;
	/// <summary>
	/// Character index where the current run of letters began, or -1 when no word is being tracked.
	/// </summary>
	private int lastString = -1;
	/// <summary>
	/// Width of the word tracked by lastString; moved to the new line when a break is inserted
	/// before that word.
	/// </summary>
	private float lastSpace;
	/// <summary>
	/// Besides counting time spent turning left, this is reused as the hold timer for the stopping
	/// step.
	/// </summary>
	private float turnLeft;
	private float turnRight;
	private float fingerTime;
	private float stopTimer;

	//Ever Stage
	private int stage;

	private bool started;


	//Re-Size
	private float scaleRatios;
	/// <summary>
	/// Full pixel width of stopBar after resizing; the bar is drawn as a fraction of this.
	/// </summary>
	private float maxValue;



	/// <summary>
	/// Counts animation cycles on the final line before the next scene is loaded.
	/// </summary>
	private int count;

	/// <summary>
	/// scaleRatios is derived twice: first against a 1920x1080 reference for the text and most
	/// panels, then against 1366x768 for the control-mode buttons. The second value stays in the
	/// field and is also used later to scale fingerTips. Example: on a 1024x768 screen the aspect
	/// is below both limits, so the first ratio is 1024/1920, about 0.53, and the second is
	/// 1024/1366, about 0.75.
	/// </summary>
	public virtual void Awake (){
		// Narrower than 1920/1080 scales by width, otherwise by height, so panels fit the limiting
		// screen dimension.
		if(Camera.main.aspect < 1.7777778f)
			scaleRatios = Screen.width / 1920f;
		else
			scaleRatios = Screen.height / 1080f;
		// Re-Size Number
		Rect mbRect = mb.pixelInset;
		mbRect.width = mbRect.width * scaleRatios;
		mbRect.height = mbRect.height * scaleRatios;
		mb.pixelInset = mbRect;

		//Re-Size Top text
		Vector2 textOffset = displayText.pixelOffset;
		textOffset.x = textOffset.x * scaleRatios;
		textOffset.y = textOffset.y * scaleRatios;
		displayText.pixelOffset = textOffset;
		displayText.fontSize = ((int) (displayText.fontSize * scaleRatios));

		ResizeGUI(confirmButton.guiTexture);
		ResizeGUI(tablet);
		ResizeGUI(barBorder);
		ResizeGUI(stopBar);
		ResizeGUI(ar);
		ResizeGUI(ps);
		ResizeGUI(sp);


		// The bar's width is captured after resizing and then set to 0, so it starts empty and
		// grows toward maxValue.
		maxValue = stopBar.pixelInset.width;
		Rect barRect = stopBar.pixelInset;
		barRect.width = 0;
		stopBar.pixelInset = barRect;

		mbRect = mb.pixelInset;
		mbRect.y = mbRect.y * scaleRatios;
		mbRect.x = mbRect.x * scaleRatios;
		mb.pixelInset = mbRect;

		//Check Camera Apsect
		if(Camera.main.aspect < 1.7786459f)
			scaleRatios = Screen.width / 1366f;
		else
			scaleRatios = Screen.height / 768f;

		ResizeGUI(controlMod[0].guiTexture);
		ResizeGUI(controlMod[1].guiTexture);
	}

	/// <summary>
	/// Sets started so that Update skips its lookup of the scene status object.
	/// </summary>
	public virtual void Initialize (){
		started = true;
	}

	public virtual void Update (){
		// Until the player ship exists, each frame returns early. Once it is found, the ship goes
		// back to the origin, and mouse look, the ship GUI and the ship controller are turned off
		// so the tutorial can switch them on step by step.
		if(!started){
			if(GameObject.FindGameObjectWithTag("SceneStatus") != null){
				if(((Ships_SceneStatus) GameObject.FindGameObjectWithTag("SceneStatus").GetComponent(typeof(Ships_SceneStatus))).playerShip != null){
					playerTrans = ((Ships_SceneStatus) GameObject.FindGameObjectWithTag("SceneStatus").GetComponent(typeof(Ships_SceneStatus))).playerShip;
					playerTrans.position = Vector3.zero;
					playerTrans.eulerAngles = Vector3.zero;

					((Ships_MouseLook) GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Ships_MouseLook))).enabled = false;
					shipGUI.enabled = false;
					((Wars_ShipController) playerTrans.GetComponent(typeof(Wars_ShipController))).enabled = false;

					started = true;
				}else{
					return;
				}
			}else{
				return;
			}
		}

		// Text is assigned before this frame's character is appended, so the label shows the
		// previous frame's string.
		displayText.text = displayString;
		// On the first frame of a line, the first character is typed right away.
		if(displayWords){
			words = tutorString[stringNum].ToCharArray();
			charNum = 0;
			displayString += words[charNum];
			AddWordSpece(words[charNum]);
			charNum++;
			displayWords = false;
		}
		// charTimer goes from 0 to 0.1 in one frame, which passes the 0.045 check below, so one
		// character is added every frame.
		if(charTimer < 0.045f)
			charTimer += 0.1f;
		if(charTimer >= 0.045f && charNum < tutorString[stringNum].Length){
			displayString += words[charNum];
			AddWordSpece(words[charNum]);
			charNum++;
			charTimer = 0;
			// When the line gets too wide, either the current word moves to a new line or a break
			// is appended.
			if(wordSpace > 39f || lastSpace > 39f){
				wordSpace = 0f;
				// The break goes before the tracked word. Adding splited accounts for earlier
				// breaks, which shift indices in displayString. The word's width then starts the
				// new line.
				if(lastString != -1 && lastSpace <= 39f){
					displayString = displayString.Insert(lastString + splited, "\n");
					splited++;
					wordSpace += lastSpace;
				}else{
					// A single word wider than the limit cannot be moved, so the break is appended
					// after it and word tracking restarts.
					if(lastString != -1 && lastSpace > 39f){
						splited++;
						lastSpace = 0;
						lastString = -1;
						displayString += "\n";
					}else{
						splited++;
						displayString += "\n";
					}
				}
			}
		}

		// A fully typed event line calls EventHandler every frame until that step calls
		// ResetLineString. Other lines show the confirm button once.
		if(haveEvent[stringNum] && charNum == tutorString[stringNum].Length)
			EventHandler();
		else
			if(!waitForConfirm && !haveEvent[stringNum] && charNum == tutorString[stringNum].Length){
			waitForConfirm = true;
			confirmButton.guiTexture.enabled = true;
		}
		if(waitForConfirm){
			if(Input.GetKeyDown(KeyCode.Return) || confirmButton.pressed){
				confirmButton.pressed = false;
				ResetLineString();
			}
		}

		// Keeps the ship inside a square 3000 units either side of the origin by snapping it back
		// to the origin.
		if((playerTrans.position.x > 3000f || playerTrans.position.x < -3000f || playerTrans.position.z > 3000f || playerTrans.position.z < -3000f)){
			playerTrans.position = Vector3.zero;
			playerTrans.eulerAngles = Vector3.zero;
		}
	}

	/// <summary>
	/// Adds the estimated width of one character and tracks the current word for wrapping. Must be
	/// called before charNum is incremented, so lastString records the index of the word's first
	/// letter. Example for "hi y": h sets lastString 0, lastSpace 1; i makes lastSpace 2 and
	/// wordSpace 2; the space adds 0.6 and clears tracking; y starts a new word at index 3.
	/// </summary>
	public virtual void AddWordSpece(char words){ // Add Word Length
		if(words >= 32 && words <= 126){
			if((words >= 48 && words <= 57) || (words >= 65 && words <= 90) || (words >= 97 && words <= 122)){
				wordSpace += 1f;
				if((words >= 65 && words <= 90) || (words >= 97 && words <= 122)){		// A-Z a-z
					if(lastString == -1){
						lastString = charNum;
						lastSpace = 0;
						lastSpace += 1f;
					}else{
						lastSpace += 1f;
					}
				}else{
					// A digit after letters ends the tracked word but keeps its width in
					// lastSpace.
					if(lastString != -1){
						lastSpace += 1f;
						lastString = -1;
					}
				}
			}else{
				wordSpace += 0.6f;
				if(lastString != -1){
					if(words == 32){	// Space ' '
						lastSpace = 0;
						lastString = -1;
					}else{
						lastSpace += 1f;
						lastString = -1;
					}
				}
			}
		}else{
			wordSpace += 1.86f;	// Thai
			if(lastString != -1){
				lastSpace = 0;
				lastString = -1;
			}
		}
	}

	/// <summary>
	/// Resets all typing and wrapping state, then moves to the next line. Values 0 and 2 give the
	/// same layout, and values outside 0 to 6 leave the panels as they are.
	/// </summary>
	public virtual void ResetLineString(){
		waitForConfirm = false;
		stringNum++;
		displayWords = true;
		charTimer = 0;
		wordSpace = 0;
		displayString = String.Empty;
		lastSpace = splited = 0;
		lastString = -1;

		if(evenStage[stringNum] == 0){
			mb.enabled = true;
			Vector3 mbPos = mb.transform.position;
			mbPos.y = 0.77f;
			mb.transform.position = mbPos;
			tablet.enabled = false;
			ar.enabled = false;
			ps.enabled = false;
			sp.enabled = false;
		}else if(evenStage[stringNum] == 1){
			mb.enabled = true;
			Vector3 mbPos = mb.transform.position;
			mbPos.y = 0.77f;
			mb.transform.position = mbPos;
			tablet.enabled = true;
			ar.enabled = false;
			ps.enabled = false;
			sp.enabled = false;
		}else if(evenStage[stringNum] == 2){
			mb.enabled = true;
			Vector3 mbPos = mb.transform.position;
			mbPos.y = 0.77f;
			mb.transform.position = mbPos;
			tablet.enabled = false;
			ar.enabled = false;
			ps.enabled = false;
			sp.enabled = false;
		}else if(evenStage[stringNum] == 3){
			mb.enabled = true;
			Vector3 mbPos = mb.transform.position;
			mbPos.y = 0.77f;
			mb.transform.position = mbPos;
			tablet.enabled = false;
			ar.enabled = true;
			ps.enabled = false;
			sp.enabled = false;
		}else if(evenStage[stringNum] == 4){
			mb.enabled = true;
			Vector3 mbPos = mb.transform.position;
			mbPos.y = 0.77f;
			mb.transform.position = mbPos;
			tablet.enabled = false;
			ar.enabled = false;
			ps.enabled = true;
			sp.enabled = false;
		}else if(evenStage[stringNum] == 5){
			mb.enabled = true;
			Vector3 mbPos = mb.transform.position;
			mbPos.y = 0.77f;
			mb.transform.position = mbPos;
			tablet.enabled = false;
			ar.enabled = false;
			ps.enabled = false;
			sp.enabled = true;
		}else if(evenStage[stringNum] == 6){
			mb.enabled = false;
			Vector3 mbPos = mb.transform.position;
			mbPos.y = 0.2f;
			mb.transform.position = mbPos;
			tablet.enabled = false;
			ar.enabled = false;
			ps.enabled = false;
			sp.enabled = false;
		}
		confirmButton.guiTexture.enabled = false;
	}

	/// <summary>
	/// flashTimer runs from 0 to 1 in a third of a second of scaled time, so _input pulses 0 to 1
	/// to 0 for the flashing colors. It stops while Time.timeScale is 0 because Time.deltaTime is
	/// then 0. fingerTime grows by a fixed amount per call regardless of time scale, so it keeps
	/// animating while paused, wrapping after about 30 calls.
	/// </summary>
	public virtual void EventHandler(){
		flashTimer += (3 * Time.deltaTime);
		fingerTime += 2f /60f;
		if(fingerTime >= 1)
			fingerTime = 0;
		if(flashTimer >= 1)
			flashTimer = 0;
		float _input = Mathf.Sin(flashTimer * 180f * Mathf.Deg2Rad);
		if(stringNum == eventNum[0] && charNum == tutorString[stringNum].Length){ // Click confirm Button 1st
			if(stage == 0){
				confirmButton.guiTexture.enabled = true;
				stage ++;
			}else if(stage == 1){
				confirmButton.guiTexture.color = new Color(_input, _input, _input, _input);
				if(Input.GetKeyDown(KeyCode.Return) || confirmButton.pressed){
					confirmButton.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					confirmButton.pressed = false;
					stage = 0;
					ResetLineString();
				}
			}
		}else if(stringNum == eventNum[1] && charNum == tutorString[stringNum].Length){ // Click Camera Mode
			camButton[1].guiTexture.color = new Color(_input, _input, _input, _input);
			// Stage 0 clears any earlier press so only a press made during this step counts.
			if(stage== 0 ){
				camButton[1].pressed = false;
				stage ++;
			}else if(stage == 1 && camButton[1].pressed){
				camButton[0].pressed = false;
				camButton[2].pressed = false;
				((Ships_MouseLook) GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Ships_MouseLook))).enabled = true;

				camButton[1].guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

				shipGUI.uiEsc.pressed = false;
				shipGUI.enabled = true;
				
				stage = 0;
				ResetLineString();
			}
		}else if(stringNum == eventNum[2] && charNum == tutorString[stringNum].Length){ // Use Steer control than kill engine
			// fingerTips is scaled by the second scaleRatios from Awake. It is placed beside
			// controlGUI on the right edge of the screen, and the ship controller is turned back
			// on so the player can steer.
			if(stage == 0){		// Init Tutorial Use Control
				Rect tipRect = fingerTips.pixelInset;
				tipRect.y = tipRect.y * scaleRatios;
				tipRect.x = tipRect.x * scaleRatios;
				tipRect.height = tipRect.height * scaleRatios;
				tipRect.width = tipRect.width * scaleRatios;
				fingerTips.pixelInset = tipRect;
				Vector3 tipPos = fingerTips.transform.position;
				tipPos.x = 1 - (controlGUI.pixelInset.width / Screen.width);
				tipPos.y = (controlGUI.pixelInset.height / Screen.height) / 2;
				fingerTips.transform.position = tipPos;
				fingerTips.enabled = true;
				((Wars_ShipController) playerTrans.GetComponent(typeof(Wars_ShipController))).enabled = true;
				stage ++;
			}else if(stage == 1){
				// While dragging, the tip climbs from the control's middle by fingerTime;
				// otherwise it bobs sideways with _input.
				if(controlScript.draging == true){
					Vector3 tipPos = fingerTips.transform.position;
					tipPos.x = 1 - (controlGUI.pixelInset.width / Screen.width);
					tipPos.y = ((controlGUI.pixelInset.height / Screen.height) / 2) + (((controlGUI.pixelInset.height / Screen.height) / 2) * fingerTime);
					fingerTips.transform.position = tipPos;
				}else{
					Vector3 tipPos = fingerTips.transform.position;
					tipPos.x = 1 - (controlGUI.pixelInset.width / Screen.width) - (0.05f * _input);
					tipPos.y = (controlGUI.pixelInset.height / Screen.height) / 2;
					fingerTips.transform.position = tipPos;
				}
				// The step ends when this speed ratio rises above 0.8.
				if((((Wars_ShipStatus)playerTrans.GetComponent(typeof(Wars_ShipStatus))).trueSpeed) / 0.51444f / ((Wars_ShipStatus)playerTrans.GetComponent(typeof(Wars_ShipStatus))).maxSpeed > 0.8f){
					fingerTips.enabled = false;
					stage = 0;
					ResetLineString();
				}
			}
		}else if(stringNum == eventNum[3] && charNum == tutorString[stringNum].Length){ // Kill engine press confirm
			if(stage == 0){		// Init Tutorial Use Control
				// Negating both width and x mirrors fingerTips horizontally so it can point from
				// the left side at kcount.
				Rect tipRect = fingerTips.pixelInset;
				tipRect.width = tipRect.width * -1;
				tipRect.x = tipRect.x * -1;
				fingerTips.pixelInset = tipRect;

				Vector3 tipPos = fingerTips.transform.position;
				tipPos.x = (kcount.pixelInset.width / Screen.width);
				tipPos.y = (kcount.pixelInset.height / Screen.height) * 0.65f;
				fingerTips.transform.position = tipPos;

				confirmButton.guiTexture.enabled = true;
				fingerTips.enabled = true;
				stage ++;				
			}else if(stage == 1){
				Vector3 tipPos = fingerTips.transform.position;
				tipPos.x = (kcount.pixelInset.width / Screen.width) + (0.05f * _input);
				fingerTips.transform.position = tipPos;
				confirmButton.guiTexture.color = new Color(_input, _input, _input, _input);
				if(Input.GetKeyDown(KeyCode.Return) || confirmButton.pressed){
					confirmButton.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					confirmButton.pressed = false;
					fingerTips.enabled = false;
					stage = 0;
					ResetLineString();
				}
			}
		}else if(stringNum == eventNum[4] && charNum == tutorString[stringNum].Length){ // Select control type
			// Shows both control-mode buttons fully opaque and pauses the game until one is
			// chosen.
			if(stage == 0){
				controlMod[0].gameObject.SetActive(true);
				controlMod[1].gameObject.SetActive(true);

				Color modColor = controlMod[1].guiTexture.color;
				modColor.a = 1f;
				controlMod[1].guiTexture.color = modColor;

				modColor = controlMod[0].guiTexture.color;
				modColor.a = 1f;
				controlMod[0].guiTexture.color = modColor;

				Time.timeScale = 0;
				stage ++;
			}else if(stage == 1){
				// Each choice is stored under the UseSteer PlayerPrefs key and switches the ship
				// controller and camera to match before time resumes.
				if(controlMod[0].pressed){ // Select Drag Control
					controlMod[0].pressed = false;
					PlayerPrefs.SetInt("UseSteer", 0);
					controlMod[0].gameObject.SetActive(false);
					controlMod[1].gameObject.SetActive(false);

					stage = 0;
					// Change to Steer Control
					((Wars_ShipController) playerTrans.GetComponent(typeof(Wars_ShipController))).RemoveSteerButton();
					((Ships_MouseLook) Camera.main.GetComponent(typeof(Ships_MouseLook))).UseSteerChange(false);
					Time.timeScale = 1;
					ResetLineString();
				}else if(controlMod[1].pressed){ // Select Steer Control
					controlMod[1].pressed = false;
					PlayerPrefs.SetInt("UseSteer", 1);
					controlMod[0].gameObject.SetActive(false);
					controlMod[1].gameObject.SetActive(false);

					// Choosing steer control sets the turning step's line to layout 6, so that
					// step hides the panels and pulses the steer buttons instead of the tablet.
					evenStage[eventNum[5]] = 6;
					((Ships_MouseLook) Camera.main.GetComponent(typeof(Ships_MouseLook))).UseSteerChange(true);
					((Wars_ShipController) playerTrans.GetComponent(typeof(Wars_ShipController))).SetSteerButton(((Ships_SceneStatus) GameObject.FindGameObjectWithTag("SceneStatus").GetComponent(typeof(Ships_SceneStatus))).meterRatio);
					stage = 0;
					Time.timeScale = 1;
					ResetLineString();
				}
			}
		}else if(stringNum == eventNum[5] && charNum == tutorString[stringNum].Length){
			if(evenStage[eventNum[5]] == 6){
				((Wars_ShipController) playerTrans.GetComponent(typeof(Wars_ShipController))).steerButton[0].guiTexture.color = new Color(0.5f, 0.5f, 0.5f, (Mathf.Sin(fingerTime * 180f * Mathf.Deg2Rad) * 0.5f));
				((Wars_ShipController) playerTrans.GetComponent(typeof(Wars_ShipController))).steerButton[1].guiTexture.color = new Color(0.5f, 0.5f, 0.5f, (Mathf.Sin(fingerTime * 180f * Mathf.Deg2Rad) * 0.5f));
			}else{
				tablet.color = new Color(0.5f, 0.5f, 0.5f, (Mathf.Sin(fingerTime * 180f * Mathf.Deg2Rad) * 0.5f));
			}

			// Time turning right and left is added up separately and need not be continuous; with
			// both above 2 seconds, the ship is reset, stopped and time is paused.
			if(((Wars_ShipStatus) playerTrans.GetComponent(typeof(Wars_ShipStatus))).trueTurnAngle / ((Wars_ShipStatus) playerTrans.GetComponent(typeof(Wars_ShipStatus))).maxTurnAngle > 0.5f){
				turnRight += Time.deltaTime;
			}else 
					if(((Wars_ShipStatus) playerTrans.GetComponent(typeof(Wars_ShipStatus))).trueTurnAngle / ((Wars_ShipStatus) playerTrans.GetComponent(typeof(Wars_ShipStatus))).maxTurnAngle < -0.5f){
				turnLeft += Time.deltaTime;
			}

			if(turnRight > 2f && turnLeft > 2f){
				playerTrans.position = Vector3.zero;
				playerTrans.eulerAngles = Vector3.zero;
				((Ships_SceneStatus) GameObject.FindGameObjectWithTag("SceneStatus").GetComponent(typeof(Ships_SceneStatus))).Update();
				((Wars_ShipController) playerTrans.GetComponent(typeof(Wars_ShipController))).SetSpeed(0f);
				((Wars_ShipStatus) playerTrans.GetComponent(typeof(Wars_ShipStatus))).trueTurnAngle = ((Wars_ShipStatus) playerTrans.GetComponent(typeof(Wars_ShipStatus))).turnAngle = 0;
				((Wars_ShipStatus) playerTrans.GetComponent(typeof(Wars_ShipStatus))).moveSpeed = ((Wars_ShipStatus) playerTrans.GetComponent(typeof(Wars_ShipStatus))).trueSpeed = 0;
				Time.timeScale = 0;
				// Restores the steer buttons' normal color after their pulsing in this step.
				if(PlayerPrefs.GetInt("UseSteer") == 1){
					((Wars_ShipController) playerTrans.GetComponent(typeof(Wars_ShipController))).steerButton[0].guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					((Wars_ShipController) playerTrans.GetComponent(typeof(Wars_ShipController))).steerButton[1].guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				}
				ResetLineString();
			}
		}else if(stringNum == eventNum[6] && charNum == tutorString[stringNum].Length){ // Create Point Navigation
			// Adds a navigation component to the player ship and shows the camera's arrow, with
			// the ArrowLight object moved under the arrow's parent. The area box is tinted green
			// and placed at the navigation target's x and z.
			if(stage == 0){ // Enable Navigation & Create Target Area
				confirmButton.guiTexture.enabled = true;
				playerNav = (Ships_Navigation) playerTrans.gameObject.AddComponent(typeof(Ships_Navigation));
				playerNav.lateStarted = true;
				playerNav.LateStart(0, new int[] {0}, 0);

				arrow = ((Ships_MouseLook) GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Ships_MouseLook))).arrow;
				arrow.gameObject.SetActive(true);
				GameObject.FindGameObjectWithTag("ArrowLight").transform.parent = arrow.parent;

				areaBox.renderer.sharedMaterial.SetColor("_TintColor", new Color(0.2f, 0.63529412f, 0.2f, 0.35f));
				areaBox.gameObject.SetActive(true);
				if(playerNav.targetPos != null){
					Vector3 boxPos = areaBox.position;
					boxPos.x = playerNav.targetPos.position.x;
					areaBox.position = boxPos;

					boxPos = areaBox.position;
					boxPos.z = playerNav.targetPos.position.z;
					areaBox.position = boxPos;
				}
				stage ++;
			}else if(stage == 1){ // Navigation Navigation
				// Uses fingerTime rather than _input for the pulse, since fingerTime still changes
				// while time is paused.
				confirmButton.guiTexture.color = new Color(fingerTime, fingerTime, fingerTime, fingerTime);
				if((Input.GetKeyDown(KeyCode.Return) || confirmButton.pressed)){
					confirmButton.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					confirmButton.pressed = false;
					stage = 0;
					ResetLineString();
				}
			}
		}else if(stringNum == eventNum[7] && charNum == tutorString[stringNum].Length){
			// Stage 0 resumes time so the ship can sail to the target.
			if(stage == 0){
				Time.timeScale = 1;

				stage ++;
			}else if(stage == 1){ // Areachecker
				// The box bobs between heights 3 and 6 with a 2 second period and turns at 8
				// degrees per second.
				float _vertical = 4.5f + (1.5f * Mathf.Sin(Time.time * 180f * Mathf.Deg2Rad));
				Vector3 boxPos = areaBox.position;
				boxPos.y = _vertical;
				areaBox.position = boxPos;

				Vector3 boxAngles = areaBox.eulerAngles;
				boxAngles.y = areaBox.eulerAngles.y + (8 * Time.deltaTime);
				areaBox.eulerAngles = boxAngles;
				if(playerNav.targetPos != null){
					arrow.LookAt(playerNav.targetPos);
					if(areaBox != null){
						boxPos = areaBox.position;
						boxPos.x = playerNav.targetPos.position.x;
						areaBox.position = boxPos;

						boxPos = areaBox.position;
						boxPos.z = playerNav.targetPos.position.z;
						areaBox.position = boxPos;
					}
				}else{
					areaBox.gameObject.SetActive(false);
					stage = 0;
					playerTrans.position = Vector3.zero;
					playerTrans.eulerAngles = Vector3.zero;
					((Ships_SceneStatus) GameObject.FindGameObjectWithTag("SceneStatus").GetComponent(typeof(Ships_SceneStatus))).Update();
					((Wars_ShipController) playerTrans.GetComponent(typeof(Wars_ShipController))).SetSpeed(0f);
					((Wars_ShipStatus) playerTrans.GetComponent(typeof(Wars_ShipStatus))).trueTurnAngle = ((Wars_ShipStatus) playerTrans.GetComponent(typeof(Wars_ShipStatus))).turnAngle = 0;
					((Wars_ShipStatus) playerTrans.GetComponent(typeof(Wars_ShipStatus))).moveSpeed = ((Wars_ShipStatus) playerTrans.GetComponent(typeof(Wars_ShipStatus))).trueSpeed = 0;
					Time.timeScale = 0;
					ResetLineString();
				}
			}
		}else if(stringNum == eventNum[8] && charNum == tutorString[stringNum].Length){
			// Moves the area box to stopPos and tints it red for the stopping step.
			if(stage == 0){
				confirmButton.guiTexture.enabled = true;

				Vector3 boxPos = areaBox.position;
				boxPos.x = stopPos.x;
				areaBox.position = boxPos;

				boxPos = areaBox.position;
				boxPos.z = stopPos.z;
				areaBox.position = boxPos;

				areaBox.renderer.sharedMaterial.SetColor("_TintColor", new Color(0.99215686f, 0.33333333f, 0.33333333f, 0.35f));
				areaBox.gameObject.SetActive(true);
				stage ++;
			}else if(stage == 1){
				if((Input.GetKeyDown(KeyCode.Return) || confirmButton.pressed)){
					confirmButton.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					confirmButton.pressed = false;
					stage = 0;
					ResetLineString();
				}
			}
		}else if(stringNum == eventNum[9] && charNum == tutorString[stringNum].Length){
			// turnLeft is cleared here because this step reuses it as the hold timer.
			if(stage == 0){
				Time.timeScale = 1;
				turnLeft = 0;
				stage ++;
			}else if(stage == 1){
				// This step uses a tighter boundary of 300 units than Update, resetting and
				// stopping the ship beyond it.
				if(playerTrans.position.x > 300 || playerTrans.position.x < -300 ||
				   playerTrans.position.z > 300 || playerTrans.position.z < -300){
					playerTrans.position = Vector3.zero;
					playerTrans.eulerAngles = Vector3.zero;
					((Ships_SceneStatus) GameObject.FindGameObjectWithTag("SceneStatus").GetComponent(typeof(Ships_SceneStatus))).Update();
					((Wars_ShipController) playerTrans.GetComponent(typeof(Wars_ShipController))).SetSpeed(0f);
					((Wars_ShipStatus) playerTrans.GetComponent(typeof(Wars_ShipStatus))).trueTurnAngle = ((Wars_ShipStatus) playerTrans.GetComponent(typeof(Wars_ShipStatus))).turnAngle = 0;
					((Wars_ShipStatus) playerTrans.GetComponent(typeof(Wars_ShipStatus))).moveSpeed = ((Wars_ShipStatus) playerTrans.GetComponent(typeof(Wars_ShipStatus))).trueSpeed = 0;
				}
				arrow.LookAt(stopPos);
				float _vertical = 4.5f + (1.5f * Mathf.Sin(Time.time * 180f * Mathf.Deg2Rad));
				Vector3 boxPos = areaBox.position;
				boxPos.y = _vertical;
				areaBox.position = boxPos;

				Vector3 boxAngles = areaBox.eulerAngles;
				boxAngles.y = areaBox.eulerAngles.y + (8 * Time.deltaTime);
				areaBox.eulerAngles = boxAngles;

				// Bar width is the hold time out of 6 seconds; for example 3 seconds gives half of
				// maxValue.
				Rect barRect = stopBar.pixelInset;
				barRect.width = turnLeft / 6 * maxValue;
				stopBar.pixelInset = barRect;
				// Within 6 units of stopPos the timer fills at full rate when both speeds are at
				// most 1.54332 in absolute value, and at 30% otherwise. Holding for 6 seconds ends
				// the step.
				if(Vector3.Distance(playerTrans.position, stopPos) <= 6){
					barBorder.gameObject.SetActive(true);
					if(Mathf.Abs(((Wars_ShipStatus) playerTrans.GetComponent(typeof(Wars_ShipStatus))).moveSpeed) <= 1.54332f && 
					   Mathf.Abs(((Wars_ShipStatus) playerTrans.GetComponent(typeof(Wars_ShipStatus))).trueSpeed) <= 1.54332f){
						turnLeft += Time.deltaTime;
					}else{
						turnLeft += 0.3f * Time.deltaTime;
					}
					if(turnLeft >= 6){
						stage = 0;
						arrow.gameObject.SetActive(false);
						areaBox.gameObject.SetActive(false);
						barBorder.gameObject.SetActive(false);
						ResetLineString();
					}
				}else{
					// Outside the area the timer drains; once it drops below 0 it is set to 0 and
					// the bar is hidden.
					if(turnLeft > 0){
						turnLeft -= Time.deltaTime;
					}else{
						if(turnLeft < 0){
							barBorder.gameObject.SetActive(false);
							turnLeft = 0;
						}
					}
				}
			}
		}else if(stringNum == eventNum[10] && charNum == tutorString[stringNum].Length && fingerTime == 0){
			// Counts only calls where fingerTime has just wrapped to 0, so the fourth wrap records
			// the First flag and loads Title or News, depending on the News104 flag.
			count ++;
			if(count > 3 ){
			PlayerPrefs.SetInt("First", 1);
				if(PlayerPrefs.GetInt("News104") == 1)
					((Ships_Returner) GameObject.FindGameObjectWithTag("Returner").GetComponent(typeof(Ships_Returner))).LoadLevelNow("Title");
				else
					((Ships_Returner) GameObject.FindGameObjectWithTag("Returner").GetComponent(typeof(Ships_Returner))).LoadLevelNow("News");
			}
		}
	}

	/// <summary>
	/// Multiplies the position and size of the texture's pixel inset by the current scaleRatios, so
	/// the result depends on which ratio Awake had set when it was called.
	/// </summary>
	private void ResizeGUI(GUITexture tarGUI){
		Rect tarRect = tarGUI.pixelInset;
		tarRect.width = tarRect.width * scaleRatios;
		tarRect.height = tarRect.height * scaleRatios;
		tarRect.x = tarRect.x * scaleRatios;
		tarRect.y = tarRect.y * scaleRatios; 
		tarGUI.pixelInset = tarRect;
	}

	public virtual void Main (){
	}
}
