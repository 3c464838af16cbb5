using System;


	/// <summary>
	/// Used for Unity editor.
	/// </summary>
[Serializable]

public enum TemplateEventAnimationsSetTimeMode {
	/// <summary>
	/// TemplateEventAnimationsSetTimeMode defaults to Default.
	/// </summary>
	Default,
	SetToStart,
	SetToEnd,
	ClampToStart,
	ClampToEnd,
	ToClosestTimePosition,
	ToNextTimePosition
}
