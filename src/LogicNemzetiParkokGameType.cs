/*
 * Serializable game kinds with only two values, Info at 0 and Game at 1.
 */
using System;


	[Serializable]

public enum LogicNemzetiParkokGameType {
	Info,
	Game
}
