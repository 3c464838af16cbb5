/*
 * Holds the state of loading an app's details sheet. ScreenshotDownloadStruct pairs a screenshot's
 * title with its holder, its sprite and a failure flag. DetailsLoadingStruct waits until both
 * screenshots and related items are marked loaded, then shows the DetailsSheet panel and ends the
 * Details loading state.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LitJson;


using RenderSharp;
using Debug = RenderSharp.Debug;

using m3D;
using m3DStatic = m3D.m3DStatic;
using ICSharpCode.SharpZipLib.Zip;



[Serializable]
public class ScreenshotDownloadStruct {

    public string title = "";
    public ScreenshotHolder holder;
    public Sprite sprite;
    public bool failed;


    public ScreenshotDownloadStruct ( string title, ScreenshotHolder holder ) {
        this.title = title;
        this.holder = holder;
    }
} // ScreenshotDownloadStruct



[Serializable]
public class DetailsLoadingStruct {
    public bool screenshots;
    public bool relateds;

    public DetailsLoadingStruct () {
        screenshots = false;
        relateds = false;
    }

    public virtual void LoadingDone () {
        DoLoadingDone();
    }

    void DoLoadingDone () {
        // Until both flags are true this does nothing, so LoadingDone can be called after each
        // part and only a call finding both set finishes.
        if ( screenshots && relateds ) {
            if ( !app.panels.IsPanelActive( "DetailsSheet" ) )
                app.panels.PanelTransitionByName( "DetailsSheet", true );


            app.manager.SetLoading( false, "Details" );
        }
    }



    public virtual void Clear () {
        screenshots = false;
        relateds = false;
    }

} // DetailsLoadingStruct
