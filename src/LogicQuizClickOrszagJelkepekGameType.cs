using System;


	/// <summary>
	/// Definiálja a játék lehetséges típusait.
	/// </summary>
[Serializable]

public enum LogicQuizClickOrszagJelkepekGameType {
	/// <summary>
	/// LogicQuizClickOrszagJelkepekGameType defaults to Info.
	/// </summary>
	Info,
	Game
}
