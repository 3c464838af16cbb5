/*
 * Tints the materials of this object, and optionally of its children, between two colors. The
 * blend follows the distance between two transforms, remapped from minDistance..maxDistance onto
 * 0..1.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;
[System.Serializable()]
public class LerpColorByObjectsDistance : MonoBehaviour
{
    public float minDistance;
    public float maxDistance;
    public float currentDistance;
    public Transform transformA;
    public Transform transformB;
    public Color32 colorA;
    public Color32 colorB;
    public string colorPropertyName;
    public bool includeChildren;
    private Renderer[] renderers;
    private float dis;
    private float lerp;
    public LerpColorByObjectsDistance()
    {
        minDistance = 1;
        maxDistance = 100;
        colorA = Color.black;
        colorB = Color.white;
        colorPropertyName = "_Color";
    }
    public virtual void OnDrawGizmosSelected()
    {
        // This runs only while the object is selected in the editor and refreshes currentDistance
        // for display; Update itself never writes that field.
        if ((bool)transformA && (bool)transformB) currentDistance = dis = Vector3.Distance(transformA.position, transformB.position);
    }
    public virtual void Update()
    {
        if ((bool)transformA && (bool)transformB)
        {
            dis = Vector3.Distance(transformA.position, transformB.position);
            // With the defaults 1 and 100, a distance of 50.5 gives 0.5, which is mid grey between
            // black and white. Color.Lerp clamps, so anything nearer stays colorA and anything
            // farther stays colorB.
            lerp = (dis - minDistance) / (maxDistance - minDistance);
            // Renderers are fetched again every frame, so children added later are picked up.
            if (includeChildren) renderers = GetComponentsInChildren<Renderer>();
            else renderers = new Renderer[] { GetComponent<Renderer>() };
            int a;
            Material[] materials;
            int b;
            int i = 0;
            Renderer[] renderers2 = renderers;
            for (int l = renderers2.Length; i < l; i++)
            {
                a = 0;
                materials = renderers2[i].materials;
                for (b = materials.Length; a < b; a++) materials[a].SetColor(colorPropertyName, Color.Lerp(colorA, colorB, lerp));
            }
        }
    }
}
