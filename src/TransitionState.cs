using System;


	/// <summary>
	/// Transitioning state of a <see cref="TransitionManager"/>.
	/// </summary>
[Serializable]

public enum TransitionState {
	/// <summary>
	/// TransitionState has None as its default.
	/// </summary>
	None,
	OnStart,
	OnFadedIn,
	OnFadedOut,
	OnCameraArrival
}
