/*
 * Serializable holder of upper and lower point arrays, each paired with a bool array; all four
 * start empty.
 */
using UnityEngine;
using System;

[Serializable()]
public class ShadowPuzzleElementSurface {
	
	public Vector3[] upper = new Vector3[0];
	public bool[] upperIsUsed = new bool[0];
	public Vector3[] lower = new Vector3[0];
	public bool[] lowerIsConnected = new bool[0];
}
