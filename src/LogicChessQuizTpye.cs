/*
 * Serializable quiz kinds from Base at 0 to None at 5, so None is not the default.
 */
using System;


[Serializable]

public enum LogicChessQuizTpye {
	Base,
	KnightToNextCorner,
	KnightToOppositeCorner,
	KnightWalk,
	Steps,
	None
}
