using System;


	/// <summary>
	/// Enumeration for the supported elements.
	/// </summary>
[Serializable]

public enum WindowLayoutDataType {
	/// <summary>
	/// WindowLayoutDataType defaults to Content.
	/// </summary>
	Content,
	Image,
	Label,
	Row
}
