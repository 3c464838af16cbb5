using System;


	/// <summary>
	/// A ferde rajzolás esetében a kirajzolás alapja lehet rombuszos metszet, vagy derékszögű trapéz.
	/// </summary>
[Serializable]

public enum LogicTangramRenderAlign {
	/// <summary>
	/// With Slanted, the shape is drawn on a rhombus or right-trapezoid base.
	/// </summary>
	Normal,
	Slanted
}
