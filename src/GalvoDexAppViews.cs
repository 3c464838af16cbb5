/*
 * Keeps the list of views a page of items can be laid out in and switches between them. Awake sets
 * the tablet flags, loads each view's container prefab from Resources, works out status bar space
 * and iOS sizing, and then starts the default view. SetView shows loading and clears the holders.
 * It then swaps the active holder and rewires the manager and scroll content to it before resizing
 * the scroll area. SetScrollBasedOnHeader keeps the last header and footer sizes between calls, so
 * each resize first undoes the previous one. Update darkens the background behind the iOS status
 * bar while the list is near its top, a panel is open or loading runs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable()]
public class View {
	public string name;
	public ViewType type;
	public GameObject holder;
	public string containerName;
	public GameObject container;
	public int firstIndex;
	
	public Vector2 gridSizeOverride;
	
	public float headerSize;
	
	/// <summary>
	/// Multiplies mobile text sizes on tablets; zero turns the divider path off.
	/// </summary>
	public float textDivider;
	
	public virtual void LoadContainerFromResources(){
		container = (GameObject)Resources.Load("Prefabs/Containers/" + containerName, typeof(GameObject));
	}
}

[System.Serializable()]
public class GalvoDexAppViews : MonoBehaviour {
	public View[] views = new View[0];
	public View activeView = null;
	public bool devForceTablet = false;
	
	public GameObject appObject;
	public GameObject appBackgroundObject;
	
	bool lastSetMore = false;
	float lastHeaderSize;
	float lastFooterSize;
	
	/// <summary>
	/// Overwritten in PrepareViews with 36 for tablets or 66 otherwise.
	/// </summary>
	float iOSStatusBarSpace = 45f;
	
	public ViewType forcedViewType = ViewType.none;
	
	public bool testXR = false;
	
	public float footerExtraSpace = 0;
	
	public bool tabletModeEnabled = false;
	public float tabletModifier = 1f;
	
	
	public virtual void Awake(){
		if(devForceTablet)
			Tablet.TabletMain.Test = true;
		
		Tablet.TabletMain.TabletModeEnabled = tabletModeEnabled;
		
		PrepareViews();
	}
	
	public virtual bool IsDeviceTablet(){		
		return devForceTablet ? true : GalvoDexAppUtils.IsDeviceTablet();
	}
	
    public virtual void Update() {
		//Fade status bar on IOS
		if(app.scrollRect.verticalNormalizedPosition > 0.995f || (app.panels && app.panels.IsPanelActive() || app.manager.IsLoading())){
			FadeIosStatusBarBackground(true);
		} else {
			FadeIosStatusBarBackground(false);
		}
	}
	
	public virtual View GetViewByType(ViewType type)
    {
        foreach(View v in views) {
            if(v.type == type)
                return v;
        }
        return null;
    }
	
	void PrepareViews(){
		foreach(View v in views) {
			v.LoadContainerFromResources();
		}
		
		GalvoDexAppUtils.CheckScreenPhysicalSize();
		
		if(GalvoDexAppUtils.IsDeviceTablet())
			iOSStatusBarSpace = 36f;
		else
			iOSStatusBarSpace = 66f;
		
		// Example: a 2160×1000 screen has ratio 2.16, so 66 becomes 126; testXR forces the extra
		// 60.
		iOSStatusBarSpace = IsDeviceHasNotch(iOSStatusBarSpace); // for iPhone X
		
		SetPlatformDependentDisplaySettings();
		
		SetDefaultView();
	}
	
	float IsDeviceHasNotch(float statusBarSpace){
		float ratio = ((float)Screen.width / (float) Screen.height);
		
		if(ratio < 1.6f && ratio > 1.4f) { //fold4
			return statusBarSpace;
		}
		else if(ratio < 1.8f && ratio > 1.7f) { //fold2
			return statusBarSpace;	
		}
		else if(ratio < 2.2f && ratio > 2.1f || testXR) { //x
			return statusBarSpace + 60f;	
		}
		
		return statusBarSpace;
	}
	
	void SetDefaultView(){
		// Constant true, so the test below just asks whether the device counts as a tablet.
		bool isTablet = true;
		
		if(devForceTablet){
			forcedViewType = ViewType.tablet;
			StartCoroutine_Auto(SetView(GetViewByType(forcedViewType)));
		}else if(IsDeviceTablet() == isTablet) {
			if(app.views.tabletModeEnabled)
				forcedViewType = ViewType.tablet;
			else
				forcedViewType = ViewType.list;
			
			StartCoroutine_Auto(SetView(GetViewByType(forcedViewType)));
		} else { //load big on phone
			StartCoroutine_Auto(SetView(GetViewByType(ViewType.big)));
		}
	}
	
	public virtual IEnumerator SetViewToggle(){
		yield return StartCoroutine_Auto(SetViewToggle(""));
	}
	
	public virtual IEnumerator SetViewToggle(string promise){
		// Only big and list swap with each other; any other active type does nothing.
		if(activeView.type == ViewType.big)
			yield return StartCoroutine_Auto(SetView(GetViewByType(ViewType.list), promise));
		else if(activeView.type == ViewType.list)
			yield return StartCoroutine_Auto(SetView(GetViewByType(ViewType.big), promise));
	}

	
	public virtual IEnumerator SetView(View viewToSet) {
		yield return StartCoroutine_Auto(SetView(viewToSet, ""));
	}
	
	public virtual IEnumerator SetView(View viewToSet, string promise){
		
			StartCoroutine_Auto(app.loading.SetBackgroundImmediate(true));
		
		app.manager.SetLoading("View");
		
		yield return StartCoroutine_Auto(app.loading.WaitForLoadingPanel());
		
		yield return new WaitForSeconds(0.2f);
		
		DestroyHoldersChildrens();
		View view = viewToSet;
		
		// A forced view type overrides whichever view was passed in.
		if(forcedViewType != ViewType.none)
			view = GetViewByType(forcedViewType);
		
		// When the type is unchanged, holders are still cleared but nothing is swapped or resized.
		if(view.type != activeView.type){
			if(activeView.holder != null)
				activeView.holder.SetActive(false);
			activeView = view;
			activeView.holder.SetActive(true);

			app.manager.pageHolder = activeView.holder;
			app.manager.sceneTilePrefab = activeView.container.GetComponent<RectTransform>();
			app.scrollRect.content = activeView.holder.GetComponent<RectTransform>();
			
			ViewExtraSettings(activeView);
			SetScrollBasedOnHeader();
			
		}
		
		if(promise != "")
			app.manager.SetPromise(promise);
		
		// Ends the "View" loading started above, after any promise has been set.
		app.manager.SetLoading(false, "View");
	}
	
	public virtual void FadeIosStatusBarBackground(bool b) {
		var backgroundObject = appBackgroundObject.GetComponent<Image>();
		
		if(b){
			backgroundObject.color = new Color32(0, 0, 0, 255);
		} else {
			backgroundObject.color = new Color32(0, 0, 0, 150);
		}
	}
	
	public virtual void ViewExtraSettings(View v){
		if(v.gridSizeOverride != Vector2.zero)
			app.manager.pageHolder.GetComponent<GridLayoutGroup>().cellSize = v.gridSizeOverride;
		
		if(IsDeviceTablet()){
			// Example: a 120 high header with tabletModifier 1.5 is resized to 180.
			float headerSizeY = app.header.header.sizeDelta.y * tabletModifier;
			StartCoroutine_Auto(app.header.ResizeHeader(headerSizeY));
		}
	}
	
	public virtual void SetScrollBasedOnHeader()
	{
		float headerSizeY = app.header.header.sizeDelta.y;
		float footerSizeY = 0;
		
		var o = GameObject.Find("Scroll").GetComponent<RectTransform>();
		
		var isMoreActive = app.controller.IsMoreActive();
		
		if(isMoreActive) {
			footerSizeY = GalvoDexAppUtils.GetUIElementSize(app.om.GetObject("MoreHolder")).y + footerExtraSpace;
		} else {
			footerSizeY = 0;
		}
		
		if(lastHeaderSize != headerSizeY){
			// With the pivot at the bottom, only the top edge moves. Example: height 1000,
			// previous header 100, new header 150 gives 1100, then 950.
			GalvoDexAppUtils.SetPivot(o, new Vector2(0.5f, 0f));

			// y size + header size before				
			float newY = o.sizeDelta.y + lastHeaderSize;
			o.sizeDelta = new Vector2(o.sizeDelta.x, newY);
			
			float newPos = o.sizeDelta.y - headerSizeY;
			o.sizeDelta = new Vector2(o.sizeDelta.x, newPos);
			
			lastHeaderSize = headerSizeY;
		}

		// Also runs when the more holder turns on or off with an unchanged size, so the footer
		// space is added or removed.
		if((lastFooterSize != footerSizeY) || (isMoreActive != lastSetMore))
		{
			// With the pivot at the top, the footer change moves only the bottom edge.
			GalvoDexAppUtils.SetPivot(o, new Vector2(0.5f, 1f));
			// y size + footer size
			float newY = o.sizeDelta.y + lastFooterSize;
			o.sizeDelta = new Vector2(o.sizeDelta.x, newY);
			
			float newPos = o.sizeDelta.y - footerSizeY;
			o.sizeDelta = new Vector2(o.sizeDelta.x, newPos);
			
			lastSetMore = isMoreActive;
			lastFooterSize = footerSizeY;
		}
		
		// Puts the pivot back to the centre once both adjustments are done.
		GalvoDexAppUtils.SetPivot(o, new Vector2(0.5f, 0.5f));
	}
	
	public virtual void SetPlatformDependentDisplaySettings(){
		// On iOS the app shrinks by the status bar space and the background grows by the same
		// amount.
		if(RenderPlayer.renderPlayer.playerMode == RenderPlayerMode.GalvoDex_Ios){
			var t = appObject.GetComponent<RectTransform>();
			float newY = appObject.GetComponent<RectTransform>().sizeDelta.y - iOSStatusBarSpace;
			t.sizeDelta = new Vector2(t.sizeDelta.x, newY);
			
			float newBGY = appBackgroundObject.GetComponent<RectTransform>().sizeDelta.y + iOSStatusBarSpace;
			var tBG = appBackgroundObject.GetComponent<RectTransform>(); 
			tBG.sizeDelta = new Vector2(tBG.sizeDelta.x, newBGY);
		}
	}
	
	public virtual int GetHolderChildCount(){
		int c = 0;
		
		if(activeView.holder != null)
			c = activeView.holder.transform.childCount;
		
		return c;
	}
	
	public virtual void DestroyHoldersChildrens(){
		for(int i = 0; i < views.Length; i++){
			// Each view's own firstIndex is passed along with its holder.
			m3DStatic.DestroyAllChildren(views[i].holder, GetHeadOfView(views[i]), 0);
		}
	}
	
	int GetHeadOfView(View view){
		return view.firstIndex;
	}
}
