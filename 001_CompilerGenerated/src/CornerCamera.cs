using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class CornerCamera : MonoBehaviour
{
	public Texture2D BGTexture;

	public Transform target;

	[HideInInspector]
	public bool enableContrast;

	/// <summary>
	/// Draws the background image into the target before the scene renders, so it shows behind
	/// everything.
	/// </summary>
	public virtual void OnPreRender()
	{
		if ((bool)BGTexture)
		{
			Graphics.Blit(BGTexture, RenderTexture.active);
		}
	}

	/// <summary>
	/// After rendering, the contrast material is applied in place to the same target.
	/// </summary>
	public virtual void OnPostRender()
	{
		if ((bool)k.contrast)
		{
			Material material = k.contrast.GetMaterial();
			if ((bool)material)
			{
				Graphics.Blit(RenderTexture.active, RenderTexture.active, material);
			}
		}
	}

	public virtual void Update()
	{
		if ((bool)target)
		{
			base.transform.LookAt(target);
		}
	}
}
