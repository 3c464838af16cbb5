/*
 * Holds one override per kLine property, each made of a flag and a value. In Awake, every kLine
 * under this object has the flagged values copied into it, skipping lines whose
 * ignoreGlobalSettings is true, except for visibility. Because Unity runs Awake before Start, the
 * values are normally already in place when each kLine.Start copies them into its last* fields.
 * Later edits to these settings are not pushed again by the code here.
 */
using UnityEngine;
using System;

/// <summary>
/// Each LineSetting class pairs an overrideProperty flag with one value; only flagged values are
/// written into lines.
/// </summary>
[Serializable]
public class LineSettingColor
{
    public bool  overrideProperty;
    public Color color;
    public LineSettingColor() {
        color = new Color(0, 0, 0);
    }
}

[Serializable]
public class LineSettingWidth
{
    public bool  overrideProperty;
    public float lineWidth;
    public LineSettingWidth() {
        // Same default width for both ends.
        lineWidth = 0.02f;
    }
}

[Serializable]
public class LineSettingSymbol
{
    public bool         overrideProperty;
    public LineEndSymbol symbol;
    public LineSettingSymbol() {
        symbol = LineEndSymbol.None;
    }
}

[Serializable]
public class LineSettingSymbolScale
{
    public bool    overrideProperty;
    public Vector3 symbolScale;
    public LineSettingSymbolScale() {
        symbolScale = new Vector3(1, 1, 1);
    }
}

[Serializable]
public class LineSettingTintColor
{
    public bool  overrideProperty;
    public Color tintColor;
    public LineSettingTintColor() {
        tintColor = new Color(0.5f, 0.5f, 0.5f, 1);
    }
}

[Serializable]
public class LineSettingRenderQueue
{
    public bool overrideProperty;
    public int  renderQueue;
    public LineSettingRenderQueue() {
        renderQueue = 3005;
    }
}

[Serializable]
public class LineSettingVisible
{
    public bool overrideProperty;
    public bool visible;
    public LineSettingVisible() {
        // Unlike the other settings, visibility overrides by default, so every line starts visible
        // unless this flag is cleared.
        overrideProperty = true;
        visible          = true;
    }
}

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Text Elements/Line/LineGlobalSettings")]
public class kLineGlobalSettings : kAsset
{
    public LineSettingColor       baseColor;
    public LineSettingWidth       baseLineWidth;
    public LineSettingSymbol      baseSymbol;
    public LineSettingSymbolScale baseSymbolScale;
    public LineSettingColor       peakColor;
    public LineSettingWidth       peakLineWidth;
    public LineSettingSymbol      peakSymbol;
    public LineSettingSymbolScale peakSymbolScale;
    public LineSettingTintColor   tintColor;
    public LineSettingRenderQueue renderQueue;
    public LineSettingVisible     visible;
    public kLineGlobalSettings() {
        baseColor      = new LineSettingColor();
        baseLineWidth  = new LineSettingWidth();
        baseSymbol     = new LineSettingSymbol();
        baseSymbolScale = new LineSettingSymbolScale();
        peakColor      = new LineSettingColor();
        peakLineWidth  = new LineSettingWidth();
        peakSymbol     = new LineSettingSymbol();
        peakSymbolScale = new LineSettingSymbolScale();
        tintColor       = new LineSettingTintColor();
        renderQueue     = new LineSettingRenderQueue();
        visible         = new LineSettingVisible();
    }
    public override void Awake() {
        // The true argument includes inactive children, so lines that are disabled in the
        // hierarchy are configured too.
        foreach(kLine line in this.GetComponentsInChildren(typeof(kLine), true)) {
            if(line && !line.ignoreGlobalSettings) {
                if(baseColor.overrideProperty) line.@base.color                = baseColor.color;
                if(baseLineWidth.overrideProperty) line.@base.lineWidth        = baseLineWidth.lineWidth;
                if(baseSymbol.overrideProperty) line.@base.symbol              = baseSymbol.symbol;
                if(baseSymbolScale.overrideProperty) line.@base.symbolScale    = baseSymbolScale.symbolScale;
                if(peakColor.overrideProperty) line.peak.color                 = peakColor.color;
                if(peakLineWidth.overrideProperty) line.peak.lineWidth         = peakLineWidth.lineWidth;
                if(peakSymbol.overrideProperty) line.peak.symbol               = peakSymbol.symbol;
                if(peakSymbolScale.overrideProperty) line.peak.symbolScale     = peakSymbolScale.symbolScale;
                if(tintColor.overrideProperty) line.tintColor                  = tintColor.tintColor;
                // tintColor and renderQueue are only assigned here; kLine pushes them to its
                // materials later through Start or its LateUpdate change checks.
                if(renderQueue.overrideProperty) line.renderQueue              = renderQueue.renderQueue;
            }
            // This statement sits outside the ignoreGlobalSettings check, so the visibility
            // override reaches every kLine found, including lines that ignore the other settings.
            if(visible.overrideProperty) line.visible = visible.visible;
        }
    }
    public override void Main() {}
}
