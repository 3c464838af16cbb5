using System;
using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// Persists the UserDataSet as JSON in one file under Application.persistentDataPath.
/// </summary>
public static class DataManager
{
	const string FILE_NAME = "userdata.json";

	static string GetPath()
	{
		return Path.Combine(Application.persistentDataPath, FILE_NAME);
	}

	/// <summary>
	/// Replaces the stored set. The text is written beside the file first and then moved over
	/// it, so a failed write leaves the old set in place.
	/// </summary>
	public static void Save(UserDataSet data)
	{
		string path = GetPath();
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		string temp = path + ".tmp";
		File.WriteAllText(temp, JsonMapper.ToJson(data ?? new UserDataSet()));
		File.Move(temp, path, true);
	}

	/// <summary>
	/// The stored set, or an empty one when nothing is stored or the file cannot be read.
	/// </summary>
	public static UserDataSet Load()
	{
		string path = GetPath();
		if (!File.Exists(path))
			return new UserDataSet();
		try
		{
			UserDataSet data = JsonMapper.ToObject<UserDataSet>(File.ReadAllText(path));
			if (data == null)
				data = new UserDataSet();
			if (data.dataSet == null)
				data.dataSet = new System.Collections.Generic.List<UserData>();
			data.dataSet.RemoveAll(u => u == null || u.username == null);
			// Callers append to these lists and test them with Contains, so none may be null.
			foreach (UserData u in data.dataSet)
			{
				u.favorites = u.favorites ?? String.Empty;
				u.played = u.played ?? String.Empty;
			}
			return data;
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogError("DataManager: cannot read " + path + ": " + e.Message);
			return new UserDataSet();
		}
	}

	/// <summary>
	/// Removes the stored set.
	/// </summary>
	public static void Delete()
	{
		string path = GetPath();
		if (File.Exists(path))
			File.Delete(path);
	}
}
