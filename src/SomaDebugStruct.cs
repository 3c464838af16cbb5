/*
 * Serializable debug toggle with two colours, black and red by default.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class SomaDebugStruct
{
	public bool enabled;

	public Color debugColor1 = Color.black;

	public Color debugColor2 = Color.red;
}
