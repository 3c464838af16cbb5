using System;


	/// <summary>Az elérhető <see cref="PopupMenuItem">popup menü elemek</see> lehetséges típusai.</summary>
[Serializable]

public enum PopupMenuItemType {
	/// <summary>
	/// PopupMenuItemType ends with a trailing comma.
	/// </summary>
	None,
	Common,
	Slider,
}
