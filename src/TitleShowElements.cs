using System;


	/// <summary>
	/// Megjelenítendő elemek.
	/// </summary>
[Serializable]

public enum TitleShowElements {
	/// <summary>
	/// TitleShowElements defaults to TitleOnly.
	/// </summary>
	TitleOnly,
	ButtonOnly,
	TitleAndButton
}
