/*
 * Serializable lever states numbered 0 to 3, with Off at 0 as the default.
 */
using System;


[Serializable]

public enum LeverState {
	Off,
	On,
	Up,
	Down
}
