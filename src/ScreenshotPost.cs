/*
 * Post-processes this camera's image by blitting it through the assigned material.
 */
using System;
using UnityEngine;

[Serializable]
public class ScreenshotPost : MonoBehaviour
{
    public Material material;

    public virtual void OnRenderImage(RenderTexture source, RenderTexture destination) =>
        Graphics.Blit(source, destination, material);

    public virtual void Main()
    {
    }
}
