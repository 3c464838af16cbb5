using System;


	/// <summary>
	/// The acces level defines the panel visiblity on the screen.
	/// </summary>
[Serializable]

public enum PanelAccessLevel {
	/// <summary>
	/// PanelAccessLevel defaults to All.
	/// </summary>
	All,
	Authenticating,
	FreeUser,
	PremiumUser
}
