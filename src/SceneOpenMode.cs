using System;


	/// <summary>
	/// Lehetséges jelenet-megnyitási módok.
	/// </summary>
[Serializable]

public enum SceneOpenMode {
	/// <summary>
	/// SceneOpenMode defaults to Default.
	/// </summary>
	Default,
	Related,
	Menu3D,
	FromMenu3D
}
