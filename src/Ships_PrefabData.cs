/*
 * Holds meshes, button and texture references and two settings for other scripts to read. It has
 * no behaviour of its own.
 */
using System;
using UnityEngine;

[Serializable]
public class Ships_PrefabData : MonoBehaviour
{
	public Mesh[] seaPlane;
	
	public Ships_Button firePumpGUI;
	public GUITexture stopEngine;
	
	public Ships_Button[] steerButton;

	public int dayTime;
	
	public bool backToDemo;
}
