/// <summary>
/// A simple key and value string pair used as one named parameter.
/// </summary>
[System.Serializable]
public class ParameterObject {
    public string key;
    public string value;
    
    public ParameterObject(string k, string v) {
        key = k;
        value = v;
    }
}
