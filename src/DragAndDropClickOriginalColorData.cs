/*
 * A plain serializable data holder, not a component, that pairs an array of colors with an array
 * of materials, both starting empty.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using LitJson;

[System.Serializable]
public class DragAndDropClickOriginalColorData {
	public Color[] colors;
	public Material[] meshOriginalMaterials;

	public DragAndDropClickOriginalColorData () {
		// Starts as empty arrays rather than null.
		colors = new Color[]{  };
		meshOriginalMaterials = new Material[]{  };
	}

}
