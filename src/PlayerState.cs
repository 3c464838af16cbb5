/*
 * Serializable player states: Downloading is 0 and the default, Paused is 1, Playing is 2.
 */
using System;


[Serializable]

public enum PlayerState {
	Downloading,
	Paused,
	Playing
}
