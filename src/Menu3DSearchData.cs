/*
 * Builds and queries a word index for one language, mapping lowercase words from scene titles and
 * tags to the scenes that contain them. searchDataIndexTable gives each word's position in
 * searchData, and AddSearchData(string, Menu3DScene) keeps the two in step. CreateSearchData fills
 * the index from the manager's scenes. The expansion methods add shorter prefixes of existing
 * words so partial keywords also match, and FindScene intersects the scene lists of the query
 * words. Inspector flags drive creation and expansion from Update.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

/// <summary>
/// Menu3DSearchData
/// </summary>
[System.Serializable]
[ExecuteInEditMode()]
public class Menu3DSearchData : MonoBehaviour 
{
	public string languageId = "hu";
	public bool createSearchData = false;
	public bool expandSearchData = false;
	public bool autoExpandSearchData = false;
	public bool fullExpandSearchData = false;
	public Menu3DSearchDataStruct[] searchData = new Menu3DSearchDataStruct[0];
	public Hashtable searchDataIndexTable = new Hashtable();
	public int searchDataSize = 0;
	
	protected Menu3DManager manager;
	protected Menu3DSearch search;
	/// <summary>
	/// Number of entries ExpandSearchData processes per call; searchDataIndex is where the next
	/// call resumes.
	/// </summary>
	protected int searchDataExpansionSize = 10;
	protected int searchDataIndex = 0;
	protected int searchDataLength = 0;
	
	public virtual void Start()
	{
		
	}
	
	public virtual void Update()
	{	
		if (createSearchData)
		{
			CreateSearchData(true);
			createSearchData = false;
		}
		
		if (fullExpandSearchData)
		{
			FullExpandSearchData();
			fullExpandSearchData = false;
		}
		
		if (expandSearchData)
		{
			ExpandSearchData();
			// With autoExpandSearchData set, the flag stays on, so expansion advances one batch
			// per frame until ExpandSearchData turns auto mode off.
			if (!autoExpandSearchData)
				expandSearchData = false;
		}
		
		searchDataSize = searchData.Length;
	}
	
	public virtual void ExpandSearchData()
	{
		if (!search)
			search = GameObject.FindObjectOfType(typeof(Menu3DSearch)) as Menu3DSearch;
		
		// The length is captured before the batch because expansion appends new prefix words.
		// Those new words are reached by later batches, not this one.
		searchDataLength = searchData.Length;
		int searchDataEnd = searchDataIndex + searchDataExpansionSize;
		
		// Past the end, the batch end is clamped to the array end.
		if (searchDataEnd > searchDataLength)
		{
			searchDataEnd = searchDataLength;
		}
		
		for (int i = searchDataIndex; i < searchDataEnd; i++)
		{
			bool succes = AddSearchData(searchData[i]);
			// Entries that are not expanded do not count toward the batch, so the end moves
			// forward by one while the array still has room.
			if (!succes && searchDataEnd < searchDataLength)
				searchDataEnd++;
		}
		
		searchDataIndex = searchDataEnd;
		
		// When a batch appended nothing and reached the end, every entry has been visited, so auto
		// expansion stops and the cursor returns to zero.
		if (searchDataLength == searchData.Length && searchDataEnd == searchDataLength)
		{
			autoExpandSearchData = false;
			searchDataIndex = 0;
		}
	}
	
	public virtual bool AddSearchData(Menu3DSearchDataStruct searchData)
	{
		if (!search)
			search = GameObject.FindObjectOfType(typeof(Menu3DSearch)) as Menu3DSearch;
		
		// Only words of at least minimumKeywordLength characters held by fewer than
		// maximumExpandedSceneCount scenes are expanded. The word minus its last character
		// receives all of the word's scenes; with a minimum of 2, "water" eventually yields
		// "wate", "wat", "wa" and "w".
		if (searchData.word.Length >= search.minimumKeywordLength && searchData.scenes.Length < search.maximumExpandedSceneCount)
		{
			string newWord = searchData.word.Substring(0, searchData.word.Length - 1);
			
			for (int i = 0; i < searchData.scenes.Length; i++)
				AddSearchData(newWord, searchData.scenes[i]);
			
			return true;
		}
		else
			return false;
	}
	
	public virtual void FullExpandSearchData()
	{
		// The loop bound is reread on each pass, so prefixes appended during the loop are expanded
		// too and the whole chain is built in one call.
		for (int i = 0; i < searchData.Length; i++)
			AddSearchData(searchData[i]);
	}
	
	public virtual Menu3DScene[] FindScene(string keyword)
	{
		if (searchDataIndexTable.Count == 0)
			InitSearchTable();
		
		// Query words absent from the index are ignored. The first found word seeds the result,
		// and while the result is non-empty each later found word keeps only the scenes also in
		// its own list.
		string[] words = keyword.Split(" "[0]);
		
		Menu3DScene[] commonScenes = new Menu3DScene[0];
		
		for (int j = 0; j < words.Length; j++)
			if (searchDataIndexTable.Contains(words[j]))
			{
				Menu3DSearchDataStruct data = searchData[(int)searchDataIndexTable[words[j]]] as Menu3DSearchDataStruct;
				
				if (commonScenes.Length > 0)
					commonScenes = GetSceneArraySection(commonScenes, data.scenes);
				else
					commonScenes = data.scenes;
			}
		
		return commonScenes;
	}
	
	public virtual Menu3DScene[] GetSceneArraySection(Menu3DScene[] scenes1, Menu3DScene[] scenes2)
	{
		Menu3DScene[] sceneArraySection = new Menu3DScene[0];
		
		for (int i = 0; i < scenes1.Length; i++)
		{
			for (int j = 0; j < scenes2.Length; j++)
			{
				if (scenes1[i] == scenes2[j])
				{
					sceneArraySection = sceneArraySection.Concat(new Menu3DScene[] { scenes1[i] }).ToArray();
					break;
				}
			}
		}
		
		return sceneArraySection;
	}
	
	public virtual void InitSearchTable()
	{
		searchDataIndexTable.Clear();
		// For a word stored twice, the later index overwrites the earlier one.
		for (int i = 0; i < searchData.Length; i++)
			if (!searchDataIndexTable.Contains(searchData[i].word))
				searchDataIndexTable.Add(searchData[i].word, i);
			else
				searchDataIndexTable[searchData[i].word] = i;
	}
	
	public virtual void CreateSearchData()
	{
		CreateSearchData(false);
	}
	
	public virtual void CreateSearchData(bool forceCreation)
	{
		// Without forceCreation existing data is kept, so searches do not discard expanded
		// prefixes.
		if (searchData.Length == 0 || forceCreation)
		{
			if (!manager)
				manager = GameObject.FindObjectOfType(typeof(Menu3DManager)) as Menu3DManager;
			
			searchData = new Menu3DSearchDataStruct[0];
			searchDataIndexTable.Clear();
			
			int index = manager.GetLanguageIndex(languageId);
			
			for (int i = 0; i < manager.scenes.Length; i++)
			{
				string titleWord = manager.scenes[i].GetTitle(languageId);
				
				if (!string.IsNullOrEmpty(titleWord))
				{
					titleWord = TrimWord(titleWord);
					string[] titleWords = titleWord.Split(" "[0]);
					
					for (int j = 0; j < titleWords.Length; j ++)
						if (titleWords[j] != string.Empty)
							AddSearchData(titleWords[j], manager.scenes[i]);
				}
				
				string tagWord = manager.scenes[i].GetTags(languageId);
				
				if (!string.IsNullOrEmpty(tagWord))
				{
					tagWord = TrimWord(tagWord);
					string[] tagWords = tagWord.Split(" "[0]);
					
					for (int j = 0; j < tagWords.Length; j ++)
					{
						// Tag words are also stripped of quote marks, spaces and line breaks at
						// both ends before indexing.
						tagWords[j] = tagWords[j].Trim(new char[] { '"', '”', ' ', '\n', '\r' });
						if (tagWords[j] != string.Empty)
							AddSearchData(tagWords[j], manager.scenes[i]);
					}
				}
			}
		}
	}
	
	public virtual void AddSearchData(string word, Menu3DScene scene)
	{
		if (searchDataIndexTable.Contains(word))
		{
			int searchDataIndex = System.Convert.ToInt32(searchDataIndexTable[word]);
			searchData[searchDataIndex].AddScene(scene);
		}
		else
		{
			Menu3DSearchDataStruct newWord = new Menu3DSearchDataStruct(word, scene);
			
			searchData = searchData.Concat(new Menu3DSearchDataStruct[] { newWord }).ToArray();
			searchDataIndexTable.Add(word, searchData.Length - 1);
		}
	}
	
	/// <summary>
	/// Brackets and punctuation become spaces so they split words, superscript and subscript digits
	/// and signs become plain ones, and the result is lowercased to match lowercased queries; e.g.
	/// "CO₂-test" becomes "co2 test".
	/// </summary>
	public virtual string TrimWord(string word)
	{		
		word = word.Replace("(", " ");
		word = word.Replace(")", " ");
		
		word = word.Replace("[", " ");
		word = word.Replace("]", " ");
		
		word = word.Replace("-", " ");
		word = word.Replace("–", " ");
		
		word = word.Replace(",", " ");
		word = word.Replace(".", " ");
		
		word = word.Replace("„", " ");
		word = word.Replace("”", " ");
		
		word = word.Replace("﹤", " ");
		word = word.Replace("﹥", " ");
		
		word = word.Replace("°", " ");
		
		word = word.Replace("⁺", "+");
		word = word.Replace("⁻", "-");
		
		word = word.Replace("⁰", "0");
		word = word.Replace("¹", "1");
		word = word.Replace("²", "2");
		word = word.Replace("³", "3");
		word = word.Replace("⁴", "4");
		word = word.Replace("⁵", "5");
		word = word.Replace("⁶", "6");
		word = word.Replace("⁷", "7");
		word = word.Replace("⁸", "8");
		word = word.Replace("⁹", "9");
		
		word = word.Replace("₊", "+");
		word = word.Replace("₋", "-");
		
		word = word.Replace("₀", "0");
		word = word.Replace("₁", "1");
		word = word.Replace("₂", "2");
		word = word.Replace("₃", "3");
		word = word.Replace("₄", "4");
		word = word.Replace("₅", "5");
		word = word.Replace("₆", "6");
		word = word.Replace("₇", "7");
		word = word.Replace("₈", "8");
		word = word.Replace("₉", "9");
		
		word = word.ToLower();
		
		return word;
	}
}
