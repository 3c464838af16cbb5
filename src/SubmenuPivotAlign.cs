using System;


	/// <summary>
	/// Árnyék igazítási beállítások.
	/// </summary>
[Serializable]

public enum SubmenuPivotAlign {
	/// <summary>
	/// SubmenuPivotAlign defaults to Right.
	/// </summary>
	Right,
	Left
}
