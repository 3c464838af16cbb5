using System;


	/// <summary>Provides a variety of modes for <see cref="StringExtensions.IsFoundWith"/> method.</summary>
[Serializable]

public enum StringFindMode {
	/// <summary>
	/// StringFindMode has All as 0, so the default is All, not None.
	/// </summary>
	All,
	None,
	Begin,
	End,
	Both
}
