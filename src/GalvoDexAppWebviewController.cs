/*
 * Opens pages either in the system browser or in an iOS web view, choosing per request from the
 * site type, the server's inAppSubscribe setting, login state and player mode. InitWebView is the
 * entry point: it rewrites the URL, records siteType, and then opens the page, or sends the user
 * to the Login panel and keeps the request in savedRequest for WebViewAfterLogin to replay. On
 * iOS, EULA and privacy pages are downloaded, cut down to their title and body line by line,
 * merged into an HTML template from Resources and written under persistentDataPath, and that local
 * file is shown. siteType is shared state: InitWebView sets it, the iOS coroutines read it and
 * OnCloseIOS resets it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.IO;
/// <summary>
/// Holds what WebViewAfterLogin needs to rebuild the parameters of a request that was held back
/// until login.
/// </summary>
public class WebViewRequest {
    public  string              url;
    public  SiteType            type;
    public  bool                isLoginTokenRequired;
    public  GalvoDex3DContainer container;

    public WebViewRequest(string url,SiteType type, bool isLoginTokenRequired,GalvoDex3DContainer container) {
        this.url                    = url;
        this.type                   = type;
        this.isLoginTokenRequired   = isLoginTokenRequired;
        this.container              = container;
    }
}

/*
 * Az osztály felelős a WebView indításáért, bezárásáért, és a galvodex felé történő kommunikációjáért.
 */
public class GalvoDexAppWebViewController : MonoBehaviour {
    public  bool                autoRotation                        = false;
    [Space(10)]
    public  bool                refreshLogin                        = false;
    public  bool                isMainPageOfSubscription            = false;
    public  GalvoDex3DContainer  waitingContainer                    = null;
    public  bool                backButtonEnable                    = false;
    public  bool                webviewAfterLogin                   = false;
    public  SiteType            siteType                            = SiteType.none;
            /// <summary>
            /// Non-null only between a login deferral in InitWebView and the replay in
            /// WebViewAfterLogin.
            /// </summary>
            WebViewRequest      savedRequest                        = null;
            string              originalURL                         = "";

    public  bool                testSuccessfullSubscriptionOnBackButton = false;

            bool showSpecialMainPageOnClose = false;
            string specialName              = "";

	#region Interface implementation
	public virtual void SetSpecial(string name) {			
			Debug.Log(name);
            
            showSpecialMainPageOnClose = true;
            specialName = name;
	}
	#endregion

    public virtual void OnApplicationFocus()
    {
        if (refreshLogin)
        {
            refreshLogin = false;
            // The flag is cleared before the coroutine starts, so each request causes at most one
            // refresh.
            StartCoroutine(app.login.RefreshLogin());
        }
    }

    /*
     *  Fő függvény, 
     *  WebView létrehozása, megnyitása.
     */
    public virtual void InitWebView(WebviewParameters @params, SiteType type) {

        //Set special container, so when the webview is closing check that this container reachable
        waitingContainer = @params.container;


        /*
         *      Ha a megadottt url nem üres string, akkor folytatjuk a vizsgálódást.
         */
		if ( @params.url != string.Empty ) {
            
            @params.url = PrepareURL(@params.url, @params.isLoginTokenRequired);
            
            // An explicit type overwrites siteType, which the branches below and the iOS
            // coroutines read.
            if (type == SiteType.none)
                DeterminateSiteType(@params.url);
            else
                siteType = type;

            // The shop page leaves the app when the server has no in-app subscription, and any
            // page does when the caller asks for the external browser; refreshLogin is passed so
            // that the return can trigger a refresh.
            if (( siteType == SiteType.paypal && !app.server.GetActiveServer().inAppSubscribe ) || @params.showInExternalBrowser == true)
            {
                app.webview.OpenURL(@params.url, refreshLogin);
            }

            else
            {
                if (siteType == SiteType.paypal)
                    refreshLogin = false;

                //Ha a login be van jelentkezve akkor kezdjük el legenerálni a WebView-t. Vagy nem igényel login bejelentkezést?
                if ((@params.isLoginRequired && app.login.IsLoggedIn()) || !@params.isLoginRequired) {

                    // Player modes other than iOS and Android open nothing here.
                    switch (RenderPlayer.renderPlayer.playerMode)
                    {
                        case RenderPlayerMode.GalvoDex_Ios:
                            StartCoroutine(InitIOSWebView(@params.url));
                        break;
                        case RenderPlayerMode.GalvoDex_Android:
                            // Android has no in-app web view: pages other than the in-app shop
                            // open in the browser once the login check above has passed.
                            if (siteType != SiteType.paypal)
                                app.webview.OpenURL(@params.url, refreshLogin);
                        break;
                    }
                }
                else {
                    app.panels.PanelTransitionByName("Login", "general_login_required");
                    webviewAfterLogin = true;
                    // The passed type is saved rather than siteType, so a request made with none
                    // is still sent with none when it is replayed.
                    savedRequest = new WebViewRequest(@params.url, type, @params.isLoginTokenRequired, @params.container);
                }
            }
		}
		else
			BralaVel.Debug.Log("Az url nem lehet üres");
    }



    /// <summary>
    /// Worked case: on the "eu" server with language "hu", an http address with a .com host first
    /// has every ".com" replaced by ".hu" and then every "http" replaced by "https".
    /// </summary>
    string PrepareURL(string url, bool isLoginTokenRequired)
    {

        //Ha HU os az applikáció, akkor HU os link legyen
        if (app.server.GetActiveServer().id == "eu" && LanguageData.GetUppercaseLanguageId(app.manager.languageId) == "hu")
            url = url.Replace(".com", ".hu");

        // Addresses containing "devapps", or already containing "https" anywhere, keep their
        // scheme.
        if (!url.Contains("https") && url.Contains("http") == true && !url.Contains("devapps"))
            url = url.Replace("http", "https");
		
		if (isLoginTokenRequired)
		{
			ParameterObject[] parameters = new ParameterObject[]
			{
				new ParameterObject("login_token", app.manager.galvodexLoginInfo.loginToken)
			};
            return GalvoDexAppUtils.EscapeURL(url, parameters);
		}

		return url;
    }

    void DeterminateSiteType(string url)
    {
    }


    public virtual void WebViewAfterLogin()
    {
        // Must only run after InitWebView has deferred a request; with savedRequest null this line
        // throws.
        WebviewParameters param = new WebviewParameters(savedRequest.url, savedRequest.container, true, savedRequest.isLoginTokenRequired, false, false, false);
        InitWebView(param, savedRequest.type);
        savedRequest = null;
    }


	#region IOS
	/// <summary>
	/// EULA and privacy pages are rebuilt locally before display; if the download fails nothing is
	/// written, and the local path is still opened.
	/// </summary>
	IEnumerator InitIOSWebView( string url) {
        if (siteType == SiteType.eula || siteType == SiteType.privacy)
        {
            yield return StartCoroutine(GetAndBuildSite(url));
            url = Application.persistentDataPath + "/" + siteType.ToString() + ".html";
        }

		WebViewHandler.Instance.openURL(url);
		// The handler object is added to keepTheseObjects and marked DontDestroyOnLoad so that it
		// survives scene loads while the page is open.
		RenderPlayer.renderPlayer.keepTheseObjects = RenderPlayer.renderPlayer.keepTheseObjects.AddArrays(new GameObject[] {WebViewHandler.Instance.gameObject});
		DontDestroyOnLoad(WebViewHandler.Instance);
	}

    /// <summary>
    /// For PayPal pages the login refresh happens here on close, since InitWebView cleared
    /// refreshLogin for them.
    /// </summary>
    public virtual void OnCloseIOS(string message)
    {
        if (siteType == SiteType.paypal)
            StartCoroutine(app.login.RefreshLogin());
        
        siteType = SiteType.none;
    }


    IEnumerator GetAndBuildSite(string url)
    {
        DownloadStruct download = RenderPlayer.downloadManager.CreateDownload(url);
        yield return StartCoroutine(download.WaitForDownload());
        // The page is rebuilt only when there is no error and the text is not empty, so a failed
        // download leaves any earlier file in place.
        if (string.IsNullOrEmpty(download.error) && !kUtils.StringEmpty(download.text))
            yield return StartCoroutine(BuildSite(download.text, siteType));
    }

    IEnumerator BuildSite(string siteString, SiteType site)
    {
        // The template must contain %TITLE% and %TEXT% placeholders.
        TextAsset asset         = (TextAsset)Resources.Load("HTML/template");
        string template         = asset.text;
        string[] separator      = new string[] {"\n"};
        string[] lines          = siteString.Split(separator, System.StringSplitOptions.None);

        template = template.Replace("%TITLE%",  GetTitle(lines));
        template = template.Replace("%TEXT%",   GetText(lines));

        // The file name is the enum name plus ".html", matching the path InitIOSWebView opens.
        File.WriteAllText(Application.persistentDataPath + "/" + site + ".html", template);

        yield break;
    }


    /// <summary>
    /// Once a line containing "main-content" is seen, every later heading line overwrites title, so
    /// the last heading wins; a heading not closed on its own line takes that line and the next
    /// two, which throws if it is one of the last two lines.
    /// </summary>
    string GetTitle(string[] lines)
    {
        string title = string.Empty;
        bool writable = false;
        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].Contains("main-content"))
                writable = true;

            if (writable)
                if (lines[i].Contains("<h") && lines[i].Contains("</h"))
                    title = lines[i];
                else if (lines[i].Contains("<h"))
                    title = lines[i] + "\n" + lines[i + 1] + "\n" + lines[i + 2];
        }

        return title;
    }

    /// <summary>
    /// Counts heading and paragraph lines after "main-content" and copies from the second one up
    /// to, but not including, the first "&lt;/div&gt;". Trace: main-content line,
    /// "&lt;h1&gt;T&lt;/h1&gt;" (count 1), "&lt;p&gt;a&lt;/p&gt;" (count 2, copied),
    /// "&lt;p&gt;b&lt;/p&gt;" (copied), "&lt;/div&gt;" (stop) gives
    /// "&lt;p&gt;a&lt;/p&gt;\n&lt;p&gt;b&lt;/p&gt;\n". If nothing is copied the result is null.
    /// </summary>
    string GetText(string[] lines)
    {
        bool writable = false;
        int numOfLinesToSkip = 0;
        string text = null;
        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].Contains("main-content"))
                writable = true;
            else if ((lines[i].Contains("<h") && lines[i].Contains("</h")) || lines[i].Contains("</h") || lines[i].Contains("<p>"))
            {
                if (numOfLinesToSkip < 2)
                    if (writable)
                        numOfLinesToSkip++;
            }

            if (lines[i].Contains("</div>") && numOfLinesToSkip >= 2 && writable != false)
                break;
            
            if (numOfLinesToSkip >= 2)
            {
                if (lines[i].Contains("<a"))
                    lines[i] = RemoveLink(lines[i]);

                text += lines[i] + "\n";
            }
        }

        return text;
    }

    /// <summary>
    /// Strips opening anchor tags and closing "&lt;/a&gt;" tags but keeps the link text; a bare
    /// "&lt;a&gt;" with nothing before its "&gt;" is not matched by the first pattern and stays.
    /// </summary>
    string RemoveLink(string link)
    {
        string newLink = null;


        System.Text.RegularExpressions.Regex regex1 = new System.Text.RegularExpressions.Regex(@"<a\b[^>]+>");
        System.Text.RegularExpressions.Regex regex2 = new System.Text.RegularExpressions.Regex(@"</a>");
        newLink = regex1.Replace(link, string.Empty);
        newLink = regex2.Replace(newLink, string.Empty);

        return newLink;
    }
	#endregion
}
