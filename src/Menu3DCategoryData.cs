using System;
using LitJson;
using UnityEngine;
using Random = UnityEngine.Random;
#if USING_STEAMWORKS
using Steamworks;
#endif

[System.Serializable]
public class Menu3DCategoryData
{
    public string name;
    public Texture2D image;
    public RenderPlayerMenuSyntheticCategoryType type;
    public Menu3DCategoryData(RenderPlayerMenuSyntheticCategoryData syntheticCategoryData)
    {
        name = syntheticCategoryData.name;
        type = syntheticCategoryData.type;
    }
}
