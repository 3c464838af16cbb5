using System;


	/// <summary>
	/// Message sending methods for <see cref="Window.WindowLogicHandler.SendMessageToNeighbours"/>.	
	/// </summary>
[Serializable]

public enum MessageSendingMethod {
	/// <summary>
	/// MessageSendingMethod ends with a trailing comma; there are only two members.
	/// </summary>
	Send,
	Broadcast,
}
