using System;


	/// <summary>Types for use in Unity Editor.</summary>
[Serializable]

public enum TemplateEventLogicActionType {
	/// <summary>
	/// TemplateEventLogicActionType has None as its default.
	/// </summary>
	None,
	StartQueue,
	ExitLogic,
	StartLogicByIndex,
	StartSpecificQueue,
	StartLogicByReference
}
