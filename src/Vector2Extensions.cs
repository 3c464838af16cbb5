using UnityEngine;

/// <summary>
/// Copies of a vector with one component replaced, for assigning to properties such as
/// RectTransform.anchorMin in one expression.
/// </summary>
public static class Vector2Extensions
{
	public static Vector2 SetX(this Vector2 v, float x)
	{
		v.x = x;
		return v;
	}

	public static Vector2 SetY(this Vector2 v, float y)
	{
		v.y = y;
		return v;
	}
}
