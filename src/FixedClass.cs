/*
 * Serializable settings holding one resetPosition flag, which is true by default.
 */
using System;

[Serializable]
public class FixedClass
{
	public bool resetPosition = true;
}
