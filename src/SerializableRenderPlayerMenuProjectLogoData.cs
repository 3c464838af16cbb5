/*
 * Serializable lookup that assigns a synthetic category type to menu content, either per project
 * id or per pair of main and sub category ids. Setup fills both tables from a
 * RenderPlayerMenuProjectLogoManager. GetCategoryType answers queries against them and gives a
 * project-level entry priority over a category-level one.
 */
using UnityEngine;

[System.Serializable]
public class SerializableRenderPlayerMenuProjectLogoDataStruct{
	public string projectId;
	public RenderPlayerMenuSyntheticCategoryType categoryType;
	//==============================================================
	public SerializableRenderPlayerMenuProjectLogoDataStruct(string projectId, RenderPlayerMenuSyntheticCategoryType categoryType){
		this.projectId = projectId;
		this.categoryType = categoryType;
	}
}

[System.Serializable]
public class SerializableRenderPlayerMenuCategoryLogoDataStruct{
	public string mainCategoryId;
	public string subCategoryId;
	public RenderPlayerMenuSyntheticCategoryType categoryType;
	//==============================================================
	public SerializableRenderPlayerMenuCategoryLogoDataStruct(){
		mainCategoryId = string.Empty;
		subCategoryId = string.Empty;
		categoryType = RenderPlayerMenuSyntheticCategoryType.None;
	}
	//==============================================================
	public SerializableRenderPlayerMenuCategoryLogoDataStruct(string mainCategoryId, string subCategoryId, RenderPlayerMenuSyntheticCategoryType categoryType){
		this.mainCategoryId = mainCategoryId;
		this.subCategoryId = subCategoryId;
		this.categoryType = categoryType;
	}
}

[System.Serializable]
public class SerializableRenderPlayerMenuProjectLogoData :ScriptableObject
{
	public SerializableRenderPlayerMenuProjectLogoDataStruct[] projectData = new SerializableRenderPlayerMenuProjectLogoDataStruct[0];
	public SerializableRenderPlayerMenuCategoryLogoDataStruct[] categoryData = new SerializableRenderPlayerMenuCategoryLogoDataStruct[0];
	//==============================================================
	public virtual RenderPlayerMenuSyntheticCategoryType GetCategoryType (string mainCategoryId, string subCategoryId, string projectId)
	{
		int i;

		// For example, if project "p" has its own entry, that type is returned even when its main
		// and sub category pair also has one. Both ids of a pair must match exactly, and when
		// neither table matches, None is returned.
		for (i = 0; i < projectData.Length; i++) {
			if(projectData[i].projectId==projectId){
				return projectData[i].categoryType;
			}
		}

		for (i = 0; i <categoryData.Length ; i++) {
			if(categoryData[i].mainCategoryId==mainCategoryId && categoryData[i].subCategoryId==subCategoryId){
				return categoryData[i].categoryType;
			}
		}
		
		return RenderPlayerMenuSyntheticCategoryType.None;
	}
	//==============================================================
	public virtual void Setup (RenderPlayerMenuProjectLogoManager logoData)
	{
		int i,k;
		
		// Starts from the manager's serialized project entries, then appends each entry from
		// GetProjectData whose projectId is not yet present, so on a duplicate id the serialized
		// entry wins. The check runs against the growing array, so duplicates within the appended
		// set are skipped too.
		projectData = logoData.GetSerializedProjectData ();
		SerializableRenderPlayerMenuProjectLogoDataStruct[] _projectData = logoData.GetProjectData ();
		bool exists =false;
		for (i = 0; i <_projectData.Length ; i++) {
			exists = false;
			for (k = 0; k < projectData.Length; k++) {
				if(_projectData[i].projectId==projectData[k].projectId){
					exists = true;
					break;
				}
			}
			if(!exists){
				projectData = (SerializableRenderPlayerMenuProjectLogoDataStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays (typeof(SerializableRenderPlayerMenuProjectLogoDataStruct), projectData, new SerializableRenderPlayerMenuProjectLogoDataStruct[]{_projectData[i]});
			}
		}

		// Category entries are rebuilt from scratch. Each manager entry's main category,
		// sub-category and synthetic category objects are flattened into two plain ids and a type,
		// so all three references must be non-null.
		categoryData = new SerializableRenderPlayerMenuCategoryLogoDataStruct[0];
		for (i = 0; i < logoData.categoryData.Length; i++) {
			categoryData = (SerializableRenderPlayerMenuCategoryLogoDataStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays (typeof(SerializableRenderPlayerMenuCategoryLogoDataStruct), categoryData, new SerializableRenderPlayerMenuCategoryLogoDataStruct[]{new SerializableRenderPlayerMenuCategoryLogoDataStruct(logoData.categoryData[i].mainCategory.id, logoData.categoryData[i].subCategory.id, logoData.categoryData[i].syntheticCategory.type)});
		}
	}
}
