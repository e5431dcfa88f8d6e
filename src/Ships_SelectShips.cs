using UnityEngine;

[System.Serializable]
public class Ships_SelectShips : MonoBehaviour{
	public GUITexture blackScreen;
	
	public Transform[] shipsUse;
	public string axisUse = string.Empty;

	public GUITexture barGUI;
	public GUITexture logoGUI;
	
	public Ships_Button[] nextGUI;
	
	public Texture[] barTexture;
	public GUIText shipsName;
	public string[] names;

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
public Ships_Button[] goToShop;

public Transform perloader;

private bool initialized;

private	int	selectNum;
	private	int	lastSelected;
	private	bool	readyToSelect;

	private	string	loadScene = string.Empty;
	private	bool	changeLevel;

private float scaleRatios;

private bool locked;

private bool cWeather;
	private	bool	cMap;

private float timer;
private bool shop;

public virtual void Awake (){
	// Ship 0 is always unlocked, so the first selection can never be locked.
	PlayerPrefs.SetInt ("UnlockShip0", 1);
	AudioListener.volume = PlayerPrefs.GetFloat ("SoundVolume");

	// Without a fade screen the intro fade is skipped and the menu starts ready.
	if (blackScreen == null)
		initialized = true;

	if (axisUse == string.Empty)
		axisUse = "Horizontal";
		
	// These buttons are prepared here before they are resized and recoloured below.
	nextGUI [0].Awake ();
	nextGUI [1].Awake ();
	
	concan [0].Awake ();
	concan [1].Awake ();
	
	// UI is scaled against a 1920x1080 layout, using height on screens at 16:9 or wider and width
	// on narrower ones. Example: 1280x720 gives 720 / 1080 = 0.667.
	if (Camera.main.aspect >= 1.7777777777f)
		scaleRatios = float.Parse (Screen.height.ToString()) / 1080f;
	else
		scaleRatios = float.Parse (Screen.width.ToString()) / 1920f;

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
	
	// The dim overlay is made 2 px larger than the screen and centred on its anchor, so no edge
	// shows.
	float afloat = Screen.width + 2f;
	Rect arect = alphaBG.pixelInset;
	arect.width = afloat;
	alphaBG.pixelInset = arect;

	float bfloat = Screen.height + 2f;
	Rect brect = alphaBG.pixelInset;
	brect.height = bfloat;
	alphaBG.pixelInset = brect;
	
	// This uses the width set above, so it must come after the width and height steps.
	float cfloat = (alphaBG.pixelInset.width / 2) * -1;
	Rect crect = alphaBG.pixelInset;
	crect.x = cfloat;
	alphaBG.pixelInset = crect;

	float dfloat = (alphaBG.pixelInset.height / 2) * -1;
	Rect drect = alphaBG.pixelInset;
	drect.y = dfloat;
	alphaBG.pixelInset = drect;
	
	// The fifth map spot is shown only after that pref is set. Update checks the same pref again
	// before accepting a press.
	if (PlayerPrefs.GetInt("SecretIsland104") == 1)
		mapPos[4].gameObject.SetActive(true);
}

	if (Screen.width < 222 + barGUI.pixelInset.width){
		// Screen.width and the sum are both int here, so this is integer division: it yields 0
		// whenever the branch is taken, and every size below it multiplied by menuResize becomes
		// 0.
		float menuResize =  Screen.width / (222 + barGUI.pixelInset.width);
		
		float yRefloat = 69 * menuResize;
		Rect yRerect = nextGUI[1].buttonGUI.pixelInset;
		yRerect.height = yRefloat;
		nextGUI[1].buttonGUI.pixelInset = yRerect;
		
		float yLefloat = yRefloat;
		Rect yLerect = nextGUI[0].buttonGUI.pixelInset;
		yLerect.height = yLefloat;
		nextGUI[0].buttonGUI.pixelInset = yLerect;
		
		float xRefloat = yLefloat;
		Rect xRerect = nextGUI[1].buttonGUI.pixelInset;
		xRerect.width = xRefloat;
		nextGUI[1].buttonGUI.pixelInset = xRerect;

		float xLefloat = xRefloat;
		Rect xLerect = nextGUI[0].buttonGUI.pixelInset;
		xLerect.width = xLefloat;
		nextGUI[0].buttonGUI.pixelInset = xLerect;
	
		float xafloat = nextGUI[0].buttonGUI.pixelInset.width / 2 * -1;
		Rect xarect = nextGUI[1].buttonGUI.pixelInset;
		xarect.x = xafloat;
		nextGUI[1].buttonGUI.pixelInset = xarect;

		float xbfloat = xafloat;
		Rect xbrect = nextGUI[0].buttonGUI.pixelInset;
		xbrect.x = xbfloat;
		nextGUI[0].buttonGUI.pixelInset = xbrect;

		float yafloat = xbfloat;
		Rect yarect = nextGUI[1].buttonGUI.pixelInset;
		yarect.y = yafloat;
		nextGUI[1].buttonGUI.pixelInset = yarect;
		
		float ybfloat = yafloat;
		Rect ybrect = nextGUI[0].buttonGUI.pixelInset;
		ybrect.y = ybfloat;
		nextGUI[0].buttonGUI.pixelInset = ybrect;

		float bnrfloat = barGUI.pixelInset.width * menuResize;
		Rect bnrrect = barGUI.pixelInset;
		bnrrect.width = bnrfloat;
		barGUI.pixelInset = bnrrect;
		
		float bngfloat = barGUI.pixelInset.height * menuResize;
		Rect bngrect = barGUI.pixelInset;
		bngrect.height = bngfloat;
		barGUI.pixelInset = bngrect;

		float bnhfloat = barGUI.pixelInset.width * 0.5f * -1;
		Rect bnhrect = barGUI.pixelInset;
		bnhrect.x = bnhfloat;
		barGUI.pixelInset = bnhrect;
		
		float bnifloat = barGUI.pixelInset.height * -1;
		Rect bnirect = barGUI.pixelInset;
		bnirect.y = bnifloat;
		barGUI.pixelInset = bnirect;
		
		float bnojfloat = buyButton.guiTexture.pixelInset.width * menuResize;
		Rect bnojrect = buyButton.guiTexture.pixelInset;
		bnojrect.width = bnojfloat;
		buyButton.guiTexture.pixelInset = bnojrect;
		
		float bnokfloat = buyButton.guiTexture.pixelInset.height * menuResize;
		Rect bnokrect = buyButton.guiTexture.pixelInset;
		bnokrect.height = bnokfloat;
		buyButton.guiTexture.pixelInset = bnokrect;
		
		float bnolfloat = buyButton.guiTexture.pixelInset.y * menuResize;
		Rect bnolrect = buyButton.guiTexture.pixelInset;
		bnolrect.y = bnolfloat;
		buyButton.guiTexture.pixelInset = bnolrect;
		
		float bnomfloat = buyButton.guiTexture.pixelInset.x * menuResize;
		Rect bnomrect = buyButton.guiTexture.pixelInset;
		bnomrect.x = bnomfloat;
		buyButton.guiTexture.pixelInset = bnomrect;
		
		buyButton.gameObject.SetActive(false);
		
		shipsName.fontSize = (int)(shipsName.fontSize * menuResize);
		
		float cnfloat = concan[1].buttonGUI.pixelInset.width * menuResize;
		Rect cnrect = concan[0].buttonGUI.pixelInset;
		cnrect.width = cnfloat;
		concan[0].buttonGUI.pixelInset = cnrect;
		
		float conafloat = cnfloat;
		Rect conarect = concan[1].buttonGUI.pixelInset;
		conarect.width = conafloat;
		concan[1].buttonGUI.pixelInset = conarect;

		float cobfloat = concan[1].buttonGUI.pixelInset.height * menuResize;
		Rect cobrect = concan[0].buttonGUI.pixelInset;
		cobrect.height = cobfloat;
		concan[0].buttonGUI.pixelInset = cobrect;
		
		float cocfloat = cobfloat;
		Rect cocrect = concan[1].buttonGUI.pixelInset;
		cocrect.height = cocfloat;
		concan[1].buttonGUI.pixelInset = cocrect;

		float cofafloat = concan[1].buttonGUI.pixelInset.width * -1;
		Rect cofarect = concan[0].buttonGUI.pixelInset;
		cofarect.x = cofafloat;
		concan[0].buttonGUI.pixelInset = cofarect;
		
		float cofbfloat = cofafloat;
		Rect cofbrect = concan[1].buttonGUI.pixelInset;
		cofbrect.x = cofbfloat;
		concan[1].buttonGUI.pixelInset = cofbrect;
}
	
	// Both widths are int, so the half-gap is truncated before the division by Screen.width, which
	// is int as well. The quotient is therefore 0 unless the bar is no wider than the screen,
	// which puts the confirm button at x = 1. Example: 1920 wide with a 1000 bar gives 460 / 1920
	// = 0, so rightX = 1.
	float rightX = 1 - (Screen.width - barGUI.pixelInset.width) / 2 / Screen.width;
	Vector3 pos1 = concan[1].guiTrans.position;
	pos1.x = rightX;
	concan[1].guiTrans.position = pos1;
	
	// Same integer division: the confirm button's offset is floored to 0 whenever the gap plus 15
	// plus the button width is less than Screen.width.
	float leftX = 1 - ((Screen.width - barGUI.pixelInset.width) / 2 + 15 + concan[1].buttonGUI.pixelInset.width) / Screen.width;
	Vector3 pos2 = concan[0].guiTrans.position;
	pos2.x = leftX;
	concan[0].guiTrans.position = pos2;
	
	// With integer operands this is 0 for any bar narrower than the screen, so the left arrow sits
	// at x = 0.
	float leftArrowX = (Screen.width - barGUI.pixelInset.width) / 2 / 2 / Screen.width;
	Vector3 pos3 = nextGUI[1].guiTrans.position;
	pos3.x = leftArrowX;
	nextGUI[1].guiTrans.position = pos3;
	
	float rightArrowX = (Screen.width - barGUI.pixelInset.width) / 2 / Screen.width;
	Vector3 pos4 = shipsName.transform.position;
	pos4.x = rightArrowX;
	shipsName.transform.position = pos4;
	shipsName.text = names[selectNum];
	shipsName.gameObject.SetActive(false);

	// The right arrow mirrors the left one about the viewport centre. Example: the left arrow at
	// 0.1 puts the right one at 0.9.
	float rightGap = 1 - nextGUI[1].guiTrans.position.x;
	Vector3 pos5 = nextGUI[0].guiTrans.position;
	pos5.x = rightGap;
	nextGUI[0].guiTrans.position = pos5;
	
	#region Color Remove
	// Bar, arrows and buttons start fully transparent; Update fades them in.
	float tmp = 0;

	Color barColor = barGUI.color;
	barColor.a = tmp;
	barGUI.color = barColor;

	float tmp1 = tmp;
	
	Color Rcolor = nextGUI[1].buttonGUI.color;
	Rcolor.a = tmp1;
	nextGUI[1].buttonGUI.color = Rcolor;

	float tmp2 = tmp1;

	Color Lcolor = nextGUI[0].buttonGUI.color;
	Lcolor.a = tmp2;
	nextGUI[0].buttonGUI.color = Lcolor;
	
	float tmp3 = tmp2;

	Color R1color = concan[1].buttonGUI.color;
	R1color.a = tmp3;
	concan[1].buttonGUI.color = R1color;

	float tmp4 = tmp3;

	Color L1color = concan[0].buttonGUI.color;
	L1color.a = tmp4;
	concan[0].buttonGUI.color = L1color;
	#endregion
	
	barGUI.gameObject.SetActive(true);

	if (logoGUI != null){
		float tmp5 = 0;

		Color logoColor = logoGUI.color;
		logoColor.a = tmp5;
		logoGUI.color = logoColor;
		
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

	// barTexture and names are indexed by selectNum, so both need at least as many entries as
	// shipsUse.
	barGUI.texture = barTexture[selectNum];
	
	// scaleRatios is recomputed on a 1366x768 base after the menu has been sized on the 1920x1080
	// base. Only lockGUI and lockText use this second ratio, so they must stay below this line.
	if (Camera.main.aspect >= 1.7786458333f)
		scaleRatios = float.Parse (Screen.height.ToString()) / 768f;
	else
		scaleRatios = float.Parse (Screen.width.ToString()) / 1366f;

	ResizeGUI(lockGUI);
	lockText.fontSize = (int)(lockText.fontSize * scaleRatios);
		
	CheckLeftRightButton();
}

public virtual void Update(){
	// Intro phase: the black screen fades out at 0.2 alpha per second, then the ship UI fades in
	// to 0.5. The fade-in takes about 2.5 s.
	if (!initialized){
		//Fade Out
		if (blackScreen.color.a > 0){
			float tmp = blackScreen.color.a - 0.2f * Time.deltaTime;
			
			Color color = blackScreen.color;
			color.a = tmp;
			blackScreen.color = color;
		}

		// Once the screen is clear, selectNum is reset every frame until the fade-in completes.
		if (blackScreen.color.a <= 0){
			float tmp = 0;
	
			Color color = blackScreen.color;
			color.a = tmp;
			blackScreen.color = color;
			blackScreen.gameObject.SetActive(false);

			selectNum = 0;
		}

		if (blackScreen.color.a <= 0){
			if (barGUI.color.a < 0.5f){
				readyToSelect = false;

				//Fade In ship picture
				float tmp = barGUI.color.a + 0.2f * Time.deltaTime;
	
				Color barColor = barGUI.color;
				barColor.a = tmp;
				barGUI.color = barColor;
		
				//Fade In arrows and concan buttons
				float tmp1 = barGUI.color.a;
		
				Color Rcolor = nextGUI[1].buttonGUI.color;
				Rcolor.a = tmp1;
				nextGUI[1].buttonGUI.color = Rcolor;
		
				float tmp2 = tmp1;
		
				Color Lcolor = nextGUI[0].buttonGUI.color;
				Lcolor.a = tmp2;
				nextGUI[0].buttonGUI.color = Lcolor;
				
				float tmp3 = tmp2;
		
				Color R1color = concan[1].buttonGUI.color;
				R1color.a = tmp3;
				concan[1].buttonGUI.color = R1color;

				float tmp4 = tmp3;
				
				Color L1color = concan[0].buttonGUI.color;
				L1color.a = tmp4;
				concan[0].buttonGUI.color = L1color;
	
				//On finish Fade In
				if (barGUI.color.a > 0.5f){
					float tmp5 = 0.5f;

					Color color = barGUI.color;
					color.a = tmp5;
					barGUI.color = color;
					
					shipsName.gameObject.SetActive(true);
					shipsName.text = names[selectNum];
				
					initialized = true;
				}
				
				if (logoGUI != null){
					float tmp6 = barGUI.color.a;
			
					Color logoColor = logoGUI.color;
					logoColor.a = tmp6;
					logoGUI.color = logoColor;
				}
				
				// Presses made during the fade-in are thrown away.
				if (concan[0].pressed || concan[1].pressed)
					concan[0].pressed = concan[1].pressed = false;
				
				if (nextGUI[0].pressed || nextGUI[1].pressed)
					nextGUI[0].pressed = nextGUI[1].pressed = false;
			}
		}
	}else if (changeLevel){
		if (!blackScreen.gameObject.activeSelf)
			blackScreen.gameObject.SetActive(true);

		float tmp = blackScreen.color.a + 0.2f * Time.deltaTime;

		Color color = blackScreen.color;
		color.a = tmp;
		blackScreen.color = color;
		
		if (blackScreen.color.a >= 0.5f){
			// These prefs are reset before every scene change, including the shop.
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
		if (goToShop[0].pressed){
			goToShop[0].pressed = false;
			shop = changeLevel = true;
			
			float tmp = 0;
	
			Color color = blackScreen.color;
			color.a = tmp;
			blackScreen.color = color;
			blackScreen.gameObject.SetActive(false);
			displayText.gameObject.SetActive(false);
		}else if (goToShop[1].pressed){
			goToShop[1].pressed = false;
			goToShop[0].pressed = false;

			float tmp = 0;
	
			Color color = blackScreen.color;
			color.a = tmp;
			blackScreen.color = color;
			blackScreen.gameObject.SetActive(false);
			displayText.gameObject.SetActive(false);
		}
	}else if (cMap){
		// The spots are tested in order, so only the first pressed spot in a frame counts.
		// SelectPos takes the index.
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
			mapPos[4].usePress = true;
			mapPos[4].SetTexture(2);
			
			// The secret spot loads harbour01 and forces DayTime to 0. The player's choice is
			// first copied into the scene status object, which needs the SceneStatus tag.
			GameObject.FindWithTag("SceneStatus").GetComponent<Ships_SceneStatus>().prefabData.dayTime = PlayerPrefs.GetInt("DayTime");
			PlayerPrefs.SetInt ("DayTime", 0);

			loadScene = "harbour01";
			changeLevel = true;
		}

		if (backButton.pressed){
			backButton.pressed = false;
			
			cMap = false;
			cWeather = true;
			
			mapDisplay.gameObject.SetActive(false);
			weatherBG.gameObject.SetActive(true);
		}
	}else if (cWeather){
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

		if (backButton.pressed){
			backButton.pressed = false;
			
			cWeather = false;
			
			weatherBG.gameObject.SetActive(false);
			selectBG.gameObject.SetActive(false);
		}
	}else{
		//On Press Right or Left button, continously move to center
		if (Mathf.Abs(shipsUse[selectNum].position.x) > 0.8f){
			float tmp = shipsUse[selectNum].position.x + (0 - shipsUse[selectNum].position.x) * Time.deltaTime;
			
			Vector3 pos = shipsUse[selectNum].position;
			pos.x = tmp;
			shipsUse[selectNum].position = pos;
			
			concan[0].pressed = readyToSelect = false;
		}else if (Mathf.Abs(shipsUse[selectNum].position.x) > 0.01f){
			float tmp = shipsUse[selectNum].position.x + (0 - shipsUse[selectNum].position.x) * Time.deltaTime;
			
			Vector3 pos = shipsUse[selectNum].position;
			pos.x = tmp;
			shipsUse[selectNum].position = pos;
			
			readyToSelect = true;
		}else if (Mathf.Abs(shipsUse[selectNum].position.x) < 0.01f){
			if (shipsUse[selectNum].position.x != 0){
				float tmp = 0;
	
				Vector3 pos = shipsUse[selectNum].position;
				pos.x = tmp;
				shipsUse[selectNum].position = pos;
			}
			readyToSelect = true;
		}

		for (int i = 0; i < 2; i++){
			if (nextGUI[i].pressed){
				nextGUI[i].pressed = false;
				int tmp = selectNum;
	
				readyToSelect = false;
				// Index 0 steps left and index 1 steps right. Out-of-range steps are clamped and
				// count as ready at once.
				selectNum += i <= 0 ? -1 : 1;

				if (selectNum < 0){
					selectNum = 0;
					readyToSelect = true;
				}else if (selectNum >= shipsUse.Length){
					selectNum = shipsUse.Length - 1;
					readyToSelect = true;
				}
				
				SetLast(tmp);
				barGUI.texture = barTexture[selectNum];
				shipsName.text = names[selectNum];
				CheckShipLocked();
				CheckLeftRightButton();
			}
		}
		
		//Locked
		if (locked){
			// Lock opacity rises as the ship nears centre: 0 at 80 units out and 0.5 at centre.
			// The text gets double that, up to 1.
			float alfloat = (80 - Mathf.Abs(shipsUse[selectNum].position.x)) / 80 * 0.5f;

			Color lalphaColor = lockGUI.color;
			lalphaColor.a = alfloat;
			lockGUI.color = lalphaColor;

			float lafloat = lockGUI.color.a * 2;

			Color lacolor = lockText.material.color;
			lacolor.a = lafloat;
			lockText.material.color = lacolor;
		}

		//Last selected ship : move to outside screen
		if (lastSelected != selectNum){	
			// The last ship leaves toward +80 when it was to the right of the current one,
			// otherwise toward -80.
			int alfloat = lastSelected - selectNum <= 0 ? -1 : 1;
			
			if (Mathf.Abs(shipsUse[lastSelected].position.x - 80 * alfloat) > 0.8f){
				float tmp = shipsUse[lastSelected].position.x + (80 * alfloat - shipsUse[lastSelected].position.x) * Time.deltaTime;
			
				Vector3 pos = shipsUse[lastSelected].position;
				pos.x = tmp;
				shipsUse[lastSelected].position = pos;
			}else if (Mathf.Abs(shipsUse[lastSelected].position.x - 80 * alfloat) < 0.8f){
				if (shipsUse[lastSelected].position.x != 80 * alfloat){
					float tmp = 80 * alfloat;
	
					Vector3 pos = shipsUse[lastSelected].position;
					pos.x = tmp;
					shipsUse[lastSelected].position = pos;
				}
			}	
		}
		
		//Buy Button Still Exist
		if (buyButton.gameObject.activeSelf){
			// The buy button pulses once every 2 s, with brightness going 0.3 to 0.6 and back to
			// 0.3.
			timer += 0.5f * Time.deltaTime;
			
			if (timer >= 1)
				timer = 0;

			float alfloat = Mathf.Sin(timer * 180 * Mathf.Deg2Rad) * 0.3f + 0.3f;
			buyButton.guiTexture.color = new Color(alfloat, alfloat, alfloat, 0.5f);

			if (buyButton.pressed){
				buyButton.pressed = false;
				buyButton.guiTexture.color = new Color (0.5f, 0.5f, 0.5f, 0.5f);
				timer = 0;

				float bsfloat = 0.45098039215f;

				Color bscolor = blackScreen.color;
				bscolor.a = bsfloat;
				blackScreen.color = bscolor;
				blackScreen.gameObject.SetActive(true);
				displayText.gameObject.SetActive(true);
			}
		}

		if (Input.GetButtonDown(axisUse)){
			int tmp = selectNum;
			
			readyToSelect = false;
			// A non-positive axis moves right, the reverse of what the arrows do.
			selectNum += Input.GetAxisRaw(axisUse) <= 0 ? 1 : -1;
			
			if (selectNum < 0){
				selectNum = 0;
				readyToSelect = true;
			}else if (selectNum >= shipsUse.Length){
				selectNum = shipsUse.Length - 1;
				readyToSelect = true;
			}
			
			SetLast(tmp);
			barGUI.texture = barTexture[selectNum];
			shipsName.text = names[selectNum];
			CheckShipLocked();
			CheckLeftRightButton();
		}
		
		// Confirm needs readyToSelect, so it is ignored while the ship is still far from centre,
		// and an unlocked ship. It then opens the day/night choice.
		if (Input.GetButtonDown("Confirm") || concan[0].pressed){
			if (readyToSelect && !changeLevel && !locked){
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
				PlayerPrefs.SetInt("Ships", 0);
				changeLevel = true;
				loadScene = "Title";
			}
		}
	}
}

/// <summary>
/// Snaps ships that are leaving the view so quick repeated switches do not leave several on screen.
/// If the previous ship is beyond 35/-40 it is sent to ±80 and becomes lastSelected. Otherwise the
/// newly skipped ship is moved off-screen and lastSelected is kept.
/// </summary>
public virtual void SetLast(int last){
	if (last == selectNum)
		return;
		
	int alfloat = lastSelected - selectNum <= 0 ? -1 : 1;

	if (shipsUse[lastSelected].position.x > 35 || shipsUse[lastSelected].position.x < -40){
		if (lastSelected != selectNum){
			float tmp = 80 * alfloat;
	
			Vector3 pos = shipsUse[lastSelected].position;
			pos.x = tmp;
			shipsUse[lastSelected].position = pos;
		}
		
		lastSelected = last;
	}else{
		if (last != selectNum && last != lastSelected){
			int alfloat1 = last - selectNum <= 0 ? -1 : 1;
	
			float tmp = 80 * alfloat1;
			
			Vector3 pos = shipsUse[last].position;
			pos.x = tmp;
			shipsUse[last].position = pos;
		}
	}
}

/// <summary>
/// Index 10 checks the pack purchase pref. Indices 0 to 8 need their mission unlock, and all others
/// need their own UnlockShip pref. Index 9 falls into the pack branch. A locked ship hides confirm
/// and starts the lock overlay at alpha 0.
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

private void CheckLeftRightButton(){
	// With a single ship, neither arrow is disabled here, since index 0 matches the first test.
	if (selectNum > 0 && selectNum < shipsUse.Length - 1)
		nextGUI[0].buttonGUI.enabled = nextGUI[1].buttonGUI.enabled = true;
	else if (selectNum == 0)
		nextGUI[0].buttonGUI.enabled = false;
	else if (selectNum == shipsUse.Length - 1)
		nextGUI[1].buttonGUI.enabled = false;
}

/// <summary>
/// This scales the inset size and offset by the current scaleRatios. It compounds on each call, so
/// each texture is resized once.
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
