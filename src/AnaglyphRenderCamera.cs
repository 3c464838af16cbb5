/*
 * Before the camera renders, draws a full-screen quad once for each pass of the anaglyph material.
 * After rendering, it copies the finished frame to the destination, running it through the
 * contrast material when kGlobals.contrastVisible is set. Start fills in the materials, but it
 * fetches an anaglyph material only when the field is still null.
 */
using System;
using UnityEngine;

[System.Serializable]
public class AnaglyphRenderCamera : MonoBehaviour
{
    public Material anaglyphMaterial;
    protected Material contrastMaterial;

    public virtual void Start()
    {
        if ((anaglyphMaterial == null)) anaglyphMaterial = k.anaglyph.GetMaterial();
        contrastMaterial = k.contrast.GetMaterial();
    }

    public virtual void SetAnaglyphMaterial(Material _anaglyphMaterial) => anaglyphMaterial = _anaglyphMaterial;

    public virtual void OnPreRender()
    {
        if (k.anaglyph.activated && (anaglyphMaterial != null))
        {
            GL.PushMatrix();
            // LoadOrtho maps 0 to 1 on each axis across the viewport, so the unit quad below
            // covers the whole view and its texture coordinates match it corner for corner.
            GL.LoadOrtho();
            // Each pass gets its own quad, so a material with two passes draws the quad twice.
            for (var pass = 0; pass < anaglyphMaterial.passCount; pass++)
            {
                anaglyphMaterial.SetPass(pass);
                GL.Begin(GL.QUADS);
                GL.TexCoord2(0.0f, 0.0f); GL.Vertex3(0.0f, 0.0f, 0.0f);
                GL.TexCoord2(1.0f, 0.0f); GL.Vertex3(1.0f, 0.0f, 0.0f);
                GL.TexCoord2(1.0f, 1.0f); GL.Vertex3(1.0f, 1.0f, 0.0f);
                GL.TexCoord2(0.0f, 1.0f); GL.Vertex3(0.0f, 1.0f, 0.0f);
                GL.End();
            }
            GL.PopMatrix();
        }
    }

    public virtual void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (kGlobals.contrastVisible && (contrastMaterial != null))
        {
            // Runs on the rendered image, which already includes the anaglyph quads.
            Graphics.Blit(source, destination, contrastMaterial);
        }
        else
        {
            // Without the contrast pass the frame must still be copied, or destination would stay
            // unwritten.
            Graphics.Blit(source, destination);
        }
    }
}
