/*
 * Writes one render queue value to every material on this object's renderer and, unless
 * onlyThisRenderer is set, on its children's renderers. Awake turns the setQueue choice into a
 * queue number, and the first Update writes it once, so changing setQueue later has no effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Boo.Lang;
[System.Serializable()]
[AddComponentMenu("Velletia/Set Render Queue")]
public class VelletiaSetRenderQueue : MonoBehaviour
{
    // Sets the render queue of the materials on this object and, unless disabled, on its children

    public RenderQ setQueue = RenderQ.Geometry;
    public bool onlyThisRenderer;
    /// <summary>
    /// This stays 2000 for any setQueue value that Awake does not match.
    /// </summary>
    private int queue = 2000;
    private bool done;
    public VelletiaSetRenderQueue()
    {
    }
    public virtual void Awake()
    {
        // Most named steps sit 50 on either side of a base value, for example EarlyGeometry 1950,
        // Geometry 2000 and LateGeometry 2050.
        if (setQueue == RenderQ.First) queue = 1000;
        if (setQueue == RenderQ.EarlyGeometry) queue = 1950;
        if (setQueue == RenderQ.Geometry) queue = 2000;
        if (setQueue == RenderQ.LateGeometry) queue = 2050;
        if (setQueue == RenderQ.EarlyAlphatest) queue = 2400;
        if (setQueue == RenderQ.Alphatest) queue = 2450;
        if (setQueue == RenderQ.LateAlphatest) queue = 2500;
        if (setQueue == RenderQ.EarlyTransparent) queue = 2950;
        if (setQueue == RenderQ.Transparent) queue = 3000;
        if (setQueue == RenderQ.LateTransparent) queue = 3050;
        if (setQueue == RenderQ.EarlyParticle) queue = 3250;
        if (setQueue == RenderQ.Particle) queue = 3300;
        if (setQueue == RenderQ.LateParticle) queue = 3350;
        if (setQueue == RenderQ.EarlyText) queue = 3650;
        if (setQueue == RenderQ.Text) queue = 3700;
        if (setQueue == RenderQ.LateText) queue = 3750;
        if (setQueue == RenderQ.Last) queue = 4000;
    }
    public virtual void Update()
    {
        if (!done)
        {
            // The flag is set first, so the materials are written on the first frame only, even
            // when no renderer is found.
            done = true;
            if ((bool)(Renderer)gameObject.GetComponent(typeof(Renderer)))
            {
                // Renderer.materials returns per-renderer instances, so the shared material assets
                // keep their own queue.
                for (int a = 0; a < gameObject.renderer.materials.Length; a++) gameObject.renderer.materials[a].renderQueue = queue;
            }
            if (!onlyThisRenderer)
            {
                Component[] childRenderers = GetComponentsInChildren(typeof(Renderer));
                for (int c = 0; c < childRenderers.Length; c++)
                {
                    for (int d = 0; d < ((Renderer)childRenderers[c]).materials.Length; d++) ((Renderer)childRenderers[c]).materials[d].renderQueue = queue;
                }
            }
        }
    }
}
