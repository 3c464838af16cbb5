/// <summary>
/// Binds a UI Text field to a text group, a translation id and a value, with flags for skipping
/// translation, group assignment and text fitting. Only fitText starts true.
/// </summary>
[System.Serializable]
public class GalvoDexAppTextElement {
    public string translationID;
    public TextGroup group = TextGroup.None;
    public UnityEngine.UI.Text field;
    public string value;
    public bool ignore;
    public bool doNotTranslate;
    public bool doNotSetGroup;
    public bool doNotSetFromGroup;
    public bool fitText = true;
    
    /// <summary>
    /// translationID is left null, and all the skip flags keep their false defaults.
    /// </summary>
    public GalvoDexAppTextElement(TextGroup group, UnityEngine.UI.Text field, string value) {
        this.group = group;
        this.field = field;
        this.value = value;
    }
}
