using System;


	/// <summary>Fading state of <see cref="Window.WindowImageFader"/>.</summary>
[Serializable]

public enum WindowImagesFadingState {
	/// <summary>
	/// WindowImagesFadingState has None as its default.
	/// </summary>
	None,
	Fading
}
