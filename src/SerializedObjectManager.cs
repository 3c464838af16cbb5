/*
 * Component that runs in both edit and play mode, holding an array of snapshot entries and two
 * flags; its Main is empty.
 */
using System;
using UnityEngine;
 
[Serializable()]
[ExecuteInEditMode()]
public class SerializedObjectManager: MonoBehaviour {
	
	/// <summary>
	/// Being static, this value is shared by all instances.
	/// </summary>
	[NonSerialized()]
	static public string version = "1.0.1";
	
	public bool updateSerializedObject;
	public bool restoreSerializedData;
	public SerializedObjectDataDirectory[] data = new SerializedObjectDataDirectory[0];

	virtual public void Main() {
 
	}
}
