using System.Collections;
using UnityEngine;

public partial class RenderPlayer
{
    /// <summary>
    /// Whether the device reports a network; no server is contacted.
    /// </summary>
    public virtual bool IsInternetConnectionAvailable()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    /// <summary>
    /// Offline when the player runs its stored bundles or the GalvoDex app is in offline mode.
    /// </summary>
    public virtual bool IsOffline()
    {
        return offlineModeOn || kGlobals.offlineModeActive;
    }

    /// <summary>
    /// The bundles of the project at url, named by the url's last part: its main bundle (whose
    /// instance becomes the running bundle), language texts, narrations and assets, each under
    /// url/bundle/&lt;platform&gt;/&lt;kind&gt;/, then the custom bundles set on the player.
    /// </summary>
    public virtual AssetBundleContainer[] GetProjectAssetBundleContainers(string url)
    {
        string trimmedUrl = url.TrimEnd('/');
        return GetMenuAssetBundleContainers(url, trimmedUrl.Substring(trimmedUrl.LastIndexOf('/') + 1));
    }

    /// <summary>
    /// As GetProjectAssetBundleContainers, for the bundles named bundleName at url (the 3D menu
    /// passes its own id).
    /// </summary>
    public virtual AssetBundleContainer[] GetMenuAssetBundleContainers(string url, string bundleName)
    {
        bundleUrl = url.TrimEnd('/');
        mainBundleName = bundleName;
        AssetBundleType[] types = { AssetBundleType.ProjectBundleMain, AssetBundleType.ProjectBundleText, AssetBundleType.ProjectBundleNarr, AssetBundleType.ProjectAsset };
        AssetBundleContainer[] containers = new AssetBundleContainer[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            containers[i] = new AssetBundleContainer(bundleName, types[i], ignoreCachedBundleLoading, true, false);
            SetupAssetBundleContainer(containers[i]);
        }
        return kUtils.ArrayConcat(containers, customBundleLoading);
    }

    /// <summary>
    /// Called by the asset bundle loader when the main bundle of a load is instantiated.
    /// </summary>
    public virtual void SetBundleGameObject(GameObject mainBundle)
    {
        bundleGameObject = mainBundle;
        loadingInProgress = false;
    }

    /// <summary>
    /// Called by the asset bundle loader as each download of a load's main bundle starts: it is
    /// the download that Esc (CancelBundleLoading) disposes.
    /// </summary>
    public virtual void SetMainBundleDownload(DownloadStruct download)
    {
        if (!mainBundle) mainBundle = RenderPlayerBundleWWW.GetWWW(mainBundleName, bundleUrl);
        mainBundle.SetDownload(download);
    }

    /// <summary>
    /// Loads the main bundle at path (below localDriveModePath, with the platform's extension) and
    /// starts it as the other loads do, or shows the load error.
    /// </summary>
    public virtual void LoadBundleFromLocalDrive(string path)
    {
        StartCoroutine(DoLoadBundleFromLocalDrive(path));
    }

    private IEnumerator DoLoadBundleFromLocalDrive(string path)
    {
        RenderPlayerBundleWWW bundle = RenderPlayerBundleWWW.GetWWW(mainBundleName, FILE_PREFIX + localDriveModePath + path + platformSpecificBundleExtension);
        yield return StartCoroutine(bundle.LoadRenderPlayerBundle(true));
        WriteLog(bundle.ResultLog());
        loadingInProgress = false;
        if (bundle.loadFailed)
        {
            BundleLoadFailedDisplay(false, bundleLoadFailedErrorId);
            yield break;
        }
        EndSuccessfullBundleLoadProcess(bundle.bundleInstance, mainBundleName);
        if (k.transition)
        {
            if (bundleUrlHistory.Length == 0) k.transition.LoadLevelNoIntro(kConstants.EMPTY_SCENE_NAME);
            else k.transition.LoadLevel(kConstants.EMPTY_SCENE_NAME);
        }
    }
}
