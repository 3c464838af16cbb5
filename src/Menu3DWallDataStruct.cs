/*
 * Serializable wall settings: data asset, excluded elements and a build flag.
 */
using System;
using UnityEngine;

[Serializable]
public class Menu3DWallDataStruct
{
  public TextAsset wallData;
  public Menu3DElement[] excludedElements = new Menu3DElement[0];
  public bool createWall;
}
