/*
 * Snapshots the project's layer names into a serialized array the first time Awake runs outside
 * play mode. In play mode, Awake calls UseSettings once a snapshot exists.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class LayersData : MonoBehaviour
{
	public bool initialized;
	public string[] layers;

	public virtual void Awake()
	{
		if (Application.isPlaying)
		{
			if (initialized)
			{
				UseSettings();
			}

		}
		else
		{
			if (!initialized)
			{
				StoreSettings();
			}
		}
	}

	public virtual void UseSettings()
	{
	}

	public virtual void StoreSettings()
	{
		// Only layers 8 to 31 are kept, at index layer minus 8: layer 8 goes to slot 0 and layer
		// 31 to slot 23. Unnamed layers become empty strings.
		layers = new string[24];
		string layerName = null;
		for (int i = 8; i <= 31; i++)
		{
			layerName = LayerMask.LayerToName(i);
			if (layerName != null && layerName.Length > 0)
			{
				layers[i - 8] = layerName;
			}
			else
			{
				layers[i - 8] = string.Empty;
			}
		}
		initialized = true;
	}

	public virtual void Main()
	{
	}
}
