/*
 * Groups AnimakerCurve components under one GameObject. GetCurves collects them from this object
 * and its children, and AddCurve creates a new child GameObject that carries an AnimakerCurve.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimakerManager : MonoBehaviour
{
	public AnimationClip	animakerClip;
	
	public virtual  AnimakerCurve[] GetCurves()
	{
		return this.gameObject.GetComponentsInChildren<AnimakerCurve>();
	}

	public virtual  void AddCurve()
	{
		// The name suffix is the number of curves found before this one is added, so the first
		// curve is named with 0.
		GameObject ts = new GameObject("New Animaker Curve " + GetCurves().Length, new Type[] { typeof(AnimakerCurve)});
		ts.transform.parent = transform;
	}

	public virtual  void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "animaker-gizmo.png", true);
	}


	public virtual  void Main()
	{
	}
}
