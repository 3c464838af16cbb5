// Stand-in for the engine's PlayerPrefs: keys and values kept in a file the start sets (nothing is rendered).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Preferences kept between runs: ints and strings by key, written to the file the start sets on each change.
	/// </summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> values;
		private static string file;

		/// <summary>Set by the start: the file the preferences are kept in (read now, written on each change).</summary>
		internal static string FilePath
		{
			get { return file; }
			set
			{
				file = value;
				values = null;
			}
		}

		private static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, object>();
					if (file != null && File.Exists(file))
					{
						foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
						{
							string[] parts = line.Split('\t');
							if (parts.Length != 3)
							{
								continue;
							}
							string key = Unescape(parts[0]);
							switch (parts[1])
							{
								case "int":
									values[key] = int.Parse(parts[2], CultureInfo.InvariantCulture);
									break;
								default:
									values[key] = Unescape(parts[2]);
									break;
							}
						}
					}
				}
				return values;
			}
		}

		private static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		private static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else
				{
					sb.Append(s[i]);
				}
			}
			return sb.ToString();
		}

		private static void Set(string key, object value)
		{
			Values[key] = value;
			// This stub writes every change to the file at once, whereas Unity writes preferences
			// only on Save or when the application quits.
			Save();
		}

		public static void Save()
		{
			if (file == null)
			{
				return;
			}
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				string type = pair.Value is int ? "int" : "string";
				string text = pair.Value is int ? ((int)pair.Value).ToString(CultureInfo.InvariantCulture) : Escape((string)pair.Value);
				sb.Append(Escape(pair.Key)).Append('\t').Append(type).Append('\t').Append(text).Append('\n');
			}
			string folder = Path.GetDirectoryName(Path.GetFullPath(file));
			Directory.CreateDirectory(folder);
			File.WriteAllText(file, sb.ToString(), new UTF8Encoding(false));
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key))
			{
				Save();
			}
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static void SetString(string key, string value)
		{
			Set(key, value ?? string.Empty);
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static string GetString(string key)
		{
			return GetString(key, string.Empty);
		}
	}
}
