using System;


	/// <summary>
	/// Site types.
	/// </summary>
[Serializable]

public enum SiteType {
	/// <summary>
	/// The SiteType names are lower case, and the list ends with a trailing comma.
	/// </summary>
	none,
	paypal,
	eula,
	privacy,
	other,
}
