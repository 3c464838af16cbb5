/*
 * Runs keyword searches over per-language word indexes and keeps the matching scenes in
 * searchResults. Start creates a child Menu3DSearchData object for each manager language that
 * lacks one. Update reruns Search whenever keyword changes or the search flag is set. Search
 * lowercases the query, makes sure the index for languageId exists, then copies its non-null
 * matches. Menu3DSearchDataStruct is one index entry: a word and the distinct scenes containing
 * it.
 */
using UnityEngine;
using System.Linq;

[System.Serializable]
public class Menu3DSearchDataStruct
{
	public string word;
	public Menu3DScene[] scenes = new Menu3DScene[0];
	
	public Menu3DSearchDataStruct(string _word, Menu3DScene _scene)
	{
		word = _word;
		AddScene(_scene);
	}
	
	/// <summary>
	/// Appends the scene only if it is not already listed, so a word repeated in one scene's title
	/// and tags still maps to that scene once.
	/// </summary>
	public virtual void AddScene(Menu3DScene _scene)
	{
		bool isAdded = false;
		
		for (int i = 0; i < scenes.Length; i++)
		{
			if (scenes[i] == _scene)
			{
				isAdded = true;
				break;
			}
		}
		
		if (!isAdded)
			scenes = scenes.Concat(new Menu3DScene[] { _scene }).ToArray();
	}
}

/// <summary>
/// Menu3DSearch
/// </summary>
[System.Serializable]
[ExecuteInEditMode()]
public class Menu3DSearch : MonoBehaviour 
{
	public string languageId = "hu";
	public string keyword;
	public bool search;
	/// <summary>
	/// Both limits are read by Menu3DSearchData when it expands words into shorter prefixes.
	/// </summary>
	public int minimumKeywordLength = 2;
	public int maximumExpandedSceneCount = 12;
	public Menu3DScene[] searchResults = new Menu3DScene[0];
	public Menu3DSearchData[] languageData = new Menu3DSearchData[0];
	
	/// <summary>
	/// Keyword seen on the previous Update; any difference triggers a new search.
	/// </summary>
	protected string lastKeyword;
	
	protected Menu3DManager manager;
	protected Menu3DSearchData currentSearchData;
	
	public virtual void Start()
	{
		UpdateLanguageData();
	}
	
	public virtual void Update()
	{
		if (search)
		{
			Search();
			search = false;
		}
		
		if (lastKeyword != keyword)
		{
			Search(keyword);
			lastKeyword = keyword;
		}
	}
	
	public virtual void Search()
	{
		Search(keyword);
	}
	
	public virtual void Search(string keyword)
	{
		// Results are cleared first, so a language without search data leaves them empty.
		searchResults = new Menu3DScene[0];
		
		currentSearchData = GetSearchData(languageId);
		
		if (currentSearchData)
		{
			keyword = keyword.ToLower();
			// Builds the index only if it is still empty, which keeps any expanded entries.
			currentSearchData.CreateSearchData();
			
			Menu3DScene[] scenes = currentSearchData.FindScene(keyword);
			
			if (scenes != null)
			{
				for (int i = 0; i < scenes.Length; i++)
				{
					if (scenes[i])
					{
						searchResults = searchResults.Concat(new Menu3DScene[] { scenes[i] }).ToArray();
					}
				}
			}
		}
	}
	
	public virtual void UpdateLanguageData()
	{
		if (!manager)
			manager = GameObject.FindObjectOfType(typeof(Menu3DManager)) as Menu3DManager;
		
		// Languages that already have search data are skipped, so repeated calls add no
		// duplicates.
		for (int i = 0; i < manager.languages.Length; i++)
			if (!GetSearchData(manager.languages[i].id))
				CreateLanguageData(manager.languages[i].id);
	}
	
	public virtual void CreateLanguageData(string _languageId)
	{
		GameObject searchDataObject = new GameObject("searchData_" + _languageId);
		searchDataObject.transform.parent = this.transform;
		
		Menu3DSearchData searchData = searchDataObject.AddComponent(typeof(Menu3DSearchData)) as Menu3DSearchData;
		searchData.languageId = _languageId;
		
		languageData = languageData.Concat(new Menu3DSearchData[] { searchData }).ToArray();
	}
	
	public virtual Menu3DSearchData GetSearchData(string languageId)
	{
		if (currentSearchData && currentSearchData.languageId == languageId)
			return currentSearchData;
		
		for (int i = 0; i < languageData.Length; i++)
			if (languageData[i].languageId == languageId)
				return languageData[i];
		
		return null;
	}
	
	public virtual int LevenshteinDistance(string s, string t)
	{		
        if (s.Length == 0)
        { 
            return t.Length; 
        } 
        if (t.Length == 0) 
        { 
            return s.Length; 
        } 
 
        // Takes the cheapest of dropping the first character of either string or comparing both
        // first characters, e.g. "a" and "b" give min(2, 2, 1) = 1.
        return Mathf.Min( 
            LevenshteinDistance(s.Substring(1), t) + 1, 
            LevenshteinDistance(t.Substring(1), s) + 1, 
            LevenshteinDistance(s.Substring(1), t.Substring(1)) + (s[0] == t[0] ? 0 : 1) 
        ); 
	}
}
