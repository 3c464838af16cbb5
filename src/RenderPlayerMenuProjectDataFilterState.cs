using System;


	/// <summary>Enumeration for <see cref="ProjectDataLoader.IsPermittedBySearchStart">is project data permitted</see> state.</summary>
[Serializable]

public enum RenderPlayerMenuProjectDataFilterState {
	/// <summary>
	/// RenderPlayerMenuProjectDataFilterState uses None to mean the check has not been done yet.
	/// </summary>
	None,
	Permitted,
	Denied
}
