/*
 * Runs one docking mission for the player ship. StartLevel binds the player's navigation and
 * status and sets started, and after that each Update either drives the stage machine through
 * LevelManage or, once a win or a sinking is flagged, hands over to DoEndGame. In stage 0 the
 * arrow and a bobbing, spinning area box follow the navigation's current target until that target
 * becomes null. In stage 1 the box sits on the dock chosen by the level index, and the stop bar
 * fills while the ship lingers inside it. A win stores a PlayerPrefs flag and loads mission
 * select, while a loss puts the ship back at its last recorded point. Awake must run before
 * StartLevel, because it sizes the GUI and clones the texts.
 */
using UnityEngine;

[System.Serializable]
public partial class Ships_LevelManager : MonoBehaviour {
	
	public Transform areaBox;
	public Transform[] dockPos;
	/// <summary>
	/// Level index passed to StartLevel; it picks the dockPos entry and forms the PlayerPrefs key
	/// suffix (dockNum+1).
	/// </summary>
	private int dockNum=0;
	private Transform arrow;
	public Ships_Button winlose;
	private Ships_Navigation playerNav;
	private bool started=false;
	private Transform playerShip;
	private Wars_ShipStatus shipStatus;

	/// <summary>
	/// Either flag routes Update into DoEndGame; StartLevel clears both.
	/// </summary>
	private bool successed=false;
	private bool failed=false;
	
	/// <summary>
	/// Seconds gathered inside the dock area in stage 1; reaching 6 completes the stage, and it
	/// also sets the stop bar's width.
	/// </summary>
	private float winloseTimer=0;
	/// <summary>
	/// Full stop-bar width after scaling, captured in Awake before the width is collapsed.
	/// </summary>
	private float maxValue=0;
	private float scaleRatios=0;
	public GUITexture barBorder;
	public GUITexture stopBar;
	public GUIText levelText;
	public GUIText timerText;
	
	public Transform tutor;
	public Transform star;
	public Transform starLight;
	public Transform fireGroup;
	public Transform[] fires;
	public Transform fireFighter;
	public Transform cargoLvl;
	public Transform speedLvl;
	public Transform raceShip;
	private int[] route;
	/// <summary>
	/// 0 = following checkpoints, 1 = stopping at the dock, 2 = won.
	/// </summary>
	private int stage=0;
	private float dis;
	private float maxDis;
	private float seaHeight;
	private Transform unlockShip;
	private bool ignoreCol=false;
	private float levelTimer=0;
	private float saveSize;
	public int lastStage=0;
	/// <summary>
	/// lastRoutUse, lastPtNum and lastTar snapshot the navigation state each time its target
	/// changes, so a restore returns to the most recent target.
	/// </summary>
	private int lastRoutUse;
	private int lastPtNum;
	private Transform lastTar;
	private bool retoreCheck=false;
	/// <summary>
	/// The navigation's point number at StartLevel; RestoreCheckPoint does nothing while the ship
	/// is still on it in the first route.
	/// </summary>
	public int firstPt=0;
	
	public virtual void Awake () {
		
		// Narrower than 1920/1080 scales by width, otherwise by height; e.g. 1280x1024 (aspect
		// 1.25) gives 1280/1920 ≈ 0.667.
		if(Camera.main.aspect < 1.777778f)
			scaleRatios = (float)Screen.width/1920;
		else
			scaleRatios = (float)Screen.height/1080;
		
		ResizeGUI(barBorder);
		ResizeGUI(stopBar);
		// Full width is recorded before it is zeroed, so the bar can grow from empty back to this
		// value.
		maxValue = stopBar.pixelInset.width;
		Rect barInset = stopBar.pixelInset;
		barInset.width = 0;
		stopBar.pixelInset = barInset;
		
		// The text is cloned and the field repointed at the clone, so font scaling and hiding
		// apply to the copy.
		levelText = ((GameObject)Object.Instantiate(levelText.gameObject,levelText.transform.position,Quaternion.identity)).guiText;
		levelText.fontSize = (int)(levelText.fontSize*scaleRatios);
		levelText.gameObject.SetActive(false);
		timerText = ((GameObject)Object.Instantiate(timerText.gameObject,timerText.transform.position,Quaternion.identity)).guiText;
		timerText.fontSize = (int)(timerText.fontSize*scaleRatios);
		timerText.gameObject.SetActive(false);
		saveSize = levelText.fontSize;
	}
	
	public virtual void StartLevel(Ships_Navigation nav,int level) {
		successed=failed=false;
		// A negative level disables this object and returns before started is set, so Update stays
		// idle.
		if(level < 0) {
			transform.gameObject.SetActive(false);
			return;
		}
		dockNum = level;

		// The arrow is fetched only once; the ArrowLight object is reparented beside it.
		if(arrow==null) {
			arrow = ((Ships_MouseLook)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Ships_MouseLook))).arrow;
			arrow.gameObject.SetActive(true);
			GameObject.FindGameObjectWithTag("ArrowLight").transform.parent=arrow.parent;
		}
		playerNav = nav;
		playerShip = nav.GetShipTransform();
		shipStatus = playerShip.GetComponent(typeof(Wars_ShipStatus)) as Wars_ShipStatus;
		// Clears sinking so that a sink left from an earlier run doesn't fail the new one at once.
		shipStatus.isSinking=false;
		if(areaBox==null)
			areaBox = transform.Find("areaBox");
		areaBox.gameObject.SetActive(true);
		// The result display is hidden here, because DoEndGame uses its active state to show the
		// result only once.
		if(winlose!=null) {
			winlose.Awake();
			winlose.guiTrans.gameObject.SetActive(false);
		}
		seaHeight = (GameObject.FindGameObjectWithTag("SceneStatus").GetComponent(typeof(Ships_SceneStatus)) as Ships_SceneStatus).seaHeight;
		stage=0;
		levelTimer=0;
		
			firstPt = playerNav.pointNum;
			retoreCheck = false;
			started=true;
	}
	
	public virtual void Update() {
		if(!started)
			return;
			// Sinking fails the level only when no result is pending and ignoreCol is off.
			if(shipStatus.isSinking && !successed && !failed && !ignoreCol)
				failed=true;
			if(successed || failed) {
				DoEndGame();
				return;
			}
			LevelManage();
	}
	
	/// <summary>
	/// Scales position and size alike; e.g. a 400-wide inset at ratio 0.5 becomes 200.
	/// </summary>
	private void ResizeGUI(GUITexture tarGUI) {
		Rect inset = tarGUI.pixelInset;
		inset.width *=scaleRatios;
		inset.height *=scaleRatios;
		inset.x *=scaleRatios;
		inset.y *=scaleRatios;
		tarGUI.pixelInset = inset;
	}
	
	/// <summary>
	/// A null navigation target means the route has ended (the navigation leaves it null for the
	/// player after the final route), so the stage advances.
	/// </summary>
	private void FollowCheckPonit() {
		if(playerNav.targetPos != null) {
			if(lastTar!=playerNav.targetPos) {
				lastTar = playerNav.targetPos;
				lastRoutUse = playerNav.routeINuse;
				lastPtNum = playerNav.pointNum;
			}
			
			arrow.LookAt(playerNav.targetPos);
			if(areaBox!=null) {
				// The colour is compared before it is set, to avoid writing the shared material,
				// which affects every renderer using it, each frame.
				if(areaBox.renderer.sharedMaterial.GetColor("_TintColor")!=new Color(0.2f,0.63529412f,0.2f,0.35f))
					areaBox.renderer.sharedMaterial.SetColor("_TintColor",new Color(0.2f,0.63529412f,0.2f,0.35f));
				Vector3 boxPos = areaBox.position;
				boxPos.x = playerNav.targetPos.position.x;
				boxPos.z = playerNav.targetPos.position.z;
				// The sine of Time.time·180° has a 2-second period, so the box bobs between
				// seaHeight+1 and seaHeight+4.
				boxPos.y = 2.5f+Mathf.Sin(Time.time*180*Mathf.Deg2Rad)*1.5f+seaHeight;
				areaBox.position = boxPos;
				Vector3 boxAngles = areaBox.eulerAngles;
				// Spins the box 8 degrees per second.
				boxAngles.y +=8*Time.deltaTime;
				areaBox.eulerAngles = boxAngles;
			}
		} else {
			stage++;
			lastStage = stage;
		}
		
	}
	
	/// <summary>
	/// With red false, entering the radius ends the stage at once; with red true, the ship must
	/// stay inside for 6 timed seconds.
	/// </summary>
	private void FinishPoint(bool red,float radius) {
		arrow.LookAt(dockPos[dockNum]);
		
		if(areaBox!=null) {
			if(red) {
				if(areaBox.renderer.sharedMaterial.GetColor("_TintColor")!=new Color(0.99215686f,0.33333334f,0.33333334f,0.35f))
					areaBox.renderer.sharedMaterial.SetColor("_TintColor",new Color(0.99215686f,0.33333334f,0.33333334f,0.35f));
			} else
				if(areaBox.renderer.sharedMaterial.GetColor("_TintColor")!=new Color(0.2f,0.63529412f,0.2f,0.35f))
					areaBox.renderer.sharedMaterial.SetColor("_TintColor",new Color(0.2f,0.63529412f,0.2f,0.35f));
			
			Vector3 boxPos = areaBox.position;
			boxPos.x = dockPos[dockNum].position.x;
			boxPos.z = dockPos[dockNum].position.z;
			boxPos.y = 2.5f+Mathf.Sin(Time.time*180*Mathf.Deg2Rad)*1.5f+seaHeight;
			areaBox.position = boxPos;
			Vector3 boxAngles = areaBox.eulerAngles;
			boxAngles.y +=8*Time.deltaTime;
			areaBox.eulerAngles = boxAngles;
		}
		Rect barInset = stopBar.pixelInset;
		// e.g. 3 seconds with maxValue 300 gives a width of 150.
		barInset.width = winloseTimer/6*maxValue;
		stopBar.pixelInset = barInset;
		
		// Distance is measured on x and z only, because the box bobs vertically.
		if(Vector2.Distance(new Vector2(playerShip.position.x,playerShip.position.z),new Vector2(areaBox.position.x,areaBox.position.z))<radius){
			barBorder.gameObject.SetActive(true);
			if(!red) {
				arrow.gameObject.SetActive(false);
				areaBox.gameObject.SetActive(false);
				barBorder.gameObject.SetActive(false);
				winloseTimer=0;
				stage++;
			} else {
				// Only when both speeds are under 1.491876 does the timer run at full rate;
				// otherwise it runs at 0.3×, so a moving ship needs 20 seconds.
				if(Mathf.Abs(shipStatus.moveSpeed)<1.491876f && Mathf.Abs(shipStatus.trueSpeed)<1.491876f)
					winloseTimer +=Time.deltaTime;
				else
					winloseTimer +=Time.deltaTime*0.3f;
				
				if(winloseTimer>=6) {
					winloseTimer=0;
					arrow.gameObject.SetActive(false);
					areaBox.gameObject.SetActive(false);
					barBorder.gameObject.SetActive(false);
					stage++;
				}
			}
		} else {
			
			// Outside the area the timer drains in real time, and once it reaches 0 or below, the
			// bar is hidden and the timer clamped.
			if(winloseTimer>0)
				winloseTimer -=Time.deltaTime;
			else if(winloseTimer<=0) {
				barBorder.gameObject.SetActive(false);
				winloseTimer=0;
			}
		}
	}
	
	/// <summary>
	/// Puts the ship on the point before its last target. When that target was point 0 of a route,
	/// it uses the final point of the previous routeUse entry instead; e.g. lastRoutUse 2 with
	/// lastPtNum 0 starts at the end of routeUse[1].
	/// </summary>
	private void RestoreCheckPoint() {
		if(playerNav.pointNum==firstPt && lastRoutUse==0)
			return;
		Ships_WayPointList pointList = GameObject.FindWithTag("WayPoint").GetComponent(typeof(Ships_WayPointList)) as Ships_WayPointList;
		Vector3 targetPos = new Vector3();
		if(lastPtNum-1 < 0) {
			int max = pointList.wayPoints[((Ships_Navigation)playerShip.GetComponent(typeof(Ships_Navigation))).routeUse[lastRoutUse-1]].pointPos.Length-1;
			playerShip.position = pointList.wayPoints[((Ships_Navigation)playerShip.GetComponent(typeof(Ships_Navigation))).routeUse[lastRoutUse-1]].pointPos[max].position;
			
			targetPos = pointList.wayPoints[((Ships_Navigation)playerShip.GetComponent(typeof(Ships_Navigation))).routeUse[lastRoutUse]].pointPos[lastPtNum].position;
			((Ships_Navigation)playerShip.GetComponent(typeof(Ships_Navigation))).ResetNavigationTarget(lastRoutUse,lastPtNum);
		}  else {
			playerShip.position = pointList.wayPoints[((Ships_Navigation)playerShip.GetComponent(typeof(Ships_Navigation))).routeUse[lastRoutUse]].pointPos[lastPtNum-1].position;
			targetPos = pointList.wayPoints[((Ships_Navigation)playerShip.GetComponent(typeof(Ships_Navigation))).routeUse[lastRoutUse]].pointPos[lastPtNum].position;
			((Ships_Navigation)playerShip.GetComponent(typeof(Ships_Navigation))).ResetNavigationTarget(lastRoutUse,lastPtNum);
		}
		// The ship faces its target in the horizontal plane, with the y component dropped.
		targetPos-=playerShip.position;
		playerShip.forward = new Vector3(targetPos.normalized.x,0,targetPos.normalized.z);
		(GameObject.FindGameObjectWithTag("SceneStatus").GetComponent(typeof(Ships_SceneStatus)) as Ships_SceneStatus).SetSeaWithPlayerPos();

	}
	
	/// <summary>
	/// Used for failures after stage 0: the ship is placed on the last recorded target itself and
	/// turned toward the dock.
	/// </summary>
	private void RestoreStagePos() {
		Ships_WayPointList pointList = GameObject.FindWithTag("WayPoint").GetComponent(typeof(Ships_WayPointList)) as Ships_WayPointList;
		Vector3 targetPos = new Vector3();
			playerShip.position = pointList.wayPoints[((Ships_Navigation)playerShip.GetComponent(typeof(Ships_Navigation))).routeUse[lastRoutUse]].pointPos[lastPtNum].position;
			((Ships_Navigation)playerShip.GetComponent(typeof(Ships_Navigation))).ResetNavigationTarget(lastRoutUse,lastPtNum);
		targetPos = dockPos[dockNum].position;
		targetPos-=playerShip.position;
		playerShip.forward = new Vector3(targetPos.normalized.x,0,targetPos.normalized.z);
		(GameObject.FindGameObjectWithTag("SceneStatus").GetComponent(typeof(Ships_SceneStatus)) as Ships_SceneStatus).SetSeaWithPlayerPos();
	}
	
	/// <summary>
	/// Stage 0 follows the route's checkpoints, stage 1 is the timed stop at the mission's dock and
	/// stage 2 is the win.
	/// </summary>
	private void LevelManage() {
		// Values above 2 do nothing.
		if(stage==0)
			FollowCheckPonit();
		else if(stage==1)
			FinishPoint(true,6);
		else if(stage==2)
			successed=true;
	}
	
	/// <summary>
	/// Shows the result once; when it is pressed a win goes back to the mission select and a loss
	/// puts the ship back at its last checkpoint and carries on.
	/// </summary>
	private void DoEndGame() {
		// The active check makes the display and the PlayerPrefs write happen once per result;
		// texture 0 is the win and 1 the loss.
		if(!winlose.guiTrans.gameObject.activeSelf) {
			winlose.guiTrans.gameObject.SetActive(true);
			winlose.SetTexture(successed ? 0 : 1);
			if(successed)
				PlayerPrefs.SetInt("Successed"+(dockNum+1),1);
		}
		// Waits for a press, then clears it so that one press is handled only once.
		if(!winlose.pressed)
			return;
		winlose.pressed=false;
		if(successed) {
			((Ships_Returner)GameObject.FindWithTag("Returner").GetComponent(typeof(Ships_Returner))).LoadLevelNow("MissionSelect");
			return;
		}
		if(stage==0)
			RestoreCheckPoint();
		else
			RestoreStagePos();
		// Sinking and failed must be cleared here, or the next Update would fail again straight
		// away.
		shipStatus.isSinking=false;
		failed=false;
		shipStatus.moveSpeed=shipStatus.trueSpeed=0;
		((Wars_ShipController)playerShip.GetComponent(typeof(Wars_ShipController))).SetSpeed(0);
		winlose.guiTrans.gameObject.SetActive(false);
		// Brings the arrow and the box back for the resumed run.
		arrow.gameObject.SetActive(true);
		areaBox.gameObject.SetActive(true);
	}
}
