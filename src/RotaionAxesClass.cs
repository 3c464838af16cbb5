using System;
using UnityEngine;

/// <summary>
/// Serializable set of three axis flags, all off, plus a zero vector.
/// </summary>
[Serializable]
public class RotaionAxesClass
{
	public bool X;
	public bool Y;
	public bool Z;
	public Vector3 value = new Vector3(0f, 0f, 0f);
}
