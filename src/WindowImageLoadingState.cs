using System;


	/// <summary>
	/// Ablakban megjelenő képek letöltésének állapotai.
	/// </summary>
[Serializable]

public enum WindowImageLoadingState {
	/// <summary>
	/// WindowImageLoadingState adds AllDone after Error.
	/// </summary>
	None,
	Started,
	Done,
	Error,
	AllDone
}
