using UnityEngine;

/// <summary>
/// Per-hitbox collision handling: sinks ships in qualifying impacts, pushes the ship out of
/// overlaps and turns it after a hit.
/// </summary>
public class Wars_Hitbox : MonoBehaviour {

//going to run on every hitbox
	public bool isSmallPart = false;
	public float smallPartHP;
	
	public Transform destroyPart;//Part to transform into, if hp==0 and return immediately
	public Transform partExplosion;//Explosion for Part
	
	public Transform[] shareParts;//parts to share hp if hp==0
	
	public int partNum;//this part's hp
	
	private Wars_ShipStatus mainStatus;
	private Transform hitSmoke;//custom object exports from another component
	
	private float maxHP;//will be set by Ship_RunTime initialize function
	private int hitboxNum;//total hitbox num
	private bool ignoreAll = false;

  //small part randerer can't attach a Ship_ShipStatus class
	void Awake (){
		mainStatus = (Wars_ShipStatus)transform.root.GetComponent(typeof(Wars_ShipStatus));
		// Hitboxes without a ship status on their root ignore every collision.
		if(mainStatus == null) ignoreAll = true;
	}
	
	
//    while on collision stay check physic stats
	void OnCollisionStay (Collision collide)
	{
		if (ignoreAll) return;
		if (isSmallPart) return;
		
		if (collide.transform.root == transform.root) return;//in case other parts on this ship
		
		if (collide.transform.root != transform.root) {//if the sunk rigidbody is not my own ship
			
			// Holds the sign of moveSpeed: 1 going forward, -1 going backward, 0 when stopped.
			float moveDegree = mainStatus.moveSpeed != 0 ? (mainStatus.moveSpeed/ Mathf.Abs(mainStatus.moveSpeed)) : 0;
			
			Vector3 toContact = new Vector3(collide.contacts[0].point.x,0,collide.contacts[0].point.z);
			toContact = toContact - transform.root.position;
			// Positive when the contact point lies in front of the ship's root and negative when
			// it lies behind.
			float direction = Vector3.Dot(transform.root.forward, (toContact.normalized));
			
			// Movement with the same sign as direction stops the ship. The opposite sign pushes it
			// out along the contact ray.
			if (moveDegree!=0 && moveDegree*direction >= 0)
			{//work out the degree to pushback this boat
				//slowdown...
				mainStatus.moveSpeed = 0;
			}
			
			else if (moveDegree!=0 && moveDegree*direction < 0)//if stop - get pushed away
			{//work out the distance to pushback
				
				Ray ray = new Ray();
				ray.origin = collide.contacts[0].point;
				ray.direction = Vector3.Normalize(collide.contacts[0].point - transform.root.position);
				
				Vector3 flatDir = ray.direction;
				// Flattens the ray so the push stays horizontal.
				flatDir.y = 0;
				ray.direction=flatDir;
				
				
				RaycastHit rayHit;
				if (collide.collider.Raycast(ray, out rayHit,Vector3.Distance( transform.root.position , collide.contacts[0].point)))
				{
					// Moves the root by the gap between the contact point and where the ray first
					// meets the other collider. For example, with distances of 10 and 8, the ship
					// moves 2 units.
					transform.root.position = transform.root.position + ray.direction * ( Vector3.Distance(transform.root.position , collide.contacts[0].point ) - Vector3.Distance(transform.root.position , rayHit.point ));
					
				}
			}
		}
	}
	
	void OnCollisionEnter(Collision collide){
		if (ignoreAll) return;
		if (isSmallPart)return;

		if (collide.transform.root == transform.root) return;
		
		if (mainStatus != null && ((Wars_ShipStatus)collide.transform.root.GetComponent(typeof(Wars_ShipStatus)) != null))	
		{//hit another boat with mainStatus
			Wars_ShipStatus anotherBoatStatus = (Wars_ShipStatus)collide.transform.root.GetComponent(typeof(Wars_ShipStatus));

			float dotProduct = Vector3.Dot(transform.root.forward,collide.transform.root.forward);//a check to see if two boat are approaching at a high relative head-on angle
			Vector3 toFront = collide.transform.root.position - transform.root.position;
			float verDotP = Vector3.Dot(transform.root.forward,toFront.normalized);
			
			// Above 0.75 the ships head within about 41 degrees of each other. Any wider angle
			// sinks both ships.
			if (dotProduct>0.75f){
				
				//A double-sink risk takes place
				
				//but the speed is higher or equal to the opposing side? - yes:
				
				
				
				//and the acutual position of the two boat are enough to let me consider this safe
					if (Mathf.Abs(mainStatus.moveSpeed) - anotherBoatStatus.moveSpeed * dotProduct >= 3.60108f){
					  if (verDotP<0 && anotherBoatStatus.moveSpeed>mainStatus.moveSpeed){
	            anotherBoatStatus.isSinking = true;
		          mainStatus.isSinking = true;
						} 
						
						else if (verDotP>0 && anotherBoatStatus.moveSpeed <mainStatus.moveSpeed){
							anotherBoatStatus.isSinking = true;
							mainStatus.isSinking = true;
						}

					}
			}
			else
			{//the dot product is too low, probably the other boat is trying to "collide"(align) with this boat
				
				anotherBoatStatus.isSinking = true;
		    mainStatus.isSinking = true;
			}
		}
		
		else if (mainStatus.isPlayer && Mathf.Abs(mainStatus.moveSpeed) >= 3.60108f)//player boat
		{
				mainStatus.isSinking = true;
		}
// --------------- push back mechanism here -------------------
		if (collide.transform.root != transform.root) {
			//get sterring speed
			float moveDegreeMain = mainStatus.moveSpeed != 0 ? (mainStatus.moveSpeed/ Mathf.Abs(mainStatus.moveSpeed)) : 0;
//get a "horizontal" normal, that is , NO vertical component got in it
			float dotProduct = Vector3.Dot(transform.root.forward, new Vector3(collide.contacts[0].normal.x,0,collide.contacts[0].normal.z));
		  // A contact normal facing opposite the heading gives a negative dot, which cuts speed by
		  // up to half. For example, with speed 10 and a dot of -1, the new speed is 5.
		  mainStatus.moveSpeed = mainStatus.moveSpeed + mainStatus.moveSpeed*dotProduct*0.5f;

//turning force
			Vector3 localContact = transform.root.InverseTransformPoint(collide.contacts[0].point); //convert it in local space
			float hitPointDir = 0;
			
			// Points exactly on a local axis leave hitPointDir at 0, so no turn is applied.
			if (localContact.x >0 && localContact.z >0) 
			{
			  hitPointDir= -1;//at the right top
			}  
			else if (localContact.x <0 && localContact.z >0) 
			{
			  hitPointDir = 1;//at the left top
			}
			else if (localContact.x <0 && localContact.z <0) 
			{
			  hitPointDir= -1;//at the left bottom
			}
			else if (localContact.x >0 && localContact.z <0) 
			{//right-bottom
			  hitPointDir =1; 
			}
			
			// Multiplying by the move sign reverses the turn when the ship goes backward and
			// removes it when stopped.
			hitPointDir = hitPointDir*moveDegreeMain;//keep direction left,as default, do not normalize toContact! 
			float steeringPower = Vector3.Angle(transform.root.forward, Vector3.Cross(new Vector3(collide.contacts[0].normal.x,0,collide.contacts[0].normal.z),new Vector3(0, hitPointDir ,0)));
			
			if (!mainStatus.bigShip)//exhibit warship's heavy steering
				mainStatus.turnAngle = hitPointDir*steeringPower*Mathf.Sin(Mathf.Abs(dotProduct)*180*Mathf.Deg2Rad)*5;
			mainStatus.accelSpeed=0;//no forward speed acceleration offered by hitting wall
		}
	}
}
