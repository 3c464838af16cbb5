/*
 * Serializable tint color, default mid-grey, paired with an overrideProperty flag.
 */
using System;
using UnityEngine;

[Serializable]
public class LineSettingMaterialTintColor
{
	public bool overrideProperty;
	public Color materialTintColor = new Color(0.5f, 0.5f, 0.5f);
}
