/*
 * Picks two neighbouring textures and a blend weight from a fractional, 1-based phase that is
 * clamped to the number of diffuse maps.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;
[System.Serializable()]
[ExecuteInEditMode()]
public class MegaLerp : MonoBehaviour
{
    // Lerps between diffuse maps (and optionally normal maps) on the shared material

    public float lerpPhase;
    public bool useNormalMaps;
    public Texture2D[] diffuseMaps;
    public Texture2D[] normalMaps;
    public MegaLerp()
    {
        lerpPhase = 1f;
    }
    public virtual void Update()
    {
        lerpPhase = Mathf.Clamp(lerpPhase, 1, diffuseMaps.Length);
        // With lerpPhase 2.3, Floor(1.3) and Ceil(1.3) pick diffuseMaps[1] and [2], and the blend
        // is 0.3. A whole number picks the same map twice with a blend of 0. normalMaps needs
        // entries at the same indices.
        renderer.sharedMaterial.SetTexture("_Texture1", diffuseMaps[(int)Mathf.Floor(lerpPhase - 1)]);
        renderer.sharedMaterial.SetTexture("_Texture2", diffuseMaps[(int)Mathf.Ceil(lerpPhase - 1)]);
        renderer.sharedMaterial.SetFloat("_Blend", lerpPhase - Mathf.Floor(lerpPhase));
        if (useNormalMaps)
        {
            renderer.sharedMaterial.SetTexture("_BumpMap1", normalMaps[(int)Mathf.Floor(lerpPhase - 1)]);
            renderer.sharedMaterial.SetTexture("_BumpMap2", normalMaps[(int)Mathf.Ceil(lerpPhase - 1)]);
        }
    }
}
