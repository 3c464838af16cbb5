using System;


	/// <summary>
	/// Lehetséges teljesítmény-szint érték típusok.
	/// </summary>
[Serializable]

public enum PerformanceLevel {
	/// <summary>
	/// PerformanceLevel values rise from Low to High, so they can be compared by value.
	/// </summary>
	Low,
	Medium,
	High
}
