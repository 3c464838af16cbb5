using System;


	/// <summary>
	/// <p>Definiálja a játék lehetséges típusait.</p>
	/// </summary>
[Serializable]

public enum LogicQuizClickKerekparbiztonsagGameType {
	/// <summary>
	/// LogicQuizClickKerekparbiztonsagGameType has None as 0, unlike the sibling quiz enums that
	/// start at Info.
	/// </summary>
	None,
	Info,
	ClickQuiz
}
