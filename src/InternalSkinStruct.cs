/*
 * Serializable bundle of a skin id, LTR and RTL GUI skins, two fonts and settings text.
 */
using System;
using UnityEngine;

[Serializable]
public class InternalSkinStruct
{
	public string skinId = string.Empty;
	public GUISkin skinLTR;
	public GUISkin skinRTL;
	public Font fontRegular;
    public Font fontBold;
	public TextAsset settingsDataString;
}
