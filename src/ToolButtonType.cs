using System;


	/// <summary>Tool button types.</summary>
[Serializable]

public enum ToolButtonType {
	/// <summary>
	/// ToolButtonType has None as its default.
	/// </summary>
	None,
	Button,
	Slider
}
