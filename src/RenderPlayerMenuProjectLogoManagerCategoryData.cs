/*
 * Pairs a main, sub and synthetic category and gives the pair a readable name, which is hidden
 * from the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class RenderPlayerMenuProjectLogoManagerCategoryData {
	[HideInInspector]
	public string name;
	public RenderPlayerMenuMainCategoryData mainCategory;
	public RenderPlayerMenuSubCategoryData subCategory;
	public RenderPlayerMenuSyntheticCategoryData syntheticCategory;
	
	public RenderPlayerMenuProjectLogoManagerCategoryData(RenderPlayerMenuMainCategoryData mainCategory, RenderPlayerMenuSubCategoryData subCategory, RenderPlayerMenuSyntheticCategoryData syntheticCategory) {
		name = string.Empty;
		name = string.Empty;
		// A missing part shows as "?", so main "A", no sub and synthetic "S" give "A / ? - S". The
		// name is built only in this constructor and does not follow later changes to the fields.
		if(mainCategory) name += mainCategory.id; else name += "?";
		name += " / ";
		if(subCategory) name += subCategory.id; else name += "?";
		name += " - ";
		if(syntheticCategory) name += syntheticCategory.id; else name += "?";
	
		this.mainCategory = mainCategory;
		this.subCategory = subCategory;
		this.syntheticCategory = syntheticCategory;
	}
}
