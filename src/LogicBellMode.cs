using System;


	/// <summary>
	/// A riasztó működési módja.
	/// </summary>
/// <remarks>
/// <para>**IMPORTANT**</para>
/// <para>This enum is hardcoded in the render player.</para>
/// <para>This is an order dependent enumeration.</para>
/// </remarks>
[Serializable]

public enum LogicBellMode {
	/// <summary>
	/// The player hardcodes LogicBellMode by order, so members must be neither reordered nor
	/// inserted in the middle.
	/// </summary>
	None,
	Ring,
	Slow,
	Electromagnet,
	Forces
}
