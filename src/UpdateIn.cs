using System;


	/// <summary>
	/// Lehetséges értékadásos üzenetek.
	/// </summary>
[Serializable]

public enum UpdateIn {
	/// <summary>
	/// UpdateIn defaults to Update.
	/// </summary>
	Update,
	LateUpdate,
	FixedUpdate
}
