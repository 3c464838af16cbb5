using System;


	/// <summary>
	/// Unity szerkesztőben használt 'Action' típus enumeráció.
	/// </summary>
[Serializable]

public enum TemplateEventActionType {
	/// <summary>
	/// TemplateEventActionType ends with a trailing comma.
	/// </summary>
	None,
	Button,
}
