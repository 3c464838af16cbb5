/*
 * Holds a device name and the ids of its scenes, starting with an empty scene list.
 */
using UnityEngine;

[System.Serializable]
public class TextStructureManagerJsonSceneStruct {
	public string deviceName;
	public string[] scenes;
	
	public TextStructureManagerJsonSceneStruct() {
		scenes = new string[0];
	}
}
