/*
 * Central MonoBehaviour that, on Awake, fills the shared app registry with the sibling components
 * on its GameObject and a few scene objects, then serves as the hub other components call into. It
 * turns swipes into opening the project nearest the swipe start, counts exits to decide when to
 * show a rate dialog, switches the advertisement banner by user type, and keeps the favorites
 * string in step with stored user data. SetOptions applies saved UserData to the cache, server,
 * language and options, then refreshes every project's favorite markers and the profile.
 */
using RenderSharp;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class GalvoDexAppController : MonoBehaviour{
	
	public GameObject scriptHolder;

	/// <summary>
	/// Set to true only at the end of Awake, once every app reference has been assigned.
	/// </summary>
	public bool staticReferencesSet;
	/// <summary>
	/// Holds space-separated "sceneId#lexikonID" entries; it is loaded from UserData in SetOptions
	/// and saved back on every add or remove.
	/// </summary>
	public string favorites;
	public string played;

	public bool detectSwipes = true;
	public bool searchActive = false;
	public bool appError = false;
	public string[ ] appErrorStack = new string[ 0 ];
	public bool isScrollUnderReload = false;

	/// <summary>
	/// Polled by Update; a non-empty value is passed to WarningStart once, after which isStarted
	/// blocks any further handling.
	/// </summary>
	public string nativeStatus = string.Empty;
	public bool isPicked = false;
	public bool isStarted = false;
	public bool isAllAccessible = false;
	
	public GameObject adv_guest;
	public GameObject adv_user;
	public GameObject adv_premium;
	
	public SceneResults sceneResults;
	
	public GameObject moreButton;
	
	/// <summary>
	/// CanvasGroup of the page scroll, cached in Awake for ScrollToggle and GetScrollToggle.
	/// </summary>
	CanvasGroup thisScrollCanvas;



	public GalvoDexAppNative nativePopUp;
	public bool useSlideshow = true;
	public Animation slideshow;
	public Texture slideshowTexture;
	public RawImage rawImageOne;
	public RawImage rawImageTwo;
	public RawImage rawImageThree;
	public Texture advImage;

	//Client features
	public bool showPremiumAlert;
	public bool isPremiumAlert;
	public int premiumAlertTresholdInDays;
	public bool isLoginInProgress;



	[Space(10)]
	public bool initInput;
	public bool thereIsNetwork = true;
	public float swipeStartingPointY;
	public GalvoDexAppProject closestProject;

	public Color32 specialColor;
	bool isStart;
	public bool isSearchActive;
	public bool isIOSWebviewSubscription = false;
	public Image profileImg;

	public virtual void SetSwipeStartingPoint (float y){
		this.swipeStartingPointY = y;
	}

	/// <summary>
	/// Every lookup except offline, centerDummy and the scroll objects reads a component from this
	/// same GameObject, so those components must sit beside the controller.
	/// </summary>
	public virtual void Awake ( ){
		app.controller = (GalvoDexAppController)this;
		app.manager = (GalvoDexFreeViewManager)((MonoBehaviour) this).GetComponent<GalvoDexFreeViewManager>();
		app.login = (GalvoDexAppLogin)((MonoBehaviour) this).GetComponent<GalvoDexAppLogin>();
		app.panels = (GalvoDexAppPanels)((MonoBehaviour) this).GetComponent<GalvoDexAppPanels>();
		app.search = (GalvoDexAppSearch)((MonoBehaviour) this).GetComponent<GalvoDexAppSearch>();
		app.views = (GalvoDexAppViews)((MonoBehaviour) this).GetComponent<GalvoDexAppViews>();
		app.access = (GalvoDexAppAccess)((MonoBehaviour) this).GetComponent<GalvoDexAppAccess>();
		app.options = (GalvoDexAppOptions)((MonoBehaviour) this).GetComponent<GalvoDexAppOptions>();
		app.language = (GalvoDexAppLang)((MonoBehaviour) this).GetComponent<GalvoDexAppLang>();
		app.details = (GalvoDexAppDetails)((MonoBehaviour) this).GetComponent<GalvoDexAppDetails>();
		app.prefs = (ValdatroPrefs)((MonoBehaviour) this).GetComponent<ValdatroPrefs>();
		app.backButton = (GalvoDexAppBackButton)((MonoBehaviour) this).GetComponent<GalvoDexAppBackButton>();
		app.texts = (GalvoDexAppText)((MonoBehaviour) this).GetComponent<GalvoDexAppText>();
		app.model = (GalvoDexAppModel)((MonoBehaviour) this).GetComponent<GalvoDexAppModel>();
		app.category = (GalvoDexAppCategory)((MonoBehaviour) this).GetComponent<GalvoDexAppCategory>();
		app.utilities = (GalvoDexAndroidUtilities)((MonoBehaviour) this).GetComponent<GalvoDexAndroidUtilities>();
		app.animation = (GalvoDexAppAnimation)((MonoBehaviour) this).GetComponent<GalvoDexAppAnimation>();
		app.state = (GalvoDexAppState)((MonoBehaviour) this).GetComponent<GalvoDexAppState>();
		app.webview = (GalvoDexAppWebView)((MonoBehaviour) this).GetComponent<GalvoDexAppWebView>();
		app.webviewController = (GalvoDexAppWebViewController)((MonoBehaviour) this).GetComponent<GalvoDexAppWebViewController>();
		app.loading = (GalvoDexAppLoading)((MonoBehaviour) this).GetComponent<GalvoDexAppLoading>();
		app.bookcode = (GalvoDexAppBookCodePanel)((MonoBehaviour) this).GetComponent<GalvoDexAppBookCodePanel>();
		app.qr = (GalvoDexAppQR)((MonoBehaviour) this).GetComponent<GalvoDexAppQR>();
		app.header = (GalvoDexAppHeader)((MonoBehaviour) this).GetComponent<GalvoDexAppHeader>();
		app.dev = (GalvoDexAppDev)((MonoBehaviour) this).GetComponent<GalvoDexAppDev>();
		app.om = (GalvoDexAppObjectManager)((MonoBehaviour) this).GetComponent<GalvoDexAppObjectManager>();
		app.country = (GalvoDexAppCountry)((MonoBehaviour) this).GetComponent<GalvoDexAppCountry>();
		app.server = (GalvoDexAppServer)((MonoBehaviour) this).GetComponent<GalvoDexAppServer>();
		app.register = (GalvoDexAppRegistration)((MonoBehaviour) this).GetComponent<GalvoDexAppRegistration>();
		app.offline = (AppOffline)((GameObject) this.scriptHolder).GetComponentInChildren<AppOffline>();
		// Throws if no GalvoDexAppCenterDummy is active in the scene.
		app.centerDummy = (Transform)((GalvoDexAppCenterDummy) UnityEngine.Object.FindObjectOfType(typeof(GalvoDexAppCenterDummy))).gameObject.transform;
		// These three lines need app.manager from the lookup above, so they must stay after it.
		app.scrollRect = (ScrollRect)((GameObject) app.manager.pageScroll).GetComponent<ScrollRect>();
		app.scroll = (GalvoDexAppScrollExtensions)((GameObject) app.manager.pageScroll).GetComponent<GalvoDexAppScrollExtensions>();
		thisScrollCanvas = (CanvasGroup)((GameObject) app.manager.pageScroll).GetComponent<CanvasGroup>();
		nativePopUp = (GalvoDexAppNative)((MonoBehaviour) this).GetComponent<GalvoDexAppNative>();

		staticReferencesSet = true;
		if (UnityEngine.Application.isEditor) 
			UnityEngine.Application.runInBackground = true;
	}




	public virtual void SetSceneResults( int c, bool b ){
		sceneResults.success = b;
		sceneResults.sceneCount = c;
	}

	/// <summary>
	/// Counts RateOnExit calls made while the store is allowed.
	/// </summary>
	int popUpSceneCount;
	bool alreadyPoppedInThisSession;
	int popUpSceneCountLimit = 4;
	Vector2 startScreenPosition;

	/// <summary>
	/// With the limit of 4 and a rate status of later or none, calls 1–3 show nothing and call 4
	/// shows the dialog. Calls 5–7 are skipped because it already appeared, call 8 (twice the
	/// limit) may show it once more, and later counts never equal 8, so no further dialog appears.
	/// </summary>
	public virtual void RateOnExit(){
		if(app.manager.isPlayStoreAllowed){
			popUpSceneCount++;
			
			if (!alreadyPoppedInThisSession || popUpSceneCount == popUpSceneCountLimit*2) {
				UserData prefs = app.prefs.GetData ();
				
				if (  prefs.rateStatus == RateStatus.rateLater || prefs.rateStatus == RateStatus.noRate) {
					if (popUpSceneCount >= popUpSceneCountLimit) {
						alreadyPoppedInThisSession = true;
						StartCoroutine(app.panels.PanelTransitionAllOut());
	
						nativePopUp.RateDialog (app.language.GetLanguageItem ("rate_title"), app.language.GetLanguageItem ("rate_desc"), app.language.GetLanguageItem ("rate_positive"), app.language.GetLanguageItem ("rate_neutral"), app.language.GetLanguageItem ("rate_negative"));
					}
				}
			}
			
		}
	}

	/// <summary>
	/// Stores the user's answer so the status check in RateOnExit sees it on later calls.
	/// </summary>
	public virtual void RateUsDialogCallback(RateStatus rateStatus){
		UserData p = app.prefs.GetData ();
		p.rateStatus = rateStatus;
		app.prefs.SetData (p);
	}
	
	/// <summary>
	/// Among projects with an enabled Canvas, picks the one whose center height is closest to
	/// origin.y. Projects farther away than a quarter of their own height, or with a center below
	/// zero, are ignored.
	/// </summary>
	public virtual void StoreProjectsDistances( UnityEngine.Vector2 origin  ){
		if (app.panels.IsPanelActive())
			return;
		
		GalvoDexAppProject[ ] allProjects = (GalvoDexAppProject[])(UnityEngine.Object.FindObjectsOfType(typeof(GalvoDexAppProject)));
		GalvoDexAppProject closest = null as GalvoDexAppProject;
		// -1 marks that no candidate has been found yet.
		float lowestDistance = -1;
		{
			GalvoDexAppProject[] projects = allProjects;
			int index = 0;
			for ( ; index < projects.Length; ++index ){
				GalvoDexAppProject project = (GalvoDexAppProject)projects[ index ];
				
				if (project != null && project.gameObject != null && project.GetComponent<Canvas>() != null && project.GetComponent<Canvas>().enabled){
					UnityEngine.Vector3[ ] corners = new UnityEngine.Vector3[ 4];
					project.gameObject.GetComponent<RectTransform>().GetWorldCorners( corners );
					
					// GetWorldCorners fills bottom-left and then top-left first, so this is the
					// midpoint of the left edge; only its y is used.
					UnityEngine.Vector2 center = new UnityEngine.Vector2(( corners[ 0 ].x+corners[ 1 ].x )/2, ( corners[ 0 ].y+corners[ 1 ].y )/2);
					
					// Compares absolute heights: a center.y of 300 and an origin.y of 280 give 20,
					// which passes for a project 200 tall because 20 is below 200 / 4 = 50.
					float hDistance = Mathf.Abs(Mathf.Abs( center.y )-Mathf.Abs( origin.y ));
					 
					if (hDistance >= (project.gameObject.GetComponent<RectTransform>().sizeDelta.y/4))
						continue;
	
					if (center.y < 0)
						continue;
	
					if ( closest != null && lowestDistance != -1 ){
						if ( lowestDistance > hDistance ){
							lowestDistance = hDistance;
							closest = project;
						}
					}else{
						closest = project;
						lowestDistance = hDistance;
					}
				}
			}
		}
		// When nothing qualifies, closestProject keeps the value from an earlier call.
		if ( closest != null ){
			closestProject = closest;
		}
	}
	
	public virtual void StoreStartScreenPosition( UnityEngine.Vector2 origin  ){
		startScreenPosition = origin;
	}
				
				
	/// <summary>
	/// Uses the point saved by StoreStartScreenPosition, so that must be called when the touch
	/// begins. Nothing happens while a panel is open, a load runs or a transition is underway.
	/// </summary>
	public virtual void OnSwipeHappened( ){
		if (!app.panels.IsPanelActive() && !app.manager.IsLoading() && !app.panels.IsTransitioning()) {
			if (detectSwipes) {
				StoreProjectsDistances(startScreenPosition); 
				if ( closestProject != null ){
					closestProject.CallDetailsSetup();
				}
			}
		}
	}

	 

	/// <summary>
	/// Keeps the screen awake and locks portrait orientation. Because useSlideshow is forced to
	/// true, it shows the slideshow and gives all three images its texture.
	/// </summary>
	public virtual void Start ( ){
		UnityEngine.Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;
		UnityEngine.Screen.orientation = UnityEngine.ScreenOrientation.Portrait;
		
		useSlideshow = true;
		if (useSlideshow) {
			this.slideshow.transform.gameObject.SetActive(true);
			this.rawImageOne.texture = this.slideshowTexture;
			this.rawImageTwo.texture = this.slideshowTexture;
			this.rawImageThree.texture = this.slideshowTexture;
		} else {
			this.slideshow.transform.gameObject.SetActive(false);
			this.rawImageOne.texture = this.advImage;
			this.rawImageTwo.texture = this.advImage;
			this.rawImageThree.texture = this.advImage;
		}

		isStart = true;
	}
	
	
	/// <summary>
	/// Runs WarningStart at most once per lifetime, the first time nativeStatus is set.
	/// </summary>
	public virtual void Update ( ){
		if ( this.nativeStatus != string.Empty && isStarted == false){
			WarningStart(nativeStatus);
			this.nativeStatus = string.Empty;

			isStarted = true;
		}
	}


	/// <summary>
	/// Only "neutral" and "accept" keep the app running; any other value quits.
	/// </summary>
	public virtual void WarningStart( string nativeStatusTemp ){
		if (nativeStatusTemp == "accept"){
			if ( app.server.internet.online ) {
			}
		} else if ( nativeStatusTemp == "neutral" ){
			return;
		} else {
			app.utilities.QuitApplication();
		}
	}

		/// <summary>
		/// List and tablet views always get no advertisement, whatever type is requested.
		/// </summary>
		public virtual void SetAdvertisementContainer( AdvertisementType type ){	
		if (app.views.forcedViewType == ViewType.list || app.views.forcedViewType == ViewType.tablet ) {
			type = AdvertisementType.none;
		}
		
		RenderSharp.Debug.Log("Setting advertisement type to: " + type.ToString());
		
		adv_premium.SetActive(false);
		adv_guest.SetActive(false);
		adv_user.SetActive(false);
	
		// Concatenating with an empty string yields the enum member name, so the cases must match
		// those names exactly; none falls through to default.
		switch ( type + "") {
			case "guest":
				adv_guest.SetActive(true);
				break;
			case "user":
				adv_user.SetActive(true);
				break;
			case "premium":
				adv_premium.SetActive(true);
				break;
			default:
				UnityEngine.Debug.Log("Setting type to none");
				break;
		}
		// Hides the guest container's parent when the type is none and shows it otherwise.
		adv_guest.transform.parent.gameObject.SetActive(!(type==AdvertisementType.none));
	}

	/// <summary>
	/// Reads the state back from which container is active, checking guest, then user, then
	/// premium. activeInHierarchy is false when a parent is inactive, so guest reads as absent once
	/// its parent is hidden.
	/// </summary>
	public virtual AdvertisementType GetAdvertisementType(){
		AdvertisementType advType = AdvertisementType.none;

		if (adv_guest.activeInHierarchy)
			advType = AdvertisementType.guest;
		else if (adv_user.activeInHierarchy)
			advType = AdvertisementType.user;
		else if (adv_premium.activeInHierarchy)
			advType = AdvertisementType.premium;		

		return advType;
	}



  
	public virtual void NoScenesToLoad ( ){
		app.utilities.PopToast("NoScenesToLoad", 1);
	}
	
	public virtual void ErrorLoadingScenelist( ){
		app.utilities.PopToast("Error loading scenes list", 1);
	}

	/// <summary>
	/// Only the "isStayLoggedIn" name has an effect; other names are ignored.
	/// </summary>
	public virtual void SettingsSetter ( string name, bool value ){
		switch (name){
		
		case "isStayLoggedIn":
			app.manager.galvodexProfileInfo.isStayLoggedIn = value;
			break;
			
		}
	}

	

	/// <summary>
	/// With blocksRaycasts false, the page scroll and its children stop receiving pointer input.
	/// </summary>
	public virtual void ScrollToggle ( bool b ){
		thisScrollCanvas.blocksRaycasts = b;
	}
	
	public virtual bool GetScrollToggle( ){
		return thisScrollCanvas.blocksRaycasts;
	}
	
	/// <summary>
	/// Does nothing while a load is running, so repeated calls don't stack reloads.
	/// </summary>
	public virtual void ResetAll ( ){
		if(!app.manager.IsLoading()){
			StartCoroutine(app.manager.ReloadMainPage( ));
		}
	}
	
	public virtual void CallStaticSendFeedback( ){
		m3DStatic.SendFeedback( );
	}
	
	/// <summary>
	/// Favourites are stored as a space-separated list of "sceneId#lexikonID" entries; an id counts
	/// as present only as a whole entry.
	/// </summary>
	public virtual void AddFavorite( GalvoDex3DContainer cs ){
		// With favorites "12#a 15#b", adding scene 20 with id c gives "12#a 15#b 20#c", while
		// adding 12#a again changes nothing. Trim drops the leading space when the list starts
		// empty.
		if ( !m3DStatic.ArrayContains(favorites.Split(' '), cs.sceneId + "#" + cs.lexikonID) ){
			favorites = favorites + " " + cs.sceneId + "#" + cs.lexikonID;
			favorites = favorites.Trim();

			// Reads the stored data for the original username and writes it back with only
			// favorites changed.
			UserData prefs = app.prefs.GetData(app.manager.galvodexLoginInfo.GetOriginalUsername());
			prefs.favorites = favorites;
			app.prefs.SetData (prefs);
		}
	}
		
	public virtual void RemoveFavorite( string extraItemName ){ 
 
		// Removes the whole entry, not the text inside longer entries.
		favorites = (" " + favorites + " ").Replace(" " + extraItemName + " ", " ").Trim(); 

		// Example: "12#a 15#b" is padded to " 12#a 15#b ", and removing 12#a gives "15#b" after
		// Trim.
		UserData prefs = app.prefs.GetData(app.manager.galvodexLoginInfo.GetOriginalUsername());
		prefs.favorites = favorites;
		app.prefs.SetData (prefs);
	}
	
	public virtual IEnumerator SetOptions( UserData userData, bool reload ){
		// A cache size of 501 leaves the bundle cache size as it is.
		if (userData.cacheSize != 501)
			RenderPlayer.renderPlayer.bundleCacheSizeInMB = userData.cacheSize;

		// The saved server is used unless the user is still authenticating or has none stored, in
		// which case "eu" is chosen.
		if ( !string.IsNullOrEmpty(userData.serverId) && app.manager.galvodexLoginInfo.subscriptionType != SubscriptionType.authenticating)
			app.server.SetServer( app.server.GetServer(userData.serverId) );
		else
			app.server.SetServer( app.server.GetServer("eu") );

		// The language changes only when the stored one differs from the current one; reload
		// selects the variant that reloads content.
		if (!string.IsNullOrEmpty(userData.language) && app.manager.languageId != userData.language && reload!=false)
			StartCoroutine(app.language.ChangeLanguageFromUserData(userData.language));
		else if (!string.IsNullOrEmpty(userData.language) && app.manager.languageId != userData.language && reload==false)
			StartCoroutine(app.language.ChangeLanguageFromUserDataWithoutReload(userData.language));

		app.options.isStayLoggedIn = true;

		if (userData.isSaveEnergy){
			app.options.isSaveEnergy = true;
		}else{
			app.options.isSaveEnergy = false;
		}
				
		// Replaces the in-memory lists outright with the stored values.
		favorites = userData.favorites;

		played = userData.played;

		SetFavorites();
		// SetProfile and the language coroutine run on their own; this coroutine yields once and
		// does not wait for them.
		StartCoroutine(app.login.SetProfile());
		yield return null;
	}

	/// <summary>
	/// Defaults reload to true and waits for the full overload to finish.
	/// </summary>
	public virtual IEnumerator SetOptions(UserData userData){
		yield return StartCoroutine(SetOptions(userData, true));
	}

	/// <summary>
	/// Calls SetFavorites on every active project found in the scene.
	/// </summary>
	public virtual void SetFavorites( ){
		GalvoDexAppProject[ ] allProjects = (GalvoDexAppProject[])(UnityEngine.Object.FindObjectsOfType(typeof(GalvoDexAppProject)));
		{
			GalvoDexAppProject[] projects = allProjects;
			int index = 0;
			for ( ; index < projects.Length; ++index ){
				GalvoDexAppProject project = (GalvoDexAppProject)projects[index];
				project.SetFavorites();
			}
		}
	}

	/// <summary>
	/// Builds a dialog with one positive and one negative button.
	/// </summary>
	public virtual void DataTransferDialog(){
		DialogBoxButton[ ] buttons = new DialogBoxButton[0];
		buttons = buttons.Concat(new DialogBoxButton[ ] { new DialogBoxButton("transfer_data_yes", "Transfer Data Yes", ButtonValue.positive) }).ToArray();
		buttons = buttons.Concat(new DialogBoxButton[ ] { new DialogBoxButton("transfer_data_no", "Transfer Data No", ButtonValue.negative) }).ToArray();
		
		GalvoDexAppDialog.CreateDialog("TransferData", "transfer_data_title", "transfer_data_question", DialogStyle.mozaik, buttons, false);
	}

	/// <summary>
	/// Toggles the button and its child named "MoreBackground" together, then lets the views
	/// readjust the scroll to the header.
	/// </summary>
	public virtual void ShowMore ( bool b ){
		moreButton.SetActive(b);
		m3DStatic.FindObject(moreButton, "MoreBackground").SetActive(b);
		app.views.SetScrollBasedOnHeader();
	}	
 
	/// <summary>
	/// Reports the button as hidden when any parent is inactive, even after ShowMore(true).
	/// </summary>
	public virtual bool IsMoreActive(){
		return moreButton.activeInHierarchy;
	}
	

}
