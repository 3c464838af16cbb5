/*
 * Pairs the textureSelectedWrong Texture2D with an override flag, and none is assigned here.
 */
using System;
using UnityEngine;

[Serializable]
public class TextSettingTextureSelectedWrong
{
	public bool overrideProperty;
	public Texture2D textureSelectedWrong;
}
