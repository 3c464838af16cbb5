/*
 * Scrolls the texture offsets of selected material properties on this renderer's shared materials
 * each frame. It works on every material slot or only on material_ID. With timer set, it scrolls
 * only between start_time and end_time. Start turns the offsets into per-second rates.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[AddComponentMenu("Accessories/Misc/TexScroll")]
public class TexScroll : MonoBehaviour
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

    private float nettotime;

    public TexScroll()
    {
        this.offset_U = 0.1f;
        this.offset_V = 0.1f;
    }

    public virtual void Start()
    {
        // When addmode is off, offsets are divided by the window length, so the whole window
        // scrolls by the given offset. For example, 0.1 over a 5-second window gives 0.02 per
        // second.
        this.nettotime = this.end_time - this.start_time;
        if (this.addmode == false && this.nettotime != 0f)
        {
            this.offset_U = this.offset_U/nettotime;
            this.offset_V = this.offset_V/nettotime;
        }
    }

    public virtual void Update()
    {
        // Without timer, scrolling runs every frame.
        if (this.timer == false || Time.time >= this.start_time && Time.time <= this.end_time)
        {
            ScrollTexture();
        }
    }

    public virtual void ScrollTexture()
    {
        if (diffuse)
        {
            DoScroll("_MainTex");
        }
        if (normalmap)
        {
            DoScroll("_BumpMap");
        }
        if (lightmap)
        {
            DoScroll("_LightMap");
        }
        if (cubemap)
        {
            DoScroll("_Cube");
        }
    }

    public virtual void DoScroll(string prop)
    {
        // Changing sharedMaterials alters the material assets themselves, so every renderer that
        // uses them scrolls too.
        var materials = GetComponent<Renderer>().sharedMaterials;
        var stepU = Time.deltaTime*this.offset_U;
        var stepV = Time.deltaTime*this.offset_V;
        if (this.all_ID)
        {
            var i = 0;
            while (i < materials.Length)
            {
                if (materials[i].HasProperty(prop))
                {
                    var textureOffset = materials[i].GetTextureOffset(prop);
                    var wrapped = new Vector2(textureOffset.x + stepU, textureOffset.y + stepV);
                    // Subtracting the floor keeps each offset in the range 0 to 1. For example,
                    // 1.05 becomes 0.05 and -0.1 becomes 0.9.
                    wrapped.x = wrapped.x - Mathf.Floor(wrapped.x);
                    wrapped.y = wrapped.y - Mathf.Floor(wrapped.y);
                    materials[i].SetTextureOffset(prop, wrapped);
                }
                i = i + 1;
            }
        }
        else
        {
            if (materials[this.material_ID].HasProperty(prop))
            {
                // Here this frame's step is added to the offset, so it builds up over time.
                var textureOffset = materials[this.material_ID].GetTextureOffset(prop);
                materials[this.material_ID].SetTextureOffset(prop, new Vector2(textureOffset.x + stepU, textureOffset.y + stepV));
            }
        }
    }

    public virtual void Main()
    {
    }
}
