/*
 * Runs the startup splash. It unlocks levels from saved results, and on first launch it measures
 * frame rate for seven seconds and stores sea density and quality levels from the result.
 * Meanwhile it fades in and out a logo sized to a 16:9 rectangle. It may then show a low frame
 * rate warning, asks new players about the tutorial, and resets selection keys before loading
 * Tutorial, News or Title.
 */
using System;
using UnityEngine;

[Serializable]
public class Ships_Logo : MonoBehaviour
{
	
	// Use this for initialization
	public virtual void Awake () 
	{
		PlayerPrefs.SetInt("UnlockLevel0",1);
		PlayerPrefs.SetInt("Purchased",1);
		
		// Each index from 0 to 8 with a Successed flag of 1 unlocks both its level and its ship.
		for(int i=0;i<9;i++)
			if(PlayerPrefs.GetInt("Successed"+i)==1)
			{
				PlayerPrefs.SetInt("UnlockLevel"+i,1);
				PlayerPrefs.SetInt("UnlockShip"+i,1);
			}
		
		// PerformanceTest 0 means the frame-rate test has not run yet, so the test starts with the
		// densest sea setting and the seaTest content active.
		if(PlayerPrefs.GetInt("PerformanceTest")==0)
		{
			PlayerPrefs.SetFloat("CamSen",1);
			PlayerPrefs.SetInt("SeaDensityLevel",8);
			seaTest.SetActive(true);
			
			if(sceneTest!=null)
			{
				sceneTest.SetActive(true);
				(sceneTest.GetComponent(typeof(Ships_ReleaseChild)) as Ships_ReleaseChild).ReleaseChildNow();
			}

			PlayerPrefs.SetFloat("SoundVolume",1);
			AudioListener.volume = PlayerPrefs.GetFloat("SoundVolume");
			doTest = true;
		}
		else
		{
			AudioListener.volume = PlayerPrefs.GetFloat("SoundVolume");
        	QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("GameQuality"), false);
		}
		
		logoGUI = this.GetComponent(typeof(GUITexture)) as GUITexture;
		
		Rect inset;
		
        // The logo keeps a 16:9 shape. On wider screens it takes the full height, so 1080 pixels
        // high gives 1920 wide. Otherwise it takes the full width, so 1024 wide gives 576 high.
        if(Camera.main.aspect >= (16f/9f))
        {
            inset = logoGUI.pixelInset;
            inset.height = Screen.height;
            logoGUI.pixelInset = inset;

			float newRatio = Screen.height*(16f/9f);
			
			inset = logoGUI.pixelInset;
			inset.width = newRatio;
			logoGUI.pixelInset = inset;
        }
		else
		{
            inset = logoGUI.pixelInset;
            inset.width = Screen.width;
            logoGUI.pixelInset = inset;

			float newRatio = Screen.width*(9f/16f);

			inset = logoGUI.pixelInset;
			inset.height = newRatio;
			logoGUI.pixelInset = inset;
    	}
		
		// Shifting the inset by minus half its width and height centres the rectangle on the
		// texture's position.
		float toPos = logoGUI.pixelInset.width/2 * -1;
		inset = logoGUI.pixelInset;
		inset.x = toPos;
		logoGUI.pixelInset = inset;
		
		toPos = logoGUI.pixelInset.height/2 * -1;
		inset = logoGUI.pixelInset;
		inset.y = toPos;
		logoGUI.pixelInset = inset;
		
		// Scale Size
        if(Camera.main.aspect < (1366f/768f))
			scaleRatios = Screen.width/1366f;
		else
			scaleRatios = Screen.height/768f;
		
		performance.fontSize = (int)(performance.fontSize * scaleRatios);
		
		if(Camera.main.aspect < (16f/9f))
			scaleRatios = Screen.width/1920f;
		else
			scaleRatios = Screen.height/1080f;
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		if(PlayerPrefs.GetInt("PerformanceTest")==0)
		{
		    frame++;
		    frameTimer += Time.deltaTime;

		    if(frameTimer >= 1)
		    {
		        frameTimer = 0;
				
		        // The first second is counted but not summed. When frameCount reaches 7 the total
		        // covers six full seconds, so dividing by 6 gives the average frames per second.
		        if(frameCount != 0)
		            frameRate += frame;
					
				frame = 0;
				frameCount++;
		    }
			
			if(frameCount == 7)
			{
				frameRate /= 6;

				PlayerPrefs.SetInt("GameQuality",0);
				
				// Example: an average of 42 gives sea density 3 with quality 0, 52 gives density 6
				// with quality 2, and above 60 gives density 8 with quality 0. Only averages of 15
				// or less set lowRate.
				if(frameRate<=10)
				{
					lowRate = true;
					PlayerPrefs.SetInt("SeaDensityLevel",0);
				}
				else	if(frameRate<=15)
				{
					lowRate = true;
					PlayerPrefs.SetInt("SeaDensityLevel",0);
				}
				else	if(frameRate<=20)
					PlayerPrefs.SetInt("SeaDensityLevel",1);
				else	if(frameRate<=25)
					PlayerPrefs.SetInt("SeaDensityLevel",1);
				else	if(frameRate<=30)
					PlayerPrefs.SetInt("SeaDensityLevel",2);
				else	if(frameRate<=35)
					PlayerPrefs.SetInt("SeaDensityLevel",2);
				else	if(frameRate<=40)
					PlayerPrefs.SetInt("SeaDensityLevel",3);
				else	if(frameRate<=45)
					PlayerPrefs.SetInt("SeaDensityLevel",4);
				else	if(frameRate<=50)
				{
					PlayerPrefs.SetInt("SeaDensityLevel",5);
					PlayerPrefs.SetInt("GameQuality",2);
				}
				else	if(frameRate<=55)
				{
					PlayerPrefs.SetInt("SeaDensityLevel",6);
					PlayerPrefs.SetInt("GameQuality",2);
				}
				else	if(frameRate<=60)
				{
					PlayerPrefs.SetInt("SeaDensityLevel",7);
					PlayerPrefs.SetInt("GameQuality",2);
				}
				else
					PlayerPrefs.SetInt("SeaDensityLevel",8);
					
				QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("GameQuality"), false);
				// This flag stops the test block on later frames and sends Awake down the
				// stored-settings path on future launches.
				PlayerPrefs.SetInt("PerformanceTest",1);
			}
		}
		
		if(!endLogo)
			Screen.lockCursor = true;
		
		logoTimer += 1*Time.deltaTime;
	
		// For two seconds alpha rises by 0.25 per second, then it is set to 0.5 and the timer
		// restarts.
		if(logoTimer>=2&&!started)
		{
			started = true;
			logoTimer = 0;
			
			float setAlpha = 0.5f;
			Color newAlpha = logoGUI.color;
			newAlpha.a = setAlpha;
			logoGUI.color = newAlpha;
		}
		else	if(logoTimer<=2&&!started)
		{
			float makeAlpha = logoGUI.color.a+0.25f*Time.deltaTime;
			Color newAlpha = logoGUI.color;
			newAlpha.a = makeAlpha;
			logoGUI.color = newAlpha;
		}
		else
		{
			if(!started)
				return;
		
			if(logoTimer>=3.5f&&!endLogo)
			{	
				logoTimer = 0;
				endLogo = true;
			}
		
			// While the test is still running, the splash waits here until all seven seconds are
			// measured.
			if(frameCount<7&&doTest)
				return;
		
			if(endLogo)
			if(logoTimer >= 1.5f)
			{
				if(logoGUI.color.a>0)
				{
					// Starting from alpha 0.5, a fade of 0.2 per second takes 2.5 seconds.
					float makeAlpha = logoGUI.color.a-0.2f*Time.deltaTime;
					Color newAlpha = logoGUI.color;
					newAlpha.a = makeAlpha;
					logoGUI.color = newAlpha;
				}
			
				if(logoGUI.color.a<=0)
				{
					if(lowRate)
					{
						performance.text = "Warning! Your frame rate is too low.\nEnforce to run the game will damage in your the device";
						// Setting the timer to -5 keeps the warning up. The fade branch needs the
						// timer back at 1.5, about 6.5 seconds, and by then lowRate is false so
						// the flow moves on.
						logoTimer = -5;
						lowRate = false;
						performance.gameObject.SetActive(true);
					}
					else
					{
						if(!lowRate)
							if(performance.gameObject.activeSelf)
								performance.gameObject.SetActive(false);
						
						if(PlayerPrefs.GetInt("First")==0 && !doCheckTutor)
						{
							performance.gameObject.SetActive(true);
							Screen.lockCursor = false;
						
							if(!tryTutor[0].gameObject.activeSelf)
							{
								performance.text = "You seem new to the game.\nWould you like to try the tutorial?";
						
								// Button insets are scaled only on the frame the buttons are
								// switched on, since later frames find them already active.
								if(!perSize)
								{	// Resize [0],[1].
									Rect resizeInset = tryTutor[0].guiTexture.pixelInset;
									resizeInset.x *= scaleRatios;
									resizeInset.y *= scaleRatios;
									resizeInset.width *= scaleRatios;
									resizeInset.height *= scaleRatios;
									tryTutor[0].guiTexture.pixelInset = resizeInset;
									
									// [1].
									resizeInset = tryTutor[1].guiTexture.pixelInset;
									resizeInset.x *= scaleRatios;
									resizeInset.y *= scaleRatios;
									resizeInset.width *= scaleRatios;
									resizeInset.height *= scaleRatios;
									tryTutor[1].guiTexture.pixelInset = resizeInset;
								}

								tryTutor[0].gameObject.SetActive(true);
								tryTutor[1].gameObject.SetActive(true);
							}
						
							// Button 0 keeps First at 0 and leads to Tutorial, while button 1 sets
							// First to 1 and leads to News or Title. doCheckTutor then sends the
							// next frame to the loading branch.
							if(tryTutor[0].pressed)
							{
								PlayerPrefs.SetInt("First",0);
								tryTutor[0].gameObject.SetActive(false);
								tryTutor[1].gameObject.SetActive(false);
						
								doCheckTutor = true;
							}

							if(tryTutor[1].pressed)
							{
								PlayerPrefs.SetInt("First",1);
								tryTutor[0].gameObject.SetActive(false);
								tryTutor[1].gameObject.SetActive(false);
						
								doCheckTutor = true;
							}
						}
						else
						{
							PlayerPrefs.SetInt("DayTime",0);
							PlayerPrefs.SetInt("LevelSelect",0);
							PlayerPrefs.SetInt("UseFog",0);
							PlayerPrefs.SetInt("Ships",0);
						
							if(PlayerPrefs.GetInt("First")==1)
							{
								if(PlayerPrefs.GetInt("News104")==1)
								{
									loader.SetActive(true);
									Application.LoadLevel("Title");
								}
								else
								{
									loader.SetActive(true);
									Application.LoadLevel("News");
								}
							}
							else
							{
								loader.SetActive(true);
								Application.LoadLevel("Tutorial");
							}
						}
					}
				}
			}
		}
	}
	
	public GameObject loader;
	public GUIText performance;
	public GameObject seaTest;
	public GameObject sceneTest;

	public int frame;
	public float frameTimer;

	public Ships_Button[] tryTutor;
	
	private bool doTest;

	private GUITexture logoGUI;
	private float logoTimer;
	private bool endLogo;

	private bool started;

	private int frameCount;
	private float frameRate;
	private bool lowRate;

	private float scaleRatios;
	private bool doCheckTutor;

	public bool perSize;
}
