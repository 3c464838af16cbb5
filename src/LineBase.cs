/*
 * Serializable settings for the base end of a line: color, width, offset, an object reference, and
 * a symbol with its scale.
 */
using System;
using UnityEngine;

[Serializable]
public class LineBase
{
	public Color color = new Color(0f, 0f, 0f);
	public float lineWidth = 0.02f;
	public float offset;
	public GameObject @object;
	public PeakSymbol symbol = PeakSymbol.None;
	public Vector3 symbolScale = new Vector3(1f, 1f, 1f);
}
