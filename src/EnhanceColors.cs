/*
 * Each frame, also in edit mode, pushes a tint, a contrast and a saturation value into global
 * shader properties, scaled by globalStrength, and sets them to neutral values when disabled.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EnhanceColors : MonoBehaviour {
	
	[Range(0,1)]
	[Space(10)]
	public float globalStrength=1f;
	[Space(10)]
	public Color32 tintColor=Color.grey;
	[Range(0,1)]
	public float enhanceContrast=0;
	[Range(0,2)]
	public float saturation=1;
	
	void Update () {
		Shader.SetGlobalColor("_EnhanceColor",FixColor(tintColor));
		Shader.SetGlobalFloat("_EnhanceContrast",enhanceContrast*globalStrength);
		// Saturation is sent as an offset from 1, so the default of 1 sends 0.
		Shader.SetGlobalFloat("_EnhanceSaturation",(saturation-1)*globalStrength);
		
	}
	
	public Color FixColor (Color c){
        // Blends from grey toward c by its alpha times globalStrength, then maps each channel to 1
        // - 2v. Grey comes out at roughly 0 and white at -1, so strength 0 gives nearly black,
        // like OnDisable.
        c = Color32.Lerp(Color.grey, c, c.a * globalStrength);
        c.r = 1 - c.r * 2;
        c.g = 1 - c.g * 2;
        c.b = 1 - c.b * 2;
		c.a = 1;
        return c;
	}
	
	void OnDisable(){
		Shader.SetGlobalColor("_EnhanceColor",Color.black);
		Shader.SetGlobalFloat("_EnhanceContrast",0);
		Shader.SetGlobalFloat("_EnhanceSaturation",0);
	}
}
