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
	/// After rendering, the contrast material is applied from the rendered image into the target
	/// (a render texture or the screen).
	/// </summary>
	public virtual void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		if ((bool)k.contrast && (bool)k.contrast.GetMaterial())
		{
			Graphics.Blit(source, destination, k.contrast.GetMaterial());
		}
		else
		{
			Graphics.Blit(source, destination);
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
