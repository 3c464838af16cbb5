/*
 * Copies an AnimationCurve's key times and values into arrays and stores one constant speed per
 * segment. GetSpeedAtTime can then look up a speed without evaluating the curve; the wrap mode
 * decides the result outside the keys.
 */
using System;

using Boo.Lang.Runtime;

using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class AnimationCurveKeyStruct
{
	public string name;

	public float[] times = new float[0];

	public float[] values = new float[0];

	public float[] speeds = new float[0];

	public WrapMode wrapMode;

	public AnimationCurveKeyStruct(string _name, AnimationCurve curve, float frameRate, WrapMode _wrapMode)
	{
		name = _name;
		wrapMode = _wrapMode;
		if (curve != null)
		{
			times = new float[curve.keys.Length];
			speeds = new float[curve.keys.Length];
			values = new float[curve.keys.Length];
			for (int i = 0; i < curve.keys.Length; i++)
			{
				if (!RuntimeServices.EqualityOperator(curve.keys[i], null))
				{
					times[i] = curve.keys[i].time;
					values[i] = curve.keys[i].value;
				}
			}
			for (int i = 0; i < curve.keys.Length; i++)
			{
				if (i < curve.keys.Length - 1)
				{
					if (values[i + 1] == values[i])
					{
						speeds[i] = 0f;
					}
					else if (!(times[i + 1] - times[i] <= 1f / frameRate * 2f))
					{
						speeds[i] = (values[i + 1] - values[i]) / (times[i + 1] - times[i]);
					}
					else
					{
						speeds[i] = 0f;
					}
				}
				else if (i > 0)
				{
					speeds[i] = speeds[i - 1];
				}
				else
				{
					speeds[i] = 0f;
				}
			}
		}
	}

	public virtual float GetSpeedAtTime(float time)
	{
		// Returns the speed of the segment that ends at the first key at or after the given time.
		for (int i = 1; i < times.Length && i < speeds.Length; i++)
		{
			if (!(times[i] < time))
			{
				return speeds[i - 1];
			}
		}
		// Past the last key, ClampForever returns the first or last speed depending on the sign of
		// time; every other case returns 1.
		if (wrapMode == WrapMode.ClampForever && speeds.Length > 0)
		{
			return (!(time >= 0f)) ? speeds[0] : speeds[speeds.Length - 1];
		}
		return 1f;
	}
}
