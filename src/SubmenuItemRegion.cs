using System;


	/// <summary>Submenu item areas.</summary>
[Serializable]

public enum SubmenuItemRegion {
	/// <summary>
	/// SubmenuItemRegion has None as 0, meaning no area was hit.
	/// </summary>
	None,
	Icon,
	Label,
	IconLeft,
	IconRight
}
