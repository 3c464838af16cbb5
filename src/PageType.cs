using System;


	/// <summary>
	/// Represents a <see cref="OnlineContext.help">help</see> or a <see cref="OnlineContext.info">info</see> page.
	/// </summary>
[Serializable]

public enum PageType {
	/// <summary>
	/// PageType has Unknown as 0, so an unset page is not treated as Help.
	/// </summary>
	Unknown,
	Help,
	Info,
	Related,
	Settings,
	Export
}
