using System;


	/// <summary>
	/// Enumerációt ír a <see cref="BottomPanelState"/> állapotokhoz.
	/// </summary>
[Serializable]

public enum ToolBarState {
	/// <summary>
	/// ToolBarState has None as 0, and Changing is last.
	/// </summary>
	None,
	Opening,
	Opened,
	Closing,
	Closed,
	Changing
}
