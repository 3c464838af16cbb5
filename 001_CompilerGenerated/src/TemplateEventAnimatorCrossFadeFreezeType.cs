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
	None
}
