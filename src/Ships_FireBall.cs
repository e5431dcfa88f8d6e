/*
 * Drives a fire effect on the parent ParticleSystem from one fireValue between 0 and 1, where
 * particle output scales with 1 minus fireValue. Contacts from a root object whose
 * Wars_ShipController reports pumping raise fireValue, and otherwise it decays toward 0. At 1 it
 * sets fireEnd and emits smoke; after 180 seconds it restarts if any linked fire is still burning.
 * Update does nothing until ResetFire has run.
 */
using System;
using UnityEngine;

[Serializable]
public class Ships_FireBall : MonoBehaviour
{
	public ParticleEmitter smoke;
	public bool fireEnd;
	public Transform[] dependFire;
	
	private float smokeTime;
	private float fireValue;
	private float fireTime;
	
	private ParticleSystem firePart;
	private float maxERate;
	private float maxSpeed;
	
	private bool started = false;
	
	private bool pumping = false;
	
	private float pumgTime = 0;

	// Use this for initialization
	public virtual void Awake () 
	{
		// Full emission rate and start speed are read before ResetFire so that later scaling has a
		// full-strength baseline.
		firePart = transform.parent.GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		maxERate = firePart.emissionRate;
		maxSpeed = firePart.startSpeed;
		
		ResetFire();
	}
	
	public virtual void OnCollisionStay(Collision other)
	{
		if((other.transform.root.GetComponent(typeof(Wars_ShipController)) as Wars_ShipController)==null)
    		return;
    	
    	if(((other.transform.root.GetComponent(typeof(Wars_ShipController)) as Wars_ShipController)).IsPumping())
		{
    		// Each qualifying contact restarts the 0.3 second window after which Update clears
    		// pumping.
    		pumgTime = 0;
    		pumping = true;
    	}
	}

	public virtual void Update()
	{
		if(!started)
			return;
	
		// A sleeping rigidbody stops receiving OnCollisionStay, so the body is kept awake until
		// fireEnd.
		if(!fireEnd)
			rigidbody.WakeUp();
			
		if(!fireEnd)
    	if(pumping)
		{
			fireValue += 0.054212455f*Time.deltaTime;
			
			if(fireValue >= 1)
			{
				fireValue = 1;
				fireEnd = true;
				
				fireTime = 0;
			}
		}
		
		// While pumping, this decay still runs in the same frame, so the net rise is the
		// difference of the two rates.
		if(!fireEnd && fireValue <= 1 && fireValue > 0)
		{
			fireValue -= 0.033333335f*Time.deltaTime;
			if(fireValue<0)
				fireValue = 0;
		}
		
		if(pumgTime < 0.3f)
			pumgTime += Time.deltaTime;
		
		if(fireEnd)
    	{
			if(smokeTime<=30)
			{
				smoke.emit = true;
				smokeTime += Time.deltaTime;
			}
			else
				smoke.emit = false;

			int dontCount = 0;
			// Each dependFire entry must carry a Ships_FireBall, or this lookup throws.
			for(int i=0;i<dependFire.Length;i++)
				if(!(dependFire[i].GetComponent(typeof(Ships_FireBall)) as Ships_FireBall).fireEnd)
					dontCount++;
				
			if(dontCount>0)
			{
				fireTime += Time.deltaTime;
				
				if(fireTime>=180)
				{
					fireEnd = false;
					fireValue = 1;
					
					fireTime = 0;
					smokeTime = 0;
				}
			}
		}
		
		// Example: fireValue 0.25 gives 75% of the maximum rate and speed, a start size of 15 and
		// a gravity modifier of -7.5.
		float counter = 1-fireValue;
		
		firePart.emissionRate = counter*maxERate;
		firePart.startSpeed = counter*maxSpeed;
		
		firePart.startSize = counter*20;
		firePart.gravityModifier = counter*-10;
		
		if(pumgTime >= 0.3f)
    		pumping = false;
	}
	
	public virtual void ResetFire()
	{
		if(firePart == null)
			Awake();
	
		fireEnd = false;
		started = true;
		fireValue = smokeTime = fireTime = 0;
		smoke.emit = false;
		
		firePart.emissionRate = maxERate;
		firePart.startSpeed = maxSpeed;
		
		firePart.startSize = 20;
		firePart.gravityModifier = -10;
	}
}
