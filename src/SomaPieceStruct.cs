/*
 * Serializable piece record holding its transform, its cube positions in relative,
 * solution-relative and absolute form, and its original position and rotation.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class SomaPieceStruct
{
	public Transform transform;

	public Vector3[] cubeRelativePositions = new Vector3[0];

	public Vector3[] cubeSolutionRelativePositions = new Vector3[0];

	public Vector3[] cubeAbsolutePositions = new Vector3[0];

	public Vector3 origPosition;

	public Quaternion origRotation;
}
