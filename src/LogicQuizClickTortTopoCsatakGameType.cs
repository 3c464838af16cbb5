using System;


	/// <summary>
	/// Definiálja a játék lehetséges típusait.
	/// </summary>
[Serializable]

public enum LogicQuizClickTortTopoCsatakGameType {
	/// <summary>
	/// LogicQuizClickTortTopoCsatakGameType defaults to Info.
	/// </summary>
	Info,
	Game
}
