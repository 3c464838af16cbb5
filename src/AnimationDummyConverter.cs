/*
 * Turns the assembler's animation curves on AnimationDummy properties into curves on the real
 * objects that the dummies list as renderer followers. Ticking convert in the inspector runs
 * Convert on the next Update, in edit mode as well. Convert reads the clip through the assembler
 * and looks up each dummy curve's dummy by path. It adds one retargeted curve per follower, strips
 * all dummy curves, and writes the result to a new clip named after the source with a "_converted"
 * suffix.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class AnimationDummyConverter : MonoBehaviour
{
    public AnimationAssembler animationAssembler;
    public AnimationDummyConversionMode conversionMode;
    public bool convert;
    private Component[] animationDummies;
    private string[] animationDummyPaths;


    public virtual void Start()
    {
    }

    /// <summary>
    /// Rescans every dummy under the animated root on each call and matches by relative path. It
    /// returns null if none matches, and Convert skips such curves.
    /// </summary>
    public virtual AnimationDummy GetAnimationDummyByPath(string path)
    {
        int i;
        i = 0;
        // Both caches are rebuilt from scratch on every lookup. Paths are filled in component
        // order, so animationDummyPaths[i] describes animationDummies[i].
        animationDummies = animationAssembler.anim.gameObject.GetComponentsInChildren(typeof(AnimationDummy));
        animationDummyPaths = new string[0];
        i = 0;
        for (; i < animationDummies.Length; i++)
        {
            animationDummyPaths = (string[])RuntimeServices.AddArrays(typeof(string), animationDummyPaths, new string[] { animationAssembler.GetRelativePath(animationDummies[i].gameObject, animationAssembler.anim.transform) });
        }
        i = 0;
        for (; i < animationDummyPaths.Length && i < animationDummies.Length; i++)
        {
            if (animationDummyPaths[i] == path)
            {
                return (AnimationDummy)animationDummies[i];
            }
        }
        return null;
    }

    public virtual void Convert()
    {
        if (animationAssembler)
        {
            animationAssembler.ReadAnimation();
            int i;
            int j;
            i = 0;
            j = 0;
            i = 0;
            string type;
            string propertyName; ;
            AnimationDummy animationDummy;
            AnimationCurveStruct curve;
            // The bound is re-read on each pass because AddNewCurve appends to curves. The
            // appended curves have other types, so the loop visits them but ignores them.
            for (; i < animationAssembler.curves.Length; i++)
            {
                if (animationAssembler.curves[i].type == "AnimationDummy")
                {
                    type = string.Empty;
                    propertyName = string.Empty;
                    animationDummy = GetAnimationDummyByPath(animationAssembler.curves[i].path);
                    if (animationDummy == null)
                    {
                        // A curve whose dummy cannot be found gets no replacement, but the filter
                        // below still removes it.
                        continue;
                    }
                    curve = null;
                    if (animationAssembler.curves[i].propertyName == "rendererEnabled")
                    {
                        type = "MeshRenderer";
                        propertyName = "m_Enabled";
                        // In RendererToAlpha mode, renderer visibility keys drive the alpha of the
                        // material color instead of the MeshRenderer enabled flag.
                        if (conversionMode == AnimationDummyConversionMode.RendererToAlpha)
                        {
                            type = "Material";
                            propertyName = "_Color.a";
                        }
                        AddNewCurve(animationDummy, type, propertyName, i);
                    }
                    else if (animationAssembler.curves[i].propertyName == "gameObjectEnabled")
                    {
                        type = "GameObject";
                        propertyName = "m_IsActive";
                        AddNewCurve(animationDummy, type, propertyName, i);
                    }
                }
            }
            // Keeps every curve except the AnimationDummy ones, so the new clip holds the original
            // non-dummy curves plus the retargeted copies.
            var newCurves = new AnimationCurveStruct[0];
            i = 0;
            for (; i < animationAssembler.curves.Length; i++)
            {
                if (animationAssembler.curves[i].type != "AnimationDummy")
                    newCurves = (AnimationCurveStruct[])RuntimeServices.AddArrays(typeof(AnimationCurveStruct), newCurves, new AnimationCurveStruct[] { animationAssembler.curves[i] });
            }
            animationAssembler.curves = newCurves;
            animationAssembler.CreateTargetClip(animationAssembler.clip.name + "_converted");
            animationAssembler.CreateAnimation();
        }
    }

    /// <summary>
    /// Appends one curve per renderer follower, addressed by the follower's path relative to the
    /// animated root and reusing the keys of source curve i. A dummy with no followers adds
    /// nothing.
    /// </summary>
    public virtual void AddNewCurve(AnimationDummy animationDummy, string type, string propertyName, int i)
    {
        int j;
        j = 0;
        j = 0;
        for (; j < animationDummy.rendererFollowers.Length; j++)
        {
            AnimationCurveStruct animationCurveStruct = new AnimationCurveStruct(type, propertyName, animationAssembler.GetRelativePath(animationDummy.rendererFollowers[j].gameObject, animationAssembler.anim.transform));
            animationCurveStruct.keys = animationAssembler.curves[i].keys;
            animationAssembler.curves = (AnimationCurveStruct[])RuntimeServices.AddArrays(typeof(AnimationCurveStruct), animationAssembler.curves, new AnimationCurveStruct[] { animationCurveStruct });
        }
    }

    public virtual void Update()
    {
        if (convert)
        {
            Convert();
            // The flag is reset so that each tick converts only once.
            convert = false;
        }
    }
}
