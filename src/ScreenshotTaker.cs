/*
 * Runs a free-fly camera and screenshot capture alongside the camera returned by
 * k.cameraManager.GetCurrentCamera(). While functions are active, each Update parses the text
 * fields into camera values, moves and turns this transform, toggles cameras on the C key and
 * starts TakeScreenshot. Leaving that mode restores the other camera and the UI once. A space
 * release saves and changes antialiasing, and the next frame's coroutine captures and restores it.
 * Registered reflection objects are messaged whenever screenshot mode flips.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using RenderSharp;
using UnityEngine;

[Serializable]
public class ScreenshotTaker : MonoBehaviour
{
	public Camera cam;
	/// <summary>
	/// Passed to Application.CaptureScreenshot as the resolution multiplier; it also decides the
	/// antialiasing used during capture.
	/// </summary>
	public int superSize;
	public float cameraMovementSpeed = 1f;
	public float cameraLookAroundSpeed = 2f;
	public float nearClipPlanePosition;
	public float farClipPlanePosition;
	public float fieldOfView = 60f;
	/// <summary>
	/// These text mirrors of the settings are parsed back on every active frame and rewritten by
	/// AdjustCameraSettings.
	/// </summary>
	[HideInInspector]
	public string superSizeValue = string.Empty;
	[HideInInspector]
	public string cameraMovementSpeedValue = string.Empty;
	[HideInInspector]
	public string cameraLookAroundSpeedValue = string.Empty;
	[HideInInspector]
	public string nearClipPlaneValue = string.Empty;
	[HideInInspector]
	public string farClipPlaneValue = string.Empty;
	[HideInInspector]
	public string fieldOfViewValue = string.Empty;
	private bool freeFlyCameraIsActive;
	private bool functionsAreActive;
	private int parsedIntNumber;
	private float parsedFloatNumber;
	/// <summary>
	/// Set during capture so that the next active Update turns k.testMode back on.
	/// </summary>
	private bool turnOnTestMode;
	private bool turnOnGUI;
	private bool showSettings;
	private GameObject[] mirrorReflections = new GameObject[0];
	private GameObject[] reflectionControls = new GameObject[0];
	private bool reflectionSettingsEnabled;
	/// <summary>
	/// Marks that antialiasing was changed; currentAA holds the value to restore afterwards.
	/// </summary>
	private bool qualitySettingsSet;
	private int currentAA;

	/// <summary>
	/// Builds a new, larger array each time and does not check for duplicates, so an object added
	/// twice gets every message twice.
	/// </summary>
	public void AddMirrorReflection(GameObject _object)
	{
		mirrorReflections = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), mirrorReflections, new GameObject[1]{_object});
	}

	public void AddReflectionControl(GameObject _object)
	{
		reflectionControls = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), reflectionControls, new GameObject[1]{_object});
	}

	/// <summary>
	/// Leaves reflectionSettingsEnabled unchanged, so a later call asking for that same state sends
	/// nothing.
	/// </summary>
	public void ResetScreenshotReflections()
	{
		mirrorReflections = new GameObject[0];
		reflectionControls = new GameObject[0];
	}

	/// <summary>
	/// Unity calls this before a camera on this object renders; when the current camera clears only
	/// depth and has a background texture, that texture is drawn into the active target first.
	/// </summary>
	public void OnPreRender()
	{
		if (typeof(kService) != null)
		{
			kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();
			if (currentCamera.GetComponent<Camera>().clearFlags == CameraClearFlags.Depth)
			{
				if (currentCamera.backgroundTexture)
				{
					Graphics.Blit(currentCamera.backgroundTexture, RenderTexture.active);
				}
			}
		}
	}

	public bool GetFreeFlyCameraStatus()
	{
		return freeFlyCameraIsActive;
	}

	/// <summary>
	/// showSettings starts false, so settings are copied only on an activation that follows a
	/// deactivation.
	/// </summary>
	public void ActivateFunctions(bool value)
	{
		functionsAreActive = value;
		if (value && showSettings && typeof(kService) != null)
		{
			showSettings = false;
			AdjustCameraSettings(k.cameraManager.GetCurrentCamera().GetComponent<Camera>());
		}
		else if (!value)
		{
			showSettings = true;
		}
	}

	public void Update()
	{
		if (k.control)
		{
			// This block reruns every frame. Reflection messages go out only on a change, but full
			// screen and hiding are reapplied each frame, and a new coroutine starts each frame.
			if (functionsAreActive)
			{
				SetScreenshotReflectionSettings(true);
				turnOnGUI = true;
				k.control.SetFullScreen(true);
				k.watermark.HideImmediate();
				k.menuButtonBar.HideImmediate();
				if (turnOnTestMode)
				{
					turnOnTestMode = false;
					k.testMode.enabled = true;
				}
				ChangeCameraSettings();
				TranslateCamera();
				SwitchToFreeFlyCamera();
				RotateCamera();
				StartCoroutine(TakeScreenshot());
			}
			else if (turnOnGUI)
			{
				SetScreenshotReflectionSettings(false);
				turnOnGUI = false;
				k.control.SetFullScreen(false);
				k.watermark.Show();
				k.menuButtonBar.Show();
				SwitchBetweenCameras(false, true, false);
			}
		}
		else
		{
			// Without k.control every flag resets and the registered reflection objects are
			// dropped.
			functionsAreActive = false;
			freeFlyCameraIsActive = false;
			ResetScreenshotReflections();
		}
	}

	/// <summary>
	/// Text that fails to parse keeps the current value. Clip planes and field of view are written
	/// to cam directly; the *Position fields stay unchanged.
	/// </summary>
	public void ChangeCameraSettings()
	{
		if (int.TryParse(superSizeValue, out parsedIntNumber))
		{
			superSize = parsedIntNumber;
		}
		if (float.TryParse(cameraMovementSpeedValue, out parsedFloatNumber))
		{
			cameraMovementSpeed = parsedFloatNumber;
		}
		if (float.TryParse(cameraLookAroundSpeedValue, out parsedFloatNumber))
		{
			cameraLookAroundSpeed = parsedFloatNumber;
		}
		if (float.TryParse(nearClipPlaneValue, out parsedFloatNumber))
		{
			cam.nearClipPlane = parsedFloatNumber;
		}
		if (float.TryParse(farClipPlaneValue, out parsedFloatNumber))
		{
			cam.farClipPlane = parsedFloatNumber;
		}
		if (float.TryParse(fieldOfViewValue, out parsedFloatNumber))
		{
			cam.fieldOfView = parsedFloatNumber;
		}
	}

	public void TranslateCamera()
	{
		// Movement is counted per frame, not per second; for example, speed 1 with Shift held
		// moves 3 local units each frame.
		float stepSize = cameraMovementSpeed;
		if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
		{
			stepSize *= 3f;
		}
		if (Input.GetKey("up") || Input.GetKey("w"))
		{
			transform.Translate(Vector3.forward * stepSize);
		}
		if (Input.GetKey("down") || Input.GetKey("s"))
		{
			transform.Translate(Vector3.back * stepSize);
		}
		if (Input.GetKey("left") || Input.GetKey("a"))
		{
			transform.Translate(Vector3.left * stepSize);
		}
		if (Input.GetKey("right") || Input.GetKey("d"))
		{
			transform.Translate(Vector3.right * stepSize);
		}
		if (Input.GetKey("e"))
		{
			transform.Translate(Vector3.up * stepSize);
		}
		if (Input.GetKey("q"))
		{
			transform.Translate(Vector3.down * stepSize);
		}
		// A middle-button drag pans opposite to the mouse: moving the mouse right shifts the
		// camera left.
		if (Input.GetMouseButton(2))
		{
			transform.Translate(Vector3.left * stepSize * Input.GetAxis("Mouse X"));
			transform.Translate(Vector3.down * stepSize * Input.GetAxis("Mouse Y"));
		}
	}

	public void SwitchToFreeFlyCamera()
	{
		// Acts on key release. If free-fly is already on, control goes back to the other camera;
		// otherwise this camera first copies the current camera's pose and settings.
		if (Input.GetKeyUp("c") && typeof(kService) != null)
		{
			if (freeFlyCameraIsActive)
			{
				SwitchBetweenCameras(false, true, false);
				return;
			}
			kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();
			transform.position = currentCamera.transform.position;
			transform.rotation = currentCamera.transform.rotation;
			AdjustCameraSettings(currentCamera.GetComponent<Camera>());
			SwitchBetweenCameras(true, false, true);
		}
	}

	public void SwitchBetweenCameras(bool ffCam, bool curCam, bool ffIsActive)
	{
		cam.enabled = ffCam;
		k.cameraManager.GetCurrentCamera().GetComponent<Camera>().enabled = curCam;
		freeFlyCameraIsActive = ffIsActive;
	}

	/// <summary>
	/// Writing the values back as text makes the next parse reproduce them instead of restoring the
	/// old text.
	/// </summary>
	public void AdjustCameraSettings(Camera currentCamera)
	{
		cam.nearClipPlane = nearClipPlanePosition = currentCamera.nearClipPlane;
		cam.farClipPlane = farClipPlanePosition = currentCamera.farClipPlane;
		cam.fieldOfView = fieldOfView = currentCamera.fieldOfView;
		cam.cullingMask = currentCamera.cullingMask;
		cam.backgroundColor = currentCamera.backgroundColor;
		cam.clearFlags = currentCamera.clearFlags;
		superSizeValue = superSize.ToString();
		cameraMovementSpeedValue = cameraMovementSpeed.ToString();
		cameraLookAroundSpeedValue = cameraLookAroundSpeed.ToString();
		nearClipPlaneValue = nearClipPlanePosition.ToString();
		farClipPlaneValue = farClipPlanePosition.ToString();
		fieldOfViewValue = fieldOfView.ToString();
	}

	public void RotateCamera()
	{
		if (Input.GetMouseButton(1))
		{
			// Mouse X yaws, and Mouse Y pitches with its sign flipped; speed 2 with Mouse X 0.5
			// adds 1 degree of yaw. Pitch is not clamped.
			float y = cameraLookAroundSpeed * Input.GetAxis("Mouse X");
			float x = cameraLookAroundSpeed * Input.GetAxis("Mouse Y");
			transform.eulerAngles = transform.eulerAngles + new Vector3(-x, y, 0f);
		}
	}

	public void SetScreenshotReflectionSettings(bool _enabled)
	{
		int i = 0;
		// Messages are sent only when the requested state differs from the last one sent.
		if (typeof(kService) != null && reflectionSettingsEnabled != _enabled)
		{
			reflectionSettingsEnabled = _enabled;
			i = 0;
			while (i < mirrorReflections.Length)
			{
				mirrorReflections[i].SendMessage("SetScreenshotReflectionSettings", _enabled);
				i++;
			}
			i = 0;
			while (i < reflectionControls.Length)
			{
				reflectionControls[i].SendMessage("SetScreenshotReflectionSettings", _enabled);
				i++;
			}
		}
	}

	public IEnumerator TakeScreenshot()
	{
		// Second step, on the frame after space: turn off test mode, capture, then restore the
		// saved antialiasing.
		if (qualitySettingsSet)
		{
			turnOnTestMode = true;
			qualitySettingsSet = false;
			k.testMode.enabled = false;
			yield return StartCoroutine("CaptureScreenshot");
			QualitySettings.antiAliasing = currentAA;
		}
		// First step: save antialiasing, then set it to 8 when superSize is 1 or less and 0
		// otherwise; superSize 2 gives 0.
		if (Input.GetKeyUp("space") && (bool)k.testMode)
		{
			currentAA = QualitySettings.antiAliasing;
			QualitySettings.antiAliasing = ((superSize <= 1) ? 8 : 0);
			qualitySettingsSet = true;
		}
		yield break;
	}

	public void CaptureScreenshot()
	{
		// The file name joins "Screenshot", the elapsed time and a random value, and the file is
		// saved under the data folder.
		Application.CaptureScreenshot(Application.dataPath + "/Screenshot" + Time.time + UnityEngine.Random.value + ".png", superSize);
		RenderSharp.Debug.Log("Screenshot is saved to " + Application.dataPath);
	}
}
