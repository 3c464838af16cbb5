/*
 * Index-only variant of the search data. Setup reads the words and projects from the given
 * RenderPlayerMenuSearchData's container and stores each word with the indexes that the same
 * object's project table returns for those project ids.
 */
using UnityEngine;

[System.Serializable]
public class SerializableRenderPlayerMenuSearchIndexDataStruct
{
	public string word;
	public int[] projectIndexes = new int[0];
	//==============================================================
	public SerializableRenderPlayerMenuSearchIndexDataStruct (string _word, int[] _projectIndexes)
	{
		word = _word;
		projectIndexes = _projectIndexes;
	}
}

[System.Serializable]
public class SerializableRenderPlayerMenuSearchIndexData :ScriptableObject
{
	public SerializableRenderPlayerMenuSearchIndexDataStruct[] searchData = new SerializableRenderPlayerMenuSearchIndexDataStruct[0];
	//==============================================================
	public virtual void Setup (RenderPlayerMenuSearchData @object)
	{
		// Rebuilds from scratch on every call, so earlier entries never survive.
		searchData = new SerializableRenderPlayerMenuSearchIndexDataStruct[0];
		for (int i = 0; i < @object.searchDataContainer.searchData.Length; i++) {
			string word = @object.searchDataContainer.searchData[i].word;
			// When the source has no project table, no word is stored at all, so the result is an
			// empty array.
			if(@object.projectTable!=null){
				int[] projects = new int[0];
				for (int j = 0; j < @object.searchDataContainer.searchData[i].projects.Length; j++) {
					// Indexes follow the container's project order, and repeated projects are
					// kept.
					projects = (int[])Boo.Lang.Runtime.RuntimeServices.AddArrays (typeof(int), projects, new int[]{ @object.projectTable.GetProjectIndex(@object.searchDataContainer.searchData[i].projects [j].id) });
				}
				searchData = (SerializableRenderPlayerMenuSearchIndexDataStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays (typeof(SerializableRenderPlayerMenuSearchIndexDataStruct), searchData, new SerializableRenderPlayerMenuSearchIndexDataStruct[]{new SerializableRenderPlayerMenuSearchIndexDataStruct(word, projects)});
			}
		}
	}
	//==============================================================
	public virtual void Apply (RenderPlayerMenuSearchData @object)
	{
	}
}
