/*
 * Applies the inspector-chosen transparency sort mode to this object's camera once at startup, if
 * a camera exists.
 */
using System;

using UnityEngine;


[Serializable]
[AddComponentMenu("Velletia/Set camera transparency sort mode")]
public class SetCameraTransparencySortMode : MonoBehaviour {
	public TransparencySortMode sortMode;
	public void Awake () 
	{
		if (camera)
			camera.transparencySortMode = sortMode;
	}
}
