/*
 * Pairs serialized shader and material arrays for inspector use.
 */
using UnityEngine;

[System.Serializable]
public class Ships_LightMaps {
	public Shader[] shaderUse;
	public Material[] useMat;
}
