/*
 * Serializable mouse states idle, busy and drag, numbered 0 to 2; idle is the default.
 */
using System;


[Serializable]

public enum MouseState {
	idle,
	busy,
	drag
}
