using System;
using UnityEngine;

[System.Serializable]
public class CameraViewChangeTargetData  {

	[HideInInspector]
	public string name;
	public TemplateEvent targetEvent;
	public ColliderClickHandler targetColliderClickHandler;
	public Transform targetPoint;
	public CameraViewChangeTargetActivationType targetActivationType;
	public bool active;
	private bool lastActive;

	public CameraViewChangeTargetData()
	{
		targetActivationType = CameraViewChangeTargetActivationType.ZoomingIn;
	}

	public virtual void UpdateEditor ()
	{
		if(targetColliderClickHandler != null)
			name = targetColliderClickHandler.name;
	 
		else if(targetEvent != null)
			name = targetEvent.name;
		
	}

	/// <summary>
	/// Acts only when the value changes, so StartEvent fires once on each false-to-true change. The
	/// log line falls back to name when targetColliderClickHandler is not set.
	/// </summary>
	public virtual void SetActive (bool _active)
	{
		active = _active;
		if(lastActive != active)
		{
			Debug.Log(((targetColliderClickHandler != null ? targetColliderClickHandler.name : name) + "<color="+(_active?"blue":"red")+"> - SetActive </color> " + active));
			if(active)
			{
				StartEvent();
			}
			lastActive = active;
		}
		return;
	}

	/// <summary>
	/// The collider click takes priority. targetEvent is started only when no click handler is set.
	/// </summary>
	public virtual void StartEvent ()
	{
		if(targetColliderClickHandler != null)
	 	
		{
			targetColliderClickHandler.DoClick(true);
		}
		else if(targetEvent != null)
		{
		 targetEvent.StartEvent();	
		}
	}
	public virtual void Update ()
	{ }
	
}
