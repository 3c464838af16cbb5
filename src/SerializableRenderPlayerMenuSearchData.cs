/*
 * Turns a RenderPlayerMenuSearchDataContainer into a serializable list of search words, each with
 * the projects it matches. Setup stores the projects as indexes into a
 * RenderPlayerMenuProjectTable when one is given, or as raw project id strings otherwise.
 */
using UnityEngine;

[System.Serializable]
public class SerializableRenderPlayerMenuSearchDataStruct
{
	public string word;
	/// <summary>
	/// projects and projectIndexes are alternatives: each constructor sets one and leaves the other
	/// as its empty default.
	/// </summary>
	public string[] projects = new string[0];
	public int[] projectIndexes = new int[0];
	//==============================================================
	public SerializableRenderPlayerMenuSearchDataStruct (string _word, string[] _projects)
	{
		word = _word;
		projects = _projects;
	}
	//==============================================================
	public SerializableRenderPlayerMenuSearchDataStruct (string _word, int[] _projectIndexes)
	{
		word = _word;
		projectIndexes = _projectIndexes;
	}
}

[System.Serializable]
public class SerializableRenderPlayerMenuSearchData :ScriptableObject
{
	public SerializableRenderPlayerMenuSearchDataStruct[] searchData = new SerializableRenderPlayerMenuSearchDataStruct[0];
	//==============================================================
	public virtual void Setup (RenderPlayerMenuSearchDataContainer @object, RenderPlayerMenuProjectTable projectTable)
	{
		// Rebuilds from scratch, keeping the container's order with one entry per source word,
		// duplicates included.
		searchData = new SerializableRenderPlayerMenuSearchDataStruct[0];
		for (int i = 0; i < @object.searchData.Length; i++) {
			string word = @object.searchData[i].word;
			if(projectTable!=null){
				int[] projects = new int[0];
				for (int j = 0; j < @object.searchData[i].projects.Length; j++) {
					// Each project is replaced by the index the table returns for its id; order
					// and repeats are kept.
					projects = (int[])Boo.Lang.Runtime.RuntimeServices.AddArrays (typeof(int), projects, new int[]{ projectTable.GetProjectIndex(@object.searchData[i].projects [j].id) });
				}
				searchData = (SerializableRenderPlayerMenuSearchDataStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays (typeof(SerializableRenderPlayerMenuSearchDataStruct), searchData, new SerializableRenderPlayerMenuSearchDataStruct[]{new SerializableRenderPlayerMenuSearchDataStruct(word, projects)});
			} else {
				// Without a table, ids are stored as strings in the same order.
				string[] projects = new string[0];
				for (int j = 0; j < @object.searchData[i].projects.Length; j++) {
					projects = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays (typeof(string), projects, new string[]{ @object.searchData[i].projects [j].id });
				}
				searchData = (SerializableRenderPlayerMenuSearchDataStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays (typeof(SerializableRenderPlayerMenuSearchDataStruct), searchData, new SerializableRenderPlayerMenuSearchDataStruct[]{new SerializableRenderPlayerMenuSearchDataStruct(word, projects)});
			}
		}
	}
	//==============================================================
	public virtual void Apply (RenderPlayerMenuSearchDataContainer @object, RenderPlayerMenuProjectTable projectTable)
	{
	}
}
