/*
 * Drives a heads-up display for the player's ship from two round-robin scans, testing one speed
 * zone and one moving ship per frame after StartIns has run. CheckEventer measures the player's
 * ground-plane distance to each Ships_AreaEvent. It keeps the nearest zone with a speed limit to
 * show its digits on the speed sign, and flashes obtGUI while a zero-limit zone holds the player.
 * CheckShips takes the nearest on-screen ship within rangeShip as target and pins marker to it.
 * Within closeRange it flashes danger and the insGUI pair by relative position and heading, and
 * any selection lasts until a full pass ends without reconfirming it.
 */
using UnityEngine;

[System.Serializable]
public class Ships_Instruction : MonoBehaviour
{
	public Transform[] movingShips;
	public Ships_AreaEvent[] eventObj;
	
	/// <summary>
	/// Digit slots, lowest digit first; StartIns rescales the first three whenever the array is
	/// non-empty, so it then needs at least three entries.
	/// </summary>
	public GUITexture[] numberGUI;
	public GUITexture speedGUI;
	public GUITexture obtGUI;
	public GUITexture marker;
	public GUITexture danger;
	public Texture[] numTex;
	/// <summary>
	/// StartIns reads insGUI[0] and insGUI[1] unconditionally, so two entries are required;
	/// CheckShips touches them only when there are more than one.
	/// </summary>
	public GUITexture[] insGUI;
	
	private Transform playerTrans;
	private Wars_ShipStatus playerStatus;
	/// <summary>
	/// Round-robin cursor into eventObj; one zone is tested per frame.
	/// </summary>
	private int checkSpd;
	/// <summary>
	/// Index of the zone whose limit is shown; 10000 means none, which the code detects with
	/// selectSpd &gt; eventObj.Length.
	/// </summary>
	int selectSpd = 10000;
	/// <summary>
	/// Set when a zone reconfirms or replaces selectSpd during the current pass; the selection is
	/// dropped at pass end if it is still false.
	/// </summary>
	bool selected;
	
	/// <summary>
	/// obtSelect records a zero-limit zone seen in the current pass, while lastObt keeps the last
	/// pass's result and drives obtGUI.
	/// </summary>
	bool obtSelect;
	bool lastObt;
	
	/// <summary>
	/// Sawtooth from 0 to 1 once per second from which every flashing element derives its alpha.
	/// </summary>
	float flashTime;
	
	bool started;
	
	public float rangeShip=120f;
	public float closeRange=100f;
	
	private int checkShip;
	/// <summary>
	/// Target ship index, with the same 10000 meaning none that selectSpd uses.
	/// </summary>
	private int tarShip=10000;
	bool targeted;
	
	/// <summary>
	/// Guards the one-time resize in StartIns so a second call does not compound the scale.
	/// </summary>
	bool scaled;
	
	public void Update () {
		// Nothing runs until StartIns has supplied the player.
		if (!started) return;
		
		flashTime += 1.0f*Time.deltaTime;
		if (flashTime >= 1f) flashTime=0f;
	
		// CheckEventer indexes eventObj[checkSpd] directly, so at least one zone must be assigned.
		CheckEventer();
		if (movingShips.Length>0) CheckShips();
	}
	
	public void CheckEventer(){
		// Distances ignore height and compare only x and z.
		float dist=Vector2.Distance(new Vector2(eventObj[checkSpd].eventPos.position.x, eventObj[checkSpd].eventPos.position.z), new Vector2(playerTrans.position.x, playerTrans.position.z));
		float selectDist=0f;
		if (selectSpd<eventObj.Length) selectDist=Vector2.Distance(new Vector2(eventObj[selectSpd].eventPos.position.x, eventObj[selectSpd].eventPos.position.z), new Vector2(playerTrans.position.x, playerTrans.position.z));
		
		// A zone holding the player competes for the sign if its limit is nonzero; a zero limit
		// only raises the obtGUI flag.
		if (dist<=eventObj[checkSpd].eventRadius && eventObj[checkSpd].limitSpeed!=0){
			if (selectSpd==checkSpd) selected=true;
			else if (selectSpd>eventObj.Length){
				selectSpd=checkSpd;
				selected=true;
			}else if (selectSpd<eventObj.Length && dist<eventObj[selectSpd].eventRadius && dist<selectDist){
				selectSpd=checkSpd;
				selected=true;
			}
		}else if (dist<=eventObj[checkSpd].eventRadius && eventObj[checkSpd].limitSpeed==0){
			obtSelect=true;
			lastObt=true;
		}
		
		if (lastObt){
			if (!obtGUI.enabled) obtGUI.enabled=true;
			// Triangle wave: alpha follows flashTime up to 0.5 and then falls, scaled by 1.2, so
			// flashTime 0.25 gives 0.3 and the peak gives 0.6.
			float alpha=1.2f;
			if (flashTime<0.5f) alpha=flashTime;
			else alpha=1-flashTime;
			alpha*=1.2f;
			Color newColor=obtGUI.color;
			newColor.a=alpha;
			obtGUI.color=newColor;
		}else if (!lastObt&&obtGUI.enabled) obtGUI.enabled=false;
		
		checkSpd+=1;
		// At pass end, anything no zone reconfirmed is cleared, so the sign and obtGUI can linger
		// for up to eventObj.Length frames after the player leaves.
		if (checkSpd>=eventObj.Length) {
			checkSpd=0;
			if (!selected) selectSpd=10000;
			selected=false;
			if (!obtSelect) lastObt=false;
			obtSelect=false;
		}
		
		// The speed sign shows the selected zone's limit: ones in numberGUI[0], tens in [1] and
		// hundreds in [2]. It is hidden while no zone holds the player.
		if (selectSpd<eventObj.Length){
			// Example: a limit of 120 puts numTex[0], numTex[2] and numTex[1] in slots 0, 1 and 2;
			// digits beyond the slot count are dropped.
			int limit=Mathf.RoundToInt(eventObj[selectSpd].limitSpeed);
			speedGUI.enabled=true;
			for (int i=0;i<numberGUI.Length;i++){
				numberGUI[i].texture=numTex[limit%10];
				numberGUI[i].enabled=true;
				limit/=10;
			}
		}else if (speedGUI.enabled){
			speedGUI.enabled=false;
			for (int i=0;i<numberGUI.Length;i++) numberGUI[i].enabled=false;
		}
	}
	
	public void CheckShips () {
		// An inactive ship is skipped by advancing the cursor; if that wraps the pass, the
		// pass-end reset runs here and the frame ends.
		if (!movingShips[checkShip].gameObject.activeSelf) {
			checkShip+=1;
			if (checkShip>=movingShips.Length) {
				checkShip=0;
				if (!targeted) tarShip=10000;
				targeted=false;
				return;
			}
		}
		
		float dist=Vector2.Distance(new Vector2(movingShips[checkShip].position.x, movingShips[checkShip].position.z), new Vector2(playerTrans.position.x, playerTrans.position.z));
		
		float tarDist=0f;
		if (tarShip<movingShips.Length) tarDist=Vector2.Distance(new Vector2(movingShips[tarShip].position.x, movingShips[tarShip].position.z), new Vector2(playerTrans.position.x, playerTrans.position.z));
		
			if (dist<rangeShip){
				// Visibility is tested on the child named like the ship: viewport x and y within
				// 0..1, and z > 0 so it is in front of the camera.
				Vector3 position = Camera.main.WorldToViewportPoint(movingShips[checkShip].Find(movingShips[checkShip].gameObject.name).transform.position);
				// The current target stays only while on screen; with no target, any visible ship
				// is taken; otherwise a visible ship must be nearer than the target.
				if (tarShip==checkShip){
					if (position.x>1f || position.x<0 || position.y>1f || position.y<0 || position.z<=0) targeted=false;
					else targeted=true;
				}else if (tarShip>movingShips.Length && position.x<=1f && position.x>=0 && position.y<=1f && position.y>=0 && position.z>0){
					tarShip=checkShip;
					// tarDist was 0 with no target, so it is filled here for the closeRange test
					// below.
					tarDist=dist;
					targeted=true;
				}else if (tarShip<movingShips.Length && position.x<=1f && position.x>=0 && position.y<=1f && position.y>=0 && position.z>0 && dist<tarDist){
					tarShip=checkShip;
					targeted=true;
				}
			}
		
		checkShip+=1;
		if (checkShip>=movingShips.Length) {
			checkShip=0;
			if (!targeted) tarShip=10000;
			targeted=false;
		}

		if (tarShip<movingShips.Length){
			Vector3 position = Camera.main.WorldToViewportPoint(movingShips[tarShip].Find(movingShips[tarShip].gameObject.name).transform.position);
			if (position.x<=1f && position.x>=0 && position.y<=1f && position.y>=0 && position.z>0){
				// Only x and y take the viewport position, which places a GUITexture on screen; z
				// is kept.
				Vector3 markerPos=marker.transform.position;
				markerPos.x=position.x;
				markerPos.y=position.y;
				marker.transform.position=markerPos;
				marker.enabled=true;

				float tarSpd=((Wars_ShipStatus)movingShips[tarShip].GetComponent(typeof(Wars_ShipStatus))).moveSpeed;
				
				// Cues need both ships moving; speeds carry a sign for direction, so the tests
				// multiply positions by speeds.
				if (playerStatus.moveSpeed!=0 && tarSpd!=0 && insGUI.Length>1){
					// transCPUSpace is the player in the target's frame (x > 0 is the target's
					// right), transPlayerSpace is the target in the player's frame, and angCheck
					// is the cosine between headings, so |angCheck| < 0.7 means crossing at more
					// than about 46 degrees.
					Vector3 transCPUSpace = movingShips[tarShip].InverseTransformPoint(playerTrans.position);
					Vector3 transPlayerSpace = playerTrans.InverseTransformPoint(movingShips[tarShip].position);
					float angCheck = Vector3.Dot(playerTrans.forward, movingShips[tarShip].forward);
					
					if (tarDist<closeRange){
						// Crossing courses, target ahead in the player's direction of travel,
						// player on the target's right: only insGUI[1] flashes.
						if ((transPlayerSpace.z*playerStatus.moveSpeed>0) && transCPUSpace.x>0 && (transPlayerSpace.x*tarSpd<0) && Mathf.Abs(angCheck)<0.7f){
							insGUI[1].enabled=true;
							insGUI[0].enabled=false;
							
							float alpha=1.2f;
							if (flashTime<0.5f) alpha=flashTime;
							else alpha=1-flashTime;
							alpha*=1.2f;
							Color newColor=insGUI[1].color;
							newColor.a=alpha;
							insGUI[1].color=newColor;
						}else if (angCheck>0.7f && transCPUSpace.x>-10f && transCPUSpace.x<10f && (transPlayerSpace.z*playerStatus.moveSpeed>0) && (playerStatus.moveSpeed*tarSpd>0) && Mathf.Abs(playerStatus.moveSpeed)>Mathf.Abs(tarSpd)){
							insGUI[1].enabled=true;
							insGUI[0].enabled=false;
							
							float alpha=1.2f;
							if (flashTime<0.5f) alpha=flashTime;
							else alpha=1-flashTime;
							alpha*=1.2f;
							Color newColor=insGUI[1].color;
							newColor.a=alpha;
							insGUI[1].color=newColor;
						}else if ((transPlayerSpace.z*playerStatus.moveSpeed>0) && transCPUSpace.x<0 && (transPlayerSpace.x*tarSpd>0) && Mathf.Abs(angCheck)<0.7f){
							insGUI[0].enabled=true;
							insGUI[1].enabled=true;
							
							float alpha=1.2f;
							if (flashTime<0.5f) alpha=flashTime;
							else alpha=1-flashTime;
							alpha*=1.2f;
							Color newColor=insGUI[0].color;
							newColor.a=alpha;
							insGUI[0].color=newColor;
							
							alpha=1.2f;
							if (flashTime<0.5f) alpha=flashTime;
							else alpha=1-flashTime;
							alpha*=1.2f;
							newColor=insGUI[1].color;
							newColor.a=alpha;
							insGUI[1].color=newColor;
						}else if (Mathf.Abs(angCheck)>0.7f && (transPlayerSpace.z*playerStatus.moveSpeed>0) && (angCheck*tarSpd<0)){
							insGUI[1].enabled=true;
							
							float alpha=1.2f;
							if (flashTime<0.5f) alpha=flashTime;
							else alpha=1-flashTime;
							alpha*=1.2f;
							Color newColor=insGUI[1].color;
							newColor.a=alpha;
							insGUI[1].color=newColor;
							if(transCPUSpace.x<0){
								insGUI[0].enabled=true;
								
								alpha=1.2f;
								if (flashTime<0.5f) alpha=flashTime;
								else alpha=1-flashTime;
								alpha*=1.2f;
								newColor=insGUI[0].color;
								newColor.a=alpha;
								insGUI[0].color=newColor;
							}else insGUI[0].enabled=false;
						}else {
							insGUI[0].enabled=false;
							insGUI[1].enabled=false;
						}
						
						// danger flashes for any target within closeRange while both ships move,
						// whichever cue case applied.
						danger.enabled=true;
						float dangerAlpha=1.2f;
						if (flashTime<0.5f) dangerAlpha=flashTime;
						else dangerAlpha=1-flashTime;
						dangerAlpha*=1.2f;
						Color dangerColor=danger.color;
						dangerColor.a=dangerAlpha;
						danger.color=dangerColor;
					}else {
						danger.enabled=false;
						insGUI[0].enabled=false;
						insGUI[1].enabled=false;
					}
					
				}else {
					danger.enabled=false;
					if (insGUI.Length>1){
						insGUI[0].enabled=false;
						insGUI[1].enabled=false;
					}
				}
				
			}else {
				marker.enabled=false;
				danger.enabled=false;
				if (insGUI.Length>1){
					insGUI[0].enabled=false;
					insGUI[1].enabled=false;
				}
			}
		}else if (tarShip>movingShips.Length && marker.enabled){
			marker.enabled=false;
			danger.enabled=false;
			if (insGUI.Length>1){
				insGUI[0].enabled=false;
				insGUI[1].enabled=false;
			}
		}
	}
	
	/// <summary>
	/// Must run before Update does anything; it binds the player and resizes the GUI only on the
	/// first call, from a layout sized for a 1920-pixel-wide screen.
	/// </summary>
	public void StartIns(Transform player){
		playerTrans=player;
		playerStatus=(Wars_ShipStatus)player.GetComponent(typeof(Wars_ShipStatus));
		
		if (!scaled){
			Rect inset;
			// scale makes speedGUI 512 px wide at a screen width of 1920; a 256-px inset on a
			// 960-px screen gives 0.5, and the number slots use the same factor.
			float scale=Screen.width*512f/1920f/speedGUI.pixelInset.width;
			// The inset width cancels, so insScale is Screen.width/1920, for example 0.6667 at
			// 1280.
			float insScale=Screen.width*insGUI[0].pixelInset.width/1920f/insGUI[0].pixelInset.width;
			float newW=obtGUI.pixelInset.width*insScale;
			inset=obtGUI.pixelInset; inset.width=newW; obtGUI.pixelInset=inset;
			float newH=obtGUI.pixelInset.height*insScale;
			inset=obtGUI.pixelInset; inset.height=newH; obtGUI.pixelInset=inset;
			float newY=obtGUI.pixelInset.y*insScale;
			inset=obtGUI.pixelInset; inset.y=newY; obtGUI.pixelInset=inset;
			
			newW=insGUI[0].pixelInset.width*insScale;
			inset=insGUI[0].pixelInset; inset.width=newW; insGUI[0].pixelInset=inset;
			newW=insGUI[1].pixelInset.width*insScale;
			inset=insGUI[1].pixelInset; inset.width=newW; insGUI[1].pixelInset=inset;
			newH=insGUI[0].pixelInset.height*insScale;
			inset=insGUI[0].pixelInset; inset.height=newH; insGUI[0].pixelInset=inset;
			newH=insGUI[1].pixelInset.height*insScale;
			inset=insGUI[1].pixelInset; inset.height=newH; insGUI[1].pixelInset=inset;
			// A y of minus half the height centres the cues vertically on their anchors, and
			// insGUI[0]'s x of minus its width puts it left of its anchor.
			newY=insGUI[1].pixelInset.height/2*-1f;
			inset=insGUI[1].pixelInset; inset.y=newY; insGUI[1].pixelInset=inset;
			inset=insGUI[0].pixelInset; inset.y=newY; insGUI[0].pixelInset=inset;
			newY=insGUI[0].pixelInset.width*-1f;
			inset=insGUI[0].pixelInset; inset.x=newY; insGUI[0].pixelInset=inset;
			
			// obtGUI sits above insGUI[1]'s anchor by insGUI[0]'s height plus 50 scaled pixels,
			// divided by Screen.height to get viewport units.
			newY=insGUI[1].transform.position.y+insGUI[0].pixelInset.height/Screen.height+(50*insScale/Screen.height);
			Vector3 obtPos=obtGUI.transform.position;
			obtPos.y=newY;
			obtGUI.transform.position=obtPos;
			
			newW=speedGUI.pixelInset.width*scale;
			inset=speedGUI.pixelInset; inset.width=newW; speedGUI.pixelInset=inset;
			newH=speedGUI.pixelInset.height*scale;
			inset=speedGUI.pixelInset; inset.height=newH; speedGUI.pixelInset=inset;
			// A y of minus the full height hangs the sign below its anchor.
			newY=speedGUI.pixelInset.height*-1;
			inset=speedGUI.pixelInset; inset.y=newY; speedGUI.pixelInset=inset;
			
			if (numberGUI.Length>0){
				newY=numberGUI[0].pixelInset.y*scale;
				inset=numberGUI[0].pixelInset; inset.y=newY; numberGUI[0].pixelInset=inset;
				newY=numberGUI[1].pixelInset.y*scale;
				inset=numberGUI[1].pixelInset; inset.y=newY; numberGUI[1].pixelInset=inset;
				newY=numberGUI[0].pixelInset.x*scale;
				inset=numberGUI[0].pixelInset; inset.x=newY; numberGUI[0].pixelInset=inset;
				newY=numberGUI[1].pixelInset.x*scale;
				inset=numberGUI[1].pixelInset; inset.x=newY; numberGUI[1].pixelInset=inset;
				
				newY=numberGUI[2].pixelInset.x*scale;
				inset=numberGUI[2].pixelInset; inset.x=newY; numberGUI[2].pixelInset=inset;
				newY=numberGUI[2].pixelInset.y*scale;
				inset=numberGUI[2].pixelInset; inset.y=newY; numberGUI[2].pixelInset=inset;
				
				newW=numberGUI[0].pixelInset.width*scale;
				inset=numberGUI[0].pixelInset; inset.width=newW; numberGUI[0].pixelInset=inset;
				newW=numberGUI[1].pixelInset.width*scale;
				inset=numberGUI[1].pixelInset; inset.width=newW; numberGUI[1].pixelInset=inset;
				newW=numberGUI[0].pixelInset.height*scale;
				inset=numberGUI[0].pixelInset; inset.height=newW; numberGUI[0].pixelInset=inset;
				newW=numberGUI[1].pixelInset.height*scale;
				inset=numberGUI[1].pixelInset; inset.height=newW; numberGUI[1].pixelInset=inset;
				
				newW=numberGUI[2].pixelInset.width*scale;
				inset=numberGUI[2].pixelInset; inset.width=newW; numberGUI[2].pixelInset=inset;
				newW=numberGUI[2].pixelInset.height*scale;
				inset=numberGUI[2].pixelInset; inset.height=newW; numberGUI[2].pixelInset=inset;
			}
			
			scaled=true;
		}
		
		started=true;
	}

}
