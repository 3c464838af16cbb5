using System;


	/// <summary>
	/// Submenu element types.
	/// </summary>
[Serializable]

public enum SubmenuItemType {
	/// <summary>
	/// SubmenuItemType has None as its default.
	/// </summary>
	None,
	Common,
	DoubleIcon,
	DoubleSizedIcon
}
