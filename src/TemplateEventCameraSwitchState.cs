using System;


	/// <summary>
	/// Camera swithcing states for fading.
	/// </summary>
[Serializable]

public enum TemplateEventCameraSwitchState {
	/// <summary>
	/// TemplateEventCameraSwitchState has None as its default.
	/// </summary>
	None,
	Switching,
	Interrupted,
	Ended
}
