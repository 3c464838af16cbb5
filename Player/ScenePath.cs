using System;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// Slash-separated paths of GameObjects from a root object ("Root/Child/Leaf"), active or not.
	/// </summary>
	internal static class ScenePath
	{
		/// <summary>The object at the path, or null. A part "name[i]" is the i-th child of that name (from 0), as the rows made from one prefab share their name.</summary>
		internal static GameObject Find(string path)
		{
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject root in EngineLoop.RootGameObjects())
			{
				if (root.name != parts[0])
				{
					continue;
				}
				Transform t = root.transform;
				for (int i = 1; i < parts.Length && t != null; i++)
				{
					t = Child(t, parts[i]);
				}
				if (t != null)
				{
					return t.gameObject;
				}
			}
			return null;
		}

		/// <summary>The child of that name, or for "name[i]" the i-th child of that name; null when there is none.</summary>
		private static Transform Child(Transform parent, string part)
		{
			Match indexed = Regex.Match(part, @"^(.*)\[(\d+)\]$");
			if (!indexed.Success)
			{
				return parent.Find(part);
			}
			int index = int.Parse(indexed.Groups[2].Value);
			foreach (Transform child in parent)
			{
				if (child.name == indexed.Groups[1].Value && index-- == 0)
				{
					return child;
				}
			}
			return null;
		}

		/// <summary>The path of the object from its root.</summary>
		internal static string Of(GameObject go)
		{
			Transform parent = go.transform.parent;
			return parent == null ? go.name : Of(parent.gameObject) + "/" + go.name;
		}

		/// <summary>The object at the path, made (with the objects above it that are missing) when there is none.</summary>
		internal static GameObject Make(string path)
		{
			string[] parts = path.Trim('/').Split('/');
			Transform current = null;
			for (int i = 0; i < parts.Length; i++)
			{
				GameObject found = Find(string.Join("/", parts, 0, i + 1));
				if (found == null)
				{
					found = new GameObject(parts[i]);
					if (current != null)
					{
						found.transform.SetParent(current, false);
					}
				}
				current = found.transform;
			}
			return current.gameObject;
		}
	}
}
