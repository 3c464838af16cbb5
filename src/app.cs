/*
 * Static registry through which scripts reach the app's single components, such as app.manager,
 * app.server and app.language, plus shared colors and strings. The component fields start null and
 * are assigned elsewhere, so readers must run after that or check for null, as
 * GalvoDexAppLanguagePickerItem does for language.
 */
using UnityEngine;
using System;

[Serializable]
public class app
{
    [NonSerialized]
    public static GalvoDexFreeViewManager manager;
    [NonSerialized]
    public static GalvoDexAppController controller;
    [NonSerialized]
    public static GalvoDexAppPanels panels;
    [NonSerialized]
    public static GalvoDexAppViews views;
    [NonSerialized]
    public static GalvoDexAppAccess access;
    [NonSerialized]
    public static GalvoDexAppOptions options;
    [NonSerialized]
    public static GalvoDexAppLang language;
    [NonSerialized]
    public static ValdatroPrefs prefs;
    [NonSerialized]
    public static GalvoDexAppBackButton backButton;
    [NonSerialized]
    public static GalvoDexAppText texts;
    [NonSerialized]
    public static GalvoDexAppModel model;
    [NonSerialized]
    public static GalvoDexAndroidUtilities utilities;
    [NonSerialized]
    public static GalvoDexAppAnimation animation;
    [NonSerialized]
    public static GalvoDexAppState state;
    [NonSerialized]
    public static GalvoDexAppWebView webview;
    [NonSerialized]
    public static GalvoDexAppWebViewController webviewController;
    [NonSerialized]
    public static GalvoDexAppQR qr;
    [NonSerialized]
    public static GalvoDexAppHeader header;
    [NonSerialized]
    public static GalvoDexAppDev dev;
    [NonSerialized]
    public static GalvoDexAppObjectManager om;
    [NonSerialized]
    public static GalvoDexAppCountry country;
    /// <summary>
    /// GalvoDexAppProject uses this for the ping URL and for the cached online state.
    /// </summary>
    [NonSerialized]
    public static GalvoDexAppServer server;
    /// <summary>
    /// Decides play and details access when the ping reports the app offline.
    /// </summary>
    [NonSerialized]
    public static AppOffline offline;
    [NonSerialized]
    public static GalvoDexAppLogin login;
    [NonSerialized]
    public static GalvoDexAppRegistration register;
    [NonSerialized]
    public static GalvoDexAppBookCodePanel bookcode;
    [NonSerialized]
    public static GalvoDexAppCategory category;
    [NonSerialized]
    public static GalvoDexAppDetails details;
    [NonSerialized]
    public static GalvoDexAppSearch search;
    [NonSerialized]
    public static GalvoDexAppLoading loading;
    [NonSerialized]
    public static m3DStatic m3;
    [NonSerialized]
    public static GalvoDexAppUtils utils;
    /// <summary>
    /// GalvoDexAppScrollItem.Start reads centerDummy and scrollRect; an item culls only if
    /// scrollRect is set by then.
    /// </summary>
    [NonSerialized]
    public static Transform centerDummy;
    [NonSerialized]
    public static UnityEngine.UI.ScrollRect scrollRect;
    [NonSerialized]
    public static GalvoDexAppScrollExtensions scroll;

    /// <summary>
    /// The colors and strings below are static but not readonly, so any assignment changes them for
    /// every user.
    /// </summary>
    [NonSerialized]
    public static Color32 red = new Color32(255, 0, 0, 255);
    [NonSerialized]
    public static Color32 black = new Color32(0, 0, 0, 255);
    [NonSerialized]
    public static Color32 white = new Color32(255, 255, 255, 255);
    [NonSerialized]
    public static Color32 blue = new Color32(0, 0, 255, 255);
    
    [NonSerialized]
    public static Color32 valdatroBlue = new Color32(0, 135, 237, 255);
    /// <summary>
    /// 183/255 is the 0.71765 grey used for the login eye icon in GalvoDexAndroidClear.
    /// </summary>
    [NonSerialized]
    public static Color32 grey = new Color32(183, 183, 183, 255);
    [NonSerialized]
    public static Color32 categoryGrey = new Color32(50, 50, 50, 217);
    /// <summary>
    /// Same value as valdatroBlue.
    /// </summary>
    [NonSerialized]
    public static Color32 categoryBlue = new Color32(0, 135, 237, 255);
    [NonSerialized]
    public static Color32 headerGreen = new Color32(30, 214, 96, 255);
    [NonSerialized]
    public static string SUGGESTED_TAG = "_javasolt";
    [NonSerialized]
    public static string session_limit_reached_response = "SessionLimitReached";
}
