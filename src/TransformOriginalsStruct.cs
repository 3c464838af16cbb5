/*
 * Snapshots a Transform's world and local position, rotation, Euler angles and scale so they can
 * be copied, cleared and reapplied. SetData reads the snapshot from a Transform, Apply writes it
 * back, and the copy constructor clones another snapshot field by field.
 */
using UnityEngine;

[System.Serializable]
public class TransformOriginalsStruct
{
	public Vector3 position;
	public Vector3 localPosition;
	
	public Quaternion rotation;
	public Quaternion localRotation;

	public Vector3 eulerAngles;
	public Vector3 localEulerAngles;

	public Vector3 localScale;
	
	public TransformOriginalsStruct ()
	{
		ResetData ();
	}
	
	public TransformOriginalsStruct (TransformOriginalsStruct transformOriginalsStruct)
	{
		position = transformOriginalsStruct.position;
		localPosition = transformOriginalsStruct.localPosition;
	
		rotation = transformOriginalsStruct.rotation;
		localRotation = transformOriginalsStruct.localRotation;
		
		eulerAngles = transformOriginalsStruct.eulerAngles;
		localEulerAngles = transformOriginalsStruct.localEulerAngles;
		
		localScale = transformOriginalsStruct.localScale;
	}
	
	/// <summary>
	/// Clears the snapshot to zero vectors and identity rotations; localScale also becomes zero,
	/// not one.
	/// </summary>
	public virtual void ResetData ()
	{
		position = Vector3.zero;
		localPosition = Vector3.zero;
	
		rotation = Quaternion.identity;
		localRotation = Quaternion.identity;
		
		eulerAngles = Vector3.zero;
		localEulerAngles = Vector3.zero;
		
		localScale = Vector3.zero;
	}
	
	public virtual void SetData (Transform t)
	{
		position = t.position;
		localPosition = t.localPosition;
	
		rotation = t.rotation;
		localRotation = t.localRotation;
		
		eulerAngles = t.eulerAngles;
		localEulerAngles = t.localEulerAngles;		
		
		localScale = t.localScale;
	}
	
	/// <summary>
	/// Each world-space write follows its local one and overrides it, so position and eulerAngles
	/// decide the final placement and rotation; localScale is written last.
	/// </summary>
	public virtual void Apply (Transform t)
	{	
		t.localPosition = localPosition;
		t.position = position;
	
		t.localRotation = localRotation;
		t.rotation = rotation;
		
		t.localEulerAngles = localEulerAngles;
		t.eulerAngles = eulerAngles;
		
		t.localScale = localScale;
	}
}
