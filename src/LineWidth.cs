/*
 * Serializable line width, default 0.02, paired with an overrideProperty flag.
 */
using System;

[Serializable]
public class LineWidth
{
	public bool overrideProperty;
	public float lineWidth = 0.02f;
}
