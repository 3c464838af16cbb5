using System;


	/// <summary>Get the loading state.</summary>
[Serializable]

public enum ImageLoadingState {
	/// <summary>
	/// ImageLoadingState has None as the zero value, so a fresh field reads as not yet started.
	/// </summary>
	None,
	Started,
	Done,
	Error
}
