/*
 * Base snapshot that records a GameObject's world and local transform values, applies them back,
 * and keeps a separately grown list of extra transform records.
 */
using UnityEngine;
using System;

[Serializable()]
public class SerializableTransformData : ScriptableObject {

	public Vector3 position;
	public Quaternion rotation; 
	public Vector3 localPosition;
	public Quaternion localRotation;
	public Vector3 localScale;
	public SerializableTransformDataObject[] transforms = new SerializableTransformDataObject[0];

	virtual public void Setup(GameObject @object) {
		position = @object.transform.position;
		rotation = @object.transform.rotation;
		localPosition = @object.transform.localPosition;
		localRotation = @object.transform.localRotation;
		localScale = @object.transform.localScale;
	}

	/// <summary>
	/// Local values are written after the world ones, so localPosition and localRotation decide the
	/// final pose when the two sets disagree.
	/// </summary>
	virtual public void Apply(GameObject @object) {
		@object.transform.position = position;
		@object.transform.rotation = rotation;
		@object.transform.localPosition = localPosition;
		@object.transform.localRotation = localRotation;
		@object.transform.localScale = localScale;
	}
	
	public virtual void ResetTransformList() {
		transforms = new SerializableTransformDataObject[0];
	}

	/// <summary>
	/// Grows the array by one on each call. With two records stored, a new array of three is made,
	/// the old entries are copied in, and the new record goes at index 2.
	/// </summary>
	public virtual void AddPosition(Vector3 position, Quaternion rotation, Vector3 localPosition, Quaternion localRotation, Vector3 localScale) {
		SerializableTransformDataObject[] newTransforms = new SerializableTransformDataObject[transforms.Length + 1];
		transforms.CopyTo(newTransforms, 0);
		newTransforms[transforms.Length] = new SerializableTransformDataObject(position, rotation, localPosition, localRotation, localScale);
		transforms = newTransforms;
	}
}
