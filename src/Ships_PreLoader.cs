/*
 * Shows loading progress as a percentage and a bar width. Each SceneIsReady call counts one step,
 * and the object removes itself once the count reaches the length of loadObjects.
 */
using System;
using UnityEngine;

[Serializable]
public class Ships_PreLoader : MonoBehaviour
{
	public Transform[] loadObjects;
	
	private float totalObjects;
	private float loaded;
	
	public GUIText textLoading;
	public GUITexture loadingScreen;
	
	public GUITexture loadingBar;
	private float barMax;

	public LensFlare loadingFlare;
	public Camera flareCam;
	private bool flareMove = true;
	
	private string textString;
	
	// Use this for initialization
	public virtual void Awake () 
	{
		if(textLoading==null)
			textLoading = this.GetComponent(typeof(GUIText)) as GUIText;
		
		Time.timeScale = 1;
		
		textString = textLoading.text;

		totalObjects = loadObjects.Length;
		// Uses the transform's x as a screen fraction and leaves that margin on both sides: x 0.1
		// on a 1000 pixel screen gives 800 pixels.
		barMax = Screen.width - (Screen.width * transform.position.x)*2;

		textLoading.text = textString + "   " + (loaded/totalObjects*100).ToString("F0") + "%"; 
	}

	private int allLoaded;

	private bool released = true;
	private bool sceneLoaded = true;

	private float timer;
	
	public virtual void Update()
	{
		// Example: 3 of 4 objects ready shows "75%" and a bar 75% of barMax wide.
		textLoading.text = textString + "   " + (loaded/totalObjects*100).ToString("F0") + "%";
		if(loadingBar!=null)
		{
			Rect barInset = loadingBar.pixelInset;
			barInset.width = barMax*loaded/totalObjects;
			loadingBar.pixelInset = barInset;
		}
		// The overlay goes once every part has reported and the released children are out.
		if(loaded>=totalObjects && released)
			Destroy(gameObject);
	}
	
	public virtual void SceneIsReady()
	{
		loaded++;
		sceneLoaded = true;
	}
	
	public virtual void ReleasedChild()
	{
		released = true;
	}
}
