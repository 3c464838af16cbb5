/*
 * Drives a loading panel that fades in and out. With autoMode set, Update fades the panel in when
 * app.manager reports loading and out when loading stops. A request made while a fade runs is
 * queued in requiredState until TransitionFinishedCallback clears animating. While loading, a
 * timer shows a circle after circleTime. It shows an error when offline past netCheckingTime, or
 * past loadingTimeTreshold with under half the page's tiles loaded. With offline downloads it
 * switches to the offline main page instead. forceBackground keeps the background on until loading
 * ends.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

[Serializable]
public class GalvoDexAppLoading : GalvoDexAppLoadingSharp
{
	//Default false!
	public bool autoMode;
	/// <summary>
	/// Seconds of timer before the low-image error shows; ResetLoading restores it from the
	/// modifier and OnRestartLoading shifts it past the current timer.
	/// </summary>
	public float loadingTimeTreshold = 180;
	public float loadingTimeTresholdModifier = 180; // Reset to this modifler
	public float netCheckingTime = 10;
	public float netCheckingTimeModifier = 10; // Reset to this modifier
	public float circleTime = 0.2f;
	public GameObject loadingPanel;

	private bool backgroundActive = true;
	private Image background; // Automatically assigned in Awake by GetComponent(); 
	private CanvasGroup backgroundCanvasGroup; // Automatically assigned in Awake by GetComponent(); 
	// The background's alpha will be setted automatically by the scripts; True == 255 alpha, false == 0 alpha

	public GameObject loadingCircle;
	public GameObject loadingError;

	private float timer = 0;

	private GalvoDexAppAnimation appAnimation;
	private bool loading;

	//First Time? - To count the reload
	private bool firstLoad = true;
	//Animation is playing
	private bool animating;
	//Used wneh animating == true
	private LoadingScreenState requiredState = LoadingScreenState.None;

	/// <summary>
	/// Set by SetBackgroundImmediate so the next ResetLoading keeps that background state instead
	/// of turning it back on; that reset clears it.
	/// </summary>
	private bool forceBackgroundOnNextReset;
	private bool forceBackground;

	[Space(10f)]
	private bool offlineModeInitialized;
	private bool loadTimeReduced;


	public override void ForceBackgrounUntilAllLoadingFinished(){
		forceBackground = true;
	}


	public override void SetBackground(bool b)
	{
		// Equivalent to b || !forceBackground: turning the background on always applies, turning
		// it off is ignored while forceBackground is set.
		if (b || (!b && !forceBackground)) {
			if (background == null || backgroundCanvasGroup == null) {
				background = loadingPanel.GetComponent<Image> ();
				backgroundCanvasGroup = loadingPanel.GetComponent<CanvasGroup> ();
			}
			backgroundActive = b;
		}
	}

	public override IEnumerator SetBackgroundImmediate(bool b)
	{
		if (background == null || backgroundCanvasGroup == null) {
			background = loadingPanel.GetComponent<Image> ();
			backgroundCanvasGroup = loadingPanel.GetComponent<CanvasGroup> ();
		}
		if (b || (!b && !forceBackground)) {
			backgroundActive = b;

			if (backgroundActive) {
				Color c = background.color;
				c.a = 255;
				background.color = c;

				backgroundCanvasGroup.blocksRaycasts = true;
			} else {
				Color c = background.color;
				c.a = 0;
				background.color = c;

				backgroundCanvasGroup.blocksRaycasts = false;
			}
			forceBackgroundOnNextReset = true;
		}
		// Not an iterator, so the work runs at the call itself and the returned empty enumerator
		// ends at once if run as a coroutine.
		return new object[0].GetEnumerator ();
	}


	public override bool GetBackground()
	{
		return backgroundActive;
	}

	public override void Awake()
	{
		background = loadingPanel.GetComponent<Image> ();
		backgroundCanvasGroup = loadingPanel.GetComponent<CanvasGroup> ();

		//Use animation scripts on background image
		GameObject go = new GameObject ("LOADING_ANIM");
		// Needs a GameObject named galvoDexFreeViewCanvas in the scene, otherwise .transform
		// throws here.
		go.transform.SetParent (GameObject.Find ("galvoDexFreeViewCanvas").transform, false);
		appAnimation = (GalvoDexAppAnimation)go.AddComponent (typeof(GalvoDexAppAnimation));

		if (loadingPanel.activeInHierarchy) {
			loadingPanel.GetComponent<CanvasGroup> ().alpha = 1;
			ResetLoading (true);
		}
	}

	public override void Update(){
		if (autoMode) {
			if (app.manager.IsLoading () && !loading)
				LoadingPanelIn ();
			else if (!app.manager.IsLoading () && loading)
				LoadingPanelOut ();

			if (backgroundActive) {
				Color c = background.color;
				c.a = 255;
				background.color = c;

				backgroundCanvasGroup.blocksRaycasts = true;
			} else {
				Color c = background.color;
				c.a = 0;
				background.color = c;

				backgroundCanvasGroup.blocksRaycasts = false;
			}

			// Clears loading when the panel was deactivated without a fade-out, so the timer stops
			// running.
			if (!app.manager.IsLoading () && loading && !loadingPanel.activeInHierarchy)
				loading = false;
		}

		if (loading) {
			timer += Time.deltaTime;

			// Before circleTime nothing is shown; on the first load the circle and error are left
			// as ResetLoading set them.
			if (timer < circleTime) {
				if (!firstLoad) { // If its the first load, the loading circle is not desired anyway
					loadingCircle.SetActive (false);
					loadingError.SetActive (false);
				}
			} else if (timer > netCheckingTime && 
				!app.server.internet.online && 
				app.offline.GetHasOfflineDownloads () && 
				!offlineModeInitialized && 
				app.offline.offlineModeEnabled) {
				// Offline mód beléptetése
				Debug.Log ("Offline mód aktiválva");
				// Makes the offline page load only once; with the flag set, the else branch below
				// is skipped, so the circle and error stop updating.
				offlineModeInitialized = true;

				app.offline.LoadOfflineMainPage ();
			} else if (!offlineModeInitialized) {
				// With the defaults, 10 seconds without internet replaces the circle with the
				// error.
				if (timer > netCheckingTime && !app.server.internet.online) {
					loadingCircle.SetActive (false);
					loadingError.SetActive (true);
				} else if (timer > loadingTimeTreshold && 
					app.server.internet.online &&
					app.manager.imageLoadedCount < (app.manager.numberOfTilesPerPage / 2)) {
					
					// With the defaults, after 180 seconds online and 20 tiles per page, the error
					// shows if fewer than 10 images loaded (21 tiles also gives 10 by integer
					// division).
					loadingCircle.SetActive (false);

					Color c = background.color;
					c.a = 255;
					background.color = c;

					loadingError.SetActive (true);
				} else if (timer > circleTime) {
					loadingCircle.SetActive (true);
					loadingError.SetActive (false);
				}
			}
		}

		// A queued In or Out runs only once no fade is playing and loading is false.
		if (!loading && !animating) {
			//Process the next state in the animation, since its waiting
			if (requiredState != LoadingScreenState.None) {
				if (requiredState == LoadingScreenState.In)
					LoadingPanelIn ();
				else
					LoadingPanelOut ();
				requiredState = LoadingScreenState.None;
			}
		}

		if (forceBackground && !app.manager.IsLoading ()) {
			forceBackground = false;
		}
	}

	public override void ResetLoading(bool softReset){
		// A soft reset keeps the panel's alpha; a hard reset zeroes it so the fade-in starts
		// transparent.
		if (!softReset)
			loadingPanel.GetComponent<CanvasGroup> ().alpha = 0;
		timer = 0;
		loadingTimeTreshold = loadingTimeTresholdModifier;
		netCheckingTime = netCheckingTimeModifier;

		if (!forceBackgroundOnNextReset) {
			SetBackground (true);
			loadingPanel.GetComponent<CanvasGroup> ().blocksRaycasts = true;
		} else
			forceBackgroundOnNextReset = false;
		
		loadingCircle.SetActive (false);
		loadingError.SetActive (false);
		// LoadingPanelIn checks its guard before calling here, since this sets loading true.
		loading = true;
		animating = false;

		loadingPanel.SetActive (true);
	}

	void LoadingPanelIn (){
		LoadingPanelIn (0.1f);
	}

	void LoadingPanelIn(float time){
		// Called ONCE
		if (!loading && !animating) {
			ResetLoading (false);

			//Block animation
			animating = true;
			loading = true;

			// Fades to alpha 1; animating stays true until TransitionFinishedCallback receives the
			// panel.
			appAnimation.Fade (loadingPanel, time, 1);

		} else if (animating)
			requiredState = LoadingScreenState.In; //Process the next state in the animation, since its waiting
	}

	void LoadingPanelOut ()
	{
		LoadingPanelOut (0.1f);
	}

	void LoadingPanelOut (float time)
	{
		// Called ONCE
		//Block animation

		if (app.manager.IsLoading ()) {
			// While the manager is still loading the request is dropped, not queued; in autoMode
			// Update asks again on later frames.
			RenderSharp.Debug.Log ("Még töltünk");
		} else {
			if (loading && !animating) {
				animating = true;
				loading = false;
				// From now on the early window before circleTime hides the circle and error.
				firstLoad = false;

				appAnimation.Fade (loadingPanel, time, 0);
			} else if (animating)
				requiredState = LoadingScreenState.Out; //Process the next state in the animation, since its waiting
		}
	}

	/// <summary>
	/// Sets the thresholds relative to timer (current timer plus the modifier), which Update
	/// compares with timer, so the checks fire the modifier's seconds after the restart.
	/// </summary>
	public override void OnRestartLoading(){
		// Seconds = delta + time
		netCheckingTime = timer + netCheckingTimeModifier;
		// Example: timer at 30 and modifier 180 gives a threshold of 210, so the error can appear
		// 180 seconds from now.
		loadingTimeTreshold = timer + loadingTimeTresholdModifier;

		loadingCircle.SetActive (true);

		// Color alpha runs from 0 to 1, so 1 is fully opaque.
		float alpha = 1;
		Color c = background.color;
		c.a = alpha;
		background.color = c;

		loadingError.SetActive (false);
		app.manager.RestartLoading ();
	}

	public override void TransitionFinishedCallback (GameObject go)
	{
		// Only the panel's own fade ends the block; other objects' transitions are ignored.
		if (go == loadingPanel.gameObject) {
			animating = false;
		}
	}

	public override void LoadMore(bool isLoading){
		// Skipped when the button is unassigned or destroyed; a missing child is caught and logged
		// below.
		if (app.controller.moreButton) {
			try {
				m3DStatic.FindObject (app.controller.moreButton, "More").GetComponent<Button> ().interactable = !isLoading;
				m3DStatic.FindObject (app.controller.moreButton, "load_more_big").SetActive (!isLoading);
				m3DStatic.FindObject (app.controller.moreButton, "LoadingCircle").SetActive (isLoading);
			} catch (Exception e){
				RenderSharp.Debug.LogError (e);
			}
		}
	}

	public override IEnumerator WaitForLoadingPanel(){
		while (animating) {
			// Polls every 0.1 seconds until the current fade finishes.
			yield return new WaitForSeconds (0.1f);
		}
	}
}
