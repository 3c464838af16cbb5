using System;


	/// <summary>
	/// Tangram puzzle lehetséges típusai.
	/// </summary>
[Serializable]

public enum LogicTangramType {
	/// <summary>
	/// LogicTangramType defaults to Quad.
	/// </summary>
	Quad,
	Double
}
