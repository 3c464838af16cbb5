/*
 * Holds one language id with its related entries, both empty initially.
 */
using UnityEngine;

[System.Serializable]
public class LanguageRelatedStruct {
	public string langId;
	public RelatedStruct[] related;
	
	public LanguageRelatedStruct() {
		langId = string.Empty;
		related = new RelatedStruct[0];
	}
}
