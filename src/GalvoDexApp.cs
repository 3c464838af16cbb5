/*
 * Builds page URLs from the active server address and the current language and passes them, each
 * labelled with a SiteType, to the web view controller, or opens a URL directly in the system
 * browser through Application.OpenURL. The shop and user settings entries first set the
 * controller's refreshLogin flag, which the controller passes on when it opens the page in a
 * browser and consumes in OnApplicationFocus. The OpenURL overloads can instead set the login
 * component's own refreshLogin flag before leaving the app.
 */
using System;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using UnityEngine;
using UnityEngine.UI;
using Debug = BralaVel.Debug;

[Serializable]
public class GalvoDexAppWebView : MonoBehaviour
{
    #region Interface implementation
    public virtual void ShowWebViewPayPal()
    {
        // A null container means InitWebView stores null as the container to wait for.
        ShowWebViewPayPal(null);
    }

	public virtual void ShowWebViewPayPal(GalvoDex3DContainer container)
	{   app.webviewController.refreshLogin = true;
		// With a server base B and a language id that GetUppercaseLanguageId turns into "EN", the
		// result is B/EN/shop.php?cmd=software_details&type=galvodex.
		string url                      = app.server.CreateUrl() + "/" + LanguageData.GetUppercaseLanguageId(app.manager.languageId) + "/" + "shop.php?cmd=software_details&type=galvodex";
		WebviewParameters param    = new WebviewParameters(url,container,true,true, false, false, false);

        app.webviewController.InitWebView(param, SiteType.paypal);
	}

     
    public virtual void ShowWebViewEula()
    {        
        string url                  = app.server.CreateUrl() + "/" + LanguageData.GetUppercaseLanguageId(app.manager.languageId) + "/" + "eula";
        // The only argument here that depends on the platform is whether the player mode is
        // GalvoDex_Android.
        WebviewParameters param     = new WebviewParameters(url,null,false,false,RenderPlayer.renderPlayer.playerMode == RenderPlayerMode.GalvoDex_Android ? true :false,false,false);

        app.webviewController.InitWebView(param, SiteType.eula);
    }
    public virtual void ShowWebViewPrivacy()
    {        
        string url                  = app.server.CreateUrl() + "/" + LanguageData.GetUppercaseLanguageId(app.manager.languageId) + "/" + "privacy";
        WebviewParameters param     = new WebviewParameters(url, null, false, false, RenderPlayer.renderPlayer.playerMode == RenderPlayerMode.GalvoDex_Android ? true : false, false, false);

        app.webviewController.InitWebView(param, SiteType.privacy);
    }

    public virtual void ShowWebViewUserSettings()
    {
        app.webviewController.refreshLogin = true;

        string url = app.server.CreateUrl() + "/" + LanguageData.GetUppercaseLanguageId(app.manager.languageId) + "/" + "user.php?cmd=adatlap";
        WebviewParameters param = new WebviewParameters(url, null, false, true, RenderPlayer.renderPlayer.playerMode == RenderPlayerMode.GalvoDex_Android ? true : false, false, false);

        app.webviewController.InitWebView(param, SiteType.other);
    }

    /// <summary>
    /// The caller builds every parameter itself, and SiteType.other keeps the controller off its
    /// PayPal branches.
    /// </summary>
    public virtual void ShowWebViewOther(WebviewParameters @params)
    {
		app.webviewController.InitWebView(@params, SiteType.other);
	}

	public virtual void WebViewAfterLogin()
	{
        app.webviewController.WebViewAfterLogin();
     
	}

    public virtual void OpenURL(string url)
    {
        OpenURL(url, false);
    }

    public virtual void OpenURL(string url, bool refreshLoginOnReturn)
    {
        if (refreshLoginOnReturn)
            app.login.refreshLogin = true;

        Application.OpenURL( url );
    }

    public virtual void OpenURLWithPost( string post )
    {
        OpenURLWithPost(post, false);
    }

    public virtual void OpenURLWithPost(string post, bool refreshLoginOnReturn)
    {
        // Takes the language from a scene object instead of app.manager. The call depends on a
        // GalvoDexFreeViewManager existing in the scene.
        GalvoDexFreeViewManager manager = FindObjectOfType<GalvoDexFreeViewManager>();

        // The language id is inserted as stored, without the GetUppercaseLanguageId conversion
        // used by the other URLs.
        string url = app.server.CreateUrl() + "/" + manager.languageId + "/" + post;

        OpenURL(url,refreshLoginOnReturn);
    }
    #endregion
}

/// <summary>
/// The controller treats none both as "no page open", which OnCloseIOS restores, and as a request
/// for InitWebView to work out the type from the URL.
/// </summary>
public enum SiteType
{
    eula,
    privacy,
    paypal,
    other,
    none
}
