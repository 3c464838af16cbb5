using System;


	/// <summary>Töltő képernyő <see cref="PageManager.OnPageLoadingScreenStateChange"/> állapotai.</summary>
[Serializable]

public enum LoadingScreenState {
	/// <summary>
	/// LoadingScreenState puts None last, so the default value is In, not None.
	/// </summary>
	In,
	Out,
	None
}
