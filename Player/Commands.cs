using System;
using System.IO;

namespace Player
{
	/// <summary>
	/// Runs the start's commands, one a line.
	/// </summary>
	public class Commands
	{
		private readonly TextWriter output;

		public Commands(TextWriter output)
		{
			this.output = output;
		}

		/// <summary>
		/// Runs every command of the input until it ends or says quit; returns the exit code.
		/// </summary>
		public int Run(TextReader input)
		{
			string line;
			while ((line = input.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
				{
					continue;
				}
				if (!Execute(line))
				{
					break;
				}
			}
			return 0;
		}

		/// <summary>
		/// Runs one command; false when the program should stop.
		/// </summary>
		public bool Execute(string line)
		{
			string[] words = line.Split(' ', 2);
			switch (words[0])
			{
				case "quit":
					return false;
				default:
					output.WriteLine("unknown command: " + words[0]);
					return true;
			}
		}
	}
}
