using UnityEngine;

/// <summary>
/// Route data edited in the inspector; the three arrays are indexed per point along a route.
/// </summary>
[System.Serializable]
public class Ships_WayPointClass {
	//Route name
	public string routeName;
	//Is it a training route
	public bool tutorial;

	//One-dimensional route point array
	public Transform[] pointPos;
	//One-dimensional route spacing array
	public float[] distance;
	//One-dimensional route speed array
	public float[] speedAdv;
}

public class Ships_WayPointList : MonoBehaviour {
	public Ships_WayPointClass[] wayPoints;
}
