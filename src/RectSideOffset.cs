/*
 * Serializable per-side integer margins. The constructor also stores the left+right and top+bottom
 * sums, which later edits to the sides do not refresh.
 */
using System;
using UnityEngine;

[System.Serializable]
public class RectSideOffset : System.Object {

	[HideInInspector]
	public int horizontal;
	[HideInInspector]
	public int vertical;
	public int left;
	public int right;
	public int top;
	public int bottom;

	public RectSideOffset( int _left, int _right, int _top, int _bottom ) {
		left = _left;
		right = _right;
		top = _top;
		bottom = _bottom;

		// Example: sides 4, 6, 2, 3 give horizontal 10 and vertical 5.
		horizontal = left + right;
		vertical = top + bottom;
	}

	public RectSideOffset() {
		new RectSideOffset( 0, 0, 0, 0 );
	}

}
