using System;


	/// <summary>
	/// NPC attention modes.
	/// </summary>
[Serializable]

public enum NonPlayerCharacterControllerAttentionType {
	/// <summary>
	/// NonPlayerCharacterControllerAttentionType lists the levels from None up to Full.
	/// </summary>
	None,
	Ignore,
	Partial,
	Full
}
