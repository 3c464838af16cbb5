using System;
using UnityEngine;

// Struct that holds all configuration issues related to configuration fading
[Serializable]
public class FadingStruct
{
	// Camera from where the fading effect will start.
	public kCameraControl fromCamera;
	// Camera root of the effect used to end.
	public kCameraControl toCamera;

	// Index of camera from root within the actual camera list.
	public int fromCameraIndex;
	// Index of camera to root within the actual camera list.
	public int toCameraIndex;

	// Fade color
	public Color color = Color.black;
	
	// Method used to fade in/out a camera.
	public FadingMethod method = FadingMethod.None;
	
	// Speed in seconds of the fading.
	public float speed;

	// Optional texture to draw while fading in/out.
	public Texture2D texture;

	// Current configurated alpha for the fading method being apply.
	// It's used for internal operation, do not change this value directly.
	public float alpha;

	/// <summary>
	/// An empty constructor leaves both indices at 0, not -1, until Reset is called.
	/// </summary>
	public FadingStruct(){}

	// Reset all structure vars to default values.
	public virtual void Reset()
	{
		// The clear alpha is turned off on both cameras before the references are dropped; once
		// they are nulled, those cameras can no longer be reached from here.
		if(fromCamera) fromCamera.SetClearAlpha(false);
		if(toCamera) toCamera.SetClearAlpha(false);

		// Nulling comes after the SetClearAlpha calls, because swapping the order would skip them.
		this.fromCamera = null;
		this.toCamera = null;

		this.fromCameraIndex = -1;
		this.toCameraIndex = -1;

		this.color = Color.black;
		this.method = FadingMethod.None;
		this.speed = 0;
		this.texture = null;
		this.alpha = 0;
	}

	public virtual bool AreCamerasIdentical()
	{
		// Unity's == is used, so two destroyed or two unset cameras compare equal.
		return (fromCamera == toCamera);
	}
}
