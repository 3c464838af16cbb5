/*
 * Each frame this keeps every listed ColorCorrectionLut enabled and calls Convert with texture and
 * path until converted3DLut is set.
 */
using System;
using UnityEngine;
[Serializable]
public class ForceColorCorrectionLut : MonoBehaviour {

	public Texture2D texture;

	public string path = "Assets/Import/Textures/color_lookup_final.png";

	public ColorCorrectionLut[] effects = new ColorCorrectionLut[0];

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		for(int i = 0; i < effects.Length; i++){
			effects[i].enabled = true;
			if(!effects[i].converted3DLut)
				effects[i].Convert(texture, path);
		}
	}

	
}
