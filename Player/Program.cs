using System;
using System.IO;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// The start: the engine's part of the program. It sets the player's data folder, screen and preferences file,
	/// builds the first scene, then reads commands, one a line, from the file named in its argument or from
	/// standard input, and runs them.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			// `--mode MODE` first: the player mode of the host (TelriLia_Windows unless given).
			if (args.Length > 1 && args[0] == "--mode")
			{
				FirstScene.PlayerMode = Enum.Parse<RenderPlayerMode>(args[1]);
				args = args[2..];
			}
			Start();
			TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
			return new Commands(Console.Out).Run(input);
		}

		/// <summary>
		/// Points the engine at the data folder (Player/data), sets the screen, and builds the first scene, which wakes at the
		/// first frame or input (EngineLoop.Wake), so that the objects joined to it before then wake with it, as a scene file's do.
		/// </summary>
		public static void Start()
		{
			string data = DataFolder();
			Directory.CreateDirectory(Path.Combine(data, "Resources"));
			Application.DataFolder = data;
			PlayerPrefs.FilePath = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
			Screen.SetSize(1024, 768);
			EngineLoop.SceneBuilder = BuildScene;
			foreach (string level in new string[] { FirstLevel, FirstScene.BlankAssetScene })
			{
				if (!Application.levels.Contains(level))
				{
					Application.levels.Add(level);
				}
			}
			Application.SetLoadedLevel(FirstLevel);
			EngineLoop.HoldWake();
			BuildScene(FirstLevel);
		}

		/// <summary>The name of the first level.</summary>
		private const string FirstLevel = "Main";

		/// <summary>
		/// Builds the objects of the named level (the first one at the start, others on Application.LoadLevel):
		/// the first scene holds RENDERPLAYER_MANAGER and the content's Main Service (FirstScene); BlankAssetScene a blank
		/// content that RenderPlayerBundleLoadFailed loads to show a load error in. "Empty", which the shell loads after each
		/// bundle, is not among the levels (as its scene is not in the first commit), so that load is refused.
		/// </summary>
		private static void BuildScene(string level)
		{
			if (level == FirstLevel)
			{
				FirstScene.Build(Application.DataFolder);
			}
			else if (level == FirstScene.BlankAssetScene)
			{
				FirstScene.BuildBlankAssetScene(Application.DataFolder);
			}
		}

		/// <summary>The Player/data folder: found above the program's own folder (Player/bin/... or a sibling's bin/...), else under the current folder.</summary>
		public static string DataFolder()
		{
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
			{
				if (File.Exists(Path.Combine(d.FullName, "Player.csproj")))
				{
					return Path.Combine(d.FullName, "data");
				}
				if (File.Exists(Path.Combine(d.FullName, "Player", "Player.csproj")))
				{
					return Path.Combine(d.FullName, "Player", "data");
				}
			}
			string local = Path.Combine(Directory.GetCurrentDirectory(), "Player", "data");
			return Directory.Exists(local) ? local : Path.Combine(Directory.GetCurrentDirectory(), "data");
		}
	}
}
