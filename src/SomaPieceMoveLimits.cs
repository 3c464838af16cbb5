/*
 * Serializable per-axis limits holding one Vector2 each for X, Y and Z.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class SomaPieceMoveLimits
{
	public Vector2 x;

	public Vector2 y;

	public Vector2 z;
}
