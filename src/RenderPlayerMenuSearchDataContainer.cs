/// <summary>
/// Holds the search entries, an index table and their size, with a serialized form.
/// </summary>
[System.Serializable]
public class RenderPlayerMenuSearchDataContainer
{
	public SerializableRenderPlayerMenuSearchData serializedData;
	public RenderPlayerMenuSearchDataStruct[] searchData = new RenderPlayerMenuSearchDataStruct[] {};
	public System.Collections.Hashtable searchDataIndexTable = new System.Collections.Hashtable();
	public int searchDataSize;
}
