using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public partial class RenderPlayerDevGUI : MonoBehaviour {

	// Development mode services url, bundle paths
	public string	developmentBundleBaseUrlReleaseMode	=	"http://content.example/m3d/WEB_NG/";
	public string	developmentBundleBaseUrlTestMode		=	"http://content.example/teszt/";
	/// <summary>
	/// The list URL is built as base + "0"/"1" + platform part + optional main and sub parts, e.g.
	/// "list.php?testmode=1&amp;platform=android&amp;main=Bio&amp;sub=Cells".
	/// </summary>
	public string	developmentProjectListApiUrlBase		=	"http://content.example/list.php?testmode=";
	public string	developmentProjectListApiUrlPlatform	=	"&platform=";
	public string	developmentProjectListApiUrlMain		=	"&main=";
	public string	developmentProjectListApiUrlSub		=	"&sub=";
	
	private Vector2 scrolPos 	= Vector2.zero;
	private string	logText 	= "Debug üzenetek:\n";			// First lines of logTexts

	private Vector2 logScrolPos = Vector2.zero;
	private List<string> logTexts = new List<string>();
	
	/// <summary>
	/// Set only when the screen size changes. rowH is a fourteenth of the height, leftW and rightW
	/// are 30% and 60% of the width, and debugH is eight rows.
	/// </summary>
	private float rowH, leftW, rightW, debugH;					// Calculated GUI buttons units
	private Vector2 screenRes = 	Vector2.zero;
	
	private GUIStyle	labelStyle;
	private Vector2 	logSize 	= 	Vector2.zero;
	
	// Development menu related stuff.
	[HideInInspector]
	public 	LoaderMenuItem[]	menuList		= new LoaderMenuItem[0];	// Actually the ProjectFilter accesses this directly!
	[HideInInspector]
	public 	LoaderMenuItem[]	menuListOrig	= new LoaderMenuItem[0];
	/// <summary>
	/// 0 is the main categories, 1 is the subcategories, and 2 is the bundles. Pressing a button at
	/// level 2 loads the bundle instead of going deeper.
	/// </summary>
	private int 			menuLevel 		= 	0;
	[HideInInspector]
	public 	bool				levelUpdated	= 	false;
	/// <summary>
	/// This stays true while a list download is running, so Update does not start a second one.
	/// </summary>
	private	bool				finishProjectListUpdate = 	false;
	private	bool				showTestBundles	= 	false;
	[HideInInspector]
	public 	string				developmentBundleBaseUrl	=	string.Empty;

	// Awake is constantly called, because the RenderPlayer Game Object - which this script is attached to -
	// is destroyed and recreated between levels
	public virtual void Awake() {
		// Should NOT attach callbacks while editing.
		if (Application.isPlaying) {
			RenderPlayer.devGUI	=	this;	// Attaching GUI.
			Application.RegisterLogCallback(HandleLog);
		}
	}
	// This is how iOS gets his GUI Initialized after the RenderPlayer awake
	// A little bit faster then the Update, and doesn't interupt further initializations.
	public virtual void Start()  {
		UpdateGUISize();
	}
	// This is how Android gets it's GUI Initialized after the RenderPlayer awake
	public virtual void Update() {
		UpdateGUISize();
		UpdateDevelopmentModeMenuList();
	}
	// Editor's GUI.OnGUI Callback. Triggered twice per frame.
	public virtual void OnGUI() {
		// iOS fix.
		GUI.skin.verticalScrollbar.border = new RectOffset(5, 5, 5, 5);
		GUI.skin.verticalScrollbar.fixedWidth = 38;
		GUI.skin.verticalScrollbarThumb.fixedWidth = 38;
		
		// Editor GUI section
		if(!RenderPlayer.renderPlayer.bundleRun && levelUpdated && Application.isPlaying && RenderPlayer.renderPlayer.useGUIServerLoader) {
			// Go back or switch mainDir
			int topOffset = 0;
			if(menuLevel > 0 && !RenderPlayer.renderPlayer.offlineModeOn && !RenderPlayer.renderPlayer.localDriveModeOn && GUI.Button(new Rect(0, topOffset, leftW * 0.7f, rowH), "Vissza (cd..)")) {
				menuLevel--;
				levelUpdated =	false;	// force Directory refresh without directory change
				if(menuLevel == 0) {		// exit to main menu
					RenderPlayer.renderPlayer.directory = string.Empty;
				} else {
					// The directory is kept as "main/" or "main/sub/". Keeping the first part
					// moves back from level 2 to level 1.
					RenderPlayer.renderPlayer.directory = RenderPlayer.renderPlayer.directory.Split('/')[0] + "/";
				}
			// local data mode or test mode switched
			} else {
				// Local Drive Mode
				if(!RenderPlayer.renderPlayer.localDriveModeOn && GUI.Button(new Rect((Screen.width - leftW * 2), rowH * 3, leftW, rowH), "!!Váltás!! Lokális App Data Path-re!\nAndroid-on:com.example.renderplayer/files/")) {
					RenderPlayer.renderPlayer.localDriveModeOn = true;
					RenderPlayer.renderPlayer.offlineModeOn = false;
					levelUpdated = false;
					// After this, bundle URLs and preview image URLs point at local storage
					// through the file prefix.
					developmentBundleBaseUrl		= 	RenderPlayer.renderPlayer.FILE_PREFIX + RenderPlayer.renderPlayer.localDriveModePath;
				} else if(RenderPlayer.renderPlayer.localDriveModeOn) {
					GUI.Label(new Rect(0, topOffset, leftW, rowH), "Lokális App Data mód\nKi kell lépni Online módhoz!");
				}
				// offline mode OFF
				// Test/Release bundle switch
				if(!RenderPlayer.renderPlayer.offlineModeOn) {
					if(menuLevel == 0) {
						if(showTestBundles && GUI.Button(new Rect(0, topOffset, leftW, rowH), "!!Váltás!! ÉLES bundle-re!")) {
							developmentBundleBaseUrl	= 	developmentBundleBaseUrlReleaseMode;
							showTestBundles = !showTestBundles;
							levelUpdated = false;
						} else if(!showTestBundles &&GUI.Button(new Rect(0, topOffset, leftW, rowH), "!!Váltás!! TESZT bundle-re!")) {
							developmentBundleBaseUrl	= 	developmentBundleBaseUrlTestMode;
							showTestBundles = !showTestBundles;
							levelUpdated = false;
						} 
					}
					RenderPlayer.renderPlayer.ignoreCachedBundleLoading = 
							GUI.Toggle(new Rect(Screen.width - leftW * 2, rowH * 5, leftW, rowH),
							(RenderPlayer.renderPlayer.ignoreCachedBundleLoading), "Kényszerítés szerverről letöltésre!");
				// offline mode ON
				} else {
					GUI.Label(new Rect((Screen.width - leftW), rowH * 2, leftW, rowH), "Offline Mode!!");
				}
				// Clear Device Cache
				if(GUI.Button(new Rect(Screen.width - leftW, rowH * 3, leftW, rowH), "Eszköz cache ürítése!")) {
					RenderPlayer.offlineBundleManager.ClearOfflineBundles();
					levelUpdated = false;
				}
				// Exit Application Version
				if(GUI.Button(new Rect(Screen.width - leftW, rowH * 5, leftW * .5f, rowH), "Kilépés!")) {
					Application.Quit();
				}
				// Clear Log
				if(GUI.Button(new Rect(Screen.width - leftW, rowH * 4, leftW, rowH), "Lenti Log ürítése!")) {
					logText = "Log ürítve!\n";
					logTexts.Clear();
				}
				// Draw Project List
				if(menuList.Length > 0) {
					RenderPlayer.projectFilter.ProjectFilterGUI(leftW, rowH);
					
					// The content rect starts at rowH * 3 to match the view. Its height counts
					// every item, including filtered ones, so there can be empty space at the
					// bottom.
					scrolPos = GUI.BeginScrollView(new Rect(0,(rowH * 3), rowH + leftW * 0.7f + 40, Screen.height - rowH * 3), scrolPos,
						new Rect(0, rowH * 3, rowH + leftW * 0.7f, menuList.Length * rowH));
					
					// This counts only the items that are drawn, so filtered items leave no gaps
					// between buttons.
					int shownItemIndex = 0;																// Shown item index (not fitlered items)
					for (int i = 0; i < menuList.Length; ++i) {
						if (!menuList[i].isFiltered) {
							if (menuList[i].isBundle && menuList[i].isLoaded) {							// Preview image
								// The preview image sits in the first square, rowH wide. Bundle
								// buttons are moved right by that much so they do not cover it.
								GUI.Label(new Rect(0, (rowH * 3) + rowH * shownItemIndex, rowH, rowH), menuList[i].picture);
							}
							if(GUI.Button(new Rect((menuList[i].isBundle?rowH:0), (rowH * 3) + rowH * shownItemIndex, leftW * 0.7f, rowH), ((menuList[i].translation != string.Empty)?menuList[i].translation:menuList[i].menuText))) {
								if(menuLevel < 2) {
									RenderPlayer.renderPlayer.directory += menuList[i].menuText + "/";
					                levelUpdated = false; // force Directory refresh
									menuLevel++;
									if(menuLevel == 2) {
										// The filter text is cleared when entering the bundle
										// level, so an old search does not hide the new list.
										RenderPlayer.projectFilter.SetProjectFilter(string.Empty);
									}
								} else {
									StartCoroutine(RenderPlayer.renderPlayer.LoadFromTestServer(menuList[i].menuText));
								}
								// The loop stops after a click because the directory and level
								// have changed. The rest of this menuList belongs to the old
								// level.
								break;
							}
							shownItemIndex++;
						}
					}
					GUI.EndScrollView();
				}
			}
			
			// Debug Log in GUI section
			if (labelStyle == null) {
				labelStyle = GUI.skin.GetStyle("Label");
			}
			// Does not seem to work with iOS style
			if (Event.current.type == EventType.Layout) logSize = new Vector2(0,0);
			logScrolPos = GUI.BeginScrollView(new Rect((Screen.width - rightW), (Screen.height - debugH), rightW, debugH), logScrolPos,
				new Rect(0, 0, logSize.x, logSize.y));	
			foreach (string logText in logTexts) {
				GUILayout.Label(logText.ToString(), labelStyle);
				if (Event.current.type == EventType.Layout) {
					Vector2 v = labelStyle.CalcSize(new GUIContent(logText.ToString()));
					// The width is the widest line so far. The height adds each line's height plus
					// its bottom margin.
					logSize = new Vector2((logSize.x >= v.x)?logSize.x:v.x,logSize.y+v.y+labelStyle.margin.bottom);
				}
			}
			GUI.EndScrollView();
		}
	}
	
	
	//Load the project list and it's stuff.
	IEnumerator	FinishProjectListUpdate(int menuLevel, bool showTestBundles) {
		// This is set before the first yield, so the running check applies right away.
		finishProjectListUpdate = true;
		// The API's .txt response has no DIR info. (so can choice between BundleBaseUrl and streamedBundles)
		// We have to save is or re-request with possible WWW error detection
		string[]	menuTextList		=	new string[0];
		string	listUrl				=	developmentProjectListApiUrlBase + (showTestBundles?"1":"0") + developmentProjectListApiUrlPlatform +
											RenderPlayer.renderPlayer.platformDir.TrimStart('/');
		// An empty directory splits into one empty part, so "&main=" is always added, maybe with
		// no value. At level 2, "Bio/Cells/" gives main Bio and sub Cells.
		string[] catSplit			= 	RenderPlayer.renderPlayer.directory.Split('/');
		if (catSplit.Length > 0) listUrl += developmentProjectListApiUrlMain + catSplit[0];
		if (catSplit.Length > 1) listUrl += developmentProjectListApiUrlSub + catSplit[1];
                                    
		DownloadStruct	listWWW				=	RenderPlayer.downloadManager.CreateDownload(kConverter.SpecialCharactersToASCII(listUrl));
		yield return StartCoroutine(listWWW.WaitForDownload());

		if(string.IsNullOrEmpty(listWWW.error)) {
			// Empty lines, such as the one after a trailing newline, are skipped.
			menuTextList	=	listWWW.text.Split('\n');
			for (int i = 0; i < menuTextList.Length; ++i) {
				if(menuTextList[i].Length > 0) {
					// The items are added to menuListOrig without clearing it first. Only items
					// built at level 2 are marked as bundles.
					menuListOrig	=	menuListOrig.Concat(new LoaderMenuItem[] { new LoaderMenuItem(menuTextList[i], (menuLevel == 2)) }).ToArray();
				}
			}
		} else {
			RenderPlayer.renderPlayer.WriteLog("FIGYELEM: Nem sikerült betölteni a projektek listáját ezzel az Url-el:");
			RenderPlayer.renderPlayer.WriteLog(developmentProjectListApiUrlBase + RenderPlayer.renderPlayer.directory
					 + RenderPlayer.renderPlayer.platformDir.TrimStart('/') + "/");
		}
		// This runs even when the download fails, so the menu is shown with whatever list it has
		// instead of asking again every frame.
		levelUpdated	=	true;
		menuList		=	(LoaderMenuItem[])menuListOrig.Clone();
		// The bundle list takes the order the filter's order button shows, the saved one after a start.
		if (menuLevel == 2) RenderPlayer.projectFilter.SortProjectList();
		RenderPlayer.projectFilter.UpdateFilter(false);
		StartCoroutine(LoadBundlePictures());
		finishProjectListUpdate = false;
	}
	
	// Loading preview images for bundles
	IEnumerator	LoadBundlePictures() {
		// Pictures are only loaded at the bundle level. They are downloaded one at a time, and a
		// failed picture is skipped without setting isLoaded.
		if(menuLevel == 2) {
			foreach(LoaderMenuItem item in menuListOrig) {
				DownloadStruct	picture		=	RenderPlayer.downloadManager.CreateDownload(kConverter.SpecialCharactersToASCII(
						developmentBundleBaseUrl + RenderPlayer.renderPlayer.directory + item.menuText +
						kConstants.BUNDLE_SUB_DIR + "/" + item.menuText + ".jpg"));			// we are the file protocol for local streaming
				yield return StartCoroutine(picture.WaitForDownload());
				if(string.IsNullOrEmpty(picture.error)) {
					item.picture	=	picture.texture;
					item.isLoaded	=	true;
				}
			}
		}
	}
	
	// Logging to Editor playmode textarea
	public virtual void HandleLog(string logString, string stackTrace, LogType type) {
		// Empty messages are dropped. The stack trace and the log type are not kept.
		if (!string.IsNullOrEmpty(logString)) {
			logTexts.Add(logString);
		}
	}
	
	// Updates all GUI scaling stuff
	private void UpdateGUISize() {
		if (screenRes.x != Screen.width || screenRes.y != Screen.height) {
			screenRes.Set(Screen.width, Screen.height);
			rowH		= 	Screen.height/14;
			leftW		= 	Screen.width * 0.3f;
			rightW		= 	Screen.width * 0.6f;
			debugH		= 	Screen.height/14 * 8;
		}
	}
	
	// Call this from external js (webplayer)
	// Eg. : renderPlayer.SendMessage("SetProjectScrollPosition", 80);
	public virtual void SetProjectScrollPosition(Vector2 scrolPos) {
		this.scrolPos = scrolPos;
	}
	
	public virtual void GiveConsoleLogHandlingToPlayer() {
		// Forward Bundle logs to the console on iOS as well (PlayerDirector do this on the WP version)
		if(RenderPlayer.renderPlayer.bundleRun && k.log) {
			// The text is split on "\n[", which removes the "[" at the start of every entry except
			// the first. It is added back before each HandleLog call, so the first entry gets a
			// second "[".
			string[] logs = k.log.GetString(false).Split(new string[] {"\n["}, System.StringSplitOptions.None);
			int size = logs.Length;						// compare size before every callback
			for (int i = 0; i < size; ++i) {
				HandleLog("[" + logs[i], string.Empty, LogType.Log);
			}
		}
		// The callback is registered again even when no buffered logs were forwarded.
		Application.RegisterLogCallback(HandleLog);
	}
	
	public virtual void SetDevelopmentMenuToMain() {
		// This clears levelUpdated as well, so the next Update fetches the main list again.
		levelUpdated = false;
		menuLevel = 0;
		RenderPlayer.renderPlayer.directory = string.Empty;
	}
	
	public virtual int GetMenuLevel() {
		return menuLevel;
	}
}
