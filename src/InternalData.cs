/*
 * Unity component holding one InternalFileStruct, created in its constructor.
 */
using UnityEngine;

[System.Serializable]
public class InternalData : MonoBehaviour {
	public 	InternalFileStruct 	internalFiles;
	
	public InternalData() {
		internalFiles = new InternalFileStruct();
	}
}
