using System;


	/// <summary>
	/// Enumeration for start options.
	/// </summary>
[Serializable]
public enum StartOption {
	/// <summary>
	/// StartOption has None as its default.
	/// </summary>
	None,
	StartLogicByIndex,
	StartGameQueue
}
