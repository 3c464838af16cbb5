using RenderSharp;
using UnityEngine;

using System;
using LitJson;




/// <summary>
/// Transition settings managed by the Transitions service.
/// </summary>
[Serializable]
public class TransitionFadeSettings {

	/// <value>The position of the fading center [0.0 - 1.0] </value>
	[Range(0f, 1f)] public float fadePosition;

	/// <value>The overall length of fading out and fading back to life.</value>
	[Range(0f, 1f)] public float fadeLength;

	/// <summary>
	/// Initializes a new instance of the <see cref="TransitionFadeSettings"/> class.
	/// </summary>
	public TransitionFadeSettings () {
		// The defaults center a full length fade, which makes the fade a straight line from 0 to 1
		// across the whole transition.
		fadePosition = 0.5f;	// center a fading at 50% position, 0.5 point.
		fadeLength = 1f;		// full length.
	}

}

/// <summary>
/// Defines a transitioning structure which carries data about a transitioning process.
/// </summary>
[Serializable]
public class TransitionStruct {


	#region Public variables
	/// <value>Transition name.</value>
	public string name;
	
	/// <value>The camera of origin.</value>
	public kCameraControl fromCamera;
	
	/// <value>The camera of destination.</value>
	public kCameraControl toCamera;

	/// <value>The transition type.</value>
	public TransitionType transitionType;

	/// <value>The flying structure.</value>
	public FlyingStruct flyingStruct;

	/// <value>The flying structure bundle <seealso cref="kTransitions.FlyingIn"/>.</value>
	public FlyingStruct[] flyingStructBundle = new FlyingStruct[0];

	/// <value>True if uses flying.</value>
	public bool flying;

	/// <value>True if flying started.</value>
	public bool flyingStarted;

	/// <value>True if flying has ended.</value>
	public bool flyingEnded;

	/// <value>The fading structure.</value>
	public FadingStruct fadingStruct;

	/// <value>True if uses fading.</value>
	public bool fading;

	/// <value>True if fading started.</value>
	public bool fadingStarted;

	/// <value>True if fade out is completed.</value>
	public bool fadedOut;

	/// <value>True if fading in is completed.</value>
	public bool fadedIn;

	/// <value>True if transition started.</value>
	public bool transitionStarted;

	/// <value>True if transition ended.</value>
	public bool transitionEnded;

	/// <value>The image effect camera fader.</value>
	public CameraFader fader;

	/// <value>The layer mask for the InnerCamera private method.</value>
	public int layerMask = 0;

	/// <value>The smooth time of the damper/curve.</value>
	[Range(0f, 1f)] public float smoothTime;

	/// <value>The speed multiplier. Settings this value affects all speed related properties in play.</value>
	public float speedMultiplier = 1f;

	/// <value>True if this instance of transition should constantly print debug messages to console.</value>
	public bool debugMode;

	/// <value>The fade settings.</value>
	public TransitionFadeSettings fadeSettings = new TransitionFadeSettings();

	/// <value>The smooth curve (movement:time).</value>
	public AnimationCurve smoothCurve;

	/// <value>True if it is in motion.</value>
	private bool inMotion = false;

	/// <value>The in motion counter. IsInMotion delays the motion check by this number of calls.</value>
	private int inMotionCounter = 0;

	#endregion

	
	#region Constructors

	/// <summary>
	/// Initializes a new instance of the <see cref="TransitionStruct"/> struct.
	/// </summary>
	/// <param name="fromCamera">From camera.</param>
	/// <param name="toCamera">To camera.</param>
	/// <param name="_transitionType">_transition type.</param>
	public TransitionStruct (kCameraControl fromCamera, kCameraControl toCamera, TransitionType _transitionType) {
		// Requires both cameras to be non-null, because their names are read to build the label.
		name = "[" + _transitionType + "] " + fromCamera.name + " - switch -> " + toCamera.name;
		transitionType = _transitionType;
		this.fromCamera = fromCamera;
		this.toCamera = toCamera;
		flying = false;
		fading = false;
	}	

	/// <summary>
	/// Initializes a new instance of the <see cref="TransitionStruct"/> struct.
	/// </summary>
	/// <param name="fromCamera">From camera.</param>
	/// <param name="toCamera">To camera.</param>
	/// <param name="_transitionType">_transition type.</param>
	/// <param name="fader">Fader.</param>
	/// <param name="_fadingStruct">_fading struct.</param>
	public TransitionStruct (kCameraControl fromCamera, kCameraControl toCamera, TransitionType _transitionType, CameraFader fader, FadingStruct _fadingStruct) {
		// Assumes the fading struct is not null, since its method is read for the name.
		name = "[" + _transitionType + "] " + fromCamera.name + " - " + _fadingStruct.method + " -> " + toCamera.name;
		transitionType = _transitionType;
		this.fromCamera = fromCamera;
		this.toCamera = toCamera;
		this.fader = fader;
		fadingStruct = _fadingStruct;
		flying = false;
		fading = true;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="TransitionStruct"/> struct.
	/// </summary>
	/// <param name="fromCamera">From camera.</param>
	/// <param name="toCamera">To camera.</param>
	/// <param name="_transitionType">_transition type.</param>
	/// <param name="_flyingStruct">_flying struct.</param>
	public TransitionStruct (kCameraControl fromCamera, kCameraControl toCamera, TransitionType _transitionType, FlyingStruct _flyingStruct) {
		name = "[" + _transitionType + "] " + fromCamera.name + " - " + _flyingStruct.method + " " + _flyingStruct.interpolation + " -> " + toCamera.name;
		transitionType = _transitionType;
		this.fromCamera = fromCamera;
		this.toCamera = toCamera;
		flyingStruct = _flyingStruct;
		flying = true;
		fading = false;
	}	

	/// <summary>
	/// Initializes a new instance of the <see cref="TransitionStruct"/> struct.
	/// </summary>
	/// <param name="fromCamera">From camera.</param>
	/// <param name="toCamera">To camera.</param>
	/// <param name="_transitionType">_transition type.</param>
	/// <param name="fader">Fader.</param>
	/// <param name="_fadingStruct">_fading format.</param>
	/// <param name="_flyingStruct">_flying format.</param>
	public TransitionStruct (kCameraControl fromCamera, kCameraControl toCamera, TransitionType _transitionType, CameraFader fader, FadingStruct _fadingStruct, FlyingStruct _flyingStruct) {
		name = "[" + _transitionType + "] " + fromCamera.name + " - " + _fadingStruct.method + " " + _flyingStruct.method + " " + _flyingStruct.interpolation + " -> " + toCamera.name;
		transitionType = _transitionType;
		this.fromCamera = fromCamera;
		this.toCamera = toCamera;
		this.fader = fader;
		fadingStruct = _fadingStruct;
		flyingStruct = _flyingStruct;
		flying = true;
		fading = true;
	}

	#endregion



	#region Methods for in motion check

	/// <summary>
	/// Sets the in motion counter.
	/// </summary>
	/// <param name="_counter">Counter.</param>
	public virtual void SetInMotionCounter(int _counter) {
		inMotionCounter = _counter;
	}

	/// <summary>
	/// Determines if it is in motion.
	/// </summary>
	/// <returns>The in motion.</returns>
	public virtual bool IsInMotion() {	// improved in-motion checking.
		// Reports motion only after the counter has counted down over that many calls. Once true
		// it stays true, and resetting the counter does not turn it off.
		if (!inMotion) {
			if (inMotionCounter > 0)
				inMotionCounter--;
			else
				inMotion = true;
		}
		return inMotion;
	}

	#endregion



	#region Fader methods

	public virtual void UpdateFaderInterpolation() {
		UpdateFaderInterpolation(smoothTime);
	}

	/// <summary>
	/// Updates the fade smooth time.
	/// </summary>
	/// <param name="_smoothTime">Smoothing options.</param>
	public virtual void UpdateFaderInterpolation(float _smoothTime) {
		if (fader)
			fader.smoothTime = GetFadeTime(_smoothTime, fadeSettings.fadePosition, fadeSettings.fadeLength);
	}

	/// <summary>
	/// Gets the fade time based on the value of the smoothTime parameter.
	/// </summary>
	/// <param name="smoothTime">Time's length in percent value [0.0f - 1.0f].</param>
	public virtual float GetFadeTime(float smoothTime) {
		// Same as a centered full length fade, so the opacity equals the progress clamped to 0 to
		// 1.
		return GetFadeTime(smoothTime, 0.5f, 1f);
	}


	/// <summary>
	/// Gets the fade time based on the value of the smoothTime parameter.
	/// </summary>
	/// <param name="smoothTime">Time's length in percent value [0.0f - 1.0f].</param>
	/// <param name="fadePosition">Time position [fraction based on fadeLength].</param>
	/// <param name="fadeLength">Time length.</param>
	public virtual float GetFadeTime(float smoothTime, float fadePosition, float fadeLength) {	
		float fadingTimeMin = 0f;
		float fadingTimeMax = 0f;
		
		// The fade window is fadeLength wide and centered on fadePosition. For example, a position
		// of 0.5 and a length of 0.4 give the window 0.3 to 0.7.
		fadingTimeMin = fadePosition - (fadeLength * 0.5f);
		fadingTimeMax = fadePosition + (fadeLength * 0.5f);
		// if fading position starts < 0% time, then shifts time position to >= 0
		float shiftDelta = 0f;
		// A window that runs off either end is slid back inside without being shortened. For
		// example, a position of 0.1 and a length of 0.4 give -0.1 to 0.3, which becomes 0 to 0.4.
		if (fadingTimeMin < 0f) {	// caught < 0%
			shiftDelta = Mathf.Abs(fadingTimeMin);
			// shifts min
			fadingTimeMin += shiftDelta;
			// shifts max
			fadingTimeMax += shiftDelta;
		}
		else if (fadingTimeMax > 1f) {	// caught > 100%
			shiftDelta = fadingTimeMax - 1f;
			// shifts min
			fadingTimeMin -= shiftDelta;
			// shifts max
			fadingTimeMax -= shiftDelta;
		}
	
		// Before the window the result is 0 and after it 1; inside, it rises linearly. For
		// example, progress 0.5 in the window 0.3 to 0.7 gives 0.5. A fadeLength of 0 gives a zero
		// width window, and hitting it exactly divides by zero.
		if (smoothTime < fadingTimeMin) {		// fully transparent
			return 0f;
		}	else {								
			if (smoothTime <= fadingTimeMax)	// fading out
				return Mathf.Lerp(0f, 1f, (smoothTime-fadingTimeMin)/(fadingTimeMax-fadingTimeMin));		
			else								// solid
				return 1f;
		}

	}

	#endregion
}

/// <summary>
/// The Transitions service: loads levels for the player shell. The intro is the fade-in that a
/// level plays after it loads: fadeAlpha starts at 1 (the screen covered) and falls to 0 over
/// introLength seconds. Without display the transition is not shown at all, so no intro plays.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/Transition")]
public class kTransition : MonoBehaviour {

	/// <value>Seconds the intro fade-in lasts.</value>
	public float introLength = 1f;

	/// <value>Opacity of the cover: 1 hides the level, 0 shows it.</value>
	[HideInInspector]
	public float fadeAlpha;

	public virtual void LoadLevel (string levelName) {
		LoadLevel(levelName, true);
	}

	public virtual void LoadLevel (string levelName, bool display) {
		Load(levelName, display);
	}

	public virtual void LoadLevelNoIntro (string levelName) {
		LoadLevelNoIntro(levelName, true);
	}

	public virtual void LoadLevelNoIntro (string levelName, bool display) {
		Load(levelName, false);
	}

	/// <summary>
	/// A failed load is logged, as kScenes does, instead of thrown.
	/// </summary>
	private void Load (string levelName, bool intro) {
		fadeAlpha = intro ? 1f : 0f;
		try {
			Application.LoadLevel(levelName);
		}
		catch (Exception) {
			RenderSharp.Debug.Log(kLogMessages.ERR_SCENE_CANNOT_LOAD, this);
		}
	}

	public virtual void Update () {
		if (fadeAlpha > 0f)
			fadeAlpha = (introLength > 0f) ? Mathf.Max(0f, fadeAlpha - Time.deltaTime / introLength) : 0f;
	}
}
