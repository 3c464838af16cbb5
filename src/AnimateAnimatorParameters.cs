using System;
using UnityEngine;

/// <summary>
/// Animate animator parameters.
/// </summary>
[Serializable]
public class AnimateAnimatorParameters : MonoBehaviour {

	public Animator animator;
	public AnimateAnimatorParameterType type = AnimateAnimatorParameterType.Float;
	public String parameterName = String.Empty;
	public float parameterValue;

	public virtual void Awake () {}

	/// <summary>
	/// Determines whether is string in array the specified s array.
	/// </summary>
	/// <returns>Whether the array contains the specified parameter string</returns>
	/// <param name="s">The parameter to search for</param>
	/// <param name="array">The array of strings</param>
	public virtual bool IsStringInArray (String s, String[] array) {
		int i = 0;
		for(i = 0; i<array.Length; i++) {
			if(array[i] == s) {
				return true;
			}
		}
		return false;
	}

	public virtual void Update () {

		// "animator.speed" is a reserved name that sets playback speed, not an Animator parameter,
		// and ignores the type.
		if(animator != null) {
			switch (parameterName) {
			case "animator.speed":
				animator.speed = parameterValue;
				break;
			default:
				switch (type) {
				case AnimateAnimatorParameterType.Float:
					animator.SetFloat(parameterName, parameterValue);
					break;
				case AnimateAnimatorParameterType.Int:
					animator.SetInteger(parameterName, GetIntValue());
					break;
				case AnimateAnimatorParameterType.Bool:
					animator.SetBool(parameterName, GetBoolValue());
					break;
				case AnimateAnimatorParameterType.Trigger:
					if(GetTriggerValue()) {
						animator.SetTrigger(parameterName);
					}
					break;
				default:
					break;
				}
				break;
			}
		}
	}

	/// <summary>
	/// Keyed curves carry only floats, so any value in [1, 2) counts as set: 1.7 is true, 0.99 and
	/// 2.0 are false.
	/// </summary>
	public virtual bool GetTriggerValue () {
		return Mathf.Floor(parameterValue) == 1 ? true : false;
	}

	public virtual bool GetBoolValue () {
		return Mathf.Floor(parameterValue) == 1 ? true : false;
	}

	/// <summary>
	/// Floors rather than rounds: 2.9 gives 2 and -0.5 gives -1.
	/// </summary>
	public virtual int GetIntValue () {
		return (int)Mathf.Floor(parameterValue);
	}

	public virtual float GetFloatValue () {
		return parameterValue;
	}
}
