/*
 * Sets a particle emitter's strength from the root ship's speed. Awake destroys this object when
 * the root has no Wars_ShipStatus, keeps the inspector maxEmission as a ceiling and zeroes
 * emission. Update acts only while the emitter is inside the viewport's x and y range, disabling
 * it when it is behind the camera or 700 or more units away. Emission is |moveSpeed| divided by
 * maxSpeed·0.51444, times that ceiling, and the local z velocity opposes moveSpeed.
 */
using UnityEngine;

[System.Serializable]
public class Ships_Particle : MonoBehaviour {
	
	public bool frontParticle = true;
	private Wars_ShipStatus mainStatus;
	private ParticleEmitter particleEmit;
	private float maxEmit;
	private Transform mainCam;
	private float localForce;
	public virtual void Awake () {
		mainCam = Camera.main.transform;
		
		mainStatus = transform.root.GetComponent(typeof(Wars_ShipStatus)) as Wars_ShipStatus;
		if(mainStatus==null) {
			Destroy(this.gameObject);
			return;
		}
		particleEmit = transform.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
		maxEmit = particleEmit.maxEmission;
		particleEmit.maxEmission = particleEmit.minEmission = 0;
	}
	
	public virtual void Update() {
		Vector3 worldPoint = mainCam.camera.WorldToViewportPoint(transform.position);

			// Outside the viewport's x/y range nothing changes, so the emitter keeps its last
			// state.
			if(worldPoint.x>=0&&worldPoint.x<=1&&worldPoint.y >= 0&&worldPoint.y<=1) {
				if(worldPoint.z>=700||worldPoint.z<=0)
					particleEmit.enabled=false;
				else {
					if(!particleEmit.enabled)
						particleEmit.enabled=true;
					if(mainStatus.moveSpeed==0)
						particleEmit.maxEmission = particleEmit.minEmission = 0;
					else if(frontParticle) {
						particleEmit.maxEmission = particleEmit.minEmission = Mathf.Abs(mainStatus.moveSpeed)/(mainStatus.maxSpeed*0.51444f)*maxEmit;
						localForce = -1*mainStatus.moveSpeed;
						Vector3 velocity = particleEmit.localVelocity;
						velocity.z=localForce;
						particleEmit.localVelocity = velocity;
					}
					else {
						
						// The non-front emitter emits only when moving forward.
						if(mainStatus.moveSpeed > 0)
							particleEmit.maxEmission = particleEmit.minEmission = Mathf.Abs(mainStatus.moveSpeed)/(mainStatus.maxSpeed*0.51444f)*maxEmit;
						else
							particleEmit.maxEmission = particleEmit.minEmission = 0;
						localForce = -1*mainStatus.moveSpeed;
						Vector3 velocity = particleEmit.localVelocity;
						velocity.z=localForce;
						particleEmit.localVelocity = velocity;
					}
				}
			}
	}
}
