using System;


	/// <summary>Defines case types for TemplateEventCase[Global].</summary>
[Serializable]

public enum TemplateEventCaseGlobalStateType {
	/// <summary>
	/// TemplateEventCaseGlobalStateType has None as its default.
	/// </summary>
	None,
	Texts,
	Panning,
	Rotating,
	TemplateManager,
	ProjectId,
	ButtonState,
	Language
}
