/*
 * Maps each RenderPlayerModeGroups value to the RenderPlayerMode values it covers, using a static
 * table that GetModes searches; each mode is listed in its platform group, in All, and again in a
 * product-line group.
 */
using UnityEngine;

[System.Serializable]public class RenderPlayerModeGroup {
	public RenderPlayerModeGroups group			= 	RenderPlayerModeGroups.Unset;
	public RenderPlayerMode[] modes				= 	new RenderPlayerMode[0];
	
	/// <summary>
	/// Linux keeps an empty modes array, so GetModes returns an empty array for it, just as it does
	/// for a group with no entry, such as Unset.
	/// </summary>
	[System.NonSerialized]
	public static RenderPlayerModeGroup[] renderPlayerModeGroups = new RenderPlayerModeGroup[] {
		new RenderPlayerModeGroup(RenderPlayerModeGroups.All,			new RenderPlayerMode[] {
			RenderPlayerMode.Development_Android, RenderPlayerMode.TelriLia_Android, RenderPlayerMode.GalvoDex_Android, RenderPlayerMode.GalvoDex_Android_Chinese,
			RenderPlayerMode.Development_Ios, RenderPlayerMode.TelriLia_Ios, RenderPlayerMode.GalvoDex_Ios,
			RenderPlayerMode.Development_Windows, RenderPlayerMode.TelriLia_Windows, RenderPlayerMode.GalvoDex_Windows,
			RenderPlayerMode.GalvoDex_Mac, RenderPlayerMode.Development_Mac
		}),
		new RenderPlayerModeGroup(RenderPlayerModeGroups.Android,		new RenderPlayerMode[] {
			RenderPlayerMode.TelriLia_Android, RenderPlayerMode.GalvoDex_Android, RenderPlayerMode.GalvoDex_Android_Chinese,
			RenderPlayerMode.Development_Android
		}),
		new RenderPlayerModeGroup(RenderPlayerModeGroups.Ios,			new RenderPlayerMode[] {
			RenderPlayerMode.TelriLia_Ios, RenderPlayerMode.GalvoDex_Ios,
			RenderPlayerMode.Development_Ios
		}),
		new RenderPlayerModeGroup(RenderPlayerModeGroups.Windows,		new RenderPlayerMode[] {
			RenderPlayerMode.TelriLia_Windows, RenderPlayerMode.GalvoDex_Windows,
			RenderPlayerMode.Development_Windows
		}),
		new RenderPlayerModeGroup(RenderPlayerModeGroups.Linux,			new RenderPlayerMode[] {
			// Currently nothing
		}),
		new RenderPlayerModeGroup(RenderPlayerModeGroups.Mac,			new RenderPlayerMode[] {
			RenderPlayerMode.GalvoDex_Mac, RenderPlayerMode.Development_Mac
		}),
		new RenderPlayerModeGroup(RenderPlayerModeGroups.Development,	new RenderPlayerMode[] {
			RenderPlayerMode.Development_Android, RenderPlayerMode.Development_Ios, RenderPlayerMode.Development_Windows,
			RenderPlayerMode.Development_Mac
		}),
		new RenderPlayerModeGroup(RenderPlayerModeGroups.TelriLia,	new RenderPlayerMode[] {
			RenderPlayerMode.TelriLia_Android, RenderPlayerMode.TelriLia_Ios, RenderPlayerMode.TelriLia_Windows
		}),
		new RenderPlayerModeGroup(RenderPlayerModeGroups.GalvoDex,	new RenderPlayerMode[] {
			RenderPlayerMode.GalvoDex_Android, RenderPlayerMode.GalvoDex_Android_Chinese, RenderPlayerMode.GalvoDex_Ios,
			RenderPlayerMode.GalvoDex_Windows, RenderPlayerMode.GalvoDex_Mac
		}),
	};
	
	/// <summary>
	/// Linear search where the first entry with a matching group wins. It returns the table's own
	/// array, so a caller that writes into it changes the result for every later caller; a group
	/// with no match gets a fresh empty array.
	/// </summary>
	public static RenderPlayerMode[] GetModes(RenderPlayerModeGroups group) {
		for(int i = 0; i < renderPlayerModeGroups.Length; ++i) {
			if(group == renderPlayerModeGroups[i].group) {
				return renderPlayerModeGroups[i].modes;
			}
		}
		return new RenderPlayerMode[0];
	}
	
	/// <summary>
	/// Stores the given array reference as it is, with no copy.
	/// </summary>
	public RenderPlayerModeGroup(RenderPlayerModeGroups group, RenderPlayerMode[] modes) {
		this.group	= group;
		this.modes	= modes;
	}
}
