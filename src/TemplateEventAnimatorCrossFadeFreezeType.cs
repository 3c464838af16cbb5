using System;


	/// <summary>Animator crossfade freeze type enumeration.</summary>
[Serializable]

public enum TemplateEventAnimatorCrossFadeFreezeType {
	/// <summary>
	/// TemplateEventAnimatorCrossFadeFreezeType puts None last, so its default is Time.
	/// </summary>
	Time,
	Progress,
	Any,
	None,
	/// <summary>
	/// Results of the range checks of TemplateEventAnimatorCrossFadeStruct: a check with no range
	/// set counts as Any, one outside its range as None, and one inside it as InsideRange, a value of its own.
	/// </summary>
	NoRange = Any,
	InsideRange = None + 1,
	OutsideTimeRange = None,
	OutsideProgressRange = None
}
