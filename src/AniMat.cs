/*
 * Drives material properties from 32 four-component curve values that are meant to be animated
 * from outside. The separate AniMatCurve fields are copied into AniMatCurveArray in slot order.
 * Each enabled control item then reads one slot and writes all or part of it to a named property
 * on one of the renderer's materials. The copy always runs before the writes, so Update and
 * OnDrawGizmos apply the current frame's values, and the gizmo path lets the result show in the
 * editor while the component is enabled.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable()]
public class AniMat : MonoBehaviour
{
    /// <summary>
    /// These are thirty-two separate fields rather than an array, and each is copied into the array
    /// slot with the same number; AniMatCurve07 always lands in AniMatCurveArray[7].
    /// </summary>
    public Vector4 AniMatCurve00;
    public Vector4 AniMatCurve01;
    public Vector4 AniMatCurve02;
    public Vector4 AniMatCurve03;
    public Vector4 AniMatCurve04;
    public Vector4 AniMatCurve05;
    public Vector4 AniMatCurve06;
    public Vector4 AniMatCurve07;
    public Vector4 AniMatCurve08;
    public Vector4 AniMatCurve09;
    public Vector4 AniMatCurve10;
    public Vector4 AniMatCurve11;
    public Vector4 AniMatCurve12;
    public Vector4 AniMatCurve13;
    public Vector4 AniMatCurve14;
    public Vector4 AniMatCurve15;
    public Vector4 AniMatCurve16;
    public Vector4 AniMatCurve17;
    public Vector4 AniMatCurve18;
    public Vector4 AniMatCurve19;
    public Vector4 AniMatCurve20;
    public Vector4 AniMatCurve21;
    public Vector4 AniMatCurve22;
    public Vector4 AniMatCurve23;
    public Vector4 AniMatCurve24;
    public Vector4 AniMatCurve25;
    public Vector4 AniMatCurve26;
    public Vector4 AniMatCurve27;
    public Vector4 AniMatCurve28;
    public Vector4 AniMatCurve29;
    public Vector4 AniMatCurve30;
    public Vector4 AniMatCurve31;
    /// <summary>
    /// The constructor fixes this at 32 entries, so a control item's curveID must fall in 0..31.
    /// </summary>
    public Vector4[] AniMatCurveArray;
    public int AniMatCurveCount;
    /// <summary>
    /// This starts empty, so with no items UpdatePropertyValues writes nothing. Each item's
    /// materialID indexes the renderer's material list.
    /// </summary>
    public MaterialPropertyControlItem[] AniMatCurveControlItems;
    public AniMat()
    {
        AniMatCurveArray = new Vector4[32];
        AniMatCurveCount = 32;
        AniMatCurveControlItems = new MaterialPropertyControlItem[0];
    }
    /// <summary>
    /// The array is filled here before anything else can read it.
    /// </summary>
    public virtual void Awake()
    {
        UpdateMaterialPropertyArray();
    }
    public virtual void OnEnable()
    {
        UpdateMaterialPropertyArray();
    }
    public virtual void Update()
    {
        // The array must be refreshed first, or the writes would use the previous frame's curve
        // values.
        UpdateMaterialPropertyArray();
        UpdatePropertyValues();
    }
    /// <summary>
    /// Gizmo callbacks also run in the editor outside play mode, so the materials follow the curves
    /// while editing.
    /// </summary>
    public virtual void OnDrawGizmos()
    {
        if (enabled)
        {
            UpdateMaterialPropertyArray();
            UpdatePropertyValues();
        }
    }
    public virtual void UpdatePropertyValues()
    {
        Material[] materials = null;
        // In play mode Renderer.materials hands back per-object instances, so these writes never
        // touch the shared material asset; in the editor the shared materials are written directly.
        materials = Application.isPlaying ? gameObject.GetComponent<Renderer>().materials : gameObject.GetComponent<Renderer>().sharedMaterials;
        Color color;
        color = new Color();
        // Items are applied in list order, so when two items write the same property, the later
        // one's value is what remains.
        for (int i = 0; i < AniMatCurveControlItems.Length; i++)
        {
            if (AniMatCurveControlItems[i].AniMatCurveEnabled)
            {
                int curveIndex = AniMatCurveControlItems[i].curveID;
                // This chooses which components of the curve slot are written and how. Values 0 to
                // 6 are handled below; any other value leaves the item without effect.
                int materialPropertyLinkType = AniMatCurveControlItems[i].materialPropertyTypeActiveItem;
                if (materialPropertyLinkType == 0) materials[AniMatCurveControlItems[i].materialID].SetColor(AniMatCurveControlItems[i].materialPropertyName, new Color(AniMatCurveArray[curveIndex].x, AniMatCurveArray[curveIndex].y, AniMatCurveArray[curveIndex].z, AniMatCurveArray[curveIndex].w));
                else if (materialPropertyLinkType == 1)
                {
                    // Type 1 replaces RGB from x, y and z and keeps the material's current alpha,
                    // which is read back just before the write.
                    color = materials[AniMatCurveControlItems[i].materialID].GetColor(AniMatCurveControlItems[i].materialPropertyName);
                    materials[AniMatCurveControlItems[i].materialID].SetColor(AniMatCurveControlItems[i].materialPropertyName, new Color(AniMatCurveArray[curveIndex].x, AniMatCurveArray[curveIndex].y, AniMatCurveArray[curveIndex].z, color.a));
                }
                else if (materialPropertyLinkType == 2)
                {
                    // Type 2 is the reverse: only alpha comes from w, and the existing RGB stays.
                    color = materials[AniMatCurveControlItems[i].materialID].GetColor(AniMatCurveControlItems[i].materialPropertyName);
                    materials[AniMatCurveControlItems[i].materialID].SetColor(AniMatCurveControlItems[i].materialPropertyName, new Color(color.r, color.g, color.b, AniMatCurveArray[curveIndex].w));
                }
                else if (materialPropertyLinkType == 3)
                {
                    // Type 3 splits one vector over the texture transform: x and y become tiling,
                    // z and w become offset. For example, (2, 2, 0.5, 0) tiles the texture twice
                    // and shifts it half a texture along u.
                    materials[AniMatCurveControlItems[i].materialID].SetTextureScale(AniMatCurveControlItems[i].materialPropertyName, new Vector2(AniMatCurveArray[curveIndex].x, AniMatCurveArray[curveIndex].y));
                    materials[AniMatCurveControlItems[i].materialID].SetTextureOffset(AniMatCurveControlItems[i].materialPropertyName, new Vector2(AniMatCurveArray[curveIndex].z, AniMatCurveArray[curveIndex].w));
                }
                else if (materialPropertyLinkType == 4)
                {
                    materials[AniMatCurveControlItems[i].materialID].SetTextureScale(AniMatCurveControlItems[i].materialPropertyName, new Vector2(AniMatCurveArray[curveIndex].x, AniMatCurveArray[curveIndex].y));
                }
                else if (materialPropertyLinkType == 5)
                {
                    materials[AniMatCurveControlItems[i].materialID].SetTextureOffset(AniMatCurveControlItems[i].materialPropertyName, new Vector2(AniMatCurveArray[curveIndex].z, AniMatCurveArray[curveIndex].w));
                }
                else if (materialPropertyLinkType == 6)
                {
                    // Type 6 writes a single float taken from x and ignores y, z and w.
                    materials[AniMatCurveControlItems[i].materialID].SetFloat(AniMatCurveControlItems[i].materialPropertyName, AniMatCurveArray[curveIndex].x);
                }
            }
        }
    }

    public virtual void UpdateMaterialPropertyArray()
    {
        AniMatCurveArray[0] = AniMatCurve00;
        AniMatCurveArray[1] = AniMatCurve01;
        AniMatCurveArray[2] = AniMatCurve02;
        AniMatCurveArray[3] = AniMatCurve03;
        AniMatCurveArray[4] = AniMatCurve04;
        AniMatCurveArray[5] = AniMatCurve05;
        AniMatCurveArray[6] = AniMatCurve06;
        AniMatCurveArray[7] = AniMatCurve07;
        AniMatCurveArray[8] = AniMatCurve08;
        AniMatCurveArray[9] = AniMatCurve09;
        AniMatCurveArray[10] = AniMatCurve10;
        AniMatCurveArray[11] = AniMatCurve11;
        AniMatCurveArray[12] = AniMatCurve12;
        AniMatCurveArray[13] = AniMatCurve13;
        AniMatCurveArray[14] = AniMatCurve14;
        AniMatCurveArray[15] = AniMatCurve15;
        AniMatCurveArray[16] = AniMatCurve16;
        AniMatCurveArray[17] = AniMatCurve17;
        AniMatCurveArray[18] = AniMatCurve18;
        AniMatCurveArray[19] = AniMatCurve19;
        AniMatCurveArray[20] = AniMatCurve20;
        AniMatCurveArray[21] = AniMatCurve21;
        AniMatCurveArray[22] = AniMatCurve22;
        AniMatCurveArray[23] = AniMatCurve23;
        AniMatCurveArray[24] = AniMatCurve24;
        AniMatCurveArray[25] = AniMatCurve25;
        AniMatCurveArray[26] = AniMatCurve26;
        AniMatCurveArray[27] = AniMatCurve27;
        AniMatCurveArray[28] = AniMatCurve28;
        AniMatCurveArray[29] = AniMatCurve29;
        AniMatCurveArray[30] = AniMatCurve30;
        AniMatCurveArray[31] = AniMatCurve31;
    }
    /// <summary>
    /// Rebuilds the list without entry i and keeps the order of the rest. An index outside the list
    /// produces a copy that holds every item.
    /// </summary>
    public virtual void RemoveItemFromList(int i)
    {
        MaterialPropertyControlItem[] materialPropertyControlItemArray = new MaterialPropertyControlItem[0];
        for (int j = 0; j < AniMatCurveControlItems.Length; j++)
        {
            // Each kept item is appended by concatenating into a new array, so the list is copied
            // once for every kept entry.
            if (j != i) materialPropertyControlItemArray = (MaterialPropertyControlItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(MaterialPropertyControlItem), materialPropertyControlItemArray, new MaterialPropertyControlItem[]{AniMatCurveControlItems[j]});
        }
        AniMatCurveControlItems = materialPropertyControlItemArray;
    }
}
