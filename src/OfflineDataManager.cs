using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// The on-disk store of scenes saved for offline use, under Application.persistentDataPath.
/// Each scene has a folder named after its sceneID holding image.png (the card image),
/// texts.json (TextsStruct) and bundle/ (the downloaded files, each at its server path).
/// texts.json is written last, so a scene counts as stored only once all of it is written.
/// </summary>
public static class OfflineDataManager
{
	const string ROOT_FOLDER = "OfflineContainers";
	const string TEXTS_FILE = "texts.json";
	const string IMAGE_FILE = "image.png";
	const string BUNDLE_FOLDER = "bundle";

	/// <summary>
	/// Counts the deletions of each folder, so a save still writing when its scene is deleted
	/// stops instead of bringing the scene back.
	/// </summary>
	static Dictionary<string, int> deletions = new Dictionary<string, int>();

	static string GetRoot()
	{
		return Path.Combine(Application.persistentDataPath, ROOT_FOLDER);
	}

	/// <summary>
	/// The folder of a scene: its sceneID (or lexikonID when that is empty) made safe as a name.
	/// </summary>
	static string GetFolder(OfflineContainer container)
	{
		string key = String.IsNullOrEmpty(container.texts.sceneID) ? container.texts.lexikonID : container.texts.sceneID;
		if (String.IsNullOrEmpty(key))
			throw new ArgumentException("An offline container needs a sceneID or a lexikonID.");
		char[] invalid = Path.GetInvalidFileNameChars();
		char[] chars = key.ToCharArray();
		for (int i = 0; i < chars.Length; i++)
		{
			if (Array.IndexOf(invalid, chars[i]) >= 0 || chars[i] == '/' || chars[i] == '\\')
				chars[i] = '_';
		}
		key = new string(chars);
		if (key == "." || key == "..")
			key = key.Replace('.', '_');
		return Path.Combine(GetRoot(), key);
	}

	public static bool HasOfflineContainers()
	{
		if (!Directory.Exists(GetRoot()))
			return false;
		foreach (string folder in Directory.GetDirectories(GetRoot()))
		{
			if (File.Exists(Path.Combine(folder, TEXTS_FILE)))
				return true;
		}
		return false;
	}

	/// <summary>
	/// Whether the scene of the container (by sceneID) is stored.
	/// </summary>
	public static bool HasOfflineContainer(OfflineContainer container)
	{
		return File.Exists(Path.Combine(GetFolder(container), TEXTS_FILE));
	}

	/// <summary>
	/// The local folder that stands for the scene's folder on the server: the stored folder named
	/// after the sceneID (the server keeps a scene's files under it), or the bundle folder itself
	/// when no such folder was downloaded.
	/// </summary>
	public static string GetPathOfOfflineBundle(OfflineContainer container)
	{
		string bundle = Path.Combine(GetFolder(container), BUNDLE_FOLDER);
		if (Directory.Exists(bundle) && !String.IsNullOrEmpty(container.texts.sceneID))
		{
			string best = null;
			foreach (string folder in Directory.GetDirectories(bundle, container.texts.sceneID, SearchOption.AllDirectories))
			{
				if (best == null || folder.Length < best.Length)
					best = folder;
			}
			if (best != null)
				return best;
		}
		return bundle;
	}

	/// <summary>
	/// Writes the container, replacing any stored copy of the scene: the image as PNG, each
	/// bundle file (one a frame), then the texts. Files whose path would leave the bundle folder
	/// are skipped.
	/// </summary>
	public static IEnumerator Save(OfflineContainer container, MonoBehaviour owner)
	{
		string folder = GetFolder(container);
		int deletionsAtStart = GetDeletions(folder);
		if (Directory.Exists(folder))
			Directory.Delete(folder, true);
		string bundle = Path.Combine(folder, BUNDLE_FOLDER);
		Directory.CreateDirectory(bundle);

		if (container.image != null)
			File.WriteAllBytes(Path.Combine(folder, IMAGE_FILE), container.image.EncodeToPNG());

		string bundleFull = Path.GetFullPath(bundle) + Path.DirectorySeparatorChar;
		foreach (OfflineFileInfo file in container.bundle.files)
		{
			string path = Path.GetFullPath(Path.Combine(bundle, file.pathPostfix.TrimStart('/', '\\')));
			if (!path.StartsWith(bundleFull, StringComparison.Ordinal))
			{
				UnityEngine.Debug.LogError("OfflineDataManager: skipped a file outside the bundle folder: " + file.pathPostfix, owner);
				continue;
			}
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, file.data ?? new byte[0]);
			yield return null;
			if (GetDeletions(folder) != deletionsAtStart)
				yield break;
		}

		File.WriteAllText(Path.Combine(folder, TEXTS_FILE), TextsToJson(container.texts));
	}

	/// <summary>
	/// Every stored scene with its image and texts. The bundle files stay on disk
	/// (GetPathOfOfflineBundle names their folder), so the bundles come back empty.
	/// </summary>
	public static IEnumerable<OfflineContainer> LoadContainers(MonoBehaviour owner)
	{
		if (!Directory.Exists(GetRoot()))
			yield break;
		string[] folders = Directory.GetDirectories(GetRoot());
		Array.Sort(folders, StringComparer.Ordinal);
		foreach (string folder in folders)
		{
			string textsPath = Path.Combine(folder, TEXTS_FILE);
			if (!File.Exists(textsPath))
				continue;
			TextsStruct texts = null;
			try
			{
				texts = TextsFromJson(File.ReadAllText(textsPath));
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogError("OfflineDataManager: cannot read " + textsPath + ": " + e.Message, owner);
				continue;
			}
			Texture2D image = null;
			string imagePath = Path.Combine(folder, IMAGE_FILE);
			if (File.Exists(imagePath))
			{
				image = new Texture2D(2, 2);
				if (!image.LoadImage(File.ReadAllBytes(imagePath)))
					image = null;
			}
			yield return new OfflineContainer(image, texts);
		}
	}

	/// <summary>
	/// Removes the stored scene of the container (by sceneID), and stops a save of it still
	/// under way.
	/// </summary>
	public static IEnumerator DeleteContainer(OfflineContainer container, MonoBehaviour owner)
	{
		string folder = GetFolder(container);
		deletions[folder] = GetDeletions(folder) + 1;
		if (Directory.Exists(folder))
			Directory.Delete(folder, true);
		yield return null;
	}

	static int GetDeletions(string folder)
	{
		int count;
		return deletions.TryGetValue(folder, out count) ? count : 0;
	}

	static string TextsToJson(TextsStruct texts)
	{
		JsonData json = new JsonData();
		json["title"] = texts.title;
		json["description"] = texts.description;
		json["lexikonID"] = texts.lexikonID;
		json["sceneID"] = texts.sceneID;
		json["languageID"] = texts.languageID;
		json["dateUntilValid"] = texts.dateUntilValid.ToString("o", CultureInfo.InvariantCulture);
		return json.ToJson();
	}

	static TextsStruct TextsFromJson(string text)
	{
		JsonData json = JsonMapper.ToObject(text);
		DateTime date = DateTime.Parse((string) json["dateUntilValid"], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
		return new TextsStruct(GetString(json, "title"), GetString(json, "description"), GetString(json, "lexikonID"), GetString(json, "sceneID"), GetString(json, "languageID"), date);
	}

	static string GetString(JsonData json, string key)
	{
		return json.ContainsKey(key) && json[key] != null ? (string) json[key] : null;
	}
}
