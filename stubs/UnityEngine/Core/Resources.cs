// Stand-in for the engine's Resources: assets read from the Resources folder under the start's data folder (nothing is rendered).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Assets by path: prefabs the start registers, text files as TextAsset, .png/.jpg files as Texture2D,
	/// read from the Resources folder under Application's data folder. The same path gives the same asset.
	/// </summary>
	public static class Resources
	{
		private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		private static readonly string[] textExtensions = { ".txt", ".xml", ".json", ".csv", ".html", ".htm", ".bytes", ".yaml", ".fnt" };
		private static readonly string[] imageExtensions = { ".png", ".jpg", ".jpeg" };

		/// <summary>Assets other than prefabs (GUISkins, materials, fonts...) the start registers by their Resources path.</summary>
		internal static readonly Dictionary<string, Object> Registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		internal static string Folder
		{
			get { return Path.Combine(Application.DataFolder, "Resources"); }
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		/// <summary>The asset at the path (relative to the Resources folder, without extension) of the type, or null.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null)
			{
				return null;
			}
			Type type = systemTypeInstance ?? typeof(Object);
			path = path.Replace('\\', '/').Trim('/');
			GameObject prefab;
			if (EngineLoop.Prefabs.TryGetValue(path, out prefab) && Object.IsAlive(prefab) && type.IsAssignableFrom(typeof(GameObject)))
			{
				return prefab;
			}
			Object registered;
			if (Registered.TryGetValue(path, out registered) && Object.IsAlive(registered) && type.IsInstanceOfType(registered))
			{
				return registered;
			}
			foreach (string file in Candidates(path))
			{
				string extension = Path.GetExtension(file).ToLowerInvariant();
				bool isText = Array.IndexOf(textExtensions, extension) >= 0;
				bool isImage = Array.IndexOf(imageExtensions, extension) >= 0;
				if ((isText && type.IsAssignableFrom(typeof(TextAsset))) || (isImage && type.IsAssignableFrom(typeof(Texture2D))))
				{
					string key = file + "|" + (isText ? "text" : "image");
					Object asset;
					if (!loaded.TryGetValue(key, out asset) || !Object.IsAlive(asset))
					{
						asset = isText ? (Object)new TextAsset(File.ReadAllText(file)) : ReadImage(file);
						asset.name = Path.GetFileNameWithoutExtension(file);
						loaded[key] = asset;
					}
					return asset;
				}
			}
			return null;
		}

		private static Texture2D ReadImage(string file)
		{
			Texture2D texture = new Texture2D(2, 2);
			texture.LoadImage(File.ReadAllBytes(file));
			return texture;
		}

		/// <summary>The files whose path without extension is the asset path, compared without case.</summary>
		private static List<string> Candidates(string path)
		{
			List<string> found = new List<string>();
			string root = Folder;
			if (!Directory.Exists(root))
			{
				return found;
			}
			string directory = root;
			string[] parts = path.Split('/');
			for (int i = 0; i < parts.Length - 1; i++)
			{
				string next = null;
				foreach (string d in Directory.GetDirectories(directory))
				{
					if (string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase))
					{
						next = d;
						break;
					}
				}
				if (next == null)
				{
					return found;
				}
				directory = next;
			}
			string name = parts[parts.Length - 1];
			foreach (string f in Directory.GetFiles(directory))
			{
				if (string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase))
				{
					found.Add(f);
				}
			}
			found.Sort(StringComparer.Ordinal);
			return found;
		}

		/// <summary>Loads the asset now; the request is done at once.</summary>
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			ResourceRequest request = new ResourceRequest();
			request.loaded = Load(path, type);
			request.Complete();
			return request;
		}

		/// <summary>Forgets the loaded assets that are destroyed; done at once.</summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			List<string> dead = new List<string>();
			foreach (KeyValuePair<string, Object> pair in loaded)
			{
				if (!Object.IsAlive(pair.Value))
				{
					dead.Add(pair.Key);
				}
			}
			foreach (string key in dead)
			{
				loaded.Remove(key);
			}
			AsyncOperation operation = new AsyncOperation();
			operation.Complete();
			return operation;
		}

		/// <summary>Every loaded object of the type, on inactive objects and prefabs too.</summary>
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			List<Object> found = EngineLoop.FindObjects(type, true);
			Array result = Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), found.Count);
			for (int i = 0; i < found.Count; i++)
			{
				result.SetValue(found[i], i);
			}
			return (Object[])result;
		}
	}
}
