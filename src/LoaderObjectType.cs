using System;


	/// <summary>
	/// **IMPORTANT** This enum MUST NOT be reflected in the HTML GUI API.
	/// </summary>
[Serializable]

public enum LoaderObjectType {
	/// <summary>
	/// LoaderObjectType must not be exposed through the HTML GUI API, as the note above says.
	/// </summary>
	Default,
	Flat
}
