using System;


	/// <summary>
	/// Used for Unity editor.
	/// </summary>
[Serializable]

public enum TemplateEventAnimationsMode {
	/// <summary>
	/// TemplateEventAnimationsMode matches TemplateEventAudioMode member for member.
	/// </summary>
	Play,
	Stop,
	Reset
}
