/*
 * Passes the first parameter, read as a string, to k.data.SetLanguage.
 */
using UnityEngine;

[System.Serializable]
public class SetLanguageScriptAlphabet : MonoBehaviour {
	public virtual void SetLanguage(object[] @params) {
		string language = @params[0] as string;

		k.data.SetLanguage(language);
	}
}
