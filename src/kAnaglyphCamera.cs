/*
 * Stores the texture passed to SetBackgroundTexture and, if one is set, blits it onto the active
 * render target before each camera render.
 */
using System;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Dynamic/AnaglyphCamera")]
public class kAnaglyphCamera : kAsset
{
    Texture2D texture;
    public override void SetBackgroundTexture(Texture2D _texture) => texture = _texture;
    public override void OnPreRender()
    {
        if (texture != null) Graphics.Blit(texture, RenderTexture.active);
    }
}
