/*
 * Scrolls texture offsets on the renderer's shared materials each frame. It scrolls one material
 * slot, or all of them when all_ID is set. Any of four texture properties can be chosen. With
 * timer set, scrolling happens only while Time.time is between start_time and end_time. Start
 * converts the offsets to per-second rates and records a diffuse offset that Reset writes back.
 */
using System;
using UnityEngine;

[Serializable]
public class TimingTextureScroll : MonoBehaviour
{
	public int material_ID;

	public bool all_ID;

	public bool diffuse;

	public bool normalmap;

	public bool lightmap;

	public bool cubemap;

	public float offset_U;

	public float offset_V;

	public bool addmode;

	public bool timer;

	public float start_time;

	public float end_time;

	/// <summary>
	/// Diffuse offset of the last shared material, since the Start loop overwrites it on each pass.
	/// </summary>
	private Vector2 origOffset;

	private float nettotime;

	public TimingTextureScroll()
	{
		offset_U = 0.1f;
		offset_V = 0.1f;
	}

	public virtual void Start()
	{
		// Shared materials are used by every renderer that references them, so offsets change for
		// all of those renderers.
		Material[] materials = GetComponent<Renderer>().sharedMaterials;
		for (int i = 0; i < materials.Length; i++)
		{
			if (diffuse)
			{
				origOffset = materials[i].GetTextureOffset("_MainTex");
			}
		}
		nettotime = end_time - start_time;
		// Outside add mode the offsets are totals spread over the timed window, e.g. 0.1 over 5
		// seconds gives 0.02 per second; when start and end times are equal the offsets are used as given.
		if (!addmode && nettotime != 0f)
		{
			offset_U /= nettotime;
			offset_V /= nettotime;
		}
	}

	/// <summary>
	/// Writes the recorded diffuse offset into every shared material's main texture.
	/// </summary>
	public virtual void Reset()
	{
		Material[] materials = GetComponent<Renderer>().sharedMaterials;
		for (int i = 0; i < materials.Length; i++)
		{
			print(materials);
			if (diffuse)
			{
				materials[i].SetTextureOffset("_MainTex", new Vector2(origOffset.x, origOffset.y));
			}
		}
	}

	public virtual void Update()
	{
		// Untimed mode scrolls every frame; timed mode scrolls only for start_time <= Time.time <=
		// end_time.
		if (!timer)
		{
			texture_scroll();
		}
		if (timer && !(Time.time < start_time) && !(Time.time > end_time))
		{
			texture_scroll();
		}
	}

	public virtual void texture_scroll()
	{
		string propertyName = string.Empty;
		if (diffuse)
		{
			propertyName = "_MainTex";
			do_scroll(propertyName);
		}
		if (normalmap)
		{
			propertyName = "_BumpMap";
			do_scroll(propertyName);
		}
		if (lightmap)
		{
			propertyName = "_LightMap";
			do_scroll(propertyName);
		}
		if (cubemap)
		{
			propertyName = "_Cube";
			do_scroll(propertyName);
		}
	}

	public virtual void do_scroll(string tex_prop)
	{
		Material[] materials = GetComponent<Renderer>().sharedMaterials;
		// Per-frame step scales the rate by frame time; e.g. 0.1 per second at 0.02 seconds gives
		// 0.002.
		float stepU = Time.deltaTime * offset_U;
		float stepV = Time.deltaTime * offset_V;
		Vector2 textureOffset = default(Vector2);
		if (all_ID)
		{
			for (int i = 0; i < materials.Length; i++)
			{
				textureOffset = materials[i].GetTextureOffset(tex_prop);
				materials[i].SetTextureOffset(tex_prop, new Vector2(textureOffset.x + stepU, textureOffset.y + stepV));
			}
		}
		else
		{
			// Without all_ID, material_ID must be a valid index into the shared materials.
			textureOffset = materials[material_ID].GetTextureOffset(tex_prop);
			materials[material_ID].SetTextureOffset(tex_prop, new Vector2(textureOffset.x + stepU, textureOffset.y + stepV));
		}
	}
}
