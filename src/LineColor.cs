/*
 * Serializable color value paired with an overrideProperty flag that is off by default.
 */
using System;
using UnityEngine;

[Serializable]
public class LineColor
{
	public bool overrideProperty;
	public Color color = new Color(0f, 0f, 0f);
}
