/*
 * Loads one asset bundle and instantiates its GameObject, as a component added to the render
 * player's object. LoadRenderPlayerBundle picks the path: a plain download when caching is
 * ignored, a cached download using the stored version and CRC in offline mode, or otherwise a
 * fetch of the ".txt" version info followed by a cached download, falling back to a plain download
 * when no version info parses. Each path waits and times the download in DoYieldTimeCounted, then
 * EndLoading instantiates the asset named bundleID. Afterwards the component registers itself with
 * the render player and records the total time.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;

[System.Serializable]
public class RenderPlayerBundleWWW : MonoBehaviour {
	public string bundleID;
	public bool mainBundle;
	public string bundleUrl;
	/// <summary>
	/// Starts true and is cleared only after a successful Instantiate in EndLoading, so any path
	/// that never reaches instantiation reports failure.
	/// </summary>
	public bool loadFailed=true;
	public bool cacheLoadFailed;
	public bool foundVersionTxT = false;
	public AssetBundle assetBundle;
	public WWW www;
	public GameObject bundleInstance;
	public RenderPlayerBundleVersionData bundleInfo;
	private DownloadStruct download;

	[Space(10)]
	public float versionloadingTime;
	public float loadingTime;
	public float instantiateTime;
	public float fullLoadingTime;

	public static RenderPlayerBundleWWW GetWWW(string bundleID,string bundleUrl){
		// Each call adds a new component, so every bundle load keeps its own state; the URL passes
		// through kConverter.SpecialCharactersToASCII before it is stored.
		return RenderPlayer.renderPlayer.gameObject.AddComponent<RenderPlayerBundleWWW>().Init(bundleID,kConverter.SpecialCharactersToASCII(bundleUrl));
	}

	public virtual RenderPlayerBundleWWW Init(string bundleID,string bundleUrl){

		this.bundleID=bundleID;
		this.bundleUrl=bundleUrl;

		return this;
	}
	public virtual DownloadStruct GetDownload(){
		return download;
	}
	public virtual void SetDownload(DownloadStruct _download){
		download = _download;
	}

	public virtual IEnumerator Load(bool createInstance){
		download = RenderPlayer.downloadManager.CreateDownload(this.bundleUrl+RenderPlayer.renderPlayer.GetUrlSessionPostFix());

		//render player bundle laden
		yield return StartCoroutine( DoYieldTimeCounted(download) );

		//render player initialisieren
		yield return StartCoroutine( EndLoading(download,createInstance) );
	}
	public virtual IEnumerator LoadBundleVersion(){
		// Version info comes from the bundle URL with ".txt" appended, placed before the session
		// postfix.
		download = RenderPlayer.downloadManager.CreateDownload(this.bundleUrl+".txt"+RenderPlayer.renderPlayer.GetUrlSessionPostFix());

		//bundle version laden
		yield return StartCoroutine( DoVersionTxtYieldTimeCounted(download) );

		if (string.IsNullOrEmpty(download.error)) {
			//bundleInfo parsen
			bundleInfo = RenderPlayerBundleVersionData.ParseRenderPlayerBundleVersionData(download.text);
			// A parse that returns null leaves foundVersionTxT false, which sends
			// LoadFromCacheOrDownload to the plain Load fallback.
			if(bundleInfo != null)
				foundVersionTxT = true;
		}
		else{
			RenderPlayer.renderPlayer.SetBundleLoadFailedErrorIdFromWWWError(download.error);
		}
	}
	public virtual IEnumerator LoadFromCacheOrDownload(int bundleVersion, uint bundleCRC, bool createInstance){
		download = RenderPlayer.downloadManager.CreateDownload(this.bundleUrl+RenderPlayer.renderPlayer.GetUrlSessionPostFix(),bundleVersion,(int)bundleCRC);

		//render player bundle laden
		yield return StartCoroutine( DoYieldTimeCounted(download) );

		//render player initialisieren
		yield return StartCoroutine( EndLoading(download,createInstance) );
	}
	public virtual IEnumerator LoadFromCacheOrDownload(bool createInstance){
		//bundle version laden
		yield return StartCoroutine( LoadBundleVersion() );

		if (foundVersionTxT) {
			RenderPlayerOfflineBundleStruct bundleData = RenderPlayer.offlineBundleManager.GetOfflineBundleStruct(bundleID);
			// Loads when no offline record exists, or when the stored version info is not judged
			// bad against the new one; otherwise nothing loads and loadFailed stays true.
			if (bundleData == null || (bundleData!=null && bundleData.bundleInfo!=null && !RenderPlayerBundleVersionData.IsBadBundleVersion(bundleData.bundleInfo,bundleInfo))) {
				download = RenderPlayer.downloadManager.CreateDownload(this.bundleUrl+RenderPlayer.renderPlayer.GetUrlSessionPostFix(),bundleInfo.version,(int)bundleInfo.crc);
				yield return StartCoroutine( DoYieldTimeCounted(download) );

				//render player initialisieren
				yield return StartCoroutine( EndLoading(download,createInstance) );
			}
		}
		else{
			// Marks the fallback so the result is not added to the offline set afterwards.
			cacheLoadFailed = true;
			yield return StartCoroutine( Load(createInstance) );
		}
	}
	public virtual IEnumerator LoadRenderPlayerBundle(bool mainBundle){

		RenderPlayerOfflineBundleStruct bundleData = null;
		float startTime = Time.realtimeSinceStartup;
		this.mainBundle = mainBundle;

		//check caching enabled
		if (RenderPlayer.renderPlayer.GetIgnoreCachedBundleLoading()) {
			yield return StartCoroutine( Load(true) );
		}
		else if (RenderPlayer.renderPlayer.GetOfflineModeOn ()) {
			bundleData = RenderPlayer.offlineBundleManager.GetOfflineBundleStruct(bundleID);
			// In offline mode a bundle without an offline record is not loaded, yet it is still
			// registered below with loadFailed true.
			if (bundleData != null) {
				yield return StartCoroutine (LoadFromCacheOrDownload (bundleData.bundleInfo.version, bundleData.bundleInfo.crc, true));
			}
		} else {
			yield return StartCoroutine( LoadFromCacheOrDownload(true) );
		}

		// Only a successful online cached load with parsed version info is added to the offline
		// set.
		if (!this.loadFailed && bundleInfo != null && foundVersionTxT && !cacheLoadFailed && !RenderPlayer.renderPlayer.GetIgnoreCachedBundleLoading () && !RenderPlayer.renderPlayer.GetOfflineModeOn ()) {
			RenderPlayer.offlineBundleManager.AddToOfflineSet(RenderPlayer.renderPlayer.GetCurrent3DMainCategory(),RenderPlayer.renderPlayer.GetCurrent3DSubCategory(), bundleID, bundleInfo, mainBundle);
		}

		//register bundle loaded
		RenderPlayer.renderPlayer.AddBundleWWW(this);

		fullLoadingTime = Time.realtimeSinceStartup-startTime;
	}

	public virtual string ResultLog(){
		// Times are rounded to two decimals: 1.2345 becomes Mathf.Round(123.45) = 123, then 1.23.
		return "BundleLoadResult:"+bundleUrl+RenderPlayer.renderPlayer.GetUrlSessionPostFix()+"\nLoadFailed: "+loadFailed+"  CacheLoadFailed: "+cacheLoadFailed+"  FoundVersionTxT: "+foundVersionTxT+"  BundleVersion: "+(bundleInfo == null ? "Unavailable" : (object)bundleInfo.version)+"  BundleCRC: "+(bundleInfo == null ? "Unavailable" : (object)bundleInfo.crc)+"\nVersionloadingTime: "+Mathf.Round(versionloadingTime*100)/100 + "  LoadingTime: "+Mathf.Round(loadingTime*100)/100 + "  InstantiateTime: "+Mathf.Round(instantiateTime*100)/100 + "  FullLoadingTime: "+Mathf.Round(fullLoadingTime*100)/100;
	}

	private IEnumerator EndLoading(DownloadStruct download,bool createInstance){
		if (!ReferenceEquals(download,null) && string.IsNullOrEmpty(download.error)) {
			float startTime = Time.realtimeSinceStartup;
			assetBundle = download.assetBundle;
			if (createInstance) {
				AssetBundleRequest request = null;

				if (assetBundle != null) {
					try{
						// An exception here is swallowed and leaves request null; the Instantiate
						// below then throws inside its try and the failure is recorded as
						// "errorUnknown".
						request = assetBundle.LoadAsync(bundleID,typeof(GameObject));
					}
					catch(System.Exception){

					}
				}
				if (mainBundle)
					RenderPlayer.loadingProgress.Start3DInitialisingPhase(request);
				// Waits for the asynchronous asset load, so instantiateTime includes that wait.
				if (assetBundle != null)
					yield return request;

				try{
					bundleInstance = (GameObject)Instantiate(request.asset);
					loadFailed = false;
				}
				catch(System.Exception ex){
					RenderPlayer.renderPlayer.SetBundleLoadFailedErrorId(ex.ToString(),"errorUnknown");
				}
			}
			instantiateTime = Time.realtimeSinceStartup-startTime;


			// Also reached when createInstance is false, since nothing then clears loadFailed; the
			// bundle's offline record is removed.
			if(loadFailed)
				RenderPlayer.offlineBundleManager.RemoveFromOfflineSet(bundleID,false);
		}
		else{
			RenderPlayer.renderPlayer.SetBundleLoadFailedErrorIdFromWWWError(download.error);
		}
	}

	//warten bis download fertig ist und zeit messen
	private IEnumerator DoYieldTimeCounted(DownloadStruct download){
		float startTime = Time.realtimeSinceStartup;

		// mainBundle is set in LoadRenderPlayerBundle before any download starts, so progress
		// reporting depends on that call order.
		if (mainBundle)
			RenderPlayer.loadingProgress.StartBundleLoadingPhase(download);
		yield return StartCoroutine( download.WaitForDownload() );
		loadingTime = Time.realtimeSinceStartup-startTime;
	}

	private IEnumerator DoVersionTxtYieldTimeCounted(DownloadStruct download){
		float startTime = Time.realtimeSinceStartup;

		// Unlike the bundle download, the version text download is not reported to the loading
		// progress.
		yield return StartCoroutine( download.WaitForDownload() );
		versionloadingTime = Time.realtimeSinceStartup-startTime;
	}
}
