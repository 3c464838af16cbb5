// Stand-in for the ProcessExtensions helper snippet: finds a process's parent (on Linux, from /proc/PID/stat).
using System;
using System.Diagnostics;
using System.IO;

namespace ProcessExtensions
{
	/// <summary>
	/// Process helpers.
	/// </summary>
	public static class ProcessExtensions
	{
		/// <summary>
		/// The process's parent, or null when it cannot be read (no /proc, the parent has exited, or the
		/// process is gone).
		/// </summary>
		public static Process ParentProcess(Process process)
		{
			try
			{
				string stat = File.ReadAllText("/proc/" + process.Id + "/stat");
				// "PID (COMMAND) STATE PPID ...": the command may hold spaces and brackets, so read after the last ')'.
				string[] fields = stat.Substring(stat.LastIndexOf(')') + 1).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				int parentId = int.Parse(fields[1]);
				return parentId > 0 ? Process.GetProcessById(parentId) : null;
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is InvalidOperationException)
			{
				return null;
			}
		}
	}
}
