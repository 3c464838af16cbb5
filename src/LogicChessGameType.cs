using System;


	/// <summary>
	/// Különféle játék módokat írnak le ebben a <see cref="LogicChess.GameTypeEnum">felsorolásban</see>,
	/// aminek a mintájára működnek az összes <see cref="LogicChess"/> játékmód-függő komponensei.
	/// </summary>
[Serializable]

public enum LogicChessGameType {
	/// <summary>
	/// LogicChessGameType is the pattern that every LogicChess mode-dependent component follows;
	/// None is last, so the default is Step.
	/// </summary>
	Step,
	Quiz,
	FreePlay,
	None
}
