namespace RenderSharp
{
	/// <summary>
	/// The framework's logger. Files import it with <c>using Debug = RenderSharp.Debug;</c> or
	/// <c>using RenderSharp;</c> and log through it as they would through UnityEngine.Debug; every
	/// message goes on to the engine's log with its context object.
	/// </summary>
	public static class Debug
	{
		public static void Log(object message)
		{
			UnityEngine.Debug.Log(message);
		}

		public static void Log(object message, UnityEngine.Object context)
		{
			UnityEngine.Debug.Log(message, context);
		}

		public static void LogWarning(object message)
		{
			UnityEngine.Debug.LogWarning(message);
		}

		public static void LogWarning(object message, UnityEngine.Object context)
		{
			UnityEngine.Debug.LogWarning(message, context);
		}

		public static void LogError(object message)
		{
			UnityEngine.Debug.LogError(message);
		}

		public static void LogError(object message, UnityEngine.Object context)
		{
			UnityEngine.Debug.LogError(message, context);
		}
	}
}
