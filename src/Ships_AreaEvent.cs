/*
 * Holds a position, radius and speed limit for an area.
 */
using System;
using UnityEngine;

[Serializable]
public class Ships_AreaEvent {
    public Transform eventPos;
    public float eventRadius;
    public float limitSpeed;
}
