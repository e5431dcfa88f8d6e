/*
 * Steers a ship along an ordered list of waypoint routes from the WayPoint-tagged list. routeUse
 * holds route indices, routeINuse indexes into it, pointNum indexes that route's points, and
 * targetPos is the current point. Setup comes from Start or, when lateStarted is set first, from
 * LateStart. Each Update moves the target forward on arrival and, for ships that are neither
 * player nor network, writes turn and speed into Wars_ShipStatus. After the last route, other
 * ships wrap to the first, while the player's target stays null.
 */
using UnityEngine;

[System.Serializable]
public class Ships_Navigation : MonoBehaviour {
	
	public Transform targetPos;
	/// <summary>
	/// When true before Start runs, Start skips its setup so LateStart's is kept.
	/// </summary>
	public bool lateStarted=false;
	private Vector3 test;
	private Wars_ShipStatus shipStatus;
	private Transform mainCam;
	private Ships_WayPointList pointList;
	public int pointNum = 0;
	public int route = 0;
	public int[] routeUse;
	public int routeINuse = 0;
	private bool ignoreSpeed=false;
	
	public virtual void Start() {
		if(lateStarted)
			return;
		shipStatus = transform.GetComponent(typeof(Wars_ShipStatus)) as Wars_ShipStatus;
		mainCam = Camera.main.transform;
		pointList = GameObject.FindWithTag("WayPoint").GetComponent(typeof(Ships_WayPointList)) as Ships_WayPointList;
		// Picks the last routeUse index whose value equals route; if none matches, the serialized
		// routeINuse is kept.
		if(routeUse.Length!=0) {
			for(int i=0;i<routeUse.Length;i++) {
				if(routeUse[i]==route) {
					routeINuse=i;
					route = routeUse[routeINuse];
				}
			}
			targetPos = pointList.wayPoints[routeUse[routeINuse]].pointPos[pointNum];
		}
	}
	
	public virtual void LateStart(int rUse,int[] routeIn,int rpNum) {
		shipStatus = transform.GetComponent(typeof(Wars_ShipStatus)) as Wars_ShipStatus;
		mainCam = Camera.main.transform;
		pointList = GameObject.FindWithTag("WayPoint").GetComponent(typeof(Ships_WayPointList)) as Ships_WayPointList;
		// -1 means no route, which leaves the target null.
		if(rUse!=-1) {
			routeUse = routeIn;
			pointNum = rpNum;
			routeINuse = rUse;
			route = routeUse[routeINuse];
			targetPos = pointList.wayPoints[routeUse[routeINuse]].pointPos[pointNum];
		} else
			targetPos=null;
		lateStarted=true;
	}
	
	public virtual void Update() {
		if(targetPos!=null)
			CheckWayPoint();
		
		if(targetPos!=null&&!shipStatus.isPlayer&&!shipStatus.isNetwork) {
			Vector3 direction = targetPos.position-transform.root.position;
			float dirIsLeft = Vector3.Dot(direction.normalized,transform.root.right);
			float getDirAngle = Vector3.Dot(direction.normalized,transform.root.forward);
			// A zero dot product counts as -1, so dirIsLeft is always ±1.
			dirIsLeft = dirIsLeft<=0? -1 : 1;
			// Target ahead: the turn is (1-dot)·2.5 clamped to 0–1, e.g. a dot of 0.8 gives half
			// the max turn, and the sign of moveSpeed flips steering when reversing. Above the
			// point's advised speed (×0.51444) the ship drops to its minimum speed.
			if(getDirAngle>=0) {
			if(dirIsLeft!=0)
				shipStatus.trueTurnAngle = Mathf.Clamp01((1-getDirAngle)*2.5f)*shipStatus.maxTurnAngle*dirIsLeft*Mathf.Sign(shipStatus.moveSpeed);
			if(!ignoreSpeed) {
				if(shipStatus.moveSpeed > pointList.wayPoints[routeUse[routeINuse]].speedAdv[pointNum]*0.51444f)
					shipStatus.trueSpeed = shipStatus.minSpeed*0.51444f;
				else
					shipStatus.trueSpeed = pointList.wayPoints[routeUse[routeINuse]].speedAdv[pointNum]*0.51444f;
			} else
				shipStatus.trueSpeed = shipStatus.maxSpeed*0.51444f;
			} else {
				// Target behind: the ship steers only while stopped or reversing, and its speed
				// falls to 18% of the minimum unless it is moving forward.
				if(dirIsLeft!=0) {
					if(shipStatus.moveSpeed <= 0)
					shipStatus.trueTurnAngle = Mathf.Clamp(getDirAngle*2.5f,-1,0)*shipStatus.maxTurnAngle*dirIsLeft;
				}
				if(shipStatus.moveSpeed > 0)
					shipStatus.trueSpeed = shipStatus.minSpeed*0.51444f;
				else
					shipStatus.trueSpeed = shipStatus.minSpeed*0.51444f*0.18f;
			}
		}
	}
	
	public virtual void CheckWayPoint() {
		// Arrival is a 3D distance within that point's own distance entry.
		if(Vector3.Distance(transform.root.position,pointList.wayPoints[routeUse[routeINuse]].pointPos[pointNum].position)<=pointList.wayPoints[routeUse[routeINuse]].distance[pointNum]) {
			pointNum ++;
			if(pointNum == pointList.wayPoints[routeUse[routeINuse]].pointPos.Length) {
				targetPos=null;
				pointNum=0;
				routeINuse++;
				// Past the last route, the index wraps to 0, but only non-player ships get a new
				// target.
				if(routeINuse>=routeUse.Length){
					routeINuse=0;
					if(!shipStatus.isPlayer)
						targetPos = pointList.wayPoints[routeUse[routeINuse]].pointPos[pointNum];
				} else
					targetPos = pointList.wayPoints[routeUse[routeINuse]].pointPos[pointNum];
			}else
				targetPos = pointList.wayPoints[routeUse[routeINuse]].pointPos[pointNum];
			route= routeUse[routeINuse];
		}
	}
	
	/// <summary>
	/// newRoute is an index into routeUse, not a route id.
	/// </summary>
	public virtual void ResetNavigationTarget(int newRoute, int newNum) {
		pointNum = newNum;
		routeINuse = newRoute;
		route= routeUse[routeINuse];
		targetPos = pointList.wayPoints[routeUse[routeINuse]].pointPos[pointNum];
	}
	
	public virtual void SetIgnoreSpeedLimit(bool ignore) {
		ignoreSpeed=ignore;
	}
	
	public virtual Transform GetShipTransform(){
		return transform;
	}
}
