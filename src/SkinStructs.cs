/*
 * Plain serializable records for skins and pending skin or icon work. PendingSkinChangeStruct
 * pairs a skin with a hasBeenSet flag, PendingIconLoadStruct pairs a language with an icon texture
 * name, and SkinStruct holds a skin's bundle, GUI skins for both text directions, fonts and
 * settings.
 */
using UnityEngine;
using System;
using LitJson;

[System.Serializable]
public class PendingSkinChangeStruct
{
  public SkinStruct skinStruct;
  public bool hasBeenSet = false;

  public PendingSkinChangeStruct(SkinStruct _skinStruct)
  {
    skinStruct = _skinStruct;
  }
}

[System.Serializable]
public class PendingIconLoadStruct
{
  public LanguageStruct langStruct;
  public String iconTextureName;

  public PendingIconLoadStruct(
    LanguageStruct _langStruct,
    String _iconTextureName)
  {
    langStruct = _langStruct;
    iconTextureName = _iconTextureName;
  }
}

[System.Serializable]
public class SkinStruct
{
  public String id;
  public String prefix;
  public String text;
  public int order;
  public AssetBundle assetBundle;
  public GUISkin skinLTR;
  public GUISkin skinRTL;
  public Font fontRegular;
  public Font fontBold;
  public JsonData settings;
  public bool hasLoaded = false;
  public bool isDevelopment = false;

  public SkinStruct()
  {
    id = string.Empty;
    prefix = string.Empty;
    text = string.Empty;
  }

  /// <summary>
  /// Drops asset references and unloads the bundle with false, which keeps already loaded assets
  /// alive; prefix, text, order and settings are left as they are.
  /// </summary>
  public virtual void Reset()
  {
    skinLTR = null;
    skinRTL = null;
    fontRegular = null;
    fontBold = null;
    if (assetBundle) assetBundle.Unload(false);
    assetBundle = null;
    id = string.Empty;
    hasLoaded = false;
    isDevelopment = false;
  }
}
