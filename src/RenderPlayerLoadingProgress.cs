/*
 * Drives a loader progress bar through two phases: a download whose progress fills the first share
 * of the bar, then an AssetBundleRequest that fills the rest. StartBundleLoadingPhase arms Update
 * and hands it the download, and Start3DInitialisingPhase hands it the request. Update eases
 * currentState toward the phase target and writes it to the bar image, which CreateLoader must set
 * up first. FinishServiceDelayedCurrentProgress waits for the bar to reach 1, for a timeout, or
 * for EndLoadingPhase. It then reports both phase times to RenderPlayer and ends the service init
 * delay.
 */
using System;
using UnityEngine;
using System.Collections;

using RenderSharp;

[Serializable]
public class RenderPlayerLoadingProgress : MonoBehaviour
{
	/// <summary>
	/// Set by CreateLoader from the LoaderObjectManager; FailedToLoadCleanup reparents or destroys
	/// it.
	/// </summary>
	private GameObject loaderObject;
	private kCameraControl loaderCamera;
	private RenderPlayerLoadingProgressData loadingProgressData;

	public bool showProgress;
	
	[Tooltip("Grafikai bundle load és abból a resource load idejének megoszlása.")]
	[Space(10)]
	[Range(0.0f, 1.0f)]
	public float progressPortionRenderPlayer = 0.5f;
	
	[Range(0.0f, 1.0f)]
	public float progressPortionMin = 0.5f;
	[Range(0.0f, 1.0f)]
	public float progressPortionMax = 0.9f;
	
	
	[Tooltip("Ha currentGoalState gyorsan kész lesz,\negy max várakozási időt ad meg a maradég betöltésére.")]
	public float maxWaitTimeProgressFinishSeconds = 2.0f;
	
	private DownloadStruct mainBundleWWW;
	private AssetBundleRequest mainBundleRequest;
	
	private bool showCurrentProgress;
	
	/// <summary>
	/// Starts true, so Update does nothing until StartBundleLoadingPhase clears it.
	/// </summary>
	private bool ended = true;
	
	/// <summary>
	/// FinishServiceDelayedCurrentProgress stores the realtime at which its wait began here.
	/// </summary>
	private float currentWaitTimeProgressFinish = 2.0f;
	
	private float startTime;
	/// <summary>
	/// Target that currentState eases toward each frame.
	/// </summary>
	private float currentProgressPercentage = 1.0f;
	private float wwwLoadTime;
	private float bundleLoadTime;
	
	/// <summary>
	/// UTC clock stamps taken the first frame each phase is seen and when the bar completes; an
	/// empty value means not yet stamped.
	/// </summary>
	private string wwwStartTime = string.Empty;
	private string bundleStartTime = string.Empty;
	private string loadEndTime = string.Empty;

	[NonSerialized]
	[Space(10)]
	public static string START_LOADING = "Start player bundle loading";

	[NonSerialized]
	public static string START_INITIALISING = "Start initialising the loaded project";
	
	[Space(10)]	
	public ProgressStateTool progressState = new ProgressStateTool();
	
	public float currentState;
	
	public string currentStateMessage = "Loading";
	
	public virtual void Awake()
	{
		RenderPlayer.loadingProgress = this;
	}
	
	public virtual void Update()
	{
		if(!ended){
			// Progress with no progress data means the loader is gone, so the state resets and
			// updates stop.
			if(currentState > 0 && loadingProgressData == null){
				currentState = 0;
				ended = true;
			}
			else{
				// WWW
				if(mainBundleWWW != null) {
					if(kUtils.StringEmpty(wwwStartTime))
						wwwStartTime = DateTime.UtcNow.ToString("HH:mm:ss.fff");

					// For example, with a share of 0.5 and download progress 0.4, the target is
					// 0.01 + 0.49 * 0.4 = 0.206.
					currentProgressPercentage = Mathf.Lerp(0.01f, progressPortionRenderPlayer, mainBundleWWW.progress);
					// Dropping the finished download lets the next frame take the bundle branch.
					// Until then the share grows by (max - min) / 60 per second, so 0.5 to 0.9
					// takes 60 seconds and lifts the target's upper end.
					if(mainBundleWWW.progress >= 1){
						wwwLoadTime = Time.realtimeSinceStartup - startTime;
						mainBundleWWW = null;
					}
					else
						progressPortionRenderPlayer = Mathf.Clamp(progressPortionRenderPlayer + Time.deltaTime * ((progressPortionMax - progressPortionMin) / 60.0f), progressPortionMin , progressPortionMax);
				}
				// BUNDLE
				else if(mainBundleRequest != null) {
					if(kUtils.StringEmpty(bundleStartTime))
						bundleStartTime = DateTime.UtcNow.ToString("HH:mm:ss.fff");

					// For example, with a share of 0.6 and request progress 0.5, the target is
					// 0.8.
					currentProgressPercentage = Mathf.Lerp(progressPortionRenderPlayer, 1, mainBundleRequest.progress);
					if(mainBundleRequest.progress >= 1){
						// Time since start minus the download time gives the bundle phase alone.
						bundleLoadTime = Time.realtimeSinceStartup - startTime - wwwLoadTime;
						mainBundleRequest = null;
					}
				}
					
				// Closes 10% of the gap each frame, so the speed depends on frame rate: from 0
				// toward 1 it goes 0.1, 0.19, 0.271 and so on.
				currentState = Mathf.Lerp(currentState, currentProgressPercentage, 0.1f);
				loadingProgressData.progressBarImage.fillAmount = currentState;
					
				// The lerp never lands exactly on 1, so the value snaps there; the finish
				// coroutine waits for currentState to reach 1.
				if(currentState > 0.9999f) {
					if(kUtils.StringEmpty(loadEndTime))
						loadEndTime = DateTime.UtcNow.ToString("HH:mm:ss.fff");

					currentState = 1;
				}
			}
		}
	}
	
	public virtual void StartBundleLoadingPhase(DownloadStruct mainBundleWWW)
	{
		ended 								= false;
		
		this.mainBundleWWW 					= mainBundleWWW;
		progressPortionRenderPlayer 		= progressPortionMin;
		
		progressState.Reset();
		// Opens a sub-state sized to the download's share; Start3DInitialisingPhase closes it and
		// opens one for the remainder.
		progressState.StartSubState(progressPortionRenderPlayer);
		
		currentStateMessage 				= START_LOADING;

		startTime 							= Time.realtimeSinceStartup;
		wwwLoadTime 						= 0;
		bundleLoadTime 						= 0;
		currentState 						= 0;
		
		// Unity's implicit bool skips this when the data is missing or destroyed.
		if(loadingProgressData)
			loadingProgressData.progressBarImage.fillAmount = 0;

		// A snapshot of showProgress: the finish coroutine waits only while this is true.
		showCurrentProgress 				= showProgress;
	}
	
	public virtual void Start3DInitialisingPhase(AssetBundleRequest mainBundleRequest)
	{
		// Update reaches this request only after the download field has been cleared.
		this.mainBundleRequest 				= mainBundleRequest;
		
		progressState.EndSubState();
		// For example, a download share of 0.6 leaves 0.4 for this sub-state.
		progressState.StartSubState(1 - progressPortionRenderPlayer);
		
		currentStateMessage 				= START_INITIALISING;
	}
		
	public virtual void EndLoadingPhase()
	{
		// Clearing this also ends the finish coroutine's wait loop early.
		showCurrentProgress 				= false;
		ended 								= true;
	}
	
	public virtual IEnumerator FinishServiceDelayedCurrentProgress()
	{
		currentWaitTimeProgressFinish = Time.realtimeSinceStartup;
		// Polls every 0.1 seconds; maxWaitTimeProgressFinishSeconds caps the wait if the bar
		// stalls.
		while(showCurrentProgress && currentState < 1 && Time.realtimeSinceStartup - currentWaitTimeProgressFinish < maxWaitTimeProgressFinishSeconds) {
			yield return new WaitForSeconds(0.1f);
		}
		
		// Timings are reported only after the wait, so a bundle phase still running reports 0.
		RenderPlayer.renderPlayer.SetWwwLoadTime(wwwLoadTime);
		RenderPlayer.renderPlayer.SetBundleLoadTime(bundleLoadTime);

		RenderPlayer.renderPlayer.EndServiceInitDelay();
		
		ended = true;
	}
	
	public virtual void FailedToLoadCleanup(string bundleID, bool keepLoader)
	{
		// Stops progress, keeps the loader under RenderPlayer or destroys it, then drops the
		// bundle from the offline set.
		EndLoadingPhase();
		
		if(keepLoader)
			loaderObject.transform.parent = RenderPlayer.renderPlayer.transform;
		else
			DestroyImmediate(loaderObject);

		RenderPlayer.offlineBundleManager.RemoveFromOfflineSet(bundleID, true);
	}
	
	public virtual LoaderObjectManager GetLoaderObjectManager()
	{
		// Reuses an existing manager; otherwise it creates one on a new object, parented under
		// RENDERPLAYER_MANAGER when that exists.
		LoaderObjectManager loaderObjectManager = (LoaderObjectManager) FindObjectOfType(typeof(LoaderObjectManager));
		if(!loaderObjectManager){
			GameObject loaderObjectManagerGo = new GameObject("loaderObjectManager");

			var parentGO = GameObject.Find("RENDERPLAYER_MANAGER");

			if(parentGO)
				loaderObjectManagerGo.transform.parent = parentGO.transform;

			if(loaderObjectManagerGo) {
				loaderObjectManager = (LoaderObjectManager) loaderObjectManagerGo.GetComponent(typeof(LoaderObjectManager));
				if(!loaderObjectManager)
					loaderObjectManager = (LoaderObjectManager) loaderObjectManagerGo.AddComponent(typeof(LoaderObjectManager));
			}
		}
		return loaderObjectManager;
	}
	
	/// <summary>
	/// Same as the full overload without a logo.
	/// </summary>
	public virtual void CreateLoader(string skin, string mainCategory, string subCategory, string projectId) { CreateLoader(skin, mainCategory, subCategory, projectId, false); }
	
	public virtual void CreateLoader(string skin, string mainCategory, string subCategory, string projectId, bool useLogo)
	{
		LoaderObjectManager loaderObjectManager = GetLoaderObjectManager();
		
		if(loaderObjectManager) {
			// The skin type is set before Create, and the loader object, its progress data and its
			// camera are read only after Create.
			loaderObjectManager.SetType(skin);
			loaderObjectManager.Create(mainCategory, subCategory, projectId, useLogo);
		
			loaderObject = loaderObjectManager.loaderGameObject;
	
			loadingProgressData = (RenderPlayerLoadingProgressData) loaderObject.GetComponent(typeof(RenderPlayerLoadingProgressData));
			loaderCamera = loaderObjectManager.GetLoaderCamera();
		}	
		// The progress data picks the category icon for this project.
		loadingProgressData.SetupLogo(mainCategory, subCategory, projectId);
		loaderCamera.SetEnabled(true);
	}
	
	public virtual kCameraControl GetLoaderCamera() { return loaderCamera; }
	
	public virtual GameObject GetLoaderObject() { return loaderObject; }

	public virtual void OnReady()
	{
		
	}
}
