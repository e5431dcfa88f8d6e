/*
 * Makes a ship model heave, pitch and roll on a sine-wave sea and drives two bow spray emitters.
 * Update runs Floating only when the ship is near the player ship or its status flags long range.
 * Floating samples the sea height under the parent, and about fifteen times a second under four
 * probe transforms. It turns the height gaps into vertical speed and into pitch and roll
 * accumulated in angle. It also adds decaying pan offsets that it reads from and writes back to
 * the parent's Wars_ShipStatus. Wave height, wavelength and phase come from the shared
 * Ships_SceneStatus.
 */
using UnityEngine;

public class Ships_floating : MonoBehaviour {
	public Transform front;
	public Transform sideL;
	public Transform sideR;
	public Transform back;

	public bool panning = true;

	private float centerHeight;
	private float frontHeight;
	private float backHeight;
	private float sideLHeight;
	private float sideRHeight;

	public float reaction = 8;	//控制前后左右pitch影响
	public float cenReact = 8;	//控制高低起伏pitch影响

	private float centerMove;
	private float frontMove;
	private float backMove;
	private float sideLMove;
	private float sideRMove;

	/// <summary>
	/// Starts high so the first Floating call samples the probe heights at once, and is reset to 0
	/// after each sample.
	/// </summary>
	private float getHeightTime = 100;	//计算波浪高度的频率

	/// <summary>
	/// Pitch and roll build up here rather than being read back from transform.eulerAngles, which
	/// would return values wrapped into 0 to 360.
	/// </summary>
	private Vector3 angle;

	private Wars_ShipStatus shipStatus;
	
	public ParticleEmitter[] frontWave;
	private float dampSpeed;
	private float accelSpeed;
	private bool ZeroAccel = true;
	private float energy;
	private float energyBase;
	private float emitive;

	private float waveLocal;

	private Ships_SceneStatus sceneStatus;
	private Vector3 lastPos = Vector3.zero;

	private bool runFloat;

	public void Awake () {
		sceneStatus = (Ships_SceneStatus) GameObject.FindWithTag("SceneStatus").GetComponent(typeof(Ships_SceneStatus));
		angle = transform.eulerAngles;
		shipStatus = (Wars_ShipStatus) transform.parent.GetComponent(typeof(Wars_ShipStatus));
		// Spray handling needs exactly two emitters. energyBase keeps the first emitter's authored
		// maximum emission as the full-speed rate, and then emission starts at zero.
		if(frontWave.Length == 2){
		energyBase = frontWave[0].maxEmission ;
		frontWave[0].maxEmission = frontWave[1].maxEmission = frontWave[1].minEmission = frontWave[0].minEmission = 0;
    
		// This is the size of the sideways spray speed, and Floating gives the two emitters
		// opposite signs of it.
		waveLocal = Mathf.Abs(frontWave[0].localVelocity.x);
		}
	}

	public void Update () {
		float dis = 0;
	
		if(sceneStatus.playerShip != null)
		if(transform != sceneStatus.playerShip)
		dis = Vector2.Distance(new Vector2(transform.parent.position.z,transform.parent.position.x) ,new Vector2(sceneStatus.playerShip.position.z,sceneStatus.playerShip.position.x));

		if(dis < 700 || (shipStatus != null && shipStatus.longRange))	
		Floating ();
	}

	public void Floating (){


		centerHeight = GetHeightofOcean(transform.parent.position) ;
		// Heave speed: a surface at 1.0, a hull at 0.9 and cenReact 8 give 0.8 units per second.
		centerMove = (centerHeight - transform.position.y)* cenReact ;
	
		// Without a front probe the four moves stay 0, so only heave applies. When front is set,
		// back, sideL and sideR must be set too.
		if(front != null){
			getHeightTime += Time.deltaTime;
		
			if(getHeightTime >=0.06666667f){
			getHeightTime = 0;
		
			frontHeight = GetHeightofOcean(front.position);
			backHeight = GetHeightofOcean(back.position);
			sideLHeight = GetHeightofOcean(sideL.position);
			sideRHeight = GetHeightofOcean(sideR.position);
			}
		
		
			// The probe gap times reaction*4 is a rate in degrees per second. A front probe 0.5
			// below the surface with reaction 8 gives 16.
			frontMove =	(frontHeight - front.position.y)* reaction *4;
			backMove = (backHeight - back.position.y)* reaction *4;
			sideLMove = (sideLHeight - sideL.position.y)* reaction *4;
			sideRMove =	(sideRHeight - sideR.position.y)* reaction *4;	
		}
	
		Vector3 _vel;
		Vector3 _euler;

		if(shipStatus != null){
			if(shipStatus.panValueX!= 0 && panning){
			// The pan offset is clamped to plus or minus maxPanX with its sign kept. It then loses
			// 2·deltaTime of itself each frame, which eases it back toward 0.
			if(Mathf.Abs(shipStatus.panValueX) > shipStatus.maxPanX)
			shipStatus.panValueX = shipStatus.maxPanX * shipStatus.panValueX/Mathf.Abs(shipStatus.panValueX) ;
			shipStatus.panValueX += -1 * shipStatus.panValueX * 2 *Time.deltaTime ;
			}
			if(shipStatus.panValueZ!= 0 && panning){
			if(Mathf.Abs(shipStatus.panValueZ) > shipStatus.maxPanZ)
			shipStatus.panValueZ = shipStatus.maxPanZ * shipStatus.panValueZ/Mathf.Abs(shipStatus.panValueZ) ;
			shipStatus.panValueZ += -1 * shipStatus.panValueZ * 2 *Time.deltaTime ;
			}
	
	
		// When the water stands higher over the front probe than over the back one, angle.x
		// decreases, and the pan values add a further tilt on top.
		angle.x -= (frontMove - backMove + shipStatus.panValueZ) * Time.deltaTime;
		angle.z -= (sideLMove - sideRMove + shipStatus.panValueX) * Time.deltaTime;
    
			if(frontWave.Length == 2){
    	
    	
			// A bow sitting more than 0.1 below the surface adds its depth to emitive, the spray
			// energy.
			if(frontHeight-front.position.y < -0.1f)	emitive =emitive -(frontHeight - front.position.y) ;
    	
			_vel = frontWave[0].localVelocity;
			// The two emitters get opposite sideways velocities, scaled by the absolute value of
			// moveSpeed/(maxSpeed*0.51444f).
			_vel.x = waveLocal * -1 * Mathf.Abs(shipStatus.moveSpeed/ (shipStatus.maxSpeed * 0.51444f));
			frontWave[0].localVelocity = _vel;
			_vel = frontWave[1].localVelocity;
			_vel.x = waveLocal * Mathf.Abs(shipStatus.moveSpeed/ (shipStatus.maxSpeed * 0.51444f));
			frontWave[1].localVelocity = _vel;
		
		
		
			if(emitive > 0)
			{
			// emitive decays at a rate of 1.2 per second. The lift is capped at six times the
			// speed ratio, so a stopped ship gets no lift.
			emitive -=emitive*1.2f*Time.deltaTime;
		
		
		
		
			float sprayLift = Mathf.Clamp(emitive*0.5f+0.5f,0, Mathf.Abs(shipStatus.moveSpeed) / (shipStatus.maxSpeed * 0.51444f)*6);
			_vel = frontWave[1].worldVelocity;
			_vel.y = sprayLift;
			frontWave[1].worldVelocity = _vel;
			_vel = frontWave[0].worldVelocity;
			_vel.y = sprayLift;
			frontWave[0].worldVelocity = _vel;
		
		
		
			_vel = frontWave[1].rndVelocity;
			_vel.y = sprayLift;
			frontWave[1].rndVelocity = _vel;
			_vel = frontWave[0].rndVelocity;
			_vel.y = sprayLift;
			frontWave[0].rndVelocity = _vel;
		
		
		
		
			// In both branches the spray is carried along the parent's forward direction at 0.9 of
			// moveSpeed.
			float sprayX = transform.parent.forward.x* shipStatus.moveSpeed*0.9f;
			_vel = frontWave[1].worldVelocity;
			_vel.x = sprayX;
			frontWave[1].worldVelocity = _vel;
			_vel = frontWave[0].worldVelocity;
			_vel.x = sprayX;
			frontWave[0].worldVelocity = _vel;
		
			float sprayZ = transform.parent.forward.z* shipStatus.moveSpeed*0.9f;
			_vel = frontWave[1].worldVelocity;
			_vel.z = sprayZ;
			frontWave[1].worldVelocity = _vel;
			_vel = frontWave[0].worldVelocity;
			_vel.z = sprayZ;
			frontWave[0].worldVelocity = _vel;
		

		
			// The rate is speed times emitive times 3, added to the speed-scaled base rate, and is
			// capped at 300 above energyBase.
			frontWave[0].maxEmission = frontWave[1].maxEmission = frontWave[1].minEmission = frontWave[0].minEmission = Mathf.Clamp( shipStatus.moveSpeed*emitive*3 + shipStatus.moveSpeed / (shipStatus.maxSpeed * 0.51444f)*energyBase ,0,300 + energyBase);
			
			}else 
		
			if(emitive <= 0)
			{	emitive = 0;
		
			// With a calm bow the spray gets a fixed upward speed of 3, and emission is just the
			// speed-scaled base rate.
			_vel = frontWave[1].worldVelocity;
			_vel.y = 3;
			frontWave[1].worldVelocity = _vel;
			_vel = frontWave[0].worldVelocity;
			_vel.y = 3;
			frontWave[0].worldVelocity = _vel;
		
		
		
			_vel = frontWave[1].rndVelocity;
			_vel.y = 3;
			frontWave[1].rndVelocity = _vel;
			_vel = frontWave[0].rndVelocity;
			_vel.y = 3;
			frontWave[0].rndVelocity = _vel;
		
		
		
		
			float sprayX = transform.parent.forward.x* shipStatus.moveSpeed*0.9f;
			_vel = frontWave[1].worldVelocity;
			_vel.x = sprayX;
			frontWave[1].worldVelocity = _vel;
			_vel = frontWave[0].worldVelocity;
			_vel.x = sprayX;
			frontWave[0].worldVelocity = _vel;
		
			float sprayZ = transform.parent.forward.z* shipStatus.moveSpeed*0.9f;
			_vel = frontWave[1].worldVelocity;
			_vel.z = sprayZ;
			frontWave[1].worldVelocity = _vel;
			_vel = frontWave[0].worldVelocity;
			_vel.z = sprayZ;
			frontWave[0].worldVelocity = _vel;
		

			frontWave[0].maxEmission = frontWave[1].maxEmission = frontWave[1].minEmission = frontWave[0].minEmission = shipStatus.moveSpeed / (shipStatus.maxSpeed * 0.51444f)*energyBase;
		
		
		
			}
    	
    	
			}
    	
    	
    	
		// Only x and z are replaced, and y, the heading, is kept from the current rotation.
		_euler = transform.eulerAngles;
		_euler.x = angle.x;
		transform.eulerAngles = _euler;
		_euler = transform.eulerAngles;
		_euler.z = angle.z;
		transform.eulerAngles = _euler;
	
		}else{
		// Without a ship status there is no pan and no spray, only tilt driven by the probes.
		angle.x -= (frontMove - backMove ) * Time.deltaTime;
		angle.z -= (sideLMove - sideRMove ) * Time.deltaTime;
	
		_euler = transform.eulerAngles;
		_euler.x = angle.x;
		transform.eulerAngles = _euler;
		_euler = transform.eulerAngles;
		_euler.z = angle.z;
		transform.eulerAngles = _euler;
		}
	

	
	
		Vector3 _pos = transform.position;
		_pos.y = transform.position.y + centerMove * Time.deltaTime ;
		transform.position = _pos;
	
		// If heave has stepped past the surface in the direction of travel, the position snaps to
		// the surface height so it never ends beyond it.
		if(centerMove > 0)
		if(centerHeight < transform.position.y)
		{
		_pos = transform.position;
		_pos.y = centerHeight;
		transform.position = _pos;
		}
	
		if(centerMove < 0)
		if(centerHeight > transform.position.y)
		{
		_pos = transform.position;
		_pos.y = centerHeight;
		transform.position = _pos;
		}
	
	}

	/// <summary>
	/// Moves an angle toward a target. A from value of 180 or more becomes negative, and the gap is
	/// clamped to plus or minus rotSpeed*0.1 and then scaled by rotSpeed*deltaTime. For example,
	/// from 350, to 10 and rotSpeed 20 give a gap of 20, clamped to 2, which turns at 40 degrees
	/// per second.
	/// </summary>
	public float RotateAngle( float from , float to , float rotSpeed ){

		if(from >= 180) from -= 360;

		var distance = to - from ;
	
		distance = Mathf.Clamp(distance , rotSpeed * 0.1f * -1,rotSpeed * 0.1f) ;
	
		from += distance*rotSpeed*Time.deltaTime;
	
		return from;
	}

	private float GetHeightofOcean(Vector3 point){

		var phaseX = sceneStatus.timeScaleX ;
		var phaseZ = sceneStatus.timeScaleZ ;
	
		// Dividing by waveLength and then applying /5·360 below gives one sine cycle per
		// waveLength, and each 5 units of timeScale adds one more cycle. For example, an x of a
		// quarter waveLength at phase 0 gives sin 90°, which is 1.
		phaseX += point.x / sceneStatus.waveLength * 5;
		phaseZ += point.z / sceneStatus.waveLength * 5;
	
	
		// This averages two sines, one along x and one along z, so heights stay within seaHeight
		// plus or minus am.
		return ((Mathf.Sin(phaseX/5f * 360 * Mathf.Deg2Rad) +  Mathf.Sin(phaseZ/5f * 360 * Mathf.Deg2Rad)) * 0.5f ) * sceneStatus.am + sceneStatus.seaHeight;
	}



}
