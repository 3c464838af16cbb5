/// <summary>
/// Carries the settings for opening a URL in a webview; the one-argument constructor leaves
/// container null and sets every flag to false.
/// </summary>
[System.Serializable()]
public class WebviewParameters {
	public string url;
	public GalvoDex3DContainer container;
	public bool isLoginRequired;
	public bool isLoginTokenRequired;
	public bool showInExternalBrowser;
	public bool landscape;
	public bool hasToolbar;
	
	public WebviewParameters(string url) : this(url, null, false, false, false, false, false) {
	}
	
	public WebviewParameters(string url, GalvoDex3DContainer container, bool isLoginRequired, bool isLoginTokenRequired, bool showInExternalBrowser, bool landscape, bool hasToolbar) {
		this.url = url;
		this.container = container;
		this.isLoginRequired = isLoginRequired;
		this.isLoginTokenRequired = isLoginTokenRequired;
		this.showInExternalBrowser = showInExternalBrowser;
		this.landscape = landscape;
		this.hasToolbar = hasToolbar;
	}
}
