/*
 * Serializable record pairing an id with two icon textures and an enabled flag.
 */
using System;
using UnityEngine;

[Serializable]
public class AlternativeLanguageGUILanguageIconData
{
	public string id;
	public Texture2D icon;
	public Texture2D iconEnabled;
	public bool enabled;

    public AlternativeLanguageGUILanguageIconData(string _id)
	{
		id = _id;
	}
}
