using System;


	/// <summary>
	/// Panel behaviours for visible panel choosing.
	/// </summary>
[Serializable]

public enum PanelBehaviourType {
	/// <summary>
	/// PanelBehaviourType puts None last, so its default is OnlyOne.
	/// </summary>
	OnlyOne,
	Priority,
	Free,
	None
}
