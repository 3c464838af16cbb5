/*
 * Serializable weight kinds: Normal at 0 is the default, then Heavy is 1 and Light is 2.
 */
using System;


[Serializable]

public enum LogicScaleWeightType {
	Normal,
	Heavy,
	Light
}
