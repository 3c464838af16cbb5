/*
 * Fills a menu scene element from its project data asset and answers language and icon membership
 * queries. UpdateData overwrites the id, titles, tags, image, priority, languages, icons and
 * categories from projectData. It resolves language, icon and category references through the
 * manager, so those lookups must be populated before it runs. The membership checks read only the
 * arrays UpdateData built.
 */
using UnityEngine;
using System.Linq;

/// <summary>
/// Menu3DScene
/// </summary>
[System.Serializable]
[ExecuteInEditMode()]
public class Menu3DScene : Menu3DElement 
{
	public Menu3DManagerLanguageStruct[] languages = new Menu3DManagerLanguageStruct[0];
	public Menu3DManagerIconStruct[] icons = new Menu3DManagerIconStruct[0];
	public Menu3DCategory[] categories = new Menu3DCategory[0];
	/// <summary>
	/// Set by UpdateData as the floor of the project's priority, e.g. 2.7 becomes 2 and -0.5
	/// becomes -1.
	/// </summary>
	public int priority = 0;
	public WWW wwwImage;
	public RenderPlayerMenuProjectData projectData;
	
	public override void Awake()
	{
		base.Awake();
	}
	
	public override void Start()
	{
		base.Start();
	}
	
	public override void Update()
	{
		base.Update();
	}
	
	public override void UpdateData()
	{
		if (projectData)
		{
			id = projectData.id;
			
			// Each array is reset before it is rebuilt, so repeated calls replace entries rather
			// than append to them. Every title keeps its language id with the localized text from
			// GetText, while the tags below use GetRawText.
			title = new Menu3DElementLanguageData[0];
			for (int i = 0; i < projectData.titles.Length; i++)
				title = title.Concat(new Menu3DElementLanguageData[] { new Menu3DElementLanguageData(projectData.titles[i].id, projectData.titles[i].label.GetText()) }).ToArray();
			
			tags = new Menu3DElementLanguageData[0];
			for (int i = 0; i < projectData.keywords.Length; i++)
				tags = tags.Concat(new Menu3DElementLanguageData[] { new Menu3DElementLanguageData(projectData.keywords[i].id, projectData.keywords[i].label.GetRawText()) }).ToArray();
			
			image = projectData.image;
			priority = Mathf.FloorToInt(projectData.priority);
			
			languages = new Menu3DManagerLanguageStruct[0];
			Menu3DManagerLanguageStruct tempObj = null;
			// References the manager cannot resolve come back null and are dropped, so languages
			// can be shorter than projectData.languages; icons below follow the same rule.
			for (int i = 0; i < projectData.languages.Length; i++)
			{
				tempObj = manager.GetLanguageStruct(projectData.languages[i]);
				if (tempObj != null)					
					languages = languages.Concat(new Menu3DManagerLanguageStruct[] { tempObj }).ToArray();
			}
			
			icons = new Menu3DManagerIconStruct[0];
			Menu3DManagerIconStruct tempObj2 = null;
			for (int i = 0; i < projectData.icons.Length; i++)
			{
				tempObj2 = manager.GetIconStruct(projectData.icons[i]);
				if (tempObj2 != null)					
					icons = icons.Concat(new Menu3DManagerIconStruct[] { tempObj2 }).ToArray();
			}
			
			categories = new Menu3DCategory[0];
			Menu3DCategory tempObj3 = null;
			for (int i = 0; i < projectData.syntheticCategories.Length; i++)
			{
				// Empty slots and categories the manager does not find are both skipped.
				if (projectData.syntheticCategories[i])
				{
					tempObj3 = manager.FindSyntheticCategory(projectData.syntheticCategories[i]);
					if (tempObj3)
						categories = categories.Concat(new Menu3DCategory[] { tempObj3 }).ToArray();
				}
			}
		}
		else
			Debug.Log("!projectData - " + this.gameObject.name);
	}
	
	public override bool HasLanguage(string languageId)
	{
		// Linear match on id against the list UpdateData built, so this returns false while that
		// list is still empty.
		for (int i = 0; i < languages.Length; i++)
			if (languages[i].id == languageId)
				return true;
		
		return false;
	}
	
	public override bool HasIcon(string iconId)
	{
		for (int i = 0; i < icons.Length; i++)
			if (icons[i].id == iconId)
				return true;
		
		return false;
	}
	
	public override void LoadImage(string imageUrl)
	{
		Debug.Log("deprecated - LoadImage()");
	}
	
	public override string GetImagePath()
	{
		Debug.Log("deprecated - GetImagePath()");
		
		return string.Empty;
	}
	
	public override void AddCategory(Menu3DCategory category)
	{
		Debug.Log("deprecated - AddCategory(" + category.name + ")");
	}
	
	//=====================================================
	//EDITOR METHODS
	//=====================================================
	
	public override void OnDrawGizmos()
	{
		
	}
}
