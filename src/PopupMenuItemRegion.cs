using System;


	/// <summary>Popup menü item területek azonosítására.</summary>
[Serializable]

public enum PopupMenuItemRegion {
	/// <summary>
	/// PopupMenuItemRegion has None as 0, meaning no item area was hit.
	/// </summary>
	None,
	Icon,
	Label,
	SubmenuIcon
}
