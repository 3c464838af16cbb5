/*
 * Serializable set of three axis switches, all true by default.
 */
using System;

[Serializable]
public class PanAxesClass
{
	public bool X = true;
	public bool Y = true;
	public bool Z = true;
}
