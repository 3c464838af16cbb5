using System;
using System.IO;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// Runs the start's commands, one a line.
	/// </summary>
	public partial class Commands
	{
		private readonly TextWriter output;

		public Commands(TextWriter output)
		{
			this.output = output;
		}

		/// <summary>
		/// Runs every command of the input until it ends, says quit or the application quits; returns the exit code.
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
				if (!Execute(line) || Application.quitRequested)
				{
					break;
				}
			}
			return 0;
		}

		/// <summary>The commands that run a frame or give input: the first of them wakes the first scene.</summary>
		private static readonly string[] WakingCommands = { "frames", "mouse", "click", "key", "scroll", "type", "press", "move", "release" };

		/// <summary>
		/// Runs one command; false when the program should stop.
		/// </summary>
		public bool Execute(string line)
		{
			string[] words = line.Split(' ', 2);
			string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
			if (Array.IndexOf(WakingCommands, words[0]) >= 0)
			{
				EngineLoop.Wake();
			}
			switch (words[0])
			{
				case "quit":
					return false;
				case "frames":
					Frames(arg);
					break;
				case "send":
					Send(arg);
					break;
				case "add":
					Add(arg);
					break;
				case "set":
					Set(arg);
					break;
				case "get":
					Get(arg);
					break;
				case "active":
					Active(arg);
					break;
				case "tree":
					Tree();
					break;
				case "mouse":
					Mouse(arg);
					break;
				case "click":
					Click(arg);
					break;
				case "press":
					Press(arg);
					break;
				case "move":
					Move(arg);
					break;
				case "release":
					Release(arg);
					break;
				case "key":
					Key(arg);
					break;
				case "scroll":
					Scroll(arg);
					break;
				case "type":
					TypeText(arg);
					break;
				case "gui":
					Gui();
					break;
				default:
					output.WriteLine("unknown command: " + words[0]);
					break;
			}
			return true;
		}
	}
}
