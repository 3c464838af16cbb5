using System;
using UnityEngine;

/// <summary>
/// Pairs a Vector3 visibility point, which defaults to the origin, with an override flag.
/// </summary>
[Serializable]
public class TextSettingVisibilityPoint
{
	public TextSettingVisibilityPoint()
	{
		visibilityPoint = Vector3.zero;
	}

	public bool overrideProperty;
	public Vector3 visibilityPoint;
}
