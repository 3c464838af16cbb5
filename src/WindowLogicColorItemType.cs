using System;


	/// <summary>
	/// `WindowLogicColoring` partner-type enumerál.
	/// </summary>
[Serializable]

public enum WindowLogicColorItemType {
	/// <summary>
	/// WindowLogicColorItemType defaults to Button.
	/// </summary>
	Button,
	Image
}
