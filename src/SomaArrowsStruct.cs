/*
 * Serializable holder for five arrow transforms: two ends each for X and Z, and a single one for
 * Y.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class SomaArrowsStruct
{
	public Transform arrowXMin;

	public Transform arrowXMax;

	public Transform arrowY;

	public Transform arrowZMin;

	public Transform arrowZMax;
}
