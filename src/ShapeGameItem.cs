using UnityEngine;
using System;

/// <summary>
/// One shape of a ShapeGameType: its object, and the names of the images offered for it with,
/// for each, whether it is a right answer.
/// </summary>
[Serializable]
public class ShapeGameItem
{
	public string name = string.Empty;
	public GameObject @object;
	public string[] images = new string[0];
	public bool[] right = new bool[0];
}
