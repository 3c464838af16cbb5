using UnityEngine;
using System;

/// <summary>
/// The single argument of GalvoDexAppText's scaling messages: the object whose texts are
/// processed, the factor font sizes are multiplied by, and whether the image paired with each
/// text is scaled too.
/// </summary>
[Serializable]
public class ProccesTextParameterObject
{
	public GameObject obj;
	public float divider = 1f;
	public bool scaleMatchingImage = false;
}
