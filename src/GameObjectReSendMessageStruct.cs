/*
 * Serializable pair of a function name and the argument array to pass with it.
 */
using System;

[Serializable]
public class GameObjectReSendMessageStruct
{
	public string functionName;
	public object[] 	@params;
	
	public GameObjectReSendMessageStruct(string _functionName, object[] _params)
	{
		functionName 	= _functionName;
		@params 		= _params;
	}
}
