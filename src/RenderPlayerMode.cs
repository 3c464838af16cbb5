/*
 * Serializable player modes: Unset is 0 and the default, then each prefix group is paired with
 * platforms such as Android, Ios, Windows, Mac or Linux, numbered 1 to 13.
 */
using System;


	/// <summary>
	/// Render player módok enumerációja.
	/// </summary>
[Serializable]

public enum RenderPlayerMode {
	Unset,
	TelriLia_Android,
	TelriLia_Ios,
	TelriLia_Windows,
	GalvoDex_Android,
	GalvoDex_Android_Chinese,
	GalvoDex_Ios,
	GalvoDex_Windows,
	GalvoDex_Mac,
	GalvoDex_Linux,
	Development_Android,
	Development_Ios,
	Development_Windows,
	Development_Mac
}
