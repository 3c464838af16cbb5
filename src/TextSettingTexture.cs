/*
 * Pairs a Texture2D with an override flag, and no texture is assigned here.
 */
using System;
using UnityEngine;

[Serializable]
public class TextSettingTexture
{
	public bool overrideProperty;
	public Texture2D texture;
}
