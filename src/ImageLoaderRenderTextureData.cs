/*
 * Pairs a render texture with the camera that draws into it and remembers the texture's starting
 * size. UpdateSize can then reallocate the texture at that base size times skinSize and reassign
 * it to the camera.
 */
using System;
using UnityEngine;
[Serializable]
public class ImageLoaderRenderTextureData
{
	public RenderTexture renderTexture;
	public Vector2 baseSize;
	public Camera renderCamera;
	public int index;
	public ImageLoaderRenderTextureData (Texture _renderTexture, Camera _renderCamera, int _index){
		renderTexture = (_renderTexture as RenderTexture);
		renderCamera = _renderCamera;
		index = _index;
		if (renderTexture)
			baseSize = new Vector2(renderTexture.width, renderTexture.height);
	}
	public virtual void UpdateSize (float skinSize){
		// The texture is rebuilt only when its size differs. Example: a base of 256x128 with
		// skinSize 2 gives a 512x256 texture with a 24-bit depth buffer, and the old texture is
		// released first.
		if (renderTexture.width != baseSize.x * skinSize || renderTexture.height != baseSize.y * skinSize){
			renderTexture.Release();
			renderTexture = new RenderTexture((int)(baseSize.x * skinSize),(int)(baseSize.y * skinSize),24);
			renderCamera.targetTexture = renderTexture;
			renderTexture.name = renderCamera.name + "_renderTexture";
		}
	}
}
