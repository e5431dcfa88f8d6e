/*
 * Fades in a black screen and then loads a named scene. LoadLevelNow records the name and starts
 * the fade. With time paused, Update raises the overlay's alpha each frame until it reaches 0.5,
 * then restores time, resets saved keys for the target and loads it. SetMissionKey stores the
 * level, ship, day-time and fog keys for a mission.
 */
using System;
using UnityEngine;

[Serializable]
public class Ships_Returner : MonoBehaviour
{
	public GUITexture blackScreen;
	public Transform perLoader;
	
	private bool started = false;
	private string sceneName = String.Empty;

	public virtual void Update () 
	{
		if(started)
		{
			Time.timeScale = 0;
			// The step is per frame, not per second: starting from alpha 0, about 63 frames reach
			// 0.5.
			float fadeOut = blackScreen.color.a+0.008f;
			var change = blackScreen.color;
			change.a = fadeOut;
			blackScreen.color = change;
		}
	
		if(!started)
			return;
			
		if(blackScreen.color.a >= 0.5f)
		{
			if(perLoader!=null)
				if(sceneName!="Shop" && sceneName!="MissionSelect" && sceneName!="FreeSelects")
					perLoader.gameObject.SetActive(true);

			Time.timeScale = 1;

			if(sceneName=="Title")
			{
				PlayerPrefs.SetInt("DayTime",0);
				PlayerPrefs.SetInt("LevelSelect",0);
				PlayerPrefs.SetInt("UseFog",0);
				PlayerPrefs.SetInt("Ships",0);
			}
			else	if(sceneName=="Tutorial")
				PlayerPrefs.SetInt("UseSteer",0);
			else	if(sceneName=="Demo")
			{
				if(GameObject.FindWithTag("SceneStatus") != null)
					(GameObject.FindWithTag("SceneStatus").GetComponent(typeof(Ships_SceneStatus)) as Ships_SceneStatus).UnloadUnusedSceneResources();
			}
					
			Application.LoadLevel(sceneName);
		}
	}

	public virtual void SetMissionKey(int level)
	{
		PlayerPrefs.SetInt("LevelSelect",level);
		PlayerPrefs.SetInt("DayTime",0);
		PlayerPrefs.SetInt("UseFog",0);
		
		// Levels 0 and 1 use ship 0, and each level from 2 to 10 uses ship level minus 1. Other
		// levels leave Ships as stored.
		if(level==0)
			PlayerPrefs.SetInt("Ships",0);
		else	if(level==1)
			PlayerPrefs.SetInt("Ships",0);
		else	if(level==2)
			PlayerPrefs.SetInt("Ships",1);
		
		else	if(level==3)
			PlayerPrefs.SetInt("Ships",2);
		else	if(level==4)
			PlayerPrefs.SetInt("Ships",3);
		else	if(level==5)
			PlayerPrefs.SetInt("Ships",4);
		else	if(level==6)
			PlayerPrefs.SetInt("Ships",5);
			
		else	if(level==7)
			PlayerPrefs.SetInt("Ships",6);
		else	if(level==8)
			PlayerPrefs.SetInt("Ships",7);
		else	if(level==9)
			PlayerPrefs.SetInt("Ships",8);
		else	if(level==10)
			PlayerPrefs.SetInt("Ships",9);
			
		// Example: level 6 stores ship 5 with DayTime 1.
		if(level==6 || level==4)
			PlayerPrefs.SetInt("DayTime",1);
			
		if(level==7 || level==7 || level==5)
			PlayerPrefs.SetInt("UseFog",1);
	}
	
	public virtual void LoadLevelNow(string name)
	{
		if(started)
			return;
			
		sceneName = name;
	
		// Below 0.5 the fade restarts from fully clear. At or above 0.5 it continues from the
		// current alpha.
		if(blackScreen.color.a<0.5f)
		{
			float AlphaClear = 0;
			var beClear = blackScreen.color;
			beClear.a = AlphaClear;
			blackScreen.color = beClear;
		}
			
		blackScreen.gameObject.SetActive(true);
		started = true;
	}
}
