/*
 * Inspector-set parents, prototypes and materials for the 3D menu.
 * Menu3DImageCategory.CreateRotatingPlane reads imageCategoryPrototype and rotatingPlanePrototype
 * from here.
 */
using UnityEngine;

[System.Serializable]
public class Menu3DManagerSettingsStruct
{
	public Renderer scenePlane;
	public string sceneImageDir;
	public GameObject categoriesParent;
	public GameObject wallsParent;
	public GameObject scenesParent;
	public Menu3DElement elementDummy;
	public RenderPlayerMenuData projectDummy;
	public Menu3DImage imageScenePrototype;
	public Menu3DImagePreview imagePreviewPrototype;
	public Menu3DImageCategory imageCategoryPrototype;
	public Menu3DCameraTransformField transformFieldPrototype;
	/// <summary>
	/// When this is null, category tiles get no rotating prism.
	/// </summary>
	public Menu3DImageCategoryRotatingPlane rotatingPlanePrototype;
	public Menu3DWall wallPrototype;
	public Material mainCategoryBackground;
	public Material subCategoryBackground;
	public Texture2D missingImage;
	/// <summary>
	/// This starts empty rather than null.
	/// </summary>
	public string[] excludedScenes = new string[0];
	public Menu3DManagerSettingsDebugStruct debug = new Menu3DManagerSettingsDebugStruct();
}

[System.Serializable]
public class Menu3DManagerSettingsDebugStruct
{
	public float categoryLineOffset = 1f;
}
