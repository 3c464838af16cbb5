using System;


	/// <summary>
	/// It is an <see cref="TransitionManager"/> implementation selector enumerator.
	/// </summary>
[Serializable]

public enum TransitionType {
	/// <summary>
	/// TransitionType has None as 0, so no implementation is selected by default.
	/// </summary>
	None,
	Switch,
	Match,
	LayerMaskChange,
	FadingMatch,
	TransformedFadingMatch
}
