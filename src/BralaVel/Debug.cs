namespace BralaVel
{
	/// <summary>
	/// The same logger as RenderSharp.Debug under the name some files import
	/// (<c>using Debug = BralaVel.Debug;</c>, <c>BralaVel.Debug.Log(...)</c>): it forwards there.
	/// </summary>
	public static class Debug
	{
		public static void Log(object message)
		{
			RenderSharp.Debug.Log(message);
		}

		public static void Log(object message, UnityEngine.Object context)
		{
			RenderSharp.Debug.Log(message, context);
		}

		public static void LogWarning(object message)
		{
			RenderSharp.Debug.LogWarning(message);
		}

		public static void LogWarning(object message, UnityEngine.Object context)
		{
			RenderSharp.Debug.LogWarning(message, context);
		}

		public static void LogError(object message)
		{
			RenderSharp.Debug.LogError(message);
		}

		public static void LogError(object message, UnityEngine.Object context)
		{
			RenderSharp.Debug.LogError(message, context);
		}
	}
}
