using System;


	/// <summary>Defines the window fade state to start the linked events.</summary>
[Serializable]

public enum TemplateEventWindowLinkedEventStart {
	/// <summary>
	/// TemplateEventWindowLinkedEventStart defaults to OnAny.
	/// </summary>
	OnAny,
	OnUserAction
}
