using System;


	/// <summary>
	/// Ablak tartalom igazítási beállítások.
	/// </summary>
[Serializable]

public enum WindowTitleAlign {
	/// <summary>
	/// WindowTitleAlign defaults to Side.
	/// </summary>
	Side,
	Center
}
