/*
 * Detaches every child of its activated object, notifies a PreLoader-tagged object if one is
 * present, then destroys the emptied object.
 */
using System;
using UnityEngine;

[Serializable]
public class Ships_ReleaseChild : MonoBehaviour
{
	public virtual void ReleaseChildNow()
	{
		gameObject.SetActive(true);
		transform.DetachChildren();
		
		if(GameObject.FindGameObjectWithTag("PreLoader")!=null)
			(GameObject.FindGameObjectWithTag("PreLoader").GetComponent(typeof(Ships_PreLoader)) as Ships_PreLoader).ReleasedChild();
			
		Destroy(gameObject);
	}
}
