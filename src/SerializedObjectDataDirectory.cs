/*
 * Entry that pairs a transform snapshot with its scene GameObject, together with a name and four
 * boolean flags that default to false.
 */
using System;
using UnityEngine;
 
[Serializable()]
public class SerializedObjectDataDirectory {		

	public string name;
	public bool addTransform;
	public bool resetTransformList;
	public bool updateSerializedObject;
	public bool restoreSerializedData;
	public SerializableTransformData serializedObject;
	public GameObject @object;
	
	/// <summary>
	/// Only the two references are set here, so name stays null.
	/// </summary>
	public SerializedObjectDataDirectory(SerializableTransformData _serializedObject, GameObject _object) {
		serializedObject = _serializedObject;
		@object = _object;
	}	
}
