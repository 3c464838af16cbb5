using System;


	/// <summary>Menu project data image states.</summary>
[Serializable]

public enum RenderPlayerMenuProjectDataImageState {
	/// <summary>
	/// RenderPlayerMenuProjectDataImageState has None as 0. Error sits before Done, so the members
	/// are not in a strict progress order.
	/// </summary>
	None,
	Downloading,
	Error,
	Done,
	Preloaded,
	Internal
}
