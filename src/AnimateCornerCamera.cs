/*
 * Turns an animatable float into a choice of corner camera. The float is rounded to an index into
 * states. On each change of index, that state's camera gets its enabled flag and every other
 * camera in the handler is switched off.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimateCornerCamera : MonoBehaviour
{
	public CornerCameraHandler cornerCameraHandler;

	public kCameraControl animatedCamera;

	public float state;

	public AnimateCornerCameraStateStruct[] states = new AnimateCornerCameraStateStruct[0];

	[HideInInspector]
	public Camera[] renderCameras = new Camera[0];

	private float lastState;

	public virtual void Awake()
	{
		if (!cornerCameraHandler)
		{
			Debug.LogWarning("no CornerCameraHandler");
		}
	}

	public virtual void Update()
	{
		int i = default(int);
		if (!cornerCameraHandler)
		{
			return;
		}
		// Rounding lets an animation curve drive the index, e.g. 1.6 selects states[2]. An index
		// outside states leaves the cameras as they are, but it is still stored, so it is not
		// re-checked.
		int stateIndex = (int)Mathf.Round(state);
		if (cornerCameraHandler.GetCornerCameraData(animatedCamera) == null || stateIndex == lastState)
		{
			return;
		}
		if (stateIndex > -1 && stateIndex < states.Length)
		{
			for (i = 0; i < cornerCameraHandler.cameras.Length; i++)
			{
				if (cornerCameraHandler.cameras[i].renderCamera == states[stateIndex].renderCamera)
				{
					cornerCameraHandler.cameras[i].enabled = states[stateIndex].enabled;
				}
				else
				{
					cornerCameraHandler.cameras[i].enabled = false;
				}
			}
		}
		lastState = stateIndex;
	}
}

[Serializable]
public class AnimateCornerCameraStateStruct
{
	public bool enabled;

	public Camera renderCamera;
}
