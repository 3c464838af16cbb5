/*
 * Sends separate dark and bright tint colors to global shader properties every frame, also in edit
 * mode. Each tint passes through the grey-centred 1 - 2v mapping scaled by globalStrength, and
 * both are set to black when disabled.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EnhanceColorsHighlightsAndShadows : MonoBehaviour {
	
	[Range(0,1)]
	public float globalStrength=1f;
	[Space(10)]
	public Color32 tintColorDark=Color.grey;
	public Color32 tintColorBright=Color.grey;

	void Update () {
		Shader.SetGlobalColor("_EnhanceColorDark",FixColor(tintColorDark));
		Shader.SetGlobalColor("_EnhanceColorBright",FixColor(tintColorBright));
		
	}
	
	public Color FixColor (Color c){
		c = Color32.Lerp(Color.grey, c, c.a * globalStrength);
		c.r = 1 - c.r * 2;
		c.g = 1 - c.g * 2;
		c.b = 1 - c.b * 2;
		c.a = 1;
        return c;
	}
	
	void OnDisable(){
		Shader.SetGlobalColor("_EnhanceColorDark",Color.black);
		Shader.SetGlobalColor("_EnhanceColorBright",Color.black);
	}
}
