using System;
using System.IO;

namespace Player
{
	/// <summary>
	/// The start: the engine's part of the program. It reads commands, one a line, from the file named
	/// in its argument or from standard input, and runs them.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
			return new Commands(Console.Out).Run(input);
		}
	}
}
