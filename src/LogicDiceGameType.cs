/*
 * Serializable game kinds: None is 0 and the default, and Game1 to Game5 are 1 to 5.
 */
using System;


[Serializable]

public enum LogicDiceGameType {
	None,
	Game1,
	Game2,
	Game3,
	Game4,
	Game5,
}
