/*
 * An empty component with only a parameterless constructor and no data.
 */
using System;
using UnityEngine;

[Serializable]
public class Ships_Connections : MonoBehaviour {
	
	public Ships_Connections () {}
}
