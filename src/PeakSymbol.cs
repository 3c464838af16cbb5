using System;


	/// <summary>Line peak symbol types.</summary>
[Serializable]

public enum PeakSymbol {
	/// <summary>
	/// PeakSymbol matches LineEndSymbol but has no Ring.
	/// </summary>
	None,
	Cone,
	Disc,
	Sphere
}
