/*
 * Linearly interpolates a float from fromValue to toValue while time moves from timeStart to
 * timeEnd. Each Update advances time by the frame delta and clears every value once the
 * interpolation reaches 1.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class TemplateEventAnimatorFloatInterpolationData
{
	public string id;

	public string parentName;

	public string name;

	public float interpolatedValue;

	public float fromValue;

	public float toValue;

	public float time;

	public float timeStart;

	public float timeEnd;

	public bool frozen;

	private bool bin;

	public TemplateEventAnimatorFloatInterpolationData()
	{
		if (!bin)
		{
			id = string.Empty;
			parentName = string.Empty;
			name = string.Empty;
			bin = true;
		}
	}

	public TemplateEventAnimatorFloatInterpolationData(TemplateEventAnimatorFloatInterpolationData settings)
	{
		if (!bin)
		{
			id = string.Empty;
			parentName = string.Empty;
			name = string.Empty;
			bin = true;
		}
		name = settings.name;
		interpolatedValue = settings.interpolatedValue;
		fromValue = settings.fromValue;
		toValue = settings.toValue;
		time = settings.time;
		timeStart = settings.timeStart;
		timeEnd = settings.timeEnd;
		frozen = settings.frozen;
	}

	public virtual bool IsInProgress()
	{
		// time must be above 0, so a zeroed instance is never in progress.
		bool result = time > 0 && time >= timeStart && time <= timeEnd;
		return result;
	}

	public virtual void Reset()
	{
		UnityEngine.Debug.Log((object)"Reset");
		interpolatedValue = 0f;
		fromValue = 0f;
		toValue = 0f;
		time = 0f;
		timeStart = 0f;
		timeEnd = 0f;
		frozen = false;
	}

	public virtual float GetInterpolation()
	{
		// For example, time 1.5 with a start of 1 and an end of 3 gives 0.25.
		float result = (time - timeStart) / (timeEnd - timeStart);
		return result;
	}

	public virtual bool Update()
	{
		float interpolation = GetInterpolation();
		id = (string)RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(parentName, "."), name), (!frozen) ? string.Empty : " - frozen"), " interpolation:"), (object)interpolation);
		if (IsInProgress() && !frozen)
		{
			// The value uses the factor from before this frame's time step.
			interpolatedValue = Mathf.Lerp(fromValue, toValue, interpolation);
			time += Time.deltaTime;
			// Reaching 1 clears every field through Reset, including interpolatedValue, and the
			// call still returns true.
			if (!(interpolation < 1f))
			{
				Reset();
			}
			return true;
		}
		return false;
	}
}
