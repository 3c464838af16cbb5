/*
 * Collects line and arrow records and draws them as gizmos. It runs in edit mode, so records and
 * drawing also work outside play. Lines are drawn directly. Arrows need a kCameraManager, which
 * Update looks up in the scene until one is found. Records pile up until Clear empties them.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class TransformDebuggerData
{
	public TransformDebuggerDataType type;

	public Vector3 positionFrom;

	public Vector3 positionTo;

	public Color color;

	/// <summary>
	/// The Line default is overwritten by _type on the next assignments, so the passed type always
	/// wins.
	/// </summary>
	public TransformDebuggerData(Vector3 _positionFrom, Vector3 _positionTo, TransformDebuggerDataType _type, Color _color)
	{
		type = TransformDebuggerDataType.Line;
		positionFrom = _positionFrom;
		positionTo = _positionTo;
		type = _type;
		color = _color;
	}
}

[Serializable]
[ExecuteInEditMode]
public class TransformDebugger : MonoBehaviour
{
	public TransformDebuggerData[] data;

	/// <summary>
	/// Found lazily by UpdateReferences; until then, arrow records are skipped.
	/// </summary>
	private kCameraManager cameraManager;

	public TransformDebugger()
	{
		data = new TransformDebuggerData[0];
	}

	public virtual void Start()
	{
	}

	public virtual void Clear()
	{
		data = new TransformDebuggerData[0];
	}

	/// <summary>
	/// Arrows with identical endpoints are skipped, so no zero-length arrow is drawn.
	/// </summary>
	public virtual void OnDrawGizmos()
	{
		int i = 0;
		for (i = 0; i < data.Length; i++)
		{
			if (data[i].type == TransformDebuggerDataType.Line)
			{
				Gizmos.color = data[i].color;
				Gizmos.DrawLine(data[i].positionFrom, data[i].positionTo);
			}
			if (data[i].type == TransformDebuggerDataType.Arrow && (bool)cameraManager && !(data[i].positionFrom == data[i].positionTo))
			{
				cameraManager.DrawDebugArrow(data[i].positionFrom, data[i].positionTo, data[i].color);
			}
		}
	}

	public virtual void AddLine(Vector3 positionFrom, Vector3 positionTo)
	{
		AddLine(positionFrom, positionTo, Color.white);
	}

	public virtual void AddLine(Vector3 positionFrom, Vector3 positionTo, Color color)
	{
		// Each add copies the whole array, so cost grows with the number of stored records.
		data = (TransformDebuggerData[])RuntimeServices.AddArrays(typeof(TransformDebuggerData), data, new TransformDebuggerData[1]
		{
			new TransformDebuggerData(positionFrom, positionTo, TransformDebuggerDataType.Line, color)
		});
	}

	public virtual void AddArrow(Vector3 positionFrom, Vector3 positionTo)
	{
		AddArrow(positionFrom, positionTo, Color.white);
	}

	public virtual void AddArrow(Vector3 positionFrom, Vector3 positionTo, Color color)
	{
		data = (TransformDebuggerData[])RuntimeServices.AddArrays(typeof(TransformDebuggerData), data, new TransformDebuggerData[1]
		{
			new TransformDebuggerData(positionFrom, positionTo, TransformDebuggerDataType.Arrow, color)
		});
	}

	public virtual void Update()
	{
		UpdateReferences();
	}

	public virtual void UpdateReferences()
	{
		// The scene search repeats every Update until a manager is found.
		if (!(bool)cameraManager)
		{
			cameraManager = (kCameraManager)UnityEngine.Object.FindObjectOfType(typeof(kCameraManager));
		}
	}
}
