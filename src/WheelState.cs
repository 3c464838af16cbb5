using System;


	/// <summary>
	/// Lehetséges végpont értéket mutató kerék állapotok.
	/// (Abszolút érték számít, az előjel végig közös.)
	/// </summary>
[Serializable]

public enum WheelState {
	/// <summary>
	/// WheelState steps are compared by absolute value, since the sign is shared throughout.
	/// </summary>
	Zero,
	LeCsavaroz,
	LeVesz,
	FelTesz,
	FelCsavaroz
}
