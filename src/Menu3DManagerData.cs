/*
 * Serializable holders for the 3D menu manager: text assets with scene, tag and category data,
 * nested settings, and edit-mode flags and search fields. Language and icon entries build asset
 * paths from their id.
 */
using UnityEngine;

[System.Serializable]
public class Menu3DManagerDataStruct {

	public TextAsset sceneData;
	public TextAsset sceneTagData;
	public TextAsset categoryData;
	/// <summary>
	/// These are created inline so a new instance has non-null settings and edit objects.
	/// </summary>
	public Menu3DManagerSettingsStruct settings = new Menu3DManagerSettingsStruct();
	public Menu3DManagerEditStruct edit = new Menu3DManagerEditStruct();
}

[System.Serializable]
public class Menu3DManagerLanguageStruct
{
	public string id;
	public Texture2D image;

	public Menu3DManagerLanguageStruct(string _id){id = _id;}

	/// <summary>
	/// Example: id "de" gives "Assets/Resources/flags/large/flag_de.png".
	/// </summary>
	public virtual string GetImagePath(){
		var imageDir = "Assets/Resources/flags/large/";
		var imageName = "flag_" + id;
		var ext = ".png";
		return imageDir + imageName + ext;
	}
}

[System.Serializable]
public class Menu3DManagerIconStruct
{
    public string id;
    public Texture2D image;

    public Menu3DManagerIconStruct(string _id) { id = _id; }

    /// <summary>
    /// Example: id "3" gives "Assets/Resources/filter_icons/Filter Icon 3 Disabled.png", with the
    /// spaces kept.
    /// </summary>
    public virtual string GetImagePath()
    {
        var imageDir = "Assets/Resources/filter_icons/";
        var imageName = "Filter Icon " + id + " Disabled";
        var ext = ".png";
        return imageDir + imageName + ext;
    }
}

[System.Serializable]
public class Menu3DManagerEditStruct
{
	public bool createScenes;
	public bool createCategories;
	public bool printCategoryData;
	public bool printM3dCategoryXml;
	public Menu3DCategory createWall;
	public bool updateReferences;
	public RenderPlayerMenuProjectData findScene;
	/// <summary>
	/// The search arrays start empty rather than null.
	/// </summary>
	public RenderPlayerMenuProjectData[] findScenes = new RenderPlayerMenuProjectData[0];
	public RenderPlayerMenuMainCategoryData findMainCategory;
	public RenderPlayerMenuMainCategoryData[] findMainCategories = new RenderPlayerMenuMainCategoryData[0];
	public RenderPlayerMenuSubCategoryData findSubCategory;
	public RenderPlayerMenuSubCategoryData[] findSubCategories = new RenderPlayerMenuSubCategoryData[0];
	public RenderPlayerMenuSyntheticCategoryData findSyntheticCategory;
	public RenderPlayerMenuSyntheticCategoryData[] findSyntheticCategories = new RenderPlayerMenuSyntheticCategoryData[0];

	public RenderPlayerMenuDataManager useRenderPlayerMenuDataManager;

	public bool replaceDeprecatedReferences;
	public bool updateMaterials;

	public bool initStarterId;
}
