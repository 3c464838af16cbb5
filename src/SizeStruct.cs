/*
 * Serializable pair of float width and height values, set together by the two-argument
 * constructor.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SizeStruct : System.Object {

	public float width;
	public float height;

	public SizeStruct( float _width, float _height ) {
		width = _width;
		height = _height;
	}

	public SizeStruct() {
		new SizeStruct( 0f, 0f );
	}

}
