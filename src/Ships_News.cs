/*
 * Runs a two-page news screen. Start scales the GUI, sets two PlayerPrefs unlock flags and hides
 * the do-not-show button if it was dismissed before. Each frame, Update polls the Ships_Button
 * pressed flags, clears each one it handles, and opens web pages or changes scene through the
 * Returner-tagged object. A page change swaps selectNum and lastSelected: the selected objectUse
 * entry eases toward x 0 while the previous one eases to ±1300, and the captions are re-projected
 * whenever a page moves.
 */
using UnityEngine;

[System.Serializable]
public class Ships_News : MonoBehaviour
{
	public Ships_Button newsTitle;
	public GUITexture note;
	public Ships_Button noteCon;
	public Ships_Button notShowAgain;
	
	
	/// <summary>
	/// Page roots indexed by selectNum and lastSelected; only 0 and 1 are used.
	/// </summary>
	public Transform[] objectUse;
	public Transform starShip;
	public Transform cmShip;
	public GUIText sstarText;
	public GUIText soonText;
	public GUIText cmText;
	
	public Ships_Button homeBut;
	public Ships_Button likeFanPage;
	public Ships_Button commentBut;
	public Ships_Button shipBut;
	public Ships_Button nextBut;
	public Ships_Button backBut;
	
	public GUITexture si;
	public Ships_Button siDetail;
	public GUITexture siBoard;
	public Ships_Button[] siBut;
	
	/// <summary>
	/// While this differs from selectNum, that page is pushed off screen to x ±1300.
	/// </summary>
	public int lastSelected;
	public int selectNum;
	private bool readyToSelect;
	private float scaleRatios;
	/// <summary>
	/// Set once the detail image is visible enough to click; cleared when going back.
	/// </summary>
	private bool selectDetail;
	
	public void Start()
	{
		if (Camera.main.aspect < 1.7777778f)
			scaleRatios = (float)Screen.width / 1920;
		else
			scaleRatios = (float)Screen.height / 1080;
		
		// Written on every start, so the boat prompt on the missions screen is enabled once this
		// screen has run.
		PlayerPrefs.SetInt("UnlockShip9", 1);
		PlayerPrefs.SetInt("CM2013boat", 1);
		
		sstarText.text = "Shooting Star Cruise\nAvailable in Free Mode";
		cmText.text = "Christmas Boat 2013\nCan use in most missions\n ";
		
		ResizeGUI(homeBut.guiTexture);
		ResizeGUI(backBut.guiTexture);
		ResizeGUI(siBoard);
		ResizeGUI(notShowAgain.guiTexture);
		ResizeGUI(siBut[0].guiTexture);
		ResizeGUI(siBut[1].guiTexture);
		ResizeGUI(newsTitle.guiTexture);
		ResizeGUI(siDetail.guiTexture);
		ResizeGUI(likeFanPage.guiTexture);
		ResizeGUI(commentBut.guiTexture);
		ResizeGUI(shipBut.guiTexture);
		ResizeGUI(nextBut.guiTexture);
		ResizeGUI(si);
		ResizeGUI(note);
		ResizeGUI(noteCon.guiTexture);
		
		sstarText.fontSize = (int)(sstarText.fontSize * scaleRatios);
		cmText.fontSize = (int)(cmText.fontSize * scaleRatios);
		soonText.fontSize = (int)(soonText.fontSize * scaleRatios);
		
		// Text offsets use the same ratio as the textures.
		Vector2 offset = soonText.pixelOffset;
		offset.x *= scaleRatios;
		offset.y *= scaleRatios;
		soonText.pixelOffset = offset;
		
		if (PlayerPrefs.GetInt("News104") == 1)
			notShowAgain.gameObject.SetActive(false);
		
		SetTextPosition();
	}
	
	public void Update()
	{
		// Next and back switch between pages 0 and 1 and swap which button is visible; going back
		// also hides the detail image and zeroes its alpha.
		if (nextBut.pressed)
		{
			nextBut.pressed = false;
			selectNum = 1;
			lastSelected = 0;
			si.gameObject.SetActive(true);
			backBut.gameObject.SetActive(true);
			nextBut.gameObject.SetActive(false);
		}
		
		else if (backBut.pressed)
		{
			backBut.pressed = false;
			selectNum = 0;
			lastSelected = 1;
			si.gameObject.SetActive(false);
			backBut.gameObject.SetActive(false);
			nextBut.gameObject.SetActive(true);
			SetAlpha(si, 0);
			SetAlpha(siDetail.guiTexture, 0);
			selectDetail = false;
		}
		
		if (notShowAgain.pressed)
		{
			notShowAgain.pressed = false;
			PlayerPrefs.SetInt("News104", 1);
			notShowAgain.gameObject.SetActive(false);				
		}
		
		// While the note is open, only its close button is checked; otherwise the title button
		// opens it.
		if (note.gameObject.activeSelf)
		{
			if (noteCon.pressed)
			{
				noteCon.pressed = false;
				note.gameObject.SetActive(false);
			}
		}
		else
		{
			if (newsTitle.pressed)
			{
				newsTitle.pressed = false;
				if (!note.gameObject.activeSelf)
					note.gameObject.SetActive(true);
			}
		}
		
		// On the detail board, index 0 goes to the shop and index 1 closes the board; the board
		// opens only once selectDetail is set.
		if (siBoard.gameObject.activeSelf)
		{
			if (siBut[0].pressed)
			{
				siBut[0].pressed = false;
				GameObject.FindWithTag("Returner").GetComponent<Ships_Returner>().LoadLevelNow("Shop");
			}
			else if (siBut[1].pressed)
			{
				siBut[1].pressed = false;
				siBoard.gameObject.SetActive(false);
			}
		}
		else
		{
			if (selectDetail && siDetail.pressed)
			{
				siDetail.pressed = false;
				siBoard.gameObject.SetActive(true);
			}
		}
		
		if (likeFanPage.pressed)
		{
			likeFanPage.pressed = false;
			Application.OpenURL("http://facebook.com/ExampleShipsFanPage");
		}
		
		if (commentBut.pressed)
		{
			commentBut.pressed = false;
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.shipsgame&hl=en");
		}
		
		if (shipBut.pressed)
		{
			shipBut.pressed = false;
			GameObject.FindWithTag("Returner").GetComponent<Ships_Returner>().LoadLevelNow("Shop");
		}
		
		if (homeBut.pressed)
		{
			homeBut.pressed = false;
			GameObject.FindWithTag("Returner").GetComponent<Ships_Returner>().LoadLevelNow("Title");
		}
		
		// Each frame the page covers deltaTime of the remaining distance, e.g. from x 100 at 60
		// fps it moves about 1.67 toward 0; below 0.05 it snaps to 0.
		if (Mathf.Abs(objectUse[selectNum].position.x) > 8)
		{
			SetTextPosition();
			SetPositionX(objectUse[selectNum], objectUse[selectNum].position.x + (0 - objectUse[selectNum].position.x) * Time.deltaTime);
		}
		else if (Mathf.Abs(objectUse[selectNum].position.x) > 0.05f)
		{
			SetTextPosition();
			SetPositionX(objectUse[selectNum], objectUse[selectNum].position.x + (0 - objectUse[selectNum].position.x) * Time.deltaTime);
			readyToSelect = true;
		}
		else if (Mathf.Abs(objectUse[selectNum].position.x) < 0.05f)
		{
			if (objectUse[selectNum].position.x != 0)
			{
				SetTextPosition();
				SetPositionX(objectUse[selectNum], 0);
				readyToSelect = true;
			}
		}
		
		if (lastSelected != selectNum)
		{
			// dir is -1 when moving forward, so the old page leaves to -1300, and +1 when going
			// back; it snaps once within 0.8.
			int dir = lastSelected - selectNum <= 0 ? -1:1;
			if (Mathf.Abs(objectUse[lastSelected].position.x - 1300f * dir) > 0.8f)
			{
				SetTextPosition();
				SetPositionX(objectUse[lastSelected], objectUse[lastSelected].position.x + (1300f*dir - objectUse[lastSelected].position.x) * Time.deltaTime);
			}
			else if (Mathf.Abs(objectUse[lastSelected].position.x - 1300f * dir) < 0.8f)
			{
				if (objectUse[lastSelected].position.x != 1300f * dir)
				{
					SetPositionX(objectUse[lastSelected], 1300f * dir);
				}
			}
		}
		
		// Alpha is max(0, 20 - x) / 20 * 0.5 for page 1 at position x, e.g. x 10 gives 0.25; after
		// the snap to 0 it is exactly 0.5 and updates stop.
		if (si.gameObject.activeSelf)
		if (si.color.a != 0.5f)
		{
			float calc = 1300 - objectUse[1].position.x - 1280;	
			float newColorValue = (calc >= 0 ? calc:0) / 20 * 0.5f; 
			SetAlpha(siDetail.guiTexture, newColorValue);
			SetAlpha(si, newColorValue);
			Color soonColor = soonText.material.color;
			// The "soon" text fades at twice the image's alpha, reaching 1 when the image reaches
			// 0.5.
			soonColor.a = si.color.a * 2;
			soonText.material.color = soonColor;		
			if (si.color.a > 0.35f)
				selectDetail = true;
		}
	}
	
	private void SetTextPosition()
	{
		// Captions sit 20 and 12 world units below their ships, in the viewport coordinates that
		// GUIText uses, with z zeroed.
		Vector3 starPosition = Camera.main.WorldToViewportPoint(new Vector3(starShip.position.x, starShip.position.y-20, starShip.position.z));
		starPosition.z = 0;
		sstarText.transform.position = starPosition;
		Vector3 cmPosition = Camera.main.WorldToViewportPoint(new Vector3(cmShip.position.x, cmShip.position.y-12, cmShip.position.z));
		cmPosition.z = 0;
		cmText.transform.position = cmPosition;
	}
	
	private void ResizeGUI(GUITexture tarGUI)
	{
		Rect inset = tarGUI.pixelInset;
		inset.width *= scaleRatios;
		inset.height *= scaleRatios;
		
		inset.x *= scaleRatios;
		inset.y *= scaleRatios;		
		tarGUI.pixelInset = inset;
	}
	
	private void SetAlpha(GUITexture target, float alpha)
	{
		Color color = target.color;
		color.a = alpha;
		target.color = color;
	}
	
	/// <summary>
	/// Transform.position returns a copy, so x is changed on a local and assigned back.
	/// </summary>
	private void SetPositionX(Transform target, float x)
	{
		Vector3 position = target.position;
		position.x = x;
		target.position = position;
	}
}
