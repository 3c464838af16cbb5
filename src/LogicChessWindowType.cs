using System;


	/// <summary>
	/// Enumerációt ír le a <see cref="LogicChess"/> alkalmazáshoz, hogy melyik
	/// <see cref="Page.WindowHandler.WindowPage">WindowPage</see> ablak tartozik
	/// az adott játékmódhoz.
	/// </summary>
[Serializable]

public enum LogicChessWindowType {
	/// <summary>
	/// LogicChessWindowType selects the WindowPage that belongs to each game mode.
	/// </summary>
	Classic,
	KnightStep
}
