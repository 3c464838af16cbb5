/*
 * Serializable pair of float screen coordinates, built from two floats or from a Vector2's x and
 * y.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ClickPosition : System.Object {

	public float x;
	public float y;

	public ClickPosition( float _x, float _y ) {
		x = _x;
		y = _y;
	}

	public ClickPosition( Vector2 position ) {
		x = position.x;
		y = position.y;
	}

	public ClickPosition() {
		new ClickPosition( 0f, 0f );
	}

}
