using System;


	/// <summary>
	/// Used for Unity editor.
	/// </summary>
[Serializable]

public enum TemplateEventAudioMode {
	/// <summary>
	/// TemplateEventAudioMode defaults to Play.
	/// </summary>
	Play,
	Stop,
	Reset
}
