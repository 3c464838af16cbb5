using System;


	/// <summary>
	/// Window types.
	/// </summary>
[Serializable]

public enum WindowType {
	/// <summary>
	/// WindowType defaults to Header.
	/// </summary>
	Header,
	HeaderAndFooter,
	Quiz
}
