/*
 * Loads and holds the textures used to draw a text element: coloured, grey, selected and
 * wrong-selection backgrounds, a hint texture and a link texture. Each of the two loaders assigns
 * all six fields, so whichever runs last decides the set; the 2D loader also picks a right-to-left
 * hint when the data asks for one. In development mode both loaders read from Resources under a
 * fixed folder plus the development prefix. Otherwise they ask the skin manager for assets named
 * by the current skin's prefix.
 */
using UnityEngine;
using System;

[Serializable]
public class TextResourcesStruct {
    public Texture2D backgroundColored;
    public Texture2D backgroundGrey;
    public Texture2D backgroundSelectedNormal;
    public Texture2D backgroundSelectedWrong;
    public Texture2D hintTexture;
    
    /// <summary>
    /// Private and read only through GetLinkTexture; only the loaders set it.
    /// </summary>
    private Texture2D linkTexture;
    
    public TextResourcesStruct() {
    }
    
    /// <summary>
    /// Returns null until a loader has run and found the link asset.
    /// </summary>
    public virtual Texture2D GetLinkTexture() {
        return linkTexture;
    }
    
    public virtual void Load2DTextures() {
        try 
        {
            var skin = kSkinManager.skin;
            // The suffix is appended only to the hint name, e.g. TEXT2D_HINT becomes TEXT2D_HINT +
            // " RTL" for right-to-left data, while every other texture uses one asset for both
            // directions.
            var orientation = k.data.IsRightToLeft() ? " RTL" : "";
            
            if (kService.skinManager.developmentSkin)
            {
                // Names are the folder, a slash, the development prefix, then the texture constant
                // appended directly, so the constants must carry any separator they need.
                var folder = kConstants.SKIN_TEXTURES_TEXT2D + "/" + kService.skinManager.developmentSkinPrefix;
                // The as cast yields null instead of throwing when the asset is missing or is not
                // a Texture2D.
                backgroundColored = Resources.Load(folder + kConstants.TEXT2D_BG_COLORED) as Texture2D;
                backgroundGrey = Resources.Load(folder + kConstants.TEXT2D_BG_GREY) as Texture2D;
                backgroundSelectedNormal = Resources.Load(folder + kConstants.TEXT2D_BG_SELECTED_NORMAL) as Texture2D;
                backgroundSelectedWrong = Resources.Load(folder + kConstants.TEXT2D_BG_SELECTED_WRONG) as Texture2D;
                hintTexture = Resources.Load(folder + kConstants.TEXT2D_HINT + orientation) as Texture2D;
                linkTexture = Resources.Load(folder + kConstants.TEXT2D_LINK) as Texture2D;
            }
            else
            {
                // Outside development mode the names are the skin prefix plus the same constants,
                // resolved by the skin manager instead of Resources.
                backgroundColored = k.skinManager.LoadAsset(skin.prefix + kConstants.TEXT2D_BG_COLORED, typeof(Texture2D)) as Texture2D;
                backgroundGrey = k.skinManager.LoadAsset(skin.prefix + kConstants.TEXT2D_BG_GREY, typeof(Texture2D)) as Texture2D;
                backgroundSelectedNormal = k.skinManager.LoadAsset(skin.prefix + kConstants.TEXT2D_BG_SELECTED_NORMAL, typeof(Texture2D)) as Texture2D;
                backgroundSelectedWrong = k.skinManager.LoadAsset(skin.prefix + kConstants.TEXT2D_BG_SELECTED_WRONG, typeof(Texture2D)) as Texture2D;
                hintTexture = k.skinManager.LoadAsset(skin.prefix + kConstants.TEXT2D_HINT + orientation, typeof(Texture2D)) as Texture2D;
                linkTexture = k.skinManager.LoadAsset(skin.prefix + kConstants.TEXT2D_LINK, typeof(Texture2D)) as Texture2D;
            }
        }
        catch(Exception e)
        {
        }
    }
    
    /// <summary>
    /// Mirrors Load2DTextures with the 3D folder and constants, but has no right-to-left hint
    /// variant.
    /// </summary>
    public virtual void Load3DTextures() {
        try 
        {
            var skin = kSkinManager.skin;
            
            if (kService.skinManager.developmentSkin)
            {
                var folder = kConstants.SKIN_TEXTURES_TEXT3D + "/" + kService.skinManager.developmentSkinPrefix;
                backgroundColored = Resources.Load(folder + kConstants.TEXT3D_BG_COLORED) as Texture2D;
                backgroundGrey = Resources.Load(folder + kConstants.TEXT3D_BG_GREY) as Texture2D;
                backgroundSelectedNormal = Resources.Load(folder + kConstants.TEXT3D_BG_SELECTED_NORMAL) as Texture2D;
                backgroundSelectedWrong = Resources.Load(folder + kConstants.TEXT3D_BG_SELECTED_WRONG) as Texture2D;
                hintTexture = Resources.Load(folder + kConstants.TEXT3D_HINT) as Texture2D;
                linkTexture = Resources.Load(folder + kConstants.TEXT3D_LINK) as Texture2D;
            }
            else
            {
                backgroundColored = k.skinManager.LoadAsset(skin.prefix + kConstants.TEXT3D_BG_COLORED, typeof(Texture2D)) as Texture2D;
                backgroundGrey = k.skinManager.LoadAsset(skin.prefix + kConstants.TEXT3D_BG_GREY, typeof(Texture2D)) as Texture2D;
                backgroundSelectedNormal = k.skinManager.LoadAsset(skin.prefix + kConstants.TEXT3D_BG_SELECTED_NORMAL, typeof(Texture2D)) as Texture2D;
                backgroundSelectedWrong = k.skinManager.LoadAsset(skin.prefix + kConstants.TEXT3D_BG_SELECTED_WRONG, typeof(Texture2D)) as Texture2D;
                hintTexture = k.skinManager.LoadAsset(skin.prefix + kConstants.TEXT3D_HINT, typeof(Texture2D)) as Texture2D;
                linkTexture = k.skinManager.LoadAsset(skin.prefix + kConstants.TEXT3D_LINK, typeof(Texture2D)) as Texture2D;
            }
        }
        catch(Exception e)
        {
        }
    }
}
