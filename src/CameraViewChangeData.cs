/*
 * Tracks which orbit camera of a view is active and, once it has been steady, turns on its
 * targets' click colliders. Update must run every frame. It accumulates time while the chosen
 * kCameraOrbit is enabled and no camera transition is running, and sets the orbit's zoom speed
 * modifier from the targets' activation types. It also records the per-frame zoom change that
 * GetZoomProgressDelta returns.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CameraViewChangeData  {

	[HideInInspector]
	public string name;
  	public kCameraOrbit[] cameras;//The cameras they should  be enabled
  	public CameraViewChangeTargetData[] targets;
	
	private CameraOrbitZoomSpeedModifierType cameraOrbitZoomSpeedModifierType;
	private bool cameraEnabled;
	private float colliderEnabledTime;
	private bool colliderEnabled;
	private float cameraEnabledTime;
	/// <summary>
	/// Last orbit found enabled by Update; it is kept when no listed camera is enabled in a frame.
	/// </summary>
	private kCameraOrbit cameraOrbit;
	private float cameraZoomProgress;
	/// <summary>
	/// Change in zoom progress over the last Update.
	/// </summary>
	private float cameraZoomProgressDelta;
	
	public CameraViewChangeData()
	{
		cameras = new kCameraOrbit[0];
		targets = new CameraViewChangeTargetData[0];
	}
	
	/// <summary>
	/// Returns 0 until Update has found an orbit.
	/// </summary>
	public virtual float GetZoomProgressDelta ()
	{
		if(cameraOrbit != null)
			return cameraZoomProgressDelta;
		return 0;
	}

	public virtual void UpdateEditor ()
	{

		name = string.Empty;
		
		for(int i=0;i<cameras.Length;++i)
			if(cameras[i]!=null)
				name+=cameras[i].name + " ";
	}

	public virtual bool HasCameraInSelection ()
	{
		return false;
	}

	/// <summary>
	/// During play this is the orbit tracked by Update, which can be null; in the editor it is the
	/// first configured camera.
	/// </summary>
	public virtual kCameraOrbit GetCameraOrbit ()
	{
		if(Application.isPlaying)
			return cameraOrbit;
		else
			return cameras.Length > 0?cameras[0]:null;
	}

	public virtual bool IsCameraEnabled ()
	{
		return cameraEnabled;
	}
	
	
	public virtual void Update ()
	{
		int i;
		// The first enabled camera in list order wins.
		for(i=0;i<cameras.Length;++i)
			if(cameras[i] != null)
				if(cameras[i].IsEnabled())
				{
					cameraOrbit = cameras[i];
					break;
				}
		if(cameraOrbit != null && cameraOrbit.IsEnabled() && k.cameraManager.GetCurrentTransition() == null)
		{
			cameraEnabledTime += Time.deltaTime;
			cameraOrbitZoomSpeedModifierType = CameraOrbitZoomSpeedModifierType.None;
			// Combines the targets' activation types: a mix of ZoomingIn and ZoomingOut targets
			// gives Both, targets of only one kind give that kind, and no targets give None.
			for(i=0;i<targets.Length;++i)
			{
				if(targets[i].targetActivationType == CameraViewChangeTargetActivationType.ZoomingIn)
					if(cameraOrbitZoomSpeedModifierType == CameraOrbitZoomSpeedModifierType.ZoomingOut || cameraOrbitZoomSpeedModifierType == CameraOrbitZoomSpeedModifierType.Both)
						cameraOrbitZoomSpeedModifierType = CameraOrbitZoomSpeedModifierType.Both;
					else
						cameraOrbitZoomSpeedModifierType = CameraOrbitZoomSpeedModifierType.ZoomingIn;
				if(targets[i].targetActivationType == CameraViewChangeTargetActivationType.ZoomingOut)
					if(cameraOrbitZoomSpeedModifierType == CameraOrbitZoomSpeedModifierType.ZoomingIn || cameraOrbitZoomSpeedModifierType == CameraOrbitZoomSpeedModifierType.Both)
						cameraOrbitZoomSpeedModifierType = CameraOrbitZoomSpeedModifierType.Both;
					else
						cameraOrbitZoomSpeedModifierType = CameraOrbitZoomSpeedModifierType.ZoomingOut;
				targets[i].Update();
			}
			cameraOrbit.SetZoomSpeedModifierType(cameraOrbitZoomSpeedModifierType);
			
		}
		else
			cameraEnabledTime = 0;
		
		// The camera counts as enabled only after more than 0.5 s of continuous enabled time with
		// no transition; a transition resets the timer.
		if(cameraEnabledTime > 0.5)
			cameraEnabled = true;
		else
			cameraEnabled = false;
		
		if(cameraOrbit != null && cameraOrbit.IsEnabled() && k.cameraManager.GetCurrentTransition() == null)
		{
			// Compares against the previous frame's progress before overwriting it, so the
			// collider timer runs only while the zoom stays still. Counting starts after the 0.5 s
			// camera delay, so colliders appear about 0.75 s after the camera settles.
			if(cameraEnabled && cameraZoomProgress == cameraOrbit.GetZoomProgress())
				colliderEnabledTime += Time.deltaTime;
			else
				colliderEnabledTime = 0;
			cameraZoomProgressDelta = cameraOrbit.GetZoomProgress() - cameraZoomProgress;
			cameraZoomProgress = cameraOrbit.GetZoomProgress();
		}
		else
			colliderEnabledTime = 0;
		
		if(colliderEnabledTime > 0.25)
			colliderEnabled = true;
		else
			colliderEnabled = false;
		// Calls SetActive only when a collider's active state differs from the wanted one.
		for(i=0;i<targets.Length;++i)
			if(targets[i].targetColliderClickHandler != null)
				if(targets[i].targetColliderClickHandler.gameObject.activeSelf != colliderEnabled)
					targets[i].targetColliderClickHandler.gameObject.SetActive(colliderEnabled);
		 
	} 
}
