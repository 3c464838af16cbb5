/*
 * Serializable setting kinds None, Toggle and Slider, numbered 0 to 2; None is the default.
 */
using System;


	/// <summary>Settings types.</summary>
[Serializable]

public enum SettingType {
	None,
	Toggle,
	Slider
}
