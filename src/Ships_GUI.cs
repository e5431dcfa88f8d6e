/*
 * Fits the in-game HUD to the screen at start, then polls Ships_Button pressed flags every frame.
 * It drives the level intro, pause, camera and auto-camera state from those flags. Start scales
 * textures against reference sizes of 1920x1080 and 1366x768. When LevelSelect is nonzero, it also
 * shows the intro texture with time frozen. Update clears each flag it handles and switches
 * Time.timeScale and cursor lock. It saves the auto-camera choice to PlayerPrefs and passes that
 * choice and camera-button presses to Ships_MouseLook on the main camera.
 */
using System;
using UnityEngine;

[Serializable]
public class Ships_GUI : MonoBehaviour {
	private int uiNum;
	private bool serverControl  = false;
	private Transform mainCam;
	private bool autoCam  = true;
	public Ships_Button uiElement;
	public GUITexture topRight;
	public GUITexture camBG;
	public Ships_Button uiEsc;
	public Ships_Button autoUI;
	public Ships_Button[] uiCamera;
	public GUITexture leaveCon;
	public Ships_Button[] leaveBut;
	public GUITexture levelGUI;
	public Texture[] levelTexture;
	public Ships_Button yesButton;
	
	private float scaleRatios;
	
	private bool pause;
	
	private int level;
	
	public virtual void Start () {
		float scale;
		Rect inset;
		Vector3 pos;
		
		// Sets camBG's width to 625/1920 of the screen and scales its height by the same factor.
		// At 1280 px wide the width becomes about 416.7; a negative x of half the width centres
		// it.
		scale = Screen.width * 625f / 1920f / camBG.pixelInset.width;
		inset = camBG.pixelInset;
		inset.width = Screen.width * 625f / 1920f;
		inset.height *= scale;
		inset.x = inset.width / 2 * -1;
		camBG.pixelInset = inset;
		
		if(PlayerPrefs.GetInt("Connect")!= 0)
			serverControl = true;
		else
			serverControl = false;
		
		// Calls Awake on each button directly so guiTrans and buttonGUI are set before they are
		// read below.
		if(uiElement.guiTrans==null) uiElement.Awake();
		uiEsc.Awake();
		pos = uiElement.guiTrans.position;
		// Viewport coordinates run from 0 to 1, so this places the anchor half a button in from
		// the top-right corner. A 200-px-wide button on a 1920 screen gets x = 1820/1920 ≈ 0.948.
		pos.x = (Screen.width-(uiElement.buttonGUI.pixelInset.width/2))/Screen.width;
		pos.y = (Screen.height-(uiElement.buttonGUI.pixelInset.height/2))/Screen.height;
		uiElement.guiTrans.position = pos;
		
		level = PlayerPrefs.GetInt("LevelSelect");
		
		mainCam = Camera.main.transform;
		
		for(int i=0;i<uiCamera.Length;i++)
			uiCamera[i].Awake();
		
		// All three camera buttons take uiCamera[1]'s scaled size, so the array needs at least
		// three entries.
		float camWidth = uiCamera[1].buttonGUI.pixelInset.width*scale;
		float camHeight = uiCamera[1].buttonGUI.pixelInset.height*scale;
		float camX = camWidth/2*-1;
		
		inset = uiCamera[1].buttonGUI.pixelInset;
		inset.width = camWidth;
		inset.height = camHeight;
		inset.x = camX;
		uiCamera[1].buttonGUI.pixelInset = inset;
		
		inset = uiCamera[2].buttonGUI.pixelInset;
		inset.width = camWidth;
		inset.height = camHeight;
		inset.x = camX;
		uiCamera[2].buttonGUI.pixelInset = inset;
		
		inset = uiCamera[0].buttonGUI.pixelInset;
		inset.width = camWidth;
		inset.height = camHeight;
		inset.x = camX;
		uiCamera[0].buttonGUI.pixelInset = inset;
		
		pos = uiCamera[0].guiTrans.position;
		// Puts button 0 left of centre and button 2 right of it, each one button width plus a
		// scaled 12-px gap away.
		pos.x = (Screen.width * 0.5f - uiCamera[0].buttonGUI.pixelInset.width-(12*scale))/Screen.width;
		uiCamera[0].guiTrans.position = pos;
		pos = uiCamera[2].guiTrans.position;
		pos.x = (Screen.width * 0.5f + uiCamera[0].buttonGUI.pixelInset.width+(12*scale))/Screen.width;
		uiCamera[2].guiTrans.position = pos;
		
		// scale is reused for a second reference width of 494 on 1920, which also scales the
		// Esc and uiElement buttons.
		scale = Screen.width * 494f / 1920f / topRight.pixelInset.width;
		inset = topRight.pixelInset;
		inset.width = inset.width * scale;
		inset.height = inset.height * scale;
		// Negative x and y make the image extend left and down from its anchor.
		inset.y = inset.height * -1;
		inset.x = inset.width * -1;
		topRight.pixelInset = inset;
		
		inset = uiEsc.buttonGUI.pixelInset;
		inset.width = inset.width*scale;
		inset.height = inset.height*scale;
		inset.x = inset.x*scale;
		inset.y = inset.y*scale;
		uiEsc.buttonGUI.pixelInset = inset;
		
		inset = uiElement.buttonGUI.pixelInset;
		inset.width = inset.width*scale;
		inset.height = inset.height*scale;
		inset.x = inset.x*scale;
		inset.y = inset.y*scale;
		uiElement.buttonGUI.pixelInset = inset;
		
		if(autoUI!=null){
		autoUI.Awake();
		inset = autoUI.buttonGUI.pixelInset;
		inset.y = inset.y*scale;
		inset.x = inset.x*scale;
		inset.width *=scale;
		inset.height *=scale;
		autoUI.buttonGUI.pixelInset = inset; }
		
		
		// Fits a 1920x1080 reference by height on 16:9 or wider screens, and by width otherwise.
		// For example, 2560x1080 gives 1080/1080 = 1.
		if(Camera.main.aspect>=1280f/720f)
			scaleRatios = Screen.height/1080f;
		else
			scaleRatios = Screen.width/1920f;
		
		ResizeGUI(leaveCon);
		ResizeGUI(leaveBut[0].guiTexture);
		ResizeGUI(leaveBut[1].guiTexture);
		
		// Switches scaleRatios to a 1366x768 reference before the level intro and yes button are
		// resized.
		if(Camera.main.aspect>=1366f/768f)
			scaleRatios = Screen.height/768f;
		else
			scaleRatios = Screen.width/1366f;
		
		if(level!=0 && levelGUI!=null){
			levelGUI.texture = levelTexture[level-1];
			levelGUI.gameObject.SetActive(true);
			ResizeGUI(levelGUI);
			// A timeScale of 0 freezes the game while the intro is shown, until Confirm closes it.
			Time.timeScale = 0;
		}
		
		if(yesButton!=null){
			yesButton.Awake();
			ResizeGUI(yesButton.guiTexture);
		}
		
		// Hidden only after being resized, so the pause panel is ready at the right size.
		leaveCon.gameObject.SetActive(false);
		
		if(autoUI != null){
			// A stored value of 0 means auto-camera is on, shown with texture 0.
			if(PlayerPrefs.GetInt("AutoCam")==0){
				autoCam = true;
				autoUI.SetTexture(0);
			}else{
				autoCam=false;
				autoUI.SetTexture(1);
			}
			((Ships_MouseLook)mainCam.GetComponent(typeof(Ships_MouseLook))).ToggleAutoCam(autoCam);
		}
	}
	
	public virtual void Update () {
		// When the intro is hidden and a level is set, Confirm reopens it. Otherwise Confirm
		// closes it and resumes time and cursor lock, unless the game is paused.
		if(uiElement.pressed || Input.GetButtonDown("Confirm") || (yesButton!=null && yesButton.pressed)){
			if(levelGUI!=null && !levelGUI.gameObject.activeSelf){
				if(level!=0)
					levelGUI.gameObject.SetActive(true);
			}else{
				if(!pause){
					Time.timeScale=1;
					Screen.lockCursor = true;
				}
				if(level!=0 && levelGUI!=null)
					levelGUI.gameObject.SetActive(false);
			}
			uiElement.pressed=false;
			if(yesButton!=null) yesButton.pressed = false;
		}
		
		// Cancel or the Esc button toggles pause, which freezes time, unlocks the cursor and shows
		// the leave panel.
		if(Input.GetButtonDown("Cancel") || (uiEsc!=null && uiEsc.pressed)){
			uiEsc.pressed = false;
			if(pause){
				Time.timeScale=1;
				leaveCon.gameObject.SetActive(false);
				Screen.lockCursor = true;
				pause = false;
			}else{
				Time.timeScale=0;
				Screen.lockCursor = false;
				leaveCon.gameObject.SetActive(true);
				pause = true;
			}
		}
		
		if(autoUI != null && autoUI.pressed){
			autoUI.pressed = false;
			if(autoCam){
				autoCam = false;
				autoUI.SetTexture(1);
				PlayerPrefs.SetInt("AutoCam",1);
			}else{
				autoCam = true;
				autoUI.SetTexture(0);
				PlayerPrefs.SetInt("AutoCam",0);
			}
			((Ships_MouseLook)mainCam.GetComponent(typeof(Ships_MouseLook))).ToggleAutoCam(autoCam);
		}
		
		// While paused, leaveBut[0] loads the Title level and leaveBut[1] resumes play.
		if(pause)
			if(leaveBut[0].pressed){
				((Ships_Returner)GameObject.FindGameObjectWithTag("Returner").GetComponent(typeof(Ships_Returner))).LoadLevelNow("Title");
			}else if(leaveBut[1].pressed){
				leaveBut[1].pressed = false;
				Time.timeScale = 1;
				leaveCon.gameObject.SetActive(false);
				pause = false;
			}
		
		if(uiCamera.Length>0){
			// Button index i sets camPress[i] on the mouse-look script.
			for(int i=0;i<uiCamera.Length;i++)
				if(uiCamera[i].pressed){
					uiCamera[i].pressed = false;
					((Ships_MouseLook)mainCam.GetComponent(typeof(Ships_MouseLook))).camPress[i] = true;
				}
		}
	}
	
	/// <summary>
	/// Multiplies every inset field by the current scaleRatios, so callers must set scaleRatios
	/// first.
	/// </summary>
	private void ResizeGUI ( GUITexture tarGUI ) {
		
		Rect inset = tarGUI.pixelInset;
		inset.width *= scaleRatios;
		inset.height *=scaleRatios;
		inset.x *=scaleRatios;
		inset.y *= scaleRatios;
		tarGUI.pixelInset = inset;
	}
}
