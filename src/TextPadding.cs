/*
 * Serializable padding whose constructor also stores the horizontal and vertical sums.
 */
using System;
using UnityEngine;

[Serializable]
public class TextPadding
{
	public int left;
	public int right;
	public int top;
	public int bottom;
	[HideInInspector]
	public int horizontal;
	[HideInInspector]
	public int vertical;

	public TextPadding(int _left, int _right, int _top, int _bottom)
	{
		left = _left;
		right = _right;
		top = _top;
		bottom = _bottom;
		// The sums are computed only here; for example, (8,8,8,9) gives 16 and 17.
		horizontal = left + right;
		vertical = top + bottom;
	}
}
