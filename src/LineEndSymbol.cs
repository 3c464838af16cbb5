using System;


	/// <summary>Line head symbol types.</summary>
[Serializable]

public enum LineEndSymbol {
	/// <summary>
	/// LineEndSymbol has None as 0, so a default line gets no end symbol.
	/// </summary>
	None,
	Cone,
	Disc,
	Sphere,
	Ring
}
