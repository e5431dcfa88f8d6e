/*
 * Runs a mission-select screen. Awake scales the GUI to the screen and counts unlocked missions
 * from the PlayerPrefs keys "UnlockLevel<i>". Update then fades out a black overlay before it
 * accepts any input. A mission is chosen with the keyboard axes in Update or through the mouse
 * callbacks ShipsMouseEvent and ShipsMouseDown. While a modal dialog is open (displayText and the
 * two goToShop buttons over a dimmed blackScreen), all other input is blocked. A confirmed mission
 * flashes confirmFlash times before the scene change is passed to the object tagged "Returner";
 * SharedOnFaceBook, CancelledShare and LikeResult are reply entry points that reset dialog state.
 */
using UnityEngine;

[System.Serializable]
public class Ships_Missions : MonoBehaviour
{
	/// <summary>
	/// Mission buttons indexed by mission number; mission i counts as unlocked when PlayerPrefs
	/// "UnlockLevel"+i equals 1.
	/// </summary>
	public Ships_Button[] missions;
	public Ships_Button homeButton;
	public GUITexture backGround;
	public GUITexture blackScreen;
	public GUITexture titleGUI;
	/// <summary>
	/// Missions per row; vertical input moves the selection by this many indices.
	/// </summary>
	public int lineElements;
	/// <summary>
	/// Number of highlight toggles, one every 0.07 s, played after confirming and before the
	/// mission loads.
	/// </summary>
	public int confirmFlash;
	public GUIText displayText;
	/// <summary>
	/// Two buttons shown with displayText in the modal dialog; Update decides what they do from the
	/// dialog's current text and requireFB.
	/// </summary>
	public Ships_Button[] goToShop;
	
	private int flashed = 0;
	private bool flashing = true;
	private float flashTimer;
	/// <summary>
	/// Count of unlocked missions; keyboard navigation clamps selectNum to 0..actived-1.
	/// </summary>
	private int actived = 0;
	/// <summary>
	/// -1 means nothing is selected, and Confirm is ignored in that state.
	/// </summary>
	private int selectNum = -1;
	private bool initialized;
	/// <summary>
	/// Set once a mission or the home exit is chosen; from then on navigation and the mouse
	/// callbacks do nothing.
	/// </summary>
	private bool confirm = false;
	private bool clicked = false;
	private float scaleRatios;
	/// <summary>
	/// True while a Facebook prompt is shown; it changes what goToShop[0] does.
	/// </summary>
	private bool requireFB;
	/// <summary>
	/// Seconds left before the share result message is dismissed; 0 means no countdown.
	/// </summary>
	private float sharedTimer;
	private float pauseTime;
	/// <summary>
	/// Mission index held while the boat prompt is open, -1 when none; while not -1, hover is
	/// ignored and LoadLevel saves it under "Ships".
	/// </summary>
	private int storedKey = -1;
	
	public void Awake()
	{
		AudioListener.volume  = PlayerPrefs.GetFloat("SoundVolume");
		
		blackScreen.gameObject.SetActive(true);
		Rect inset = backGround.pixelInset;
		inset.width = Screen.width;		
		inset.height = Screen.height;
		
		// Centres the full-screen background, e.g. on 1280x720 the inset becomes x -640, y -360,
		// width 1280, height 720.
		inset.x = (inset.width / 2 ) * -1;
		inset.y = (inset.height / 2 ) * -1;
		backGround.pixelInset = inset;
					
		// The reference layout is 1920x1080; screens narrower than 16:9 scale by width, others by
		// height, e.g. 1024x768 gives 1024/1920 ≈ 0.533.
		if (Camera.main.aspect < 1.7777778f)
			scaleRatios = (float)Screen.width / 1920;
		else
			scaleRatios = (float)Screen.height / 1080;
		
		displayText.fontSize = (int)(displayText.fontSize * scaleRatios);
		displayText.text = "This Mission is Locked.\nGo to Shop?";
		
		ResizeGUI(goToShop[0].guiTexture);
		ResizeGUI(goToShop[1].guiTexture);
		ResizeGUI(titleGUI);
		ResizeGUI(homeButton.guiTexture);
		
		// Mission 0 is always unlocked, so actived is at least 1 when missions is not empty.
		PlayerPrefs.SetInt("UnlockLevel0", 1);
		for (int i = 0; i < missions.Length; i++)
		{
			missions[i].SetReturnType(transform, 0.5f, .5f, 0.5f, "Ships_Missions");
			// Locked missions get texture 2; unlocked ones only increase actived.
			if (PlayerPrefs.GetInt("UnlockLevel" + i.ToString()) == 1)
				actived ++;
			else
			missions[i].SetTexture(2);
			
			ResizeGUI(missions[i].guiTexture);
		}
	}
		
	public void Update()
	{
		// Blocks input until the overlay fades at 0.2 alpha per second, about five seconds from
		// fully opaque.
		if (!initialized)
		{
			SetAlpha(blackScreen, blackScreen.color.a - .2f * Time.deltaTime);
			if (blackScreen.color.a <= 0)
			{
				blackScreen.gameObject.SetActive(false);
				initialized = true;
			}
			return;
		}
		
		// When the post-share countdown ends, closes the message and shows the dialog buttons
		// again, since the Facebook wait hid them.
		if (sharedTimer != 0)
		{
			sharedTimer = sharedTimer - Time.deltaTime;
			if (sharedTimer <= 0)
			{
				sharedTimer = 0;
				SetAlpha(blackScreen, 0);
				blackScreen.gameObject.SetActive(false);
				displayText.gameObject.SetActive(false);
				goToShop[0].gameObject.SetActive(true);
				goToShop[1].gameObject.SetActive(true);
			}
		}
		
		// While the like check is pending, any mouse click cancels it: the FBAPI object is told to
		// reset and the dialog closes.
		if (requireFB && displayText.text == "Please Wait...")
		{
			if (Input.GetMouseButtonDown(0))
			{
				GameObject.Find("FBAPI").SendMessage("ResetShare");
				goToShop[1].pressed = false;
				goToShop[0].pressed = false;
				SetAlpha(blackScreen, 0);
				blackScreen.gameObject.SetActive(false);
				displayText.gameObject.SetActive(false);
				requireFB = false;
			}
		}
		
		if (displayText.gameObject.activeSelf) // block input when shop box appear
		{
			// The boat prompt is recognised only by an exact match of displayText.text, double
			// spaces included.
			if (goToShop[0].pressed)
			{
				goToShop[0].pressed = false;
				if (!requireFB)
				{
					if (displayText.text != "Use  Christmas  Boat?")
					{
						blackScreen.gameObject.SetActive(false);
						displayText.gameObject.SetActive(false);
					}
					else
					{
						// Accepting the boat prompt sets clicked, so on the next frame, with the
						// dialog closed, the Confirm step starts flashing; LoadLevel later saves
						// storedKey 10 under "Ships".
						clicked = true;
						selectNum = storedKey;
						SetSelect(storedKey);
						storedKey = 10;
						blackScreen.gameObject.SetActive(false);
						displayText.gameObject.SetActive(false);
					}	
				}
				else
				{
					if (GameObject.Find("FBAPI") != null)
					{
						Application.OpenURL("http://facebook.com/ExampleShipsFanPage");
						goToShop[1].pressed = false;
						goToShop[0].pressed = false;
						SetAlpha(blackScreen, 0);
						blackScreen.gameObject.SetActive(false);
						displayText.gameObject.SetActive(false);
						requireFB = false;
					}
					else
					{
						goToShop[1].pressed = false;
						goToShop[0].pressed = false;
						SetAlpha(blackScreen, 0);
						blackScreen.gameObject.SetActive(false);
						displayText.gameObject.SetActive(false);
						requireFB = false;
					}
				}
			}
			else if (goToShop[1].pressed)
			{
				// Declining a plain message also clears storedKey so hover works again; on the
				// boat prompt this button starts the mission with storedKey still holding the
				// mission index.
				if (displayText.text != "Use  Christmas  Boat?")
				{
					goToShop[1].pressed = false;
					goToShop[0].pressed = false;
					SetAlpha(blackScreen, 0);
					blackScreen.gameObject.SetActive(false);
					displayText.gameObject.SetActive(false);
					requireFB = false;
					storedKey = -1;
				}
				else
				{
					clicked = true;
					selectNum = storedKey;
					SetSelect(storedKey);
					blackScreen.gameObject.SetActive(false);
					displayText.gameObject.SetActive(false);
				}
			}
			return;
		}
		
		// After the last flash LoadLevel has already run, so later frames do nothing.
		if (confirm == true && flashed == confirmFlash) return;
		
		if (confirm)
		{
			flashTimer = flashTimer + Time.deltaTime;
					
			// Toggles the highlight every 0.07 s; with confirmFlash 6 the load starts about 0.42 s
			// after confirming.
			if (flashTimer >= 0.07f)
			{
				flashTimer = 0;
				if (flashing)
				{
					ResetLast(selectNum);
					flashing = false;
				}
				else
				{
					SetSelect(selectNum);
					flashing = true;
				}
				flashed ++;
				if (flashed == confirmFlash)
					LoadLevel(selectNum, false);
			}
			return;
		}
		
		if (Input.GetButtonDown("Horizontal") && !confirm)
		{
			// Resets the texture only when the index is valid; from -1, pressing right gives 0 and
			// pressing left is clamped to 0.
			if (selectNum >= 0 && selectNum < actived) ResetLast(selectNum);				
			selectNum += Input.GetAxisRaw("Horizontal")>0 ? +1 : -1;
			
			if (selectNum < 0)
				selectNum = 0;
			else if(selectNum >= actived)
				selectNum = actived - 1;
			
			SetSelect(selectNum);
		}
		
		if (Input.GetButtonDown("Vertical") && !confirm)
		{
			// The first vertical press with nothing selected just selects mission 0. After that,
			// up moves back one row and down forward one row, and a move that would leave
			// 0..actived-1 is dropped.
			int dir;
			if (selectNum < 0) 
			{
				selectNum = 0;
				dir = 0;
			}
			else
				dir = Input.GetAxisRaw("Vertical")>0 ? -lineElements : +lineElements;
			
			if (selectNum + dir >= 0 && selectNum + dir < actived)
			{
				ResetLast(selectNum);
				selectNum += dir;
						
				SetSelect(selectNum);
			}
		}

		// clicked comes from a mouse press or an accepted boat prompt and is not cleared here;
		// confirm stays set from then on.
		if (selectNum != -1)
			if (Input.GetButtonDown("Confirm") || clicked)
				confirm = true;
		
		// Cancel or home skips the flash by presetting flashed to confirmFlash, then loads the
		// title at once.
		if (!confirm)
			if (Input.GetButtonDown("Cancel") || homeButton.pressed)
			{
				confirm = true;
				flashed = confirmFlash;
				LoadLevel(0, true);
			}	
	}
		
	/// <summary>
	/// Hover handler: entering an unlocked mission highlights it and makes it current; leaving a
	/// mission, or hovering a locked one, clears the selection, and the locked texture stays
	/// because ResetLast skips locked missions.
	/// </summary>
	public void ShipsMouseEvent(Ships_Button form, bool overd)
	{
		if (!initialized) return;
		if (confirm == true) return;
		
		if(storedKey != -1) return;
		
		for(int i = 0; i < missions.Length; i ++)
		{
			if (missions[i] == form)
			{
				if (overd == true)
				{
					if (PlayerPrefs.GetInt("UnlockLevel" + i.ToString()) == 1)
					{
						selectNum = i;
						SetSelect(selectNum);
					}
					else
					{
						ResetLast(i);
						selectNum = -1;
					}
				}
				else
				{
					ResetLast(i);
					selectNum = -1;
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Click handler: an unlocked mission starts at once unless PlayerPrefs "CM2013boat" is
	/// non-zero, in which case every mission except index 1 first shows the boat prompt; a locked
	/// mission opens the locked message.
	/// </summary>
	public void ShipsMouseDown(Ships_Button form)
	{
		if (!initialized) return;
		if (confirm == true) return;
		
		for(int i = 0; i < missions.Length; i ++)
		{
			if (missions[i] == form)
			{
				missions[i].pressed = false;
				if (PlayerPrefs.GetInt("UnlockLevel" + i.ToString()) == 1)
				{
					if (PlayerPrefs.GetInt("CM2013boat") == 0)
					{
						clicked = true;
						missions[i].pressed = false;
						selectNum = i;
						SetSelect(selectNum);
					}
					else
					{
						if (i != 1)
						{
							displayText.text = "Use  Christmas  Boat?";
							missions[i].pressed = false;
							float a = 0.4509804f * 1;
							SetAlpha(blackScreen, a);
							blackScreen.gameObject.SetActive(true);
							displayText.gameObject.SetActive(true);
							goToShop[0].gameObject.SetActive(true);
							goToShop[1].gameObject.SetActive(true);
							storedKey = selectNum = i;
							SetSelect(selectNum);
						}
						else
						{
							clicked = true;
							missions[i].pressed = false;
							selectNum = i;
							SetSelect(selectNum);
						}
					}
				}
				else if (i == 9999)
				{
					displayText.text = "Please Wait...";
					missions[i].pressed = false;				
					float shadow = 0.4509804f * 1;
					SetAlpha(blackScreen, shadow);
					blackScreen.gameObject.SetActive(true);
					displayText.gameObject.SetActive(true);
					goToShop[0].gameObject.SetActive(false);
					goToShop[1].gameObject.SetActive(false);
					requireFB = true;
					GameObject.Find("FBAPI").SendMessage ("CheckLikeFB", transform);
				}
				else
				{
					displayText.text = "This Mission is Locked.";
					missions[i].pressed = false;
					
					float shadow2 = 0.4509804f * 1;
					SetAlpha(blackScreen, shadow2);
					blackScreen.gameObject.SetActive(true);
					displayText.gameObject.SetActive(true);
					goToShop[0].gameObject.SetActive(true);
					goToShop[1].gameObject.SetActive(true);
					requireFB = false;
				}				
			}
		}
	}
	
	/// <summary>
	/// Share reply: shows a message for 1.3 s, gives mission 3 texture 0 and counts one more
	/// unlocked mission, without writing its UnlockLevel key.
	/// </summary>
	public void SharedOnFaceBook(string message)
	{
		int fontSize = 20;	
		sharedTimer = 1.3f;
		displayText.text = "Shared , Unlocking mission";
		displayText.fontSize = fontSize;
		missions[3].SetTexture(0);
		actived ++;
		requireFB = false;
	}
	
	/// <summary>
	/// Starts the same 1.3 s dismissal without unlocking anything.
	/// </summary>
	public void CancelledShare()
	{
		sharedTimer = 1.3f;
		requireFB = false;
	}
	
	/// <summary>
	/// If liked, starts the mission with key 4 (mission index 3 under LoadLevel's num+1 rule) and
	/// freezes the screen; otherwise shows the like prompt, where requireFB makes goToShop[0] open
	/// the fan page.
	/// </summary>
	public void LikeResult(bool like)
	{
		if (like)
		{
			goToShop[1].pressed = false;
			goToShop[0].pressed = false;
			SetAlpha(blackScreen, 0);
			blackScreen.gameObject.SetActive(false);
			displayText.gameObject.SetActive(false);
			requireFB = false;
			GameObject.FindGameObjectWithTag("Returner").GetComponent<Ships_Returner>().SetMissionKey(4);
			GameObject.FindGameObjectWithTag("Returner").GetComponent<Ships_Returner>().LoadLevelNow("Demo");				
			confirm = true;
			flashed = confirmFlash;
		}
		else
		{
			requireFB = true;
			displayText.text = "Like us on Facebook\nto play this mission?";
			float shadow2 = 0.4509804f * 1;
			SetAlpha(blackScreen, shadow2);
			blackScreen.gameObject.SetActive(true);
			displayText.gameObject.SetActive(true);
			goToShop[0].gameObject.SetActive(true);
			goToShop[1].gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Texture 0 is used for unselected, 1 for highlighted and 2 for locked missions; both helpers
	/// skip locked missions so they keep texture 2.
	/// </summary>
	private void ResetLast(int num)
	{	
		if (PlayerPrefs.GetInt("UnlockLevel"+num) == 0)
			return;
		missions[num].SetTexture(0);
	}
	
	private void SetSelect(int num)
	{	
		if (PlayerPrefs.GetInt("UnlockLevel"+num) == 0)
			return;
		missions[num].SetTexture(1);
	}
	
	/// <summary>
	/// Mission keys are one-based, e.g. num 0 becomes key 1; every scene change goes through
	/// Ships_Returner on the Returner-tagged object.
	/// </summary>
	private void LoadLevel(int num, bool back)
	{
		string goNext = "";
		if (back)
			{
				goNext = "Title";
			}
		else
		{
			GameObject.FindGameObjectWithTag("Returner").GetComponent<Ships_Returner>().SetMissionKey(num+1);
			if(storedKey != -1)
				PlayerPrefs.SetInt("Ships", storedKey);
			goNext = "Demo";
		}
		
		GameObject.FindGameObjectWithTag("Returner").GetComponent<Ships_Returner>().LoadLevelNow(goNext);
	}
	
	/// <summary>
	/// Scales size and offset together so an element keeps its relative place, e.g. a 200x100 inset
	/// at x -100 with ratio 0.5 becomes 100x50 at x -50.
	/// </summary>
	private void ResizeGUI(GUITexture tarGUI)
	{
		Rect inset = tarGUI.pixelInset;
		inset.width *= scaleRatios;
		inset.height *= scaleRatios;
		
		inset.x *= scaleRatios;
		inset.y *= scaleRatios;		
		tarGUI.pixelInset = inset;
	}
	
	/// <summary>
	/// Color is a struct, so it is copied, changed and assigned back.
	/// </summary>
	private void SetAlpha(GUITexture target, float alpha)
	{
		Color color = target.color;
		color.a = alpha;
		target.color = color;
	}
}
