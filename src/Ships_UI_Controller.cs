/*
 * Turns a vertical touch drag on a GUI knob into a gear value between -1 and 1. Start calls
 * SetUpController, which resizes the root panel to two fifths of the screen height, scales the
 * knob and its travel by the same factor, centres both insets and pins the panel to the
 * bottom-right corner. Update claims one touch that begins inside the knob area, keeps following
 * it as other fingers lift, and passes its index to a Ships_Drag object tagged "Drag". ValueToPos
 * maps a gear value back to a knob offset, and ResetControlUI releases the touch.
 */
using UnityEngine;

public class Ships_UI_Controller : MonoBehaviour {
	private GUITexture buttonGUI;
	private float firstLocal;
	private float firstY;
	private float shifted;
	/// <summary>
	/// Half of the knob's travel in pixels. SetUpController rescales it, so it must run before
	/// gearValue or ValueToPos is used.
	/// </summary>
	private float moveRange=100;
	
	public bool draging=false;
	public float gearValue;
	
	/// <summary>
	/// Index into Input.GetTouch of the finger driving the knob, or -1 when no finger holds it.
	/// </summary>
	private int touch=-1;
	private Rect touchRect;
	
	
	public void  Start (){
		SetUpController();
	}

	public void  SetUpController (){
		buttonGUI= (GUITexture)transform.GetComponent(typeof(GUITexture));

		float _mul = transform.root.guiTexture.pixelInset.height;
		Rect _rootInset = transform.root.guiTexture.pixelInset;
		_rootInset.height = Screen.height*2f/5f;
		transform.root.guiTexture.pixelInset = _rootInset;
		// This is the ratio of the new panel height to the old one. With an old height of 200 on a
		// 1000-pixel screen, the height becomes 400 and the ratio is 2, which doubles the panel
		// width, moveRange and the knob size.
		_mul = transform.root.guiTexture.pixelInset.height / _mul;
		var _width = transform.root.guiTexture.pixelInset.width * _mul;
		_rootInset = transform.root.guiTexture.pixelInset;
		_rootInset.width = _width;
		transform.root.guiTexture.pixelInset = _rootInset;
		moveRange *= _mul ;
		
		_width = guiTexture.pixelInset.width * _mul ;
		Rect _inset = guiTexture.pixelInset;
		_inset.width = _width;
		guiTexture.pixelInset = _inset;
		var _height =  guiTexture.pixelInset.height * _mul ;
		_inset = guiTexture.pixelInset;
		_inset.height = _height;
		guiTexture.pixelInset = _inset;
		
		
		_inset = guiTexture.pixelInset;
		// shifted keeps the knob's centred rest offset, which is the zero point for both gearValue
		// and ValueToPos.
		shifted = (_inset.y = guiTexture.pixelInset.height/2*-1) ;
		guiTexture.pixelInset = _inset;
		_inset = guiTexture.pixelInset;
		_inset.x = guiTexture.pixelInset.width/2*-1;
		guiTexture.pixelInset = _inset;
		
		_rootInset = transform.root.guiTexture.pixelInset;
		_rootInset.y = transform.root.guiTexture.pixelInset.height/2*-1;
		transform.root.guiTexture.pixelInset = _rootInset;
		_rootInset = transform.root.guiTexture.pixelInset;
		_rootInset.x = transform.root.guiTexture.pixelInset.width/2*-1;
		transform.root.guiTexture.pixelInset = _rootInset;

		// Positions are in normalised screen units, so this puts the panel's right edge on the
		// screen's right edge, and the lines below put its bottom on the screen's bottom.
		var _posResult = (Screen.width - transform.root.guiTexture.pixelInset.width/2 ) / Screen.width;
		Vector3 _rootPos = transform.root.position;
		_rootPos.x =_posResult;
		transform.root.position = _rootPos;
		_posResult = transform.root.guiTexture.pixelInset.height/2 / Screen.height;
		_rootPos = transform.root.position;
		_rootPos.y = _posResult;
		transform.root.position = _rootPos;

	}

	/// <summary>
	/// The hit test places the knob-sized inset around the root panel's screen position, not around
	/// the knob's own position.
	/// </summary>
	public bool  CheckTouchPos (Vector2 pos){
		if(
		pos.x < transform.root.position.x * Screen.width + guiTexture.pixelInset.x ||
		pos.x > transform.root.position.x * Screen.width+ guiTexture.pixelInset.x  + guiTexture.pixelInset.width ||
		pos.y < transform.root.position.y * Screen.height + guiTexture.pixelInset.y ||
		pos.y > transform.root.position.y * Screen.height + guiTexture.pixelInset.y  + guiTexture.pixelInset.height 
		)
		return false;
		else return true;
	}



	public void  Update (){
		int ended=0;
		for(var _i=0;_i< Input.touchCount;_i++)
		{
			if(Input.GetTouch(_i).phase==TouchPhase.Began)
			if(CheckTouchPos(Input.GetTouch(_i).position)&&touch==-1)
			{
				touch = _i;
				firstLocal= Input.GetTouch(touch).position.y;
				firstY = buttonGUI.pixelInset.y;
				
				if(GameObject.FindWithTag("Drag")!=null)
				((Ships_Drag)GameObject.FindWithTag("Drag").GetComponent(typeof(Ships_Drag))).ingDrag = _i;
			}
			
			// When an earlier touch ends, later touch indices shift down by one from the next frame,
			// so the held index is decremented after this frame to keep pointing at the same finger.
			if(touch!=-1)
			if(Input.GetTouch(_i).phase==TouchPhase.Ended&&_i<touch)
				ended++;
				
				
		}
		
		if(touch==-1)return;
		draging = true;
		
		if(draging)
		gearValue = Mathf.Clamp(firstY + (firstLocal - Input.GetTouch(touch).position.y)* -1 - shifted ,moveRange*-1, moveRange)/moveRange  ;
		
		
		
		
		
		// Lifting the finger keeps the last gearValue, and only ResetControlUI sets it back to 0.
		if(Input.GetTouch(touch).phase==TouchPhase.Ended){
			touch=-1;
			
			if(GameObject.FindWithTag("Drag")!=null)
			((Ships_Drag)GameObject.FindWithTag("Drag").GetComponent(typeof(Ships_Drag))).ingDrag = touch;
			draging = false;
		}
		else if(ended>0){
			touch-=ended;
			if(GameObject.FindWithTag("Drag")!=null)
			((Ships_Drag)GameObject.FindWithTag("Drag").GetComponent(typeof(Ships_Drag))).ingDrag = touch;
		}
	}

	public void  ResetControlUI (){
		touch=-1;
		
		if(GameObject.FindWithTag("Drag")!=null)
		((Ships_Drag)GameObject.FindWithTag("Drag").GetComponent(typeof(Ships_Drag))).ingDrag = touch;
		
		draging = false;
		gearValue = 0  ;
	}
	
	public void  ValueToPos ( float passValue  ){
	
		// This is the inverse of the gearValue formula: a value of 0.4 with shifted -50 and
		// moveRange 100 gives an inset y of -10.
		var _posResult =  shifted + passValue*moveRange;
		Rect _inset = buttonGUI.pixelInset;
		_inset.y = _posResult ;
		buttonGUI.pixelInset = _inset;
			
	}

}
