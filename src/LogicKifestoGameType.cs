using System;


	/// <summary>LogicKifesto játék típusok.</summary>
[Serializable]

public enum LogicKifestoGameType{
	/// <summary>
	/// LogicKifestoGameType has None as its default value.
	/// </summary>
	None,
	Menu,
	Sheets
}
