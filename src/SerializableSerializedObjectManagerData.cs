/*
 * Snapshots a SerializedObjectManager's directory entries and writes them back over the inherited
 * layer. Setup rebuilds the list from empty, and Apply merges it into the manager by index.
 */
using UnityEngine;



using Boo.Lang.Runtime;



[System.Serializable]

public class SerializableSerializedObjectManagerData : SerializableTransformData{

	public SerializedObjectDataDirectory[] data;



	public SerializableSerializedObjectManagerData(){

		// Starting with an empty array rather than null lets Apply's loop run zero times on a
		// snapshot that was never set up.
		data = new SerializedObjectDataDirectory[0];

	}



	//Setup

	public override void Setup(GameObject serializedObjectManagerObject){

		if(serializedObjectManagerObject.GetComponent(typeof(SerializedObjectManager))) Setup((SerializedObjectManager)serializedObjectManagerObject.GetComponent(typeof(SerializedObjectManager)));

		else base.Setup(serializedObjectManagerObject);

	}



	//Apply

	public override void Apply(GameObject serializedObjectManagerObject){

		if(serializedObjectManagerObject.GetComponent(typeof(SerializedObjectManager))) Apply((SerializedObjectManager)serializedObjectManagerObject.GetComponent(typeof(SerializedObjectManager)));

		else base.Apply(serializedObjectManagerObject);

	}



	//Setup

	public virtual void Setup(SerializedObjectManager serializedObjectManager){

		base.Setup(serializedObjectManager.gameObject);

		

		#region Variables

		data = new SerializedObjectDataDirectory[0];
		int i;

		// Each pass concatenates into a new array one element longer, holding a fresh
		// SerializedObjectDataDirectory built from the entry's two references. A manager with 3
		// entries yields data of length 3.
		for(i = 0; i < serializedObjectManager.data.Length; i++) data = (SerializedObjectDataDirectory[])RuntimeServices.AddArrays(typeof(SerializedObjectDataDirectory), data, new SerializedObjectDataDirectory[]{new SerializedObjectDataDirectory(serializedObjectManager.data[i].serializedObject, serializedObjectManager.data[i].@object)});

		#endregion

	}



	//Apply

	public virtual void Apply(SerializedObjectManager serializedObjectManager){

		base.Apply(serializedObjectManager.gameObject);



		#region Variables

		int i;

		// Slots the manager already has are overwritten in place, missing ones are appended, and
		// extra manager entries are never removed. With 4 snapshot entries and 2 in the manager, 2
		// are overwritten and 2 appended. With 2 and 5, entries 2 to 4 keep their values.
		for(i = 0; i < data.Length; i++) if(i < serializedObjectManager.data.Length){

			serializedObjectManager.data[i].serializedObject = data[i].serializedObject;

			serializedObjectManager.data[i].@object = data[i].@object;

		}else serializedObjectManager.data = (SerializedObjectDataDirectory[])RuntimeServices.AddArrays(typeof(SerializedObjectDataDirectory), serializedObjectManager.data, new SerializedObjectDataDirectory[]{new SerializedObjectDataDirectory(data[i].serializedObject, data[i].@object)});

		#endregion

	}

}
