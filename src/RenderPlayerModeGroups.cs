using System;


	/// <summary>
	/// Különböző csoportosító módok.
	/// </summary>
[Serializable]

public enum RenderPlayerModeGroups {
	/// <summary>
	/// RenderPlayerModeGroups has Unset as 0, with All as a separate value.
	/// </summary>
	Unset,
	All,
	Android,
	Ios,
	Windows,
	Linux,
	Mac,
	Development,
	TelriLia,
	GalvoDex
}
