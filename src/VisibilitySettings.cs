using System;


	/// <summary>Visibility modes for <see cref="SetVisibility"/> method.</summary>
[Serializable]

public enum VisibilitySettings {
	/// <summary>
	/// VisibilitySettings has None as its default.
	/// </summary>
	None,
	Visible,
	Hidden
}
