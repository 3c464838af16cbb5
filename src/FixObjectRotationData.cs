/*
 * Holds three per-axis booleans and a Vector3 value, serialized for the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class FixObjectRotationData
{
	public bool x;
	public bool y;
	public bool z;
	public Vector3 value;
}
