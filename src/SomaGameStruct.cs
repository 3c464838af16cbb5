/*
 * Serializable game setup pairing a solution transform with an array of excluded shapes, empty by
 * default.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class SomaGameStruct
{
	public Transform solution;

	public Transform[] excludedShapes = new Transform[0];
}
