using System;


	/// <summary>
	/// A `SlaveSenderHandler.SenderType` lehetséges értékei.
	/// </summary>
[Serializable]

public enum SenderType {
	/// <summary>
	/// SenderType puts Anything last, so its default is Value.
	/// </summary>
	Value,
	ToolButton,
	PopupMenuItem,
	SubmenuItem,
	Setting,
	Anything
}
