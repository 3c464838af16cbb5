using System;


	/// <summary>
	/// Lehetséges MainActivity típusok.
	/// </summary>
[Serializable]

public enum MainActivity {
	/// <summary>
	/// MainActivity defaults to Search.
	/// </summary>
	Search,
	Category,
	MainPage
}
