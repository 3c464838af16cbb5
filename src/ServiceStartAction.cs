using System;


	/// <summary>
	/// Definiálja a `Page.ServiceHandler.ServiceHandler` használatot, ha van váradék rá.
	/// </summary>
[Serializable]

public enum ServiceStartAction {
	/// <summary>
	/// ServiceStartAction defaults to Start.
	/// </summary>
	Start,
	Wait
}
