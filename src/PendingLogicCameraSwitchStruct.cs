/*
 * Holds a camera name and a delay for a pending camera switch; the constructor only stores both.
 */
using UnityEngine;
using System;

[Serializable]
public class PendingLogicCameraSwitchStruct {
	public string cameraName;
	public float delay;
	
	public PendingLogicCameraSwitchStruct (string _cameraName, float _delay)
	{
		cameraName = String.Empty;
		cameraName = _cameraName;
		delay = _delay;
	}
}
