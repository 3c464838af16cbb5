using System;
using UnityEngine;
using UnityEngine.UI;
using MultiKeyDictionary;
using RTL;
using UnityEngine.SceneManagement;
using LitJson;
using RAGE.Analitica;
using RAGE.Files;
using RAGE.Localization;
using RAGE.ObjectManagement;
using RAGE.Module;
using CreationSystem;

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
