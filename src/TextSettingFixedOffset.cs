/*
 * Pairs a 2D offset, which defaults to zero, with an override flag.
 */
using System;
using UnityEngine;

[Serializable]
public class TextSettingFixedOffset
{
	public TextSettingFixedOffset()
	{
		fixedOffset = Vector2.zero;
	}

	public bool overrideProperty;
	public Vector2 fixedOffset;
}
