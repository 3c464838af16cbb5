/*
 * Serializable PeakSymbol value, default None, paired with an overrideProperty flag.
 */
using System;

[Serializable]
public class LineSymbol
{
	public bool overrideProperty;
	public PeakSymbol symbol = PeakSymbol.None;
}
