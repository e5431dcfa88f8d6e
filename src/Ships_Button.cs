/*
 * A clickable GUITexture button that shows texture 0 when idle, 1 on hover and 2 while held,
 * unless usePress turns this swapping off. A click sets the public pressed flag, which other
 * scripts poll and reset. With returnType set, SetReturnType must run first to store a target
 * transform and a component name. Hover and click events then go to Ships_Title when that name is
 * "Ships_Title", and to Ships_Missions for any other name.
 */
using System;
using UnityEngine;

[Serializable]
public class Ships_Button : MonoBehaviour {
	
	/// <summary>
	/// Set on every click and never cleared in this class, so the script that polls it must reset
	/// it.
	/// </summary>
	public bool pressed;
	public bool returnType;
	public int addValue;
	
	public bool usePress;
	public bool setLevel;
	public Texture[] buttonTexture;
	public GUITexture buttonGUI;
	public Transform guiTrans;
	
	private Transform returnTrans;
	private string compoUse = string.Empty;
	
	private float colorR;
	private float colorG;
	private float colorB;
	
	public virtual void Awake () {
		
		// Return-type buttons skip this setup because SetReturnType fills guiTrans and buttonGUI
		// instead.
		if(returnType) return;
		
		guiTrans = transform;
		buttonGUI = (GUITexture)gameObject.GetComponent(typeof(GUITexture));
		
		if(!usePress)
			buttonGUI.texture = buttonTexture[0];
	}
	
	/// <summary>
	/// Saves the given tint in colorR, colorG and colorB so that ResetColor can restore it after
	/// SetColor changes it.
	/// </summary>
	public virtual void SetReturnType (Transform from, float r, float g, float b, string type) {
		
		compoUse = type;
		guiTrans = transform;
		returnTrans = from;
		buttonGUI = (GUITexture)gameObject.GetComponent(typeof(GUITexture));
		
		Color color;
		
		colorR = r;
		color = buttonGUI.color;
		color.r = r;
		buttonGUI.color = color;
		
		colorG = g;
		color = buttonGUI.color;
		color.g = g;
		buttonGUI.color = color;
		
		colorB = b;
		color = buttonGUI.color;
		color.b = b;
		buttonGUI.color = color;
		
		// Activating the object lets it receive mouse events.
		if(!gameObject.activeSelf)
			gameObject.SetActive (true);
	}
	
	public virtual void SetColor (float r, float g, float b) {
		
		Color color = buttonGUI.color;
		color.r = r;
		
		color.g = g;
		
		color.b = b;
		buttonGUI.color = color;
	}
	
	public virtual void ResetColor () {
		
		Color color = buttonGUI.color;
		color.r = colorR;
		
		color.g = colorG;
		
		color.b = colorB;
		buttonGUI.color = color;
	}
	
	public virtual void OnMouseEnter () {
		if(!usePress)
			buttonGUI.texture = buttonTexture[1];
		
		if(returnType)
			if(compoUse=="Ships_Title")
				((Ships_Title)returnTrans.GetComponent(typeof(Ships_Title))).ShipsMouseEvent(this ,true);
			else
				((Ships_Missions)returnTrans.GetComponent(typeof(Ships_Missions))).ShipsMouseEvent(this, true);
	}
	
	public virtual void OnMouseExit () {
		if(!usePress)
			buttonGUI.texture = buttonTexture[0];
		
		if(returnType)
			if(compoUse=="Ships_Title")
				((Ships_Title)returnTrans.GetComponent(typeof(Ships_Title))).ShipsMouseEvent(this,false);
			else
				((Ships_Missions)returnTrans.GetComponent(typeof(Ships_Missions))).ShipsMouseEvent(this,false);
	}
	
	public virtual void OnMouseDown () {
		if(!usePress)
			buttonGUI.texture = buttonTexture[2];
	}
	
	public virtual void OnMouseUpAsButton () {
		
		if(!usePress)
			buttonGUI.texture = buttonTexture[0];
		
		pressed = true;
		
		if(returnType)
			if(compoUse=="Ships_Title")
				((Ships_Title)returnTrans.GetComponent(typeof(Ships_Title))).ShipsMouseDown(this);
			else
				((Ships_Missions)returnTrans.GetComponent(typeof(Ships_Missions))).ShipsMouseDown(this);
	}
	
	public virtual void SetTexture (int tex) {
		
		guiTexture.texture = buttonTexture[tex];
	}
}
