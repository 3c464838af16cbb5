/*
 * Computes the average color of the opaque pixels in a puzzle object's texture and writes it,
 * pulled toward mid luminance, as the color and emission of a background material. Setting
 * matchColor triggers one run in the next Update, also in edit mode, and the flag is cleared at
 * once so the work is not repeated every frame.
 */
using System;
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode()]
public class MatchBackgroundColorBlueprint : MonoBehaviour
{
	public Material backMat;
	public GameObject backgroundObj;
	public GameObject puzzleObj;
	
	public bool matchColor;
	public Color avgColor;
	
	private bool correctLuminance = true;
	private float targetLuminance = 0.5f;
	
	public virtual void Update()
	{
		if(this.matchColor){
			this.matchColor = false;
			
			// Falls back to the background renderer's shared material, so the change reaches every
			// renderer that shares it.
			if(!backMat)
				this.backMat = this.backgroundObj.GetComponent<Renderer>().sharedMaterial;
			
			Texture2D puzzleTex = (Texture2D)puzzleObj.GetComponent<Renderer>().sharedMaterial.mainTexture;
			Color[] pixels = puzzleTex.GetPixels(0);
			
			Vector4 cumulativeColor = new Vector4(0,0,0,0);
			int pixelCount = 0;
			for(int i = 0; i < pixels.Length; i++){
				// Only pixels with alpha above 0.9 count toward the average.
				if(pixels[i].a > 0.9f){
					pixelCount++;
					cumulativeColor.x += pixels[i].r;
					cumulativeColor.y += pixels[i].g;
					cumulativeColor.z += pixels[i].b;
				}
			}
			// With no opaque pixel the divisor becomes 1 and the average stays black.
			pixelCount = Mathf.Max (1, pixelCount);
			avgColor.r = cumulativeColor.x/pixelCount;
			avgColor.g = cumulativeColor.y/pixelCount;
			avgColor.b = cumulativeColor.z/pixelCount;
			avgColor.a = 1f;
			
			if(this.correctLuminance)
				avgColor = this.FixColor (avgColor);
			
			backMat.SetColor ("_Color",avgColor);
			backMat.SetColor ("_Emission",avgColor);
		}
	}
	
	public virtual Color FixColor(Color c)
	{
		float l = 0;
		float channelInv;
		float coefficient;
		float increaseAmount;
		
		// Example: gray 0.2 has luminance 0.2, a gap of 0.3 and largest headroom 0.8, so each
		// channel rises by 0.24 to 0.44; gray 0.8 likewise drops to 0.56.
		l = this.CalculateLuminance(c);
		if(l < this.targetLuminance){
			channelInv = Mathf.Max (1-c.r, Mathf.Max (1-c.g, 1-c.b));
			
			coefficient = Mathf.Lerp (0, 1, this.targetLuminance - l);
			increaseAmount = coefficient*channelInv;
			
			c = new Color (c.r + increaseAmount, c.g + increaseAmount, c.b + increaseAmount);
			
		}else if(l > this.targetLuminance){
			channelInv = Mathf.Max (c.r, Mathf.Max (c.g, c.b));
			
			coefficient = Mathf.Lerp (0, 1, l - this.targetLuminance);
			increaseAmount = coefficient*channelInv;
			
			c = new Color (c.r - increaseAmount, c.g - increaseAmount, c.b - increaseAmount);
		}
		
		return c;
	}
	
	public virtual float CalculateLuminance(Color c)
	{
		Vector3 cl = new Vector3(c.r, c.g, c.b);
		Vector3 dotProductTerms = new Vector3(0.2126f, 0.7152f, 0.0722f);
		float result = Vector3.Dot(dotProductTerms, cl);
		return result;
	}
}
