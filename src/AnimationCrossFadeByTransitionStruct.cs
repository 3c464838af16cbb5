/*
 * Holds serializable settings for a transition-based cross fade: a frame rate defaulting to 10,
 * transition segments, smoothing curves, a camera manager sample and inspector toggles. Update is
 * empty, so the class does nothing with these values on its own.
 */
using UnityEngine;
using System;

[System.Serializable]
public class AnimationCrossFadeByTransitionStruct {
	// FPS
	public int frameRate								= 10;
	
	// The way to set transition segment
	public bool useSmoothTime							= true;
	
	// Transition segments
	public AnimationCrossFadeTransitionSegment[] transitionSegments	= new AnimationCrossFadeTransitionSegment[0];
	public bool addTransitionSegment						= false;
	
	// SmoothCurve
	public AnimationCurve transitionSmoothCurve					= new AnimationCurve();
	public bool updateTransitionSmoothCurve						= false;
	public bool updateSegmentSmoothCurves						= false;
	
	public kCameraManager cameraManagerSample					= null;
	
	public AnimationCurve directionUpSmoothCurve					= null;
	
	public bool createViewFadeClip							= false;
	
	public void Update() {
	}
}
