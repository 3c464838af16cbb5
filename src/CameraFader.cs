/*
 * Drives a full-screen GUITexture overlay whose alpha is eased each frame from fromAlpha to
 * toAlpha, to cover a camera change with a solid color, a texture or a live render of a cloned
 * source camera. The Setup overloads all funnel into the five-argument Setup, which stores the
 * cameras, method, state and speed and prepares color, texture, layer and anaglyph; DoFading then
 * starts the interpolation that Update runs. A fade-out that reaches its target turns into a
 * fade-in through DoFadingIn, and a fade-in that reaches zero calls EndFading, which hides the
 * overlay, notifies the camera manager and destroys the temporary camera. For CameraView,
 * GetRenderTexture clones the source camera into a RenderTexture, and UpdateTemporaryCamera can
 * make that clone follow a camera and stop rendering while it is still.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

using Object = UnityEngine.Object;

[Serializable]
public class CameraFader : MonoBehaviour
{
/// <summary>
/// Number written into the temporary camera's name by GetRenderTexture.
/// </summary>
public  int index;

/// <summary>
/// Interpolation start and end alphas, set by SetAlpha(state, alpha) and by DoFadingIn for the
/// second half.
/// </summary>
public  float fromAlpha;

public  float toAlpha;

public  kCameraControl sourceCamera;

public  kCameraControl targetCamera;

public  FadingMethod method = FadingMethod.None;

/// <summary>
/// FadingOut rises toward the maximum alpha and then flips to FadingIn; FadingIn falls to 0 and
/// then ends the fade.
/// </summary>
public  FadingState state = FadingState.None;

/// <summary>
/// Progress per second added to smoothTime; with speed 2 each half of a fade takes about half a
/// second, and speed 0 or below freezes the fade.
/// </summary>
public  float speed = 1f;

public  bool followSourceCamera;

public  bool followTargetCamera;

/// <summary>
/// When false, Update leaves smoothTime alone and UpdateTransition pushes nothing, so smoothTime
/// must be driven from outside.
/// </summary>
public  bool freeInterpolation = true;

public  bool useAnaglyph;

/// <summary>
/// doFading, endFading and setup are one-shot triggers that Update runs and clears on the next
/// frame.
/// </summary>
public  bool doFading;

public  bool endFading;

public  bool setup;

/// <summary>
/// Progress of the current half in 0..1; Update stops interpolating once it passes 1.
/// </summary>
public  float smoothTime;

private  bool fading;

private  float currentAlpha;

private  Texture2D solidFaderTexture;

private  kCameraControl temporaryCamera;

/// <summary>
/// Snapshot of the clone's view settings from the last update, compared by IsTemporaryCameraStill
/// to detect change.
/// </summary>
private  CameraOriginalsStruct temporaryCameraOriginals = new CameraOriginalsStruct();

private  kCameraManager cameraManager;

private  TransitionStruct transition;

/// <summary>
/// Undefined compares against the snapshot, Active always counts as moving and Passive always
/// counts as still.
/// </summary>
private  CameraFaderRenderMode renderMode = CameraFaderRenderMode.Undefined;

/// <summary>
/// Later methods use GetComponent&lt;GUITexture&gt;() mostly unchecked, so Awake makes sure the
/// component exists and starts it hidden.
/// </summary>
public virtual void Awake()
{
	solidFaderTexture = (Texture2D) Resources.Load(kConstants.CAMERA_FADER_SOLID_TEXTURE, typeof(Texture2D));

	cameraManager = (kCameraManager) FindObjectOfType(typeof(kCameraManager));

	if (GetComponent<GUITexture>() == null)
	{
		gameObject.AddComponent(typeof(GUITexture));
	}

	GetComponent<GUITexture>().enabled = false;

	AlignToScreen();
}

public virtual void Update()
{
	// Triggers run in this order, so with doFading and setup both set, DoFading runs before Setup
	// in the same frame.
	if (doFading)
	{
		DoFading();

		doFading = false;
	}

	if (endFading)
	{
		EndFading();

		endFading = false;
	}

	if (setup)
	{
		Setup();

		setup = false;
	}

	if (fading)
	{
		if (speed > 0)
		{
			// SmoothStep clamps its input, so a step that overshoots 1 still lands exactly on
			// toAlpha before this block stops running.
			if (smoothTime <= 1f)
			{
				if (freeInterpolation)
				{
					smoothTime += Time.deltaTime * speed;
				}

				// Eased progress: with fromAlpha 0, toAlpha 1 and smoothTime 0.25, SmoothStep
				// gives 0.25²·(3−2·0.25) = 0.156, so the alpha is 0.156.
				currentAlpha = Mathf.Lerp(fromAlpha, toAlpha, Mathf.SmoothStep(0f, 1f, smoothTime));

				if (GetComponent<GUITexture>())
				{
					Color fadeColor = GetComponent<GUITexture>().color;

					fadeColor.a = currentAlpha;

					GetComponent<GUITexture>().color = fadeColor;
				}

				// The alpha is read back from the texture, and being within 0.001 of the target
				// counts as arrival; a fade-out then restarts as a fade-in, and a fade-in ends.
				if (Mathf.Abs((float) GetComponent<GUITexture>().color.a - toAlpha) < 0.001f)
				{
					if (state == FadingState.FadingOut)
					{
						DoFadingIn();
					}
					else if (state == FadingState.FadingIn)
					{
						EndFading();
					}
				}

				// A new coroutine is started every frame while following, so the clone is
				// re-synced each frame.
				if (followSourceCamera || followTargetCamera) StartCoroutine_Auto(UpdateTemporaryCamera());

				UpdateTransition();
			}
		}
	}

	// The overlay only draws while its alpha is positive, which keeps a fully faded overlay from
	// rendering.
	if ((float) GetComponent<GUITexture>().color.a > 0)
	{
		GetComponent<GUITexture>().enabled = true;
	}
	else
	{
		GetComponent<GUITexture>().enabled = false;
	}
}

/// <summary>
/// Restarts smoothTime for the second half, going from the alpha reached down to 0, and tells the
/// manager the fade-out has completed.
/// </summary>
public virtual void DoFadingIn()
{
	state = FadingState.FadingIn;

	fromAlpha = GetComponent<GUITexture>().color.a;
	toAlpha = 0;

	smoothTime = 0;

	if (cameraManager) cameraManager.OnFadedOut(this);
}

/// <summary>
/// Leaves state, fromAlpha and toAlpha untouched, so Setup or the public fields must have set them
/// first.
/// </summary>
public virtual void DoFading()
{
	GetComponent<GUITexture>().enabled = true;

	smoothTime = 0;

	currentAlpha = fromAlpha;

	fading = true;
}

public virtual void SetRenderMode(CameraFaderRenderMode _renderMode)
{
	RenderSharp.Debug.Log(RuntimeServices.op_Addition(gameObject.name + " - SetRenderMode" + " ", _renderMode.ToString()));

	renderMode = _renderMode;
}

/// <summary>
/// Pauses or resumes the fade without resetting smoothTime.
/// </summary>
public virtual void SetFading(bool enabled)
{
	fading = enabled;
}

/// <summary>
/// Can also end a fade early through the endFading trigger; the clone stops rendering at once and
/// is destroyed at the end of the frame.
/// </summary>
public virtual void EndFading()
{
	state = FadingState.None;

	fading = false;

	Color fadeColor = GetComponent<GUITexture>().color;

	fadeColor.a = 0;

	GetComponent<GUITexture>().color = fadeColor;

	GetComponent<GUITexture>().enabled = false;

	if (cameraManager) cameraManager.OnFadedIn(this);

	if (temporaryCamera)
	{
		followSourceCamera = false;

		followTargetCamera = false;

		temporaryCamera.enabled = false;

		temporaryCamera.GetComponent<Camera>().enabled = false;
	}

	StartCoroutine_Auto(DestroyTemporaryCamera());
}

/// <summary>
/// Does nothing without a target camera; with no source, the target serves as both.
/// </summary>
public virtual void Setup()
{
	if (targetCamera != null)
	{
		if (sourceCamera != null)
		{
			Setup(sourceCamera, targetCamera, method, speed, state);
		}
		else
		{
			Setup(targetCamera, method, speed, state);
		}
	}
}

public virtual void Setup(kCameraControl targetCamera, FadingMethod method)
{
	Setup(targetCamera, targetCamera, method);
}

public virtual void Setup(kCameraControl sourceCamera, kCameraControl targetCamera, FadingMethod method)
{
	// Speed is taken from the target camera's fadingSpeed.
	Setup(sourceCamera, targetCamera, method, targetCamera.fadingSpeed);
}

public virtual void Setup(kCameraControl targetCamera, FadingMethod method, float speed)
{
	Setup(targetCamera, targetCamera, method, speed);
}

public virtual void Setup(kCameraControl sourceCamera, kCameraControl targetCamera, FadingMethod method, float speed)
{
	// State comes from the method; with FadingMethod.None the previous state is kept.
	SetState(method);

	Setup(sourceCamera, targetCamera, method, speed, state);
}

public virtual void Setup(kCameraControl targetCamera, FadingMethod method, float speed, FadingState state)
{
	Setup(targetCamera, targetCamera, method, speed, state);
}

/// <summary>
/// Order matters here: SetTexture creates the temporary camera for CameraView, which SetupAnaglyph
/// then needs, and the alpha is zeroed so nothing shows until DoFading is called.
/// </summary>
public virtual void Setup(kCameraControl sourceCamera, kCameraControl targetCamera, FadingMethod method, float speed, FadingState state)
{
	this.sourceCamera = sourceCamera;

	this.targetCamera = targetCamera;

	this.method = method;

	this.state = state;

	SetSpeed(speed);

	SetAlpha(state);

	SetColor(method, sourceCamera);

	Color fadeColor = GetComponent<GUITexture>().color;

	fadeColor.a = 0;

	GetComponent<GUITexture>().color = fadeColor;

	SetTexture(method, sourceCamera);

	// A layer of -1 from the manager leaves the current layer unchanged (see SetLayer).
	SetLayer(k.cameraManager.GetFirstUnrenderedLayer());

	AlignToScreen();

	SetupAnaglyph();

	SetActive(true);
}

public virtual void SetupAnaglyph()
{
	// Needs the global anaglyph switch, the useAnaglyph flag and a clone from GetRenderTexture;
	// each call adds another kAnaglyph component.
	if (k.anaglyph.activated && temporaryCamera && useAnaglyph)
	{
		kAnaglyph anaglypher = (kAnaglyph) gameObject.AddComponent(typeof(kAnaglyph));

		anaglypher.activated = true;

		anaglypher.AttachToCamera(temporaryCamera, true);

		anaglypher.ResizeTextures(Screen.width, Screen.height);
	}
}

public virtual void Setup(FadingStruct _fadingStruct)
{
	// Only toCamera is used, as both source and target.
	Setup(_fadingStruct.toCamera, _fadingStruct.method, _fadingStruct.speed);
}

public virtual void SetTransition(TransitionStruct _transition)
{
	transition = _transition;
}

public virtual void UpdateTransition()
{
	if (transition != null && freeInterpolation)
	{
		// CameraView fades in a single pass, so its progress maps straight onto the transition.
		if (method == FadingMethod.CameraView)
		{
			transition.smoothTime = smoothTime;
		}

		// Solid and texture fades take two passes, each mapped to half the transition: smoothTime
		// 0.4 gives 0.2 while fading out and 0.7 while fading in; any other state gives 0.
		if (method == FadingMethod.SolidColor || method == FadingMethod.Texture)
		{
			float relativeSmoothTime = default(float);

			if (state == FadingState.FadingOut)
			{
				relativeSmoothTime = smoothTime * 0.5f;
			}
			else if (state == FadingState.FadingIn)
			{
				relativeSmoothTime = 0.5f + smoothTime * 0.5f;
			}

			transition.smoothTime = relativeSmoothTime;
		}
	}

	// Fog is copied from the source on every call, whether or not a transition is set.
	if (temporaryCamera != null && sourceCamera != null) temporaryCamera.fogSettings = sourceCamera.fogSettings;
}

/// <summary>
/// CameraView starts as a fade-in from the camera image at full alpha down to 0; solid and texture
/// fades start by covering the screen.
/// </summary>
public virtual void SetState(FadingMethod method)
{
	if (method == FadingMethod.SolidColor || method == FadingMethod.Texture)
	{
		state = FadingState.FadingOut;
	}
	else if (method == FadingMethod.CameraView)
	{
		state = FadingState.FadingIn;
	}
}

public virtual void SetActive(bool _active)
{
	gameObject.SetActive(_active);
}

public virtual void SetLayer(int layer)
{
	// A negative layer means none was found, so the current layer is kept.
	if (layer > -1)
	{
		gameObject.layer = layer;
	}
}

/// <summary>
/// Copies only RGB, so the current alpha of the fade survives a color change.
/// </summary>
public virtual void SetColor(Color color)
{
	if (GetComponent<GUITexture>())
	{
		Color fadeColor = GetComponent<GUITexture>().color;
		fadeColor.r = color.r;
		GetComponent<GUITexture>().color = fadeColor;

		fadeColor = GetComponent<GUITexture>().color;
		fadeColor.g = color.g;
		GetComponent<GUITexture>().color = fadeColor;

		fadeColor = GetComponent<GUITexture>().color;
		fadeColor.b = color.b;
		GetComponent<GUITexture>().color = fadeColor;
	}
}

public virtual void SetColor(FadingMethod method)
{
	SetColor(method, null);
}

public virtual void SetColor(FadingMethod method, kCameraControl sourceCamera)
{
	if (method == FadingMethod.Texture)
	{
		SetColor(new Color(0.5f, 0.5f, 0.5f));
	}
	else if (method == FadingMethod.SolidColor)
	{
		// A solid fade uses the source camera's fadingColor, or black when there is no source.
		if (sourceCamera)
		{
			SetColor(sourceCamera.fadingColor);
		}
		else
		{
			SetColor(Color.black);
		}
	}
	else if (method == FadingMethod.CameraView)
	{
		SetColor(new Color(0.5f, 0.5f, 0.5f));
	}
}

public virtual void SetSpeed(float _speed)
{
	speed = _speed;
}

public virtual void SetAlpha(float alpha)
{
	if (GetComponent<GUITexture>())
	{
		// Clamped to 0 and CAMERA_FADER_MAX_ALPHA.
		alpha = ClampAlpha(alpha);

		Color fadeColor = GetComponent<GUITexture>().color;

		fadeColor.a = alpha;

		GetComponent<GUITexture>().color = fadeColor;
	}
}

public virtual float ClampAlpha(float alpha)
{
	return Mathf.Clamp(alpha, 0f, kConstants.CAMERA_FADER_MAX_ALPHA);
}

public virtual void SetAlpha(FadingState state)
{
	if (state == FadingState.FadingIn)
	{
		// A fade-in starts opaque and a fade-out starts from 0; both are clamped to the maximum
		// alpha.
		SetAlpha(state, 1f);
	}
	else if (state == FadingState.FadingOut)
	{
		SetAlpha(state, 0f);
	}
}

public virtual void SetAlpha(FadingState state, float alpha)
{
	if (state == FadingState.FadingIn)
	{
		fromAlpha = ClampAlpha(alpha);
		toAlpha = 0;
	}
	else if (state == FadingState.FadingOut)
	{
		fromAlpha = ClampAlpha(alpha);
		// A fade-out ends at the maximum alpha when that is below 1.
		toAlpha = ClampAlpha(1f);
	}
}

public virtual void SetTexture(Texture texture)
{
	// A null texture is ignored, leaving the previous texture in place.
	if (GetComponent<GUITexture>() && texture) GetComponent<GUITexture>().texture = texture;
}

public virtual void SetTexture(FadingMethod method)
{
	SetTexture(method, null);
}

public virtual void SetTexture(FadingMethod method, kCameraControl sourceCamera)
{
	if (method == FadingMethod.SolidColor)
	{
		SetTexture(solidFaderTexture);
	}
	else if (method == FadingMethod.Texture)
	{
		// The source's fadingTexture comes first, then its backgroundTexture, otherwise the fade
		// falls back to a solid color and the solid texture.
		if (sourceCamera && sourceCamera.fadingTexture)
		{
			SetTexture(sourceCamera.fadingTexture);
		}
		else if (sourceCamera && sourceCamera.backgroundTexture)
		{
			SetTexture(sourceCamera.backgroundTexture);
		}
		else
		{
			SetColor(FadingMethod.SolidColor, sourceCamera);

			SetTexture(FadingMethod.SolidColor, sourceCamera);
		}
	}
	else if (method == FadingMethod.CameraView && sourceCamera)
	{
		SetTexture(GetRenderTexture(sourceCamera));
	}
}

public virtual void OnDestroy()
{
}

public virtual bool IsFading()
{
	return fading;
}

public virtual IEnumerator DestroyTemporaryCamera()
{
	// The clone is captured before waiting, so a clone made afterwards by GetRenderTexture
	// survives this coroutine.
	kCameraControl cameraToDestroy = temporaryCamera;

	if (cameraToDestroy)
	{
		yield return new WaitForEndOfFrame();

		// The clone may have been destroyed elsewhere while this coroutine waited.
		if (!cameraToDestroy) yield break;

		cameraToDestroy.GetComponent<Camera>().enabled = false;

		cameraToDestroy.enabled = false;

		// A fade set up since then keeps its own follow flags.
		if (cameraToDestroy == temporaryCamera)
		{
			followSourceCamera = false;

			followTargetCamera = false;
		}

		// The render target is released through the manager before the object is deactivated and
		// destroyed.
		k.cameraManager.DestroyTargetTexture(cameraToDestroy);

		cameraToDestroy.gameObject.SetActive(false);

		bool destroyTemporaryCamera = true;

		if (destroyTemporaryCamera)
		{
			Destroy(cameraToDestroy.gameObject);
		}
	}
}

public virtual RenderTexture GetRenderTexture(kCameraControl sourceCamera)
{
	// The coroutine runs up to its first yield straight away, so it captures the old clone before
	// the field is overwritten below.
	StartCoroutine_Auto(DestroyTemporaryCamera());

	if (sourceCamera.name == kConstants.LOADER_CAMERA_OBJECT)
	{
		// The loader camera's clone counts as always still, so follow updates may stop its
		// rendering.
		SetRenderMode(CameraFaderRenderMode.Passive);
	}

	// temporarily instantiate current camera and configure it

	temporaryCamera = (kCameraControl) Object.Instantiate(sourceCamera);

	temporaryCamera.ResetCameraAngleOffset();

	// The results include the clone's own transform, which the check below skips, so only child
	// objects are destroyed.
	Component[] components = temporaryCamera.GetComponentsInChildren(typeof(Transform));

	int i = 0;

	for (int n = components.Length; i < n; i++)
	{
		Transform childTransform = (Transform) components[i];

		if ((childTransform as Object) != (temporaryCamera.transform as Object))
		{
			Object.Destroy(childTransform.gameObject);
		}
	}

	// DISABLING LOOK-AT-TARGET

	if ((kCameraAnimated) temporaryCamera.gameObject.GetComponent(typeof(kCameraAnimated)))
	{
		((kCameraAnimated) temporaryCamera.gameObject.GetComponent(typeof(kCameraAnimated))).looksAtTargetInPlayMode = false;
	}

	if ((kCameraFixed) temporaryCamera.gameObject.GetComponent(typeof(kCameraFixed)))
	{
		((kCameraFixed) temporaryCamera.gameObject.GetComponent(typeof(kCameraFixed))).looksAtTargetInPlayMode = false;
	}

	temporaryCamera.looksAtTargetInEditorMode = false;

	temporaryCamera.name = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(kConstants.FADER_CAMERA_OBJ, " #"), index), " ("), sourceCamera.name), ")");

	// Snapshots the clone's settings so that IsTemporaryCameraStill has a baseline.
	UpdateTemporaryCameraOriginals();

	temporaryCamera.transform.parent = k.temporary.GetObject().transform;

	temporaryCamera.transform.position = sourceCamera.transform.position;

	temporaryCamera.transform.rotation = sourceCamera.transform.rotation;

	temporaryCamera.freezed = true;

	temporaryCamera.enabled = true;

	temporaryCamera.GetComponent<Camera>().enabled = true;

	temporaryCamera.SetFading(true);

	temporaryCamera.SetClearAlpha(true);

	// Screen-sized texture with a 24-bit depth buffer; QualitySettings.antiAliasing is 0 when
	// antialiasing is off, so the max keeps the sample count at least 1.
	RenderTexture renderTexture = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.Default);

	renderTexture.antiAliasing = Mathf.Max(1, QualitySettings.antiAliasing);

	RenderTexture retv;
	if (renderTexture)
	{
		temporaryCamera.GetComponent<Camera>().targetTexture = renderTexture;
		retv = renderTexture;
	}
	else
	{
		retv = null;
	}

	return retv;
}

public virtual bool IsTemporaryCameraStill()
{
	bool retv = false;
	// In Undefined mode, any difference from the snapshot in transform, field of view,
	// orthographic size, culling mask, shadow distance or anaglyph settings counts as movement;
	// this requires an existing clone.
	switch (renderMode)
	{
		case CameraFaderRenderMode.Undefined:
			if (temporaryCamera.transform.position != temporaryCameraOriginals.cameraTransform.position)
			{
				retv = false;
				break;
			}
			if (temporaryCamera.transform.rotation != temporaryCameraOriginals.cameraTransform.rotation)
			{
				retv = false;
				break;
			}
			if (temporaryCamera.GetComponent<Camera>().fieldOfView != temporaryCameraOriginals.fieldOfView)
			{
				retv = false;
				break;
			}
			if (temporaryCamera.GetComponent<Camera>().orthographicSize != temporaryCameraOriginals.orthographicSize)
			{
				retv = false;
				break;
			}
			if (temporaryCamera.GetComponent<Camera>().cullingMask != temporaryCameraOriginals.cullingMask)
			{
				retv = false;
				break;
			}
			if (temporaryCamera.shadowDistance != temporaryCameraOriginals.shadowDistance)
			{
				retv = false;
				break;
			}
			if (temporaryCamera.anaglyphSettings.eyeDistance != temporaryCameraOriginals.eyeDistance)
			{
				retv = false;
				break;
			}
			if (temporaryCamera.anaglyphSettings.focalPointDistance != temporaryCameraOriginals.focalPointDistance)
			{
				retv = false;
				break;
			}
			retv = true;
			break;
		case CameraFaderRenderMode.Active:
			retv = false;
			break;
		case CameraFaderRenderMode.Passive:
			retv = true;
			break;
	}

	return retv;
}

public virtual void UpdateTemporaryCameraOriginals()
{
	// The target transform is recorded only when the clone has a target.
	temporaryCameraOriginals.SetCameraTransform(temporaryCamera.transform);

	if (temporaryCamera.target)
	{
		temporaryCameraOriginals.SetTargetTransform(temporaryCamera.target.transform);
	}

	temporaryCameraOriginals.fieldOfView = temporaryCamera.GetComponent<Camera>().fieldOfView;

	temporaryCameraOriginals.orthographicSize = temporaryCamera.GetComponent<Camera>().orthographicSize;

	temporaryCameraOriginals.cullingMask = temporaryCamera.GetComponent<Camera>().cullingMask;

	temporaryCameraOriginals.shadowDistance = temporaryCamera.shadowDistance;

	temporaryCameraOriginals.eyeDistance = temporaryCamera.anaglyphSettings.eyeDistance;

	temporaryCameraOriginals.focalPointDistance = temporaryCamera.anaglyphSettings.focalPointDistance;
}

public virtual IEnumerator UpdateTemporaryCamera()
{
	kCameraControl followedCamera = null;

	// The source camera takes precedence when both follow flags are set.
	if (followSourceCamera)
	{
		followedCamera = sourceCamera;
	}
	else if (followTargetCamera)
	{
		followedCamera = targetCamera;
	}

	if (temporaryCamera && followedCamera)
	{
		temporaryCamera.transform.position = followedCamera.transform.position;

		temporaryCamera.transform.rotation = followedCamera.transform.rotation;

		temporaryCamera.GetComponent<Camera>().fieldOfView = followedCamera.GetComponent<Camera>().fieldOfView;

		temporaryCamera.GetComponent<Camera>().orthographicSize = followedCamera.GetComponent<Camera>().orthographicSize;

		temporaryCamera.GetComponent<Camera>().nearClipPlane = followedCamera.GetComponent<Camera>().nearClipPlane;

		temporaryCamera.GetComponent<Camera>().farClipPlane = followedCamera.GetComponent<Camera>().farClipPlane;

		// When nothing changed since the last snapshot and the manager asks for the FPS tweak,
		// rendering is stopped after the current frame has been drawn; it resumes as soon as
		// something changes.
		if (temporaryCamera.enabled && IsTemporaryCameraStill() && k.cameraManager.IsFPSTweakNeeded())
		{
			yield return new WaitForEndOfFrame();

			temporaryCamera.enabled = false;

			temporaryCamera.GetComponent<Camera>().enabled = false;
		}
		else if (!temporaryCamera.enabled && !IsTemporaryCameraStill())
		{
			temporaryCamera.enabled = true;

			temporaryCamera.GetComponent<Camera>().enabled = true;
		}

		// The snapshot is refreshed on each call, so "still" means unchanged since the previous
		// frame's update.
		UpdateTemporaryCameraOriginals();
	}
}

public virtual kCameraControl GetTemporaryCamera()
{
	return temporaryCamera;
}

public virtual void AlignToScreen(float zOffset)
{
	if (GetComponent<GUITexture>())
	{
		Rect pixelInset = GetComponent<GUITexture>().pixelInset;

		// Covers the full screen centered on the viewport: at 1920×1080 the inset is (−960, −540,
		// 1920, 1080).
		pixelInset.x = -Screen.width / 2f;

		pixelInset.y = -Screen.height / 2f;

		pixelInset.width = Screen.width;

		pixelInset.height = Screen.height;

		GetComponent<GUITexture>().pixelInset = pixelInset;

		Vector3 position = GetComponent<GUITexture>().transform.position;

		position.x = 0.5f;

		position.y = 0.5f;

		GetComponent<GUITexture>().transform.position = position;

		Vector3 localPosition = GetComponent<GUITexture>().transform.localPosition;

		// Depth is the fader constant plus zOffset.
		localPosition.z = kConstants.CAMERA_FADER_DEPTH + zOffset;

		GetComponent<GUITexture>().transform.localPosition = localPosition;
	}
}

public virtual void AlignToScreen()
{
	AlignToScreen(0);
}

public virtual void OnScreenResize(object[] @params)
{
	// The offset is recomputed from the current depth, so re-aligning after a resize keeps the
	// z-position while resizing the inset.
	AlignToScreen(GetComponent<GUITexture>().transform.localPosition.z - kConstants.CAMERA_FADER_DEPTH);
}

public virtual void OnReady()
{
	AlignToScreen(GetComponent<GUITexture>().transform.localPosition.z - kConstants.CAMERA_FADER_DEPTH);
}

public CameraFader()
{
		// Resets the alpha, render mode and snapshot defaults for each new instance.
		currentAlpha = 0f;
		renderMode = CameraFaderRenderMode.Undefined;
		temporaryCameraOriginals = new CameraOriginalsStruct();
}
}
