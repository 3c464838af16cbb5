// Stand-in for the engine's Debug: log lines go to standard output as they happen (nothing is drawn).
using System;
using System.Diagnostics;

namespace UnityEngine
{
	/// <summary>The kind of a log message.</summary>
	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	/// <summary>An error the engine raises.</summary>
	public class UnityException : Exception
	{
		public UnityException()
		{
		}

		public UnityException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// Logging to standard output (and to the callbacks registered with Application); the Draw calls draw nothing.
	/// </summary>
	public static class Debug
	{
		private static void Write(object message, LogType type)
		{
			string text = message == null ? "Null" : message.ToString();
			string prefix = type == LogType.Log ? string.Empty : type.ToString().ToUpperInvariant() + ": ";
			Console.Out.WriteLine(prefix + text);
			Console.Out.Flush();
			Application.Notify(text, type == LogType.Log ? string.Empty : new StackTrace(2, false).ToString(), type);
		}

		public static void Log(object message)
		{
			Write(message, LogType.Log);
		}

		/// <summary>
		/// In this stub, the context argument of this and the other context overloads is ignored,
		/// whereas Unity uses it to highlight that object in the editor when the message is
		/// selected.
		/// </summary>
		public static void Log(object message, Object context)
		{
			Write(message, LogType.Log);
		}

		public static void LogWarning(object message)
		{
			Write(message, LogType.Warning);
		}

		public static void LogWarning(object message, Object context)
		{
			Write(message, LogType.Warning);
		}

		public static void LogError(object message)
		{
			Write(message, LogType.Error);
		}

		public static void LogError(object message, Object context)
		{
			Write(message, LogType.Error);
		}

		public static void LogException(Exception exception)
		{
			Write(exception, LogType.Exception);
		}

		public static void LogException(Exception exception, Object context)
		{
			Write(exception, LogType.Exception);
		}

		public static void DrawLine(Vector3 start, Vector3 end)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest)
		{
		}
	}
}
