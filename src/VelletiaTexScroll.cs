/*
 * Scrolls texture offsets every frame at a per-second rate for the chosen texture properties. It
 * acts on either one material slot or all slots, on shared or instance materials. It keeps each
 * offset wrapped into the range 0 to 1. The SetOffset methods let callers change the rates through
 * object arrays.
 */
using System;

using UnityEngine;


[Serializable]
[AddComponentMenu("Velletia/TextureScroll")]
public class VelletiaTexScroll : MonoBehaviour {
	/// <summary>
	/// Index into the renderer's material list, used when all_ID is false.
	/// </summary>
	public int material_ID;
	public bool all_ID;
	public bool diffuse;
	public bool normalmap;
	public bool lightmap;
	public bool cubemap;
	public float offset_U = 0.1f;
	public float offset_V = 0.1f;
	public bool useSharedMaterials;
	public void Update () 
	{
		ScrollTexture();
	}
	
	public virtual void ScrollTexture () 
	{
		if (diffuse)
			DoScroll("_MainTex");
		
		if (normalmap)
			DoScroll("_BumpMap");
		
		if (lightmap)
			DoScroll("_LightMap");
		
		if (cubemap)
			DoScroll("_Cube");
	}
	
	public virtual void DoScroll (string prop) 
	{
		Material[] mats = null;
		// Shared materials change every renderer using them; renderer.materials gives this
		// renderer its own instances.
		if (useSharedMaterials)
			mats = renderer.sharedMaterials;
		else
			mats = renderer.materials;
		// Rates are in UV units per second, scaled by frame time.
		float currentU = (float)(Time.deltaTime * offset_U);
		float currentV = (float)(Time.deltaTime * offset_V);
		Vector2 currentOffset = new Vector2();
		float finalU = new float();
		float finalV = new float();
		if (all_ID)
		{
			for (int i = 0; i < mats.Length; i++)
			{
				if (mats[i].HasProperty(prop)) 
				{
					currentOffset = mats[i].GetTextureOffset(prop);
					// Subtracting the floor keeps the fractional part: 0.95 plus 0.1 gives 1.05,
					// which becomes 0.05.
					finalU = currentOffset.x + currentU - (float)Math.Floor(currentOffset.x + currentU);
					finalV = currentOffset.y + currentV - (float)Math.Floor(currentOffset.y + currentV);
					mats[i].SetTextureOffset(prop, new Vector2(finalU, finalV));
				}
			}
		}
		else
		{
			// If the material lacks the property, currentOffset stays zero and the offset is still
			// set from zero.
			if (mats[material_ID].HasProperty(prop)) 
			{
				currentOffset = mats[material_ID].GetTextureOffset(prop);
				
			}
			finalU = currentOffset.x + currentU - (float)Math.Floor(currentOffset.x + currentU);
			finalV = currentOffset.y + currentV - (float)Math.Floor(currentOffset.y + currentV);
			mats[material_ID].SetTextureOffset(prop, new Vector2(finalU, finalV));
		}
	}
	
	public virtual void SetOffsetU (object[] _params) 
	{
		// The element must be a boxed float; the cast unboxes it, and any other boxed type throws
		// an InvalidCastException.
		float param1 = ((float)(_params[0]));
		offset_U = param1;
	}
	
	public virtual void SetOffsetV (object[] _params) 
	{
		float param1 = ((float)(_params[0]));
		offset_V = param1;
	}
	
	public virtual void SetOffsetUV (object[] _params) 
	{
		float param1 = ((float)(_params[0]));
		float param2 = ((float)(_params[1]));
		offset_U = param1;
		offset_V = param2;
	}
}
