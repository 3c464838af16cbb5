using System;


	/// <summary>Used for Unity eidtor.</summary>
[Serializable]

public enum TemplateEventSetVisibilityMode {
	/// <summary>
	/// TemplateEventSetVisibilityMode defaults to Visible.
	/// </summary>
	Visible,
	Hidden,
	Set,
	Reset
}
