/// <summary>
/// One translation entry that maps a translation id to its text.
/// </summary>
[System.Serializable]
public class LanguageItem {
    public string translationId;
    public string translationValue;
    
    public LanguageItem(string id, string value) {
        translationId = id;
        translationValue = value;
    }
}
