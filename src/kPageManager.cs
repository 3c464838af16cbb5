/*
 * Tracks which page is shown and initializes the built-in pages one per Update call, followed by
 * any external pages. Initialize sets the stage to HelpPage only when not yet initialized. Each
 * Update while InitializingInProgress() returns true advances one stage: help, info, related,
 * settings, export, an idle call, then external pages, after which initialized becomes true. Pages
 * are looked up by PageType or by string id. ShowPage records the shown page in currentPage, and
 * OnPageHide clears it when that page reports being hidden.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/PageManager")]
public class kPageManager : kAsset {

	/// <summary>
	/// Filled from the inspector; null slots are allowed and are skipped wherever the array is
	/// read.
	/// </summary>
	public kPage[] externalPages = new kPage[] {};

	private kPage currentPage;
	/// <summary>
	/// Which built-in page Update initializes next.
	/// </summary>
	private PageManagerInitializeStage initializeStage;

	public kPageManager (){}
	
	public override void Initialize () {
		base.Initialize();
		if(!initialized){
			initializeStage = PageManagerInitializeStage.HelpPage;
		}
	}
	
	/// <summary>
	/// One stage per call spreads page initialization across frames; the WaitForOnGUI stage spends
	/// one call doing nothing before the external pages are initialized.
	/// </summary>
	public override void Update () {
		if(InitializingInProgress()){
			if(initializeStage == PageManagerInitializeStage.HelpPage){
				k.helpPage.Initialize();
				initializeStage = PageManagerInitializeStage.InfoPage;
			} else if(initializeStage == PageManagerInitializeStage.InfoPage){
				k.infoPage.Initialize();
				initializeStage = PageManagerInitializeStage.RelatedPage;
			} else if(initializeStage == PageManagerInitializeStage.RelatedPage){
				k.relatedPage.Initialize();
				initializeStage = PageManagerInitializeStage.SettingsPage;
			} else if(initializeStage == PageManagerInitializeStage.SettingsPage){
				k.settingsPage.Initialize();
				initializeStage = PageManagerInitializeStage.ExportPage;
			} else if(initializeStage == PageManagerInitializeStage.ExportPage){
				k.exportPage.Initialize();
				initializeStage = PageManagerInitializeStage.WaitForOnGUI;
			} else if(initializeStage == PageManagerInitializeStage.WaitForOnGUI){
				//waiting for next OnGUI call
				initializeStage = PageManagerInitializeStage.End;
			} else if(initializeStage == PageManagerInitializeStage.End){
				InitializeExternalPages();
				initialized = true;
			}
		}
	}
	
	public override void InitializeExternalPages () {
		for(int i=0;i<externalPages.Length;i++){
			if(externalPages[i]){
				externalPages[i].Initialize();
			}
		}
	}

	public override kPage GetCurrentPage () {
		return currentPage;
	}

	public override void ShowPage (kPage page) {
		if(page){
			// Switching from another page hides the old one and shows the new one at once; with no
			// current page, or when re-showing the same page, the animated Show coroutine runs
			// instead.
			if(currentPage && page != currentPage){
				currentPage.HideImmediate();
				page.ShowImmediate();
			} else {
				StartCoroutine(page.Show());
			}
			// Assigned even when page is already the current page.
			currentPage = page;
		}
	}
	
	public override void ShowPage (PageType pageType) {
		kPage page = GetPage(pageType);
		if(page){
			ShowPage(page);
		}
	}
	
	public override void ShowPage (string pageId) {
		kPage page = GetPage(pageId);
		if(page){
			ShowPage(page);
		}
	}

	public override kPage GetPage (PageType pageType) {
		kPage page = null;
		switch(pageType){
		case PageType.Help:
			page = k.helpPage;
			break;
		case PageType.Info:
			page = k.infoPage;
			break;
		case PageType.Related:
			page = k.relatedPage;
			break;
		case PageType.Settings:
			page = k.settingsPage;
			break;
		case PageType.Export:
			page = k.exportPage;
			break;
		}
		return page;
	}
	
	public override kPage GetPage (string id) {
		kPage page = null;
		PageType pageType = k.pageManager.PageIdToEnum(id);
		if(pageType != PageType.Unknown){
			page = GetPage(pageType);
		}
		// Checked after the built-in lookup, so an external page with a built-in id overrides that
		// page; among duplicate external ids the last one in the array wins.
		for(int i=0;i<externalPages.Length;i++){
			// Empty slots are skipped here, as in InitializeExternalPages.
			if(externalPages[i] && externalPages[i].GetId() == id){
				page = externalPages[i];
			}
		}
		return page;		
	}
	
	public override bool PageExists (string id) {
		return GetPage(id) != null;
	}

	public override PageType PageIdToEnum (string id) {
		PageType pageType = PageType.Unknown;
		if(id == kConstants.PAGE_ID_HELP){
			pageType = PageType.Help;
		} else if(id == kConstants.PAGE_ID_INFO){
			pageType = PageType.Info;
		} else if(id == kConstants.PAGE_ID_RELATED){
			pageType = PageType.Related;
		} else if(id == kConstants.PAGE_ID_SETTINGS){
			pageType = PageType.Settings;
		} else if(id == kConstants.PAGE_ID_EXPORT){
			pageType = PageType.Export;
		}
		return pageType;
	}

	public override void HidePage () {
		if(currentPage){
			currentPage.Hide();
		}
	}

	public override void HidePageImmediate () {
		if(currentPage){
			currentPage.HideImmediate();
		}
	}
	
	/// <summary>
	/// False when nothing is shown; otherwise the current page decides.
	/// </summary>
	public override bool IsMouseOverAnyPage () {
		bool result;
		result = (currentPage != null);
		if(result){
			result = currentPage.IsMouseOverPage();
		}
		return result;
	}
	
	public override bool IsTouchOverAnyPage () {
		bool result;
		result = (currentPage != null);
		if(result){
			result = currentPage.IsTouchOverPage();
		}
		return result;
	}

	/// <summary>
	/// params[0] must be a kPage; a hide notice for any page other than the current one is ignored,
	/// so currentPage stays set.
	/// </summary>
	public override void OnPageHide (object[] @params) {
		kPage page = (kPage)@params[0];
		if(page == currentPage){
			currentPage = null;
		}
	}

	public override void Main(){
	}

}
