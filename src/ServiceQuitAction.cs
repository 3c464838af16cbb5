using System;


	/// <summary>
	/// Definiálja a `Page.ServiceHandler.ServiceHandler` kilépés előtti működését.
	/// </summary>
[Serializable]

public enum ServiceQuitAction {
	/// <summary>
	/// ServiceQuitAction defaults to QuitImmediatelly.
	/// </summary>
	QuitImmediatelly,
	QuitDialoge,
	QuitDialogeAndEvent,
	ExternalApplicationQuitEvent
}
