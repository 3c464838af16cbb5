/// <summary>
/// Serializable record naming one supported language by id.
/// </summary>
[System.Serializable]
public class SupportedLanguage {
    public string id;
}
