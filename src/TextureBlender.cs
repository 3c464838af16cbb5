/*
 * Configures a texture-blend material on the renderer's shared material. UpdateMaterials picks a
 * shader from two inspector indices, items2 for the style and items for the texture count. It then
 * copies each diffuse map's texture, tiling and offset into numbered shader properties. It also
 * builds an RGB mask from the alpha channels of up to three mask textures. Start and
 * OnInspectorUpdate both call UpdateMaterials, and OnEnable and OnDisable switch the material's
 * save flags.
 */
using System;

using UnityEngine;


[Serializable]
public class MapClass {
	public Texture2D texture;
	public Vector2 tile = new Vector2(1, 1);
	public Vector2 offset = new Vector2(0, 0);
}

[Serializable]
[ExecuteInEditMode]
[AddComponentMenu("Velletia/Texture Blender")]
public class TextureBlender : MonoBehaviour {
	/// <summary>
	/// Field initializers run before the constructor body, so both arrays get this length, 4 by
	/// default.
	/// </summary>
	public int maxItems = 4;
	public bool on = true;
	public int items = 0;
	public int items2 = 0;
	public string[] options1 = new string[] {"2 textures", "3 textures", "4 textures"};
	public string[] options2 = new string[] {"basic"};
	public MapClass[] diffuses;
	public MapClass[] masks;
	public Texture2D rgbMask;
	public TextureBlender ()
	{
		diffuses = new MapClass[maxItems];
		masks = new MapClass[maxItems];
	}
	
	public void OnEnable ()
	{
		// While enabled, the shared material is flagged not to be saved; OnDisable clears the
		// flag.
		renderer.sharedMaterial.hideFlags = HideFlags.DontSave;
		on = true;
	}
	
	public void OnInspectorUpdate ()
	{
		UpdateMaterials();
	}
	
	public void Update ()
	{
	}
	
	public void OnDisable ()
	{
		renderer.sharedMaterial.hideFlags = HideFlags.None;
		on = false;
	}
	
	public void Start ()
	{
		UpdateMaterials();
	}
	
	public virtual void UpdateMaterials()
	{
		// 0: basic - 1: glossy || 0: 2 textures - 1: 3 textures - 2: 4 textures
		if (items2 == 0) {
			if (items == 0)
				renderer.sharedMaterial.shader = Shader.Find("Hidden/RLAB/TextureBlend2Basic");
				
			if (items == 1)
				renderer.sharedMaterial.shader = Shader.Find("Hidden/RLAB/TextureBlend3Basic");
				
			if (items == 2)
				renderer.sharedMaterial.shader = Shader.Find("Hidden/RLAB/TextureBlend4Basic");
				
		}
		
		if (items2 == 1) {
			if (items == 0)
				renderer.sharedMaterial.shader = Shader.Find("RLAB | Opaque/TextureBlend/2Glossy");
				
			if (items == 1)
				renderer.sharedMaterial.shader = Shader.Find("RLAB | Opaque/TextureBlend/3Glossy");
				
			if (items == 2)
				renderer.sharedMaterial.shader = Shader.Find("RLAB | Opaque/TextureBlend/4Glossy");
				
		}
		
		int i = 0;
		// Properties are named "_Diffuse0" through "_Diffuse3" for the default four slots, and
		// empty slots are skipped.
		for (i = 0; i < maxItems; i++)
			if (diffuses[i].texture)
			{
				renderer.sharedMaterial.SetTexture("_Diffuse" + i, (Texture) diffuses[i].texture);
				renderer.sharedMaterial.SetTextureScale("_Diffuse" + i, diffuses[i].tile);
				renderer.sharedMaterial.SetTextureOffset("_Diffuse" + i, diffuses[i].offset);
			}
		
		// masks[0] is never read. The alpha of masks[1], masks[2] and masks[3] goes into the red,
		// green and blue channels. The mask is rebuilt only when masks[1] has a texture.
		if (masks[1].texture)
		{
			rgbMask = new Texture2D(masks[1].texture.width, masks[1].texture.height);
			Color[] aMask = masks[1].texture.GetPixels(0);
			Color[] gMask = null;
			if (masks[2].texture)
				gMask = masks[2].texture.GetPixels(0);
			Color[] bMask = null;
			if (masks[3].texture)
				bMask = masks[3].texture.GetPixels(0);
			// The output starts as a copy of masks[1]'s top mip pixels. Green or blue keeps that
			// texture's own colour when masks[2] or masks[3] is missing.
			Color[] rgb = masks[1].texture.GetPixels(0);
			for (int i1 = 0; i1 < aMask.Length; i1++) {
				rgb[i1].r = aMask[i1].a;
				if (masks[2].texture)
					rgb[i1].g = gMask[i1].a;
				if (masks[3].texture)
					rgb[i1].b = bMask[i1].a;
			}
			rgbMask.SetPixels(rgb);
			rgbMask.Apply();
			renderer.sharedMaterial.SetTexture("_Mask", (Texture) rgbMask);
		}
	}
}
