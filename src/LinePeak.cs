/*
 * Serializable settings for a line's peak end: color, width, offset, symbol and symbol scale.
 */
using System;
using UnityEngine;

[Serializable]
public class LinePeak
{
	public Color color = new Color(0f, 0f, 0f);
	public float lineWidth = 0.02f;
	public float offset;
	public PeakSymbol symbol = PeakSymbol.None;
	public Vector3 symbolScale = new Vector3(1f, 1f, 1f);
}
