/*
 * Holds a month's name and its day count as serializable data.
 */
using System;

[Serializable]
public class WindowArcticTernMonthData
{
	public string name;

	public int dayCount;

}
