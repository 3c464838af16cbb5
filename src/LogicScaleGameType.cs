/*
 * Serializable game kinds: HeavyOnly is 0 and the default, and Random is 2.
 */
using System;


[Serializable]

public enum LogicScaleGameType {
	HeavyOnly,
	LightOnly,
	Random
}
