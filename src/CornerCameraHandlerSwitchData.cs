/*
 * Per-handler record of which host camera it selects, plus its resting size and offset.
 */
using System;
using UnityEngine;

[Serializable]
public class CornerCameraHandlerSwitchData
{
	public int hostCameraIndex;
	public int cameraGroupIndex;
	public Vector2 sizeVector = new Vector2(0.2f, 0.2f);
	public Vector2 offsetVector = new Vector2(0.2f, 0.2f);
}
