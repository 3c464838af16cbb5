/// <summary>
/// Request to load a main page from an HTML URL, marked as a search result page or not.
/// </summary>
[System.Serializable]
public class MainPageRequest {
    public string htmlUrl;
    public bool isSearchResultPage;
    
    public MainPageRequest(string htmlURL, bool isSearchResultPage) {
        htmlUrl = string.Empty;
        htmlUrl = htmlURL;
        this.isSearchResultPage = isSearchResultPage;
    }
}
