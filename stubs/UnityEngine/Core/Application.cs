// Stand-in for the engine's Application: paths under the start's data folder, levels, and calls out written to output (nothing is rendered).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	/// <summary>The platform the player runs on.</summary>
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		OSXWebPlayer = 3,
		OSXDashboardPlayer = 4,
		WindowsWebPlayer = 5,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16,
		WebGLPlayer = 17
	}

	/// <summary>The language of the operating system.</summary>
	public enum SystemLanguage
	{
		Afrikaans = 0,
		Arabic = 1,
		Basque = 2,
		Belarusian = 3,
		Bulgarian = 4,
		Catalan = 5,
		Chinese = 6,
		Czech = 7,
		Danish = 8,
		Dutch = 9,
		English = 10,
		Estonian = 11,
		Faroese = 12,
		Finnish = 13,
		French = 14,
		German = 15,
		Greek = 16,
		Hebrew = 17,
		Hungarian = 18,
		Icelandic = 19,
		Indonesian = 20,
		Italian = 21,
		Japanese = 22,
		Korean = 23,
		Latvian = 24,
		Lithuanian = 25,
		Norwegian = 26,
		Polish = 27,
		Portuguese = 28,
		Romanian = 29,
		Russian = 30,
		SerboCroatian = 31,
		Slovak = 32,
		Slovenian = 33,
		Spanish = 34,
		Swedish = 35,
		Thai = 36,
		Turkish = 37,
		Ukrainian = 38,
		Vietnamese = 39,
		Unknown = 42
	}

	/// <summary>Whether the network can be reached.</summary>
	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	/// <summary>
	/// The running player: its paths (under the data folder the start sets), platform, levels and log callbacks.
	/// </summary>
	public static class Application
	{
		/// <summary>A receiver of every log message.</summary>
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		private static readonly List<LogCallback> logCallbacks = new List<LogCallback>();
		private static string dataFolder = Path.Combine(AppContext.BaseDirectory, "data");
		private static string loadedLevelNameValue = string.Empty;
		private static int loadedLevelIndex;

		/// <summary>Set by the start: the platform the player reports.</summary>
		internal static RuntimePlatform platformValue = RuntimePlatform.LinuxPlayer;

		/// <summary>Set by the start: the levels of the build, by index.</summary>
		internal static readonly List<string> levels = new List<string>();

		/// <summary>Set when Quit is called; the start stops after the frame.</summary>
		internal static bool quitRequested;

		/// <summary>Set by the start: the folder that holds the player's data (Resources, StreamingAssets, persistent data).</summary>
		internal static string DataFolder
		{
			get { return dataFolder; }
			set { dataFolder = Path.GetFullPath(value); }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static bool isEditor
		{
			get { return platformValue == RuntimePlatform.WindowsEditor || platformValue == RuntimePlatform.OSXEditor || platformValue == RuntimePlatform.LinuxEditor; }
		}

		public static RuntimePlatform platform
		{
			get { return platformValue; }
		}

		public static string dataPath
		{
			get { return dataFolder.Replace('\\', '/'); }
		}

		public static string persistentDataPath
		{
			get { return Folder("persistent"); }
		}

		public static string streamingAssetsPath
		{
			get { return Folder("StreamingAssets"); }
		}

		private static string Folder(string name)
		{
			string path = Path.Combine(dataFolder, name);
			Directory.CreateDirectory(path);
			return path.Replace('\\', '/');
		}

		/// <summary>The page that holds a web player; a standalone player has none.</summary>
		public static string absoluteURL
		{
			get { return string.Empty; }
		}

		/// <summary>Set by the start: the application's bundle identifier (none unless set).</summary>
		internal static string identifierValue = string.Empty;

		public static string identifier
		{
			get { return identifierValue; }
		}

		public static string unityVersion
		{
			get { return "4.7.2f1"; }
		}

		/// <summary>The language of the machine's culture, or Unknown.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				string english = CultureInfo.CurrentUICulture.EnglishName;
				int cut = english.IndexOf(' ');
				SystemLanguage language;
				if (Enum.TryParse(cut < 0 ? english : english.Substring(0, cut), out language))
				{
					return language;
				}
				return SystemLanguage.Unknown;
			}
		}

		/// <summary>Reachable over the local network while this machine has a network connection (it has no carrier network).</summary>
		public static NetworkReachability internetReachability
		{
			get { return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}

		public static int targetFrameRate = -1;

		public static bool runInBackground;

		public static int loadedLevel
		{
			get { return loadedLevelIndex; }
		}

		public static string loadedLevelName
		{
			get { return loadedLevelNameValue; }
		}

		internal static void SetLoadedLevel(string name)
		{
			loadedLevelNameValue = name;
			loadedLevelIndex = Math.Max(0, levels.IndexOf(name));
		}

		/// <summary>Loads the level at the end of the frame: the objects of the old one are destroyed (those kept by DontDestroyOnLoad stay).</summary>
		public static void LoadLevel(string name)
		{
			EngineLoop.LoadLevel(name, false);
		}

		public static void LoadLevel(int index)
		{
			EngineLoop.LoadLevel(LevelName(index), false);
		}

		public static void LoadLevelAdditive(string name)
		{
			EngineLoop.LoadLevel(name, true);
		}

		public static void LoadLevelAdditive(int index)
		{
			EngineLoop.LoadLevel(LevelName(index), true);
		}

		private static string LevelName(int index)
		{
			return index >= 0 && index < levels.Count ? levels[index] : index.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>Asks the player to stop: written to output, OnApplicationQuit sent; the start stops after the frame.</summary>
		public static void Quit()
		{
			if (quitRequested)
			{
				return;
			}
			quitRequested = true;
			Console.Out.WriteLine("Application.Quit");
			foreach (Object o in EngineLoop.FindObjects(typeof(MonoBehaviour), false))
			{
				// Only to behaviours still alive: an earlier one's OnApplicationQuit may have destroyed it.
				if (Object.IsAlive(o))
				{
					Messages.Call((Behaviour)o, "OnApplicationQuit");
				}
			}
		}

		/// <summary>Opening an address is left to the reader of the output.</summary>
		public static void OpenURL(string url)
		{
			Console.Out.WriteLine("Application.OpenURL: " + url);
		}

		public static void ExternalCall(string functionName, params object[] args)
		{
			Console.Out.WriteLine("Application.ExternalCall: " + functionName + "(" + string.Join(", ", Array.ConvertAll(args ?? new object[0], a => a == null ? "null" : a.ToString())) + ")");
		}

		public static void ExternalEval(string script)
		{
			Console.Out.WriteLine("Application.ExternalEval: " + script);
		}

		/// <summary>Nothing is rendered, so there is no picture to save; the call is written to output.</summary>
		public static void CaptureScreenshot(string filename)
		{
			Console.Out.WriteLine("Application.CaptureScreenshot: " + filename);
		}

		public static void CaptureScreenshot(string filename, int superSize)
		{
			CaptureScreenshot(filename);
		}

		public static void RegisterLogCallback(LogCallback handler)
		{
			logCallbacks.Clear();
			if (handler != null)
			{
				logCallbacks.Add(handler);
			}
		}

		internal static void Notify(string condition, string stackTrace, LogType type)
		{
			foreach (LogCallback callback in logCallbacks.ToArray())
			{
				callback(condition, stackTrace, type);
			}
		}
	}
}
