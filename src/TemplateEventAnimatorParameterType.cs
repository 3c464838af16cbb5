/*
 * Serializable parameter kinds Float, Int, Bool and Trigger, numbered 0 to 3 in that order.
 */
using System;


	/// <summary>AnimatorControllerParameterType enumeration.</summary>
[Serializable]

public enum TemplateEventAnimatorParameterType {
	Float,
	Int,
	Bool,
	Trigger
}
