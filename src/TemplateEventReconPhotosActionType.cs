using System;


	/// <summary>Determines the action for a virtual button pressing.</summary>
[Serializable]

public enum TemplateEventReconPhotosActionType {
	/// <summary>
	/// TemplateEventReconPhotosActionType has None as its default.
	/// </summary>
	None,
	Enable,
	Disable
}
