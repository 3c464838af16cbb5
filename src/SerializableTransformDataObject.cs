/*
 * Plain serializable record of one world and local transform pose, used as an element of the
 * transforms list.
 */
using UnityEngine;
using System;

[Serializable()]
public class SerializableTransformDataObject {

	public Vector3 position;
	public Quaternion rotation; 
	public Vector3 localPosition;
	public Quaternion localRotation;
	public Vector3 localScale;
	
	/// <summary>
	/// Copies each argument into its field unchanged.
	/// </summary>
	public SerializableTransformDataObject(Vector3 _position, Quaternion _rotation, Vector3 _localPosition, Quaternion _localRotation, Vector3 _localScale) {
		position = _position;
		rotation = _rotation; 
		localPosition = _localPosition;
		localRotation = _localRotation;
		localScale = _localScale;
	}	
}
