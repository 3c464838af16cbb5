/*
 * Serializable symbol scale, default (1,1,1), paired with an overrideProperty flag.
 */
using System;
using UnityEngine;

[Serializable]
public class LineSymbolScale
{
	public bool overrideProperty;
	public Vector3 symbolScale = new Vector3(1f, 1f, 1f);
}
