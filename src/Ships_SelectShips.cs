/*
 * Runs a ship selection menu that fades in, lets the player step through ships, and then asks for
 * a day/night choice and a map position before loading a scene. Awake scales and places the GUI
 * for the current screen, sets the bar, arrows, confirm/cancel buttons and logo to alpha 0, and
 * shows the first ship's bar texture. Update works as a state machine whose branches are checked
 * in a fixed order: fade-in until initialized, then the scene-change fade, the shop prompt, the
 * map choice, the day/night choice, and finally ship browsing. Browsing slides the chosen ship to
 * x = 0 and the previous one out to ±80, with SetLast keeping those two moves consistent.
 * CheckShipLocked, UnlockShip and CheckLeftRightButton refresh the overlays and arrows after each
 * change of selectNum.
 */
using UnityEngine;

[System.Serializable]
public class Ships_SelectShips : MonoBehaviour{
	public GUITexture blackScreen;
	
	/// <summary>
	/// Ship transforms indexed by selectNum; only their x position is moved, with 0 as centre and
	/// ±80 as off-screen.
	/// </summary>
	public Transform[] shipsUse;
	public string axisUse = string.Empty;

	public GUITexture barGUI;
	public GUITexture logoGUI;
	
	/// <summary>
	/// Element 0 steps to the lower ship index and element 1 to the higher one, as Update's loop
	/// shows.
	/// </summary>
	public Ships_Button[] nextGUI;
	
	public Texture[] barTexture;
	public GUIText shipsName;
	public string[] names;

	/// <summary>
	/// Element 0 confirms the ship and element 1 cancels back to the title scene.
	/// </summary>
	public Ships_Button[] concan;

public GUITexture lockGUI;
public GUIText lockText;
public GameObject lockLight;

public GUITexture mapDisplay;
public GUITexture selectBG;
public GUITexture alphaBG;
public GUITexture underline;
public Ships_Button mapText;
public Ships_Button[] mapPos;
public Ships_Button backButton;

public GUITexture weatherBG;
public Ships_Button[] weatherBut;

public Ships_Button buyButton;
public GUIText displayText;
/// <summary>
/// Element 0 accepts the shop prompt and element 1 dismisses it.
/// </summary>
public Ships_Button[] goToShop;

public Transform perloader;

private bool initialized;

private	int	selectNum;
	/// <summary>
	/// Index of the ship that is sliding or parked off screen; it starts at 0, the same as
	/// selectNum.
	/// </summary>
	private	int	lastSelected;
	/// <summary>
	/// Set only once the selected ship is within 0.8 of centre, or when selection was clamped at an
	/// end; Confirm and Cancel both need it.
	/// </summary>
	private	bool	readyToSelect;

	/// <summary>
	/// Scene loaded when the fade ends, unless shop is set; Confirm sets it to "Demo".
	/// </summary>
	private	string	loadScene = string.Empty;
	private	bool	changeLevel;

/// <summary>
/// Shared by ResizeGUI, so each resize uses whichever basis was last assigned to this field.
/// </summary>
private float scaleRatios;

private bool locked;

/// <summary>
/// Mark the day/night step and the map step; the confirm button sets cWeather, which then leads to
/// cMap.
/// </summary>
private bool cWeather;
	private	bool	cMap;

/// <summary>
/// Phase of the buy button pulse; it runs from 0 to 1 and then wraps.
/// </summary>
private float timer;
private bool shop;

public virtual void Awake (){
	// Ship 0 is always marked unlocked.
	PlayerPrefs.SetInt ("UnlockShip0", 1);
	AudioListener.volume = PlayerPrefs.GetFloat ("SoundVolume");

	// With no black screen there is nothing to fade, so Update goes straight past the fade-in
	// branch.
	if (blackScreen == null)
		initialized = true;

	if (axisUse == string.Empty)
		axisUse = "Horizontal";
		
	// Awake is called on these buttons first so that their textures and transforms exist before
	// they are resized below.
	nextGUI [0].Awake ();
	nextGUI [1].Awake ();
	
	concan [0].Awake ();
	concan [1].Awake ();
	
	// At 16:9 or wider the scale follows the height against 1080, otherwise the width against
	// 1920; for example, 1024x768 gives 1024 / 1920 ≈ 0.53.
	if (Camera.main.aspect >= 1.7777777777f)
		scaleRatios = Screen.height / 1080f;
	else
		scaleRatios = Screen.width / 1920f;

displayText.fontSize = (int)(displayText.fontSize * scaleRatios);
displayText.text = "Go to Shop?";
ResizeGUI(goToShop[0].guiTexture);
ResizeGUI(goToShop[1].guiTexture);
displayText.gameObject.SetActive(false);

if (mapDisplay != null){
	ResizeGUI(mapDisplay);
	ResizeGUI(selectBG);
	ResizeGUI(underline);
	
	ResizeGUI(mapPos[0].guiTexture);
	ResizeGUI(mapPos[1].guiTexture);
	ResizeGUI(mapPos[2].guiTexture);
	ResizeGUI(mapPos[3].guiTexture);
	ResizeGUI(mapPos[4].guiTexture);
	
	ResizeGUI(mapText.guiTexture);
	
	ResizeGUI(backButton.guiTexture);
	ResizeGUI(weatherBG);
	ResizeGUI(weatherBut[0].guiTexture);
	ResizeGUI(weatherBut[1].guiTexture);
	
	// The alpha background is made 2 pixels larger than the screen and then moved by minus half
	// its size so it stays centred on its anchor; width and height must be set before x and y,
	// which read them.
	Rect arect = alphaBG.pixelInset;
	arect.width = Screen.width + 2f;
	alphaBG.pixelInset = arect;

	Rect brect = alphaBG.pixelInset;
	brect.height = Screen.height + 2f;
	alphaBG.pixelInset = brect;
	
	Rect crect = alphaBG.pixelInset;
	crect.x = (alphaBG.pixelInset.width / 2) * -1;
	alphaBG.pixelInset = crect;

	Rect drect = alphaBG.pixelInset;
	drect.y = (alphaBG.pixelInset.height / 2) * -1;
	alphaBG.pixelInset = drect;
	
	// The fifth map position is shown only when this preference is 1, and Update checks the same
	// preference again before it will accept that position.
	if (PlayerPrefs.GetInt("SecretIsland104") == 1)
		mapPos[4].gameObject.SetActive(true);
}

	if (Screen.width < 222 + barGUI.pixelInset.width){
		// The sizes below are scaled by the share of the needed width that the screen has.
		// Example: a 1000 bar needs 1222 pixels, so a 611-wide screen halves them.
		float menuResize =  Screen.width / (222 + barGUI.pixelInset.width);
		
		// Both arrows become squares with sides of 69 * menuResize, and their inset is shifted by
		// minus half a side so they stay centred on their anchors.
		float arrowSize = 69 * menuResize;
		Rect yRerect = nextGUI[1].buttonGUI.pixelInset;
		yRerect.height = arrowSize;
		nextGUI[1].buttonGUI.pixelInset = yRerect;
		
		Rect yLerect = nextGUI[0].buttonGUI.pixelInset;
		yLerect.height = arrowSize;
		nextGUI[0].buttonGUI.pixelInset = yLerect;
		
		Rect xRerect = nextGUI[1].buttonGUI.pixelInset;
		xRerect.width = arrowSize;
		nextGUI[1].buttonGUI.pixelInset = xRerect;

		Rect xLerect = nextGUI[0].buttonGUI.pixelInset;
		xLerect.width = arrowSize;
		nextGUI[0].buttonGUI.pixelInset = xLerect;
	
		float arrowOffset = nextGUI[0].buttonGUI.pixelInset.width / 2 * -1;
		Rect xarect = nextGUI[1].buttonGUI.pixelInset;
		xarect.x = arrowOffset;
		nextGUI[1].buttonGUI.pixelInset = xarect;

		Rect xbrect = nextGUI[0].buttonGUI.pixelInset;
		xbrect.x = arrowOffset;
		nextGUI[0].buttonGUI.pixelInset = xbrect;

		Rect yarect = nextGUI[1].buttonGUI.pixelInset;
		yarect.y = arrowOffset;
		nextGUI[1].buttonGUI.pixelInset = yarect;
		
		Rect ybrect = nextGUI[0].buttonGUI.pixelInset;
		ybrect.y = arrowOffset;
		nextGUI[0].buttonGUI.pixelInset = ybrect;

		// The bar is scaled, centred horizontally, and hung below its anchor by setting y to minus
		// its height.
		Rect bnrrect = barGUI.pixelInset;
		bnrrect.width = barGUI.pixelInset.width * menuResize;
		barGUI.pixelInset = bnrrect;
		
		Rect bngrect = barGUI.pixelInset;
		bngrect.height = barGUI.pixelInset.height * menuResize;
		barGUI.pixelInset = bngrect;

		Rect bnhrect = barGUI.pixelInset;
		bnhrect.x = barGUI.pixelInset.width * 0.5f * -1;
		barGUI.pixelInset = bnhrect;
		
		Rect bnirect = barGUI.pixelInset;
		bnirect.y = barGUI.pixelInset.height * -1;
		barGUI.pixelInset = bnirect;
		
		// The buy button's size and its offset are both scaled, so it keeps the same place
		// relative to the bar.
		Rect bnojrect = buyButton.guiTexture.pixelInset;
		bnojrect.width = buyButton.guiTexture.pixelInset.width * menuResize;
		buyButton.guiTexture.pixelInset = bnojrect;
		
		Rect bnokrect = buyButton.guiTexture.pixelInset;
		bnokrect.height = buyButton.guiTexture.pixelInset.height * menuResize;
		buyButton.guiTexture.pixelInset = bnokrect;
		
		Rect bnolrect = buyButton.guiTexture.pixelInset;
		bnolrect.y = buyButton.guiTexture.pixelInset.y * menuResize;
		buyButton.guiTexture.pixelInset = bnolrect;
		
		Rect bnomrect = buyButton.guiTexture.pixelInset;
		bnomrect.x = buyButton.guiTexture.pixelInset.x * menuResize;
		buyButton.guiTexture.pixelInset = bnomrect;
		
		buyButton.gameObject.SetActive(false);
		
		shipsName.fontSize = (int)(shipsName.fontSize * menuResize);
		
		// Both confirm/cancel buttons take concan[1]'s scaled size, and an x of minus that width
		// puts each button's right edge on its anchor.
		float buttonWidth = concan[1].buttonGUI.pixelInset.width * menuResize;
		Rect cnrect = concan[0].buttonGUI.pixelInset;
		cnrect.width = buttonWidth;
		concan[0].buttonGUI.pixelInset = cnrect;
		
		Rect conarect = concan[1].buttonGUI.pixelInset;
		conarect.width = buttonWidth;
		concan[1].buttonGUI.pixelInset = conarect;

		float buttonHeight = concan[1].buttonGUI.pixelInset.height * menuResize;
		Rect cobrect = concan[0].buttonGUI.pixelInset;
		cobrect.height = buttonHeight;
		concan[0].buttonGUI.pixelInset = cobrect;
		
		Rect cocrect = concan[1].buttonGUI.pixelInset;
		cocrect.height = buttonHeight;
		concan[1].buttonGUI.pixelInset = cocrect;

		float buttonX = concan[1].buttonGUI.pixelInset.width * -1;
		Rect cofarect = concan[0].buttonGUI.pixelInset;
		cofarect.x = buttonX;
		concan[0].buttonGUI.pixelInset = cofarect;
		
		Rect cofbrect = concan[1].buttonGUI.pixelInset;
		cofbrect.x = buttonX;
		concan[1].buttonGUI.pixelInset = cofbrect;
}
	
	// The cancel button sits half the gap beside the bar in from the right edge. Example: 1280
	// wide with a 1000 bar gives 1 - 140 / 1280 = 0.89.
	float rightX = 1 - (Screen.width - barGUI.pixelInset.width) / 2 / Screen.width;
	Vector3 pos1 = concan[1].guiTrans.position;
	pos1.x = rightX;
	concan[1].guiTrans.position = pos1;
	
	// The confirm button sits a further 15 pixels plus the cancel button's width to the left.
	float leftX = 1 - ((Screen.width - barGUI.pixelInset.width) / 2 + 15 + concan[1].buttonGUI.pixelInset.width) / Screen.width;
	Vector3 pos2 = concan[0].guiTrans.position;
	pos2.x = leftX;
	concan[0].guiTrans.position = pos2;
	
	// The left arrow sits a quarter of the gap in from the left edge, and the ship's name half
	// the gap.
	float leftArrowX = (Screen.width - barGUI.pixelInset.width) / 2 / 2 / Screen.width;
	Vector3 pos3 = nextGUI[1].guiTrans.position;
	pos3.x = leftArrowX;
	nextGUI[1].guiTrans.position = pos3;
	
	float nameX = (Screen.width - barGUI.pixelInset.width) / 2 / Screen.width;
	Vector3 pos4 = shipsName.transform.position;
	pos4.x = nameX;
	shipsName.transform.position = pos4;
	shipsName.text = names[selectNum];
	shipsName.gameObject.SetActive(false);

	// nextGUI[0] is mirrored about the screen centre from nextGUI[1]; for example, 0.055 becomes
	// 0.945.
	float rightGap = 1 - nextGUI[1].guiTrans.position.x;
	Vector3 pos5 = nextGUI[0].guiTrans.position;
	pos5.x = rightGap;
	nextGUI[0].guiTrans.position = pos5;
	
	#region Color Remove
	// Everything starts invisible so that the fade-in in Update can raise it alongside the bar.
	Color barColor = barGUI.color;
	barColor.a = 0;
	barGUI.color = barColor;

	Color Rcolor = nextGUI[1].buttonGUI.color;
	Rcolor.a = 0;
	nextGUI[1].buttonGUI.color = Rcolor;

	Color Lcolor = nextGUI[0].buttonGUI.color;
	Lcolor.a = 0;
	nextGUI[0].buttonGUI.color = Lcolor;
	
	Color R1color = concan[1].buttonGUI.color;
	R1color.a = 0;
	concan[1].buttonGUI.color = R1color;

	Color L1color = concan[0].buttonGUI.color;
	L1color.a = 0;
	concan[0].buttonGUI.color = L1color;
	#endregion
	
	barGUI.gameObject.SetActive(true);

	if (logoGUI != null){
		Color logoColor = logoGUI.color;
		logoColor.a = 0;
		logoGUI.color = logoColor;
		
		// The logo uses the 1920/1080 scale, because scaleRatios is only switched to the 1366/768
		// basis further down.
		float w = logoGUI.pixelInset.width * scaleRatios;
		Rect logorect = logoGUI.pixelInset;
		logorect.width = w;
		logoGUI.pixelInset = logorect;

		float h = logoGUI.pixelInset.height * scaleRatios;
		Rect logorect1 = logoGUI.pixelInset;
		logorect1.height = h;
		logoGUI.pixelInset = logorect1;

		float x = logoGUI.pixelInset.x * scaleRatios;
		Rect logorect2 = logoGUI.pixelInset;
		logorect2.x = x;
		logoGUI.pixelInset = logorect2;

		float y = logoGUI.pixelInset.y * scaleRatios;
		Rect logorect3 = logoGUI.pixelInset;
		logorect3.y = y;
		logoGUI.pixelInset = logorect3;
		
		logoGUI.gameObject.SetActive(true);
	}

	barGUI.texture = barTexture[selectNum];
	
	// The scale basis changes to 1366x768 for the lock overlay; at 1366x768 itself the aspect is
	// exactly this threshold and the ratio is 768 / 768 = 1.
	if (Camera.main.aspect >= 1.7786458333f)
		scaleRatios = Screen.height / 768f;
	else
		scaleRatios = Screen.width / 1366f;

	ResizeGUI(lockGUI);
	lockText.fontSize = (int)(lockText.fontSize * scaleRatios);
		
	// With selectNum at 0, this disables nextGUI[0].
	CheckLeftRightButton();
}

public virtual void Update(){
	// Fade-in phase: the black screen loses 0.2 alpha per second, so going from 1 to 0 takes 5
	// seconds, and then the bar gains 0.2 per second up to 0.5, which takes 2.5 seconds more.
	if (!initialized){
		//Fade Out
		if (blackScreen.color.a > 0){
			Color color = blackScreen.color;
			color.a = blackScreen.color.a - 0.2f * Time.deltaTime;
			blackScreen.color = color;
		}

		if (blackScreen.color.a <= 0){
			Color color = blackScreen.color;
			color.a = 0;
			blackScreen.color = color;
			blackScreen.gameObject.SetActive(false);

			// Selection is reset to the first ship on every frame of the bar fade.
			selectNum = 0;
		}

		if (blackScreen.color.a <= 0){
			if (barGUI.color.a < 0.5f){
				readyToSelect = false;

				//Fade In ship picture
				Color barColor = barGUI.color;
				barColor.a = barGUI.color.a + 0.2f * Time.deltaTime;
				barGUI.color = barColor;
		
				//Fade In arrows and concan buttons
				Color Rcolor = nextGUI[1].buttonGUI.color;
				// The arrows and confirm/cancel buttons copy the bar's alpha so that all of them
				// fade together.
				Rcolor.a = barGUI.color.a;
				nextGUI[1].buttonGUI.color = Rcolor;
		
				Color Lcolor = nextGUI[0].buttonGUI.color;
				Lcolor.a = barGUI.color.a;
				nextGUI[0].buttonGUI.color = Lcolor;
				
				Color R1color = concan[1].buttonGUI.color;
				R1color.a = barGUI.color.a;
				concan[1].buttonGUI.color = R1color;

				Color L1color = concan[0].buttonGUI.color;
				L1color.a = barGUI.color.a;
				concan[0].buttonGUI.color = L1color;
	
				//On finish Fade In
				if (barGUI.color.a > 0.5f){
					// The bar alpha is clamped to 0.5, and setting initialized hands Update over
					// to the other branches from the next frame.
					Color color = barGUI.color;
					color.a = 0.5f;
					barGUI.color = color;
					
					shipsName.gameObject.SetActive(true);
					shipsName.text = names[selectNum];
				
					initialized = true;
				}
				
				if (logoGUI != null){
					Color logoColor = logoGUI.color;
					logoColor.a = barGUI.color.a;
					logoGUI.color = logoColor;
				}
				
				// Presses made while the menu is still fading are discarded so they can't act once
				// it is ready.
				if (concan[0].pressed || concan[1].pressed)
					concan[0].pressed = concan[1].pressed = false;
				
				if (nextGUI[0].pressed || nextGUI[1].pressed)
					nextGUI[0].pressed = nextGUI[1].pressed = false;
			}
		}
	}else if (changeLevel){
		// The black screen fades up at 0.2 per second and the scene is loaded at 0.5 alpha, about
		// 2.5 seconds after starting from 0; the LevelSelect and UseFog preferences are reset just
		// before.
		if (!blackScreen.gameObject.activeSelf)
			blackScreen.gameObject.SetActive(true);

		Color color = blackScreen.color;
		color.a = blackScreen.color.a + 0.2f * Time.deltaTime;
		blackScreen.color = color;
		
		if (blackScreen.color.a >= 0.5f){
			PlayerPrefs.SetInt("LevelSelect", 0 );
			PlayerPrefs.SetInt ("UseFog", 0);
			
			if (shop)
				Application.LoadLevel("Shop");
			else{
				perloader.gameObject.SetActive(true);
				Application.LoadLevel(loadScene);
			}
		}
	}else if (displayText.gameObject.activeSelf){
		// Accepting sets shop and changeLevel, and the black screen's alpha is set to 0 so that
		// the changeLevel branch fades it in from zero.
		if (goToShop[0].pressed){
			goToShop[0].pressed = false;
			shop = changeLevel = true;
			
			Color color = blackScreen.color;
			color.a = 0;
			blackScreen.color = color;
			blackScreen.gameObject.SetActive(false);
			displayText.gameObject.SetActive(false);
		}else if (goToShop[1].pressed){
			// Declining only hides the prompt and the dim screen, which returns Update to browsing
			// on the next frame.
			goToShop[1].pressed = false;
			goToShop[0].pressed = false;

			Color color = blackScreen.color;
			color.a = 0;
			blackScreen.color = color;
			blackScreen.gameObject.SetActive(false);
			displayText.gameObject.SetActive(false);
		}
	}else if (cMap){
		// Positions 0 to 3 save SelectPos and start the fade toward loadScene; their pressed flags
		// don't need clearing, because the changeLevel branch is checked before this one from then
		// on.
		if (mapPos[0].pressed){			
			mapPos[0].usePress = true;
			mapPos[0].SetTexture(2);
			
			PlayerPrefs.SetInt("SelectPos", 0);
			changeLevel = true;
		}else if (mapPos[1].pressed){
			mapPos[1].usePress = true;
			mapPos[1].SetTexture(2);

			PlayerPrefs.SetInt("SelectPos", 1);
			changeLevel = true;
		}else if (mapPos[2].pressed){
			mapPos[2].usePress = true;
			mapPos[2].SetTexture(2);

			PlayerPrefs.SetInt("SelectPos", 2);
			changeLevel = true;
		}else if (mapPos[3].pressed){
			mapPos[3].usePress = true;
			mapPos[3].SetTexture(2);

			PlayerPrefs.SetInt("SelectPos", 3);
			changeLevel = true;
		}else if (mapPos[4].pressed && PlayerPrefs.GetInt("SecretIsland104") == 1){
			// The secret position copies the DayTime preference into the SceneStatus-tagged
			// object's data, resets the preference to 0, and loads harbour01 instead of loadScene.
			mapPos[4].usePress = true;
			mapPos[4].SetTexture(2);
			
			GameObject.FindWithTag("SceneStatus").GetComponent<Ships_SceneStatus>().prefabData.dayTime = PlayerPrefs.GetInt("DayTime");
			PlayerPrefs.SetInt ("DayTime", 0);

			loadScene = "harbour01";
			changeLevel = true;
		}

		// Back goes from the map to the day/night choice.
		if (backButton.pressed){
			backButton.pressed = false;
			
			cMap = false;
			cWeather = true;
			
			mapDisplay.gameObject.SetActive(false);
			weatherBG.gameObject.SetActive(true);
		}
	}else if (cWeather){
		// DayTime is stored as 0 or 1 according to the button pressed, and then the map is shown.
		if (weatherBut[0].pressed){
			PlayerPrefs.SetInt("DayTime", 0);
			
			mapDisplay.gameObject.SetActive(true);
			weatherBG.gameObject.SetActive(false);
			
			cMap = true;
			weatherBut[0].pressed = cWeather = false;
		}else if (weatherBut[1].pressed){
			PlayerPrefs.SetInt("DayTime", 1);
			
			mapDisplay.gameObject.SetActive(true);
			weatherBG.gameObject.SetActive(false);
			
			cMap = true;
			weatherBut[1].pressed = cWeather = false;
		}

		// Back hides both backgrounds and clears cWeather, which drops Update into ship browsing.
		if (backButton.pressed){
			backButton.pressed = false;
			
			cWeather = false;
			
			weatherBG.gameObject.SetActive(false);
			selectBG.gameObject.SetActive(false);
		}
	}else{
		//On Press Right or Left button, continously move to center
		if (Mathf.Abs(shipsUse[selectNum].position.x) > 0.8f){
			// The ship moves by deltaTime's share of its remaining distance each frame, so it
			// slows as it nears centre; for example, at x = 80 with deltaTime 0.02 it moves to
			// 78.4. Beyond 0.8 from centre, confirming is blocked and any confirm press is
			// dropped.
			Vector3 pos = shipsUse[selectNum].position;
			pos.x = shipsUse[selectNum].position.x + (0 - shipsUse[selectNum].position.x) * Time.deltaTime;
			shipsUse[selectNum].position = pos;
			
			concan[0].pressed = readyToSelect = false;
		}else if (Mathf.Abs(shipsUse[selectNum].position.x) > 0.01f){
			Vector3 pos = shipsUse[selectNum].position;
			pos.x = shipsUse[selectNum].position.x + (0 - shipsUse[selectNum].position.x) * Time.deltaTime;
			shipsUse[selectNum].position = pos;
			
			readyToSelect = true;
		}else if (Mathf.Abs(shipsUse[selectNum].position.x) < 0.01f){
			if (shipsUse[selectNum].position.x != 0){
				Vector3 pos = shipsUse[selectNum].position;
				pos.x = 0;
				shipsUse[selectNum].position = pos;
			}
			readyToSelect = true;
		}

		// Index 0 subtracts 1 and index 1 adds 1. At either end selectNum is clamped and
		// readyToSelect stays true, because no ship needs to move.
		for (int i = 0; i < 2; i++){
			if (nextGUI[i].pressed){
				nextGUI[i].pressed = false;
				int last = selectNum;
	
				readyToSelect = false;
				selectNum += i <= 0 ? -1 : 1;

				if (selectNum < 0){
					selectNum = 0;
					readyToSelect = true;
				}else if (selectNum >= shipsUse.Length){
					selectNum = shipsUse.Length - 1;
					readyToSelect = true;
				}
				
				// SetLast must run before anything else reads lastSelected; barTexture and names
				// need at least as many entries as shipsUse.
				SetLast(last);
				barGUI.texture = barTexture[selectNum];
				shipsName.text = names[selectNum];
				CheckShipLocked();
				CheckLeftRightButton();
			}
		}
		
		//Locked
		if (locked){
			Color lockColor = lockGUI.color;
			// The overlay alpha follows how close the ship is to centre: 0 at x = ±80 and 0.5 at x
			// = 0, with the text at twice that, so 1 at centre.
			lockColor.a = (80 - Mathf.Abs(shipsUse[selectNum].position.x)) / 80 * 0.5f;
			lockGUI.color = lockColor;

			Color textColor = lockText.material.color;
			textColor.a = lockGUI.color.a * 2;
			lockText.material.color = textColor;
		}

		//Last selected ship : move to outside screen
		if (lastSelected != selectNum){	
			// A previous ship with a lower index leaves to -80 and one with a higher index leaves
			// to +80; for example, going from ship 2 to ship 3 gives side -1.
			int side = lastSelected - selectNum <= 0 ? -1 : 1;
			
			if (Mathf.Abs(shipsUse[lastSelected].position.x - 80 * side) > 0.8f){
				Vector3 pos = shipsUse[lastSelected].position;
				pos.x = shipsUse[lastSelected].position.x + (80 * side - shipsUse[lastSelected].position.x) * Time.deltaTime;
				shipsUse[lastSelected].position = pos;
			}else if (Mathf.Abs(shipsUse[lastSelected].position.x - 80 * side) < 0.8f){
				if (shipsUse[lastSelected].position.x != 80 * side){
					Vector3 pos = shipsUse[lastSelected].position;
					pos.x = 80 * side;
					shipsUse[lastSelected].position = pos;
				}
			}	
		}
		
		//Buy Button Still Exist
		if (buyButton.gameObject.activeSelf){
			// The timer wraps every 2 seconds, and the sine of timer * 180° makes the brightness
			// go from 0 up to 0.6 at timer 0.5 and back to 0.
			timer += 0.5f * Time.deltaTime;
			
			if (timer >= 1)
				timer = 0;

			float brightness = Mathf.Sin(timer * 180 * Mathf.Deg2Rad) * 0.3f + 0.3f;
			buyButton.guiTexture.color = new Color(brightness, brightness, brightness, 0.5f);

			// Pressing the button dims the screen to about 0.45 alpha and shows the prompt, which
			// sends Update to the shop-prompt branch on the next frame.
			if (buyButton.pressed){
				buyButton.pressed = false;
				buyButton.guiTexture.color = new Color (0.5f, 0.5f, 0.5f, 0.5f);
				timer = 0;

				Color bscolor = blackScreen.color;
				bscolor.a = 0.45098039215f;
				blackScreen.color = bscolor;
				blackScreen.gameObject.SetActive(true);
				displayText.gameObject.SetActive(true);
			}
		}

		if (Input.GetButtonDown(axisUse)){
			int last = selectNum;
			
			readyToSelect = false;
			// A raw axis value of zero or below adds 1 and a positive value subtracts 1; the range
			// is then clamped as for the arrow buttons.
			selectNum += Input.GetAxisRaw(axisUse) <= 0 ? 1 : -1;
			
			if (selectNum < 0){
				selectNum = 0;
				readyToSelect = true;
			}else if (selectNum >= shipsUse.Length){
				selectNum = shipsUse.Length - 1;
				readyToSelect = true;
			}
			
			SetLast(last);
			barGUI.texture = barTexture[selectNum];
			shipsName.text = names[selectNum];
			CheckShipLocked();
			CheckLeftRightButton();
		}
		
		// Confirm needs readyToSelect, so it is ignored while the ship is still far from centre,
		// and an unlocked ship. It then opens the day/night choice.
		if (Input.GetButtonDown("Confirm") || concan[0].pressed){
			if (readyToSelect && !changeLevel && !locked){
				// The chosen index is stored now, and "Demo" is the scene that map positions 0 to
				// 3 load later.
				PlayerPrefs.SetInt("Ships", selectNum);
				loadScene = "Demo";
				
				cWeather = true;
				weatherBG.gameObject.SetActive(true);
				selectBG.gameObject.SetActive(true);
				
				concan[0].pressed = false;
			}
		}
			
		if (Input.GetButtonDown("Cancel") || concan[1].pressed){
			if (readyToSelect && !changeLevel){
				// Cancel resets the stored ship to 0 and fades to the title scene; it does not
				// need the ship to be unlocked.
				PlayerPrefs.SetInt("Ships", 0);
				changeLevel = true;
				loadScene = "Title";
			}
		}
	}
}

/// <summary>
/// Makes sure that at most one ship is left sliding out after each change of selection. If last
/// equals selectNum, for example after clamping at an end, nothing changes.
/// </summary>
public virtual void SetLast(int last){
	if (last == selectNum)
		return;
		
	int side = lastSelected - selectNum <= 0 ? -1 : 1;

	// If the ship that is sliding out is already past 35 or -40, it is snapped to its off-screen
	// side and last becomes the new sliding ship. If lastSelected equals selectNum, the player has
	// gone back to it, so it is left in place to ease back to centre.
	if (shipsUse[lastSelected].position.x > 35 || shipsUse[lastSelected].position.x < -40){
		if (lastSelected != selectNum){
			Vector3 pos = shipsUse[lastSelected].position;
			pos.x = 80 * side;
			shipsUse[lastSelected].position = pos;
		}
		
		lastSelected = last;
	}else{
		// Otherwise the ship still near centre keeps sliding out, and a ship passed through
		// quickly is placed straight off screen; for example, stepping 0→1→2 while ship 0 is at
		// -20 puts ship 1 at -80.
		if (last != selectNum && last != lastSelected){
			int skippedSide = last - selectNum <= 0 ? -1 : 1;
	
			Vector3 pos = shipsUse[last].position;
			pos.x = 80 * skippedSide;
			shipsUse[last].position = pos;
		}
	}
}

/// <summary>
/// Index 10 uses its own purchase preference, indices up to 8 need the preference for that mission,
/// and every other index needs a purchase. A locked ship shows the overlay at alpha 0 for Update to
/// fade in, hides the confirm button and turns off lockLight.
/// </summary>
private void CheckShipLocked(){
	//New Ships
	if (selectNum == 10){
		if (PlayerPrefs.GetInt("CM2013boat") == 0){
			locked = true;
			lockGUI.gameObject.SetActive(true);

			int laphlafloat = 0;

			Color laphlacolor = lockGUI.color;
			laphlacolor.a = laphlafloat;
			lockGUI.color = laphlacolor;

			concan[0].gameObject.SetActive(false);

			lockText.gameObject.SetActive(true);

			int laphlafloat1 = 0;

			Color laphlacolor1 = lockText.material.color;
			laphlacolor1.a = laphlafloat1;
			lockText.material.color = laphlacolor1;
			lockText.text = "Purchase the Ship Pack to unlock.";
			
			lockLight.SetActive(false);
			// The buy button is shown only for the ships that need a purchase, and being active is
			// what starts its pulse in Update.
			buyButton.gameObject.SetActive(true);
		}else
			UnlockShip();
	//Old Ships
	}else if (selectNum <= 8){
		if (PlayerPrefs.GetInt("UnlockShip" + selectNum) == 0){
			locked = true;
			lockGUI.gameObject.SetActive(true);

			int lapolafloat = 0;

			Color lapolacolor = lockGUI.color;
			lapolacolor.a = lapolafloat;
			lockGUI.color = lapolacolor;

			concan[0].gameObject.SetActive(false);

			lockText.gameObject.SetActive(true);

			int lapolafloat1 = 0;
			Color lapolacolor1 = lockText.material.color;
			lapolacolor1.a = lapolafloat1;
			lockText.material.color = lapolacolor1;
			lockText.text = "Finish Mission " + selectNum + " to unlock";
			
			lockLight.SetActive(false);
		}else
			UnlockShip();

	//Ship Pack
	}else{
		if (PlayerPrefs.GetInt ("UnlockShip" + selectNum) == 0){
			locked = true;
			lockGUI.gameObject.SetActive(true);

			int lapolafloat = 0;

			Color lapolacolor = lockGUI.color;
			lapolacolor.a = lapolafloat;
			lockGUI.color = lapolacolor;

			concan[0].gameObject.SetActive(false);

			lockText.gameObject.SetActive(true);

			int lapolafloat1 = 0;
			Color lapolacolor1 = lockText.material.color;
			lapolacolor1.a = lapolafloat1;
			lockText.material.color = lapolacolor1;
			lockText.text = "Purchase the Ship Pack to unlock.";
			lockLight.SetActive(false);
			
			buyButton.gameObject.SetActive(true);
		}else
			UnlockShip();
	}
}

/// <summary>
/// Reverses the locked state: it hides the overlay and buy button, brings back the confirm button
/// and turns lockLight on.
/// </summary>
private void UnlockShip(){
	locked = false;
	lockGUI.gameObject.SetActive(false);
	
	int lafloat = 0;
	
	Color lacolor = lockGUI.color;
	lacolor.a = lafloat;
	lockGUI.color = lacolor;

	concan[0].gameObject.SetActive(true);
	lockText.gameObject.SetActive(false);

	int lafloat1 = 0;
	
	Color lacolor1 = lockText.material.color;
	lacolor1.a = lafloat1;
	lockText.material.color = lacolor1;
	
	lockLight.SetActive(true);
	buyButton.gameObject.SetActive(false);
}

/// <summary>
/// In the middle of the list both arrows are enabled; at index 0 only nextGUI[0] is disabled, and
/// at the last index only nextGUI[1] is disabled.
/// </summary>
private void CheckLeftRightButton(){
	if (selectNum > 0 && selectNum < shipsUse.Length - 1)
		nextGUI[0].buttonGUI.enabled = nextGUI[1].buttonGUI.enabled = true;
	else if (selectNum == 0)
		nextGUI[0].buttonGUI.enabled = false;
	else if (selectNum == shipsUse.Length - 1)
		nextGUI[1].buttonGUI.enabled = false;
}

/// <summary>
/// Multiplies the inset's width, height, x and y by the current scaleRatios, so an inset 200 wide
/// at x -100 with a ratio of 0.5 becomes 100 wide at x -50.
/// </summary>
private void ResizeGUI(GUITexture tarGUI){	
	float w = tarGUI.pixelInset.width * scaleRatios;
	Rect tmprect = tarGUI.pixelInset;
	tmprect.width = w;
	tarGUI.pixelInset = tmprect;

	float h = tarGUI.pixelInset.height * scaleRatios;
	Rect tmprect1 = tarGUI.pixelInset;
	tmprect1.height = h;
	tarGUI.pixelInset = tmprect1;

	float x = tarGUI.pixelInset.x * scaleRatios;
	Rect tmprect2 = tarGUI.pixelInset;
	tmprect2.x = x;
	tarGUI.pixelInset = tmprect2;

	float y = tarGUI.pixelInset.y * scaleRatios;
	Rect tmprect3 = tarGUI.pixelInset;
	tmprect3.y = y;
	tarGUI.pixelInset = tmprect3;
}

}
