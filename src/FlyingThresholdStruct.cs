/*
 * Holds two serializable tolerances: an angle of 0.05 and a distance of 0.001.
 */
using UnityEngine;

[System.Serializable]
public class FlyingThresholdStruct
{
	public float angle = 0.05f;
	public float distance = 0.001f;
}
