using System;


	/// <summary>
	/// NPC attention switch types.
	/// </summary>
[Serializable]

public enum NonPlayerCharacterControllerAttentionSwitchType {
	/// <summary>
	/// NonPlayerCharacterControllerAttentionSwitchType defaults to Focused.
	/// </summary>
	Focused,
	Off,
}
