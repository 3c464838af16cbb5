using System;


	/// <summary>
	/// Felsorolás a beépített shader típusokra.
	/// </summary>
[Serializable]

public enum Text3DShaderType {
	/// <summary>
	/// Text3DShaderType defaults to Normal.
	/// </summary>
	Normal,
	Shadowed
}
