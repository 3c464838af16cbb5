using System;


	/// <summary>
	/// Filter icon visibility status.
	/// </summary>
[Serializable]

public enum Menu3DFilterManagerVisibilityState {
	/// <summary>
	/// Menu3DFilterManagerVisibilityState uses None to mean the visibility has not been decided
	/// yet.
	/// </summary>
	None,
	Visible,
	Hidden
}
