/*
 * Loads asset bundle containers one at a time as chained coroutines and registers itself as the
 * player's loader in Awake. LoadAssets starts DoLoadAssets, which runs LoadRenderPlayerBundle per
 * container; that either only instantiates an already loaded bundle or downloads it (plainly via
 * Load or version-checked via LoadFromCacheOrDownload), after which EndLoading and CreateInstance
 * build the GameObject. Every result is written onto the container (flags, bundleInfo, timings,
 * bundleInstance), and DoLoadAssets reads those fields afterwards to decide success. Main-bundle
 * downloads are handed to the player and its loading progress while they run.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RenderPlayerAssetBundleLoader : MonoBehaviour
{
    public RenderPlayerAssetBundleLoader ()
    {
    }
    
    public virtual void Awake ()
    {
        // Other code reaches this loader through the static RenderPlayer.assetBundleLoader; if a
        // second instance wakes, it replaces the first.
        RenderPlayer.assetBundleLoader = this;
    }
    
    /// <summary>
    /// Prepares the player for the load (its loader and progress bar, for the first container's
    /// project), then loads the containers one after the other. When the main bundle's instance is
    /// made, it becomes the player's running bundle and onSuccess runs; otherwise onFail runs, or,
    /// without one, the player shows the load error (the main bundle's download error, which
    /// names it).
    /// </summary>
    public virtual void LoadAssets (AssetBundleContainer[] containers, System.Action onSuccess, System.Action onFail = null)
    {
        // containers[0] is read directly, so an empty array throws here before any coroutine
        // starts.
        RenderPlayer.renderPlayer.Prepare3DLoading (RenderPlayer.renderPlayer.GetBaseUrl (), null, containers[0].id);
        StartCoroutine (DoLoadAssets (containers, onSuccess, onFail));
    }
    
    IEnumerator DoLoadAssets (AssetBundleContainer[] containers, System.Action onSuccess, System.Action onFail)
    {
        GameObject mainInstance = null;
        string mainError = string.Empty;
        foreach (AssetBundleContainer container in containers)
        {
            // Each container finishes its whole load before the next begins, so loading follows
            // array order.
            yield return StartCoroutine (LoadRenderPlayerBundle (container));
            // A main download disposed by Esc (RenderPlayer.CancelBundleLoading) ends the load.
            if (container.type == AssetBundleType.ProjectBundleMain && container.GetDownload () != null && container.GetDownload ().GetIsAborted ())
                yield break;
            // If several containers are main bundles, the last one that did not fail sets
            // mainInstance. A main container can also end without failing and without an instance,
            // which leaves mainInstance null and leads to the failure branch.
            if (container.type == AssetBundleType.ProjectBundleMain && !container.loadFailed)
                mainInstance = container.bundleInstance;
            else if (container.type == AssetBundleType.ProjectBundleMain && container.GetDownload () != null && !string.IsNullOrEmpty (container.GetDownload ().error))
                mainError = container.GetDownload ().error;
        }
        
        if (mainInstance != null)
        {
            RenderPlayer.renderPlayer.SetBundleGameObject (mainInstance);
            if (onSuccess != null) onSuccess ();
        }
        else
        {
            // Only the failure branch clears loadingInProgress here; mainError stays empty when
            // the main download itself reported no error.
            RenderPlayer.renderPlayer.loadingInProgress = false;
            if (onFail != null) onFail ();
            else RenderPlayer.renderPlayer.OnDataLoadError (new object[] { null, mainError });
        }
    }
    
    /// <summary>
    /// Downloads without a version or CRC, so no cache check applies, then hands the result to
    /// EndLoading.
    /// </summary>
    public virtual IEnumerator Load (AssetBundleContainer container)
    {
        container.SetDownload ((RenderPlayer.downloadManager.CreateDownload (container.bundleUrl + container.urlPostFix)));
        
        yield return StartCoroutine (DoYieldTimeCounted (container));
        
        
        yield return StartCoroutine (EndLoading (container));
    }
    
    public virtual IEnumerator LoadBundleVersion (AssetBundleContainer container)
    {
        // The version file sits beside the bundle: ".txt" is inserted before the URL postfix.
        container.SetDownload ((RenderPlayer.downloadManager.CreateDownload ((container.bundleUrl + ".txt") + container.urlPostFix)));
        
        yield return StartCoroutine (DoVersionTxtYieldTimeCounted (container));
        
        // foundVersionTxT is set only when parsing returns data. Otherwise bundleInfo stays null
        // and LoadFromCacheOrDownload downloads nothing.
        if (string.IsNullOrEmpty (container.GetDownload ().error))
        {
            container.bundleInfo = RenderPlayerBundleVersionData.ParseRenderPlayerBundleVersionData (container.GetDownload ().text);
            if (container.bundleInfo != null)
                container.foundVersionTxT = true;
        }
        else
            RenderPlayer.renderPlayer.SetBundleLoadFailedErrorIdFromWWWError (container.GetDownload ().error);
    }
    
    public virtual IEnumerator LoadFromCacheOrDownload (AssetBundleContainer container)
    {
        // When bundleInfo is already known, for example from the offline record, the version file
        // is not fetched.
        if (container.bundleInfo == null)
            yield return StartCoroutine (LoadBundleVersion (container));


        
        if (container.bundleInfo != null)
        {
            RenderPlayerOfflineBundleStruct bundleData =
                RenderPlayer.offlineBundleManager.GetOfflineBundleStruct (container.bundleId);
            
            
            // Downloads when no offline record exists, or when the record has version data that
            // IsBadBundleVersion does not flag against the current version. A record without
            // bundleInfo, or one that is flagged, skips the download entirely.
            if ((bundleData == null) ||
               ((bundleData != null) && (bundleData.bundleInfo != null) &&
               (!RenderPlayerBundleVersionData.IsBadBundleVersion (bundleData.bundleInfo, container.bundleInfo))))
            {


                // Version and CRC go to the download so it can be matched against a cached copy;
                // the CRC is narrowed to int.
                container.SetDownload ((RenderPlayer.downloadManager.CreateDownload (container.bundleUrl + container.urlPostFix,
                    container.bundleInfo.version, (int)container.bundleInfo.crc)));


                yield return StartCoroutine (DoYieldTimeCounted (container));
                
                yield return StartCoroutine (EndLoading (container));
            }
        }
    }
    
    public virtual IEnumerator LoadRenderPlayerBundle (AssetBundleContainer container)
    {
        RenderPlayerOfflineBundleStruct bundleData = null;
        
        float startTime = Time.realtimeSinceStartup;
        
        bool onlyCreate = false;
        
        RenderPlayer.renderPlayer.SetupAssetBundleContainer (container);
        
        // A bundle that is already loaded and still needs an instance is only instantiated;
        // onlyCreate then skips timing, logging and offline registration below.
        if (container.createInstance && !container.loadFailed && container.assetBundle)
        {
            yield return StartCoroutine (CreateInstance (container));
            onlyCreate = true;
        }
        else if (container.ignoreCaching)
            yield return StartCoroutine (Load (container));
        else if (RenderPlayer.renderPlayer.GetOfflineModeOn ())
        {
            // In offline mode, a container without an offline record is not loaded at all.
            bundleData = RenderPlayer.offlineBundleManager.GetOfflineBundleStruct (container.bundleId);
            if (bundleData != null)
            {
                // Giving the stored bundleInfo to the container makes LoadFromCacheOrDownload skip
                // the version file.
                container.bundleInfo = bundleData.bundleInfo;
                yield return StartCoroutine (LoadFromCacheOrDownload (container));
            }
        }
        else
            yield return StartCoroutine (LoadFromCacheOrDownload (container));
        
        
        
        if (!onlyCreate)
        {
            // The bundle is recorded for offline use only after an online load that found its
            // version file, with neither the load nor the cache load failed and cached loading not
            // ignored; the last argument marks the main bundle.
            if (!container.loadFailed && container.bundleInfo != null && container.foundVersionTxT && !container.cacheLoadFailed && !RenderPlayer.renderPlayer.GetIgnoreCachedBundleLoading() && !RenderPlayer.renderPlayer.GetOfflineModeOn () )
                RenderPlayer.offlineBundleManager.AddToOfflineSet (RenderPlayer.renderPlayer.GetCurrent3DMainCategory (), RenderPlayer.renderPlayer.GetCurrent3DSubCategory (), container.bundleId, container.bundleInfo, container.type == AssetBundleType.ProjectBundleMain);
            
            // Measured from the start of this method, so it includes the version fetch, the
            // download and instantiation.
            container.fullLoadingTime = Time.realtimeSinceStartup - startTime;
            container.isDone = true;
            
            RenderPlayer.renderPlayer.WriteLog (ResultLog (container));
        }
    }
    
    public virtual string ResultLog (AssetBundleContainer container)
    {
        // Times are rounded to two decimals: 1.2345 becomes 123.45, rounds to 123, then 1.23. The
        // casts to object let each conditional mix the "Unavailable" string with a number.
        return "BundleLoadResult:" + container.bundleUrl + container.urlPostFix + "\nLoadFailed: " + container.loadFailed + "  CacheLoadFailed: " +
        container.cacheLoadFailed + "  FoundVersionTxT: " + container.foundVersionTxT + "  BundleVersion: " + (container.bundleInfo == null ? "Unavailable" : (object)container.bundleInfo.version) +
        "  BundleCRC: " + (container.bundleInfo == null ? "Unavailable" : (object)container.bundleInfo.crc) + "\nVersionloadingTime: " + Mathf.Round (container.versionloadingTime * 100) / 100 +
        "  LoadingTime: " + Mathf.Round (container.loadingTime * 100) / 100 + "  InstantiateTime: " + Mathf.Round (container.instantiateTime * 100) / 100 + "  FullLoadingTime: " + Mathf.Round (container.fullLoadingTime * 100) / 100;
    }
    
    public virtual IEnumerator CreateInstance (AssetBundleContainer container, string customAssetName)
    {
        // Does nothing when there is no bundle, no instance is wanted, or the container has
        // already failed.
        if ((container.assetBundle) && (container.createInstance) && (!container.loadFailed))
        {
            AssetBundleRequest request =
                container.assetBundle.LoadAsync (customAssetName != null ? customAssetName : container.bundleId, typeof (GameObject));


            // Only the main bundle's request drives the initialising phase of the progress
            // display.
            if (container.type == AssetBundleType.ProjectBundleMain)
                RenderPlayer.loadingProgress.Start3DInitialisingPhase (request);


            yield return request;
            
            try
            {
                // If the request yields no asset, or one that is not a GameObject, this throws;
                // the catch then marks the container failed.
                container.bundleInstance = (GameObject)Instantiate (request.asset);
            }
            catch (System.Exception e)
            {
                container.loadFailed = true;
                RenderPlayer.renderPlayer.SetBundleLoadFailedErrorId (e.ToString (), "errorUnknown");
            }
            
            // Unload(false) drops the bundle's data but keeps objects already instantiated; it
            // runs even after a failed instantiation.
            if (container.unloadAfterInstantiate)
                container.assetBundle.Unload (false);
        }
    }
    
    public virtual IEnumerator CreateInstance (AssetBundleContainer container)
    {
        yield return StartCoroutine (CreateInstance (container, null));
    }
    
    IEnumerator EndLoading (AssetBundleContainer container)
    {
        // On a download error, loadFailed is not changed here; only the player's error id is set.
        if (string.IsNullOrEmpty (container.GetDownload ().error))
        {
            float startTime = Time.realtimeSinceStartup;
            
            container.assetBundle = container.GetDownload ().assetBundle;
            // Clears any earlier failure flag so that CreateInstance will run its guard body.
            container.loadFailed = false;
            
            yield return StartCoroutine (CreateInstance (container));
            
            container.instantiateTime = Time.realtimeSinceStartup - startTime;
            
            // A bundle that downloaded but could not be instantiated is removed from the offline
            // set.
            if (container.loadFailed)
                RenderPlayer.offlineBundleManager.RemoveFromOfflineSet (container.bundleId, false);
        }
        else
            RenderPlayer.renderPlayer.SetBundleLoadFailedErrorIdFromWWWError (container.GetDownload ().error);
    }
    
    IEnumerator DoYieldTimeCounted (AssetBundleContainer container)
    {
        float startTime = Time.realtimeSinceStartup;


        // Only main-bundle downloads are passed to the progress bar and to the player while they
        // run.
        if (container.type == AssetBundleType.ProjectBundleMain)
        {
            RenderPlayer.loadingProgress.StartBundleLoadingPhase (container.GetDownload ());
            RenderPlayer.renderPlayer.SetMainBundleDownload (container.GetDownload ());
        }


        yield return StartCoroutine (container.GetDownload ().WaitForDownload ());
        
        // realtimeSinceStartup is unscaled, so the timing does not change with Time.timeScale.
        container.loadingTime = Time.realtimeSinceStartup - startTime;
    }
    
    IEnumerator DoVersionTxtYieldTimeCounted (AssetBundleContainer container)
    {
        float startTime = Time.realtimeSinceStartup;
        
        // The version download is handed to the player but not to the progress bar.
        if (container.type == AssetBundleType.ProjectBundleMain)
            RenderPlayer.renderPlayer.SetMainBundleDownload (container.GetDownload ());
        
        yield return StartCoroutine (container.GetDownload ().WaitForDownload ());
        
        container.versionloadingTime = Time.realtimeSinceStartup - startTime;
    }
}
