/*
 * Keeps offline copies of 3D scene containers. It loads saved containers from OfflineDataManager
 * into the shared containers list, downloads a scene's bundle files into a new OfflineContainer
 * and saves it, deletes saved copies, and builds the offline main page from the list. Init and
 * LoadOfflineMainPage replace the list, and SaveContainer and DeleteContainer add to or remove
 * from it, so lookups like HasAccess see saved data only after one of the loads has run. Expiry is
 * the subscription date for premium users and DateTime.MinValue otherwise.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AppOffline : MonoBehaviour
{
	public bool offlineModeEnabled;
	/// <summary>
	/// IsPanelAllowed compares against these with exact, case-sensitive string equality; an empty
	/// array allows no panel.
	/// </summary>
	public string[] allowedPanelNames = new string[0];
	
	/// <summary>
	/// Written only by LoadOfflineMainPage(bool) and read by IsOfflineModeActivated.
	/// </summary>
	private bool offlineModeActivated = false;
	
	/// <summary>
	/// Set by GetBundleUrl; keeps its previous value when no stored container matches the scene.
	/// </summary>
	private string currentlyPlayedLanguageID;
	
	/// <summary>
	/// Reset at the start of each GetOfflineBundle run and read by SaveContainer right after
	/// awaiting it.
	/// </summary>
	private bool offlineBundleFailed = false;
	
	/// <summary>
	/// In-memory mirror of the saved containers, looked up by sceneID in GetBundleUrl,
	/// DeleteContainer and HasAccess.
	/// </summary>
	public List<OfflineContainer> containers = new List<OfflineContainer>();
	
	public virtual void Start()
	{
		StartCoroutine(Init());
	}
	
	public virtual IEnumerator Init()
	{
		// A fresh list is created so that loading again does not append duplicates to the old
		// entries.
		containers = new List<OfflineContainer>();
		
		yield return StartCoroutine(LoadOfflineContainers(containers));
	}
	
	public virtual bool IsOfflineModeActivated()
	{
		return (offlineModeActivated);
	}
	
	public virtual bool GetHasOfflineDownloads()
	{
		return (OfflineDataManager.HasOfflineContainers());
	}
	
	public virtual bool GetHasSavedContainer(GalvoDex3DContainer _container)
	{
		// Builds a lookup OfflineContainer from the scene's data; unlike SaveContainer, this
		// constructor is given no language id.
		var dateUntilValid = (app.manager.galvodexLoginInfo.IsPremiumUser()) ? app.manager.galvodexLoginInfo.subscriptionExpirationDate : DateTime.MinValue;
		OfflineContainer container = new OfflineContainer(_container.GetImage(), new TextsStruct(_container.title, _container.description, _container.lexikonID, _container.sceneId, dateUntilValid));
		
		return (OfflineDataManager.HasOfflineContainer(container));
	}
	
	public virtual string GetBundleUrl(GalvoDex3DContainer _container)
	{
		var dateUntilValid = (app.manager.galvodexLoginInfo.IsPremiumUser()) ? app.manager.galvodexLoginInfo.subscriptionExpirationDate : DateTime.MinValue;
		OfflineContainer container = new OfflineContainer(_container.GetImage(), new TextsStruct(_container.title, _container.description, _container.lexikonID, _container.sceneId, dateUntilValid));
		
		// The loop has no break, so with several entries for one scene the last one's language
		// wins.
		foreach (OfflineContainer c in containers)
		{
			if (c.texts.sceneID == _container.sceneId)
			{
				currentlyPlayedLanguageID = c.texts.languageID;
			}
		}
		
		return (OfflineDataManager.GetPathOfOfflineBundle(container));
	}
	
	public virtual string GetCurrentlyPlayedLanguageID()
	{
		return (currentlyPlayedLanguageID);
	}
	
	/// <summary>
	/// Fills container.bundle.files in place. Failed downloads set offlineBundleFailed, so a
	/// partial bundle is not saved. The file list is always requested with lang_id=hu, and language
	/// filtering happens per file in IsCurrentLanguageFolder.
	/// </summary>
	public virtual IEnumerator GetOfflineBundle(OfflineContainer container, GalvoDex3DContainer _container, string url)
	{
		offlineBundleFailed = false;
		
		string bundleFolderUrl = PrepareUrlForBundleDownloads(url, _container);
		
		string apiUrl = app.server.CreateUrl(true) + "/" + "Mobile/api/lexikonFileList?lexikon_id=" + _container.lexikonID + "&lang_id=hu";
		
		DownloadStruct data = RenderPlayer.downloadManager.CreateDownload(apiUrl);
		yield return StartCoroutine(data.WaitForDownload());
		
		// A request error or empty response marks the whole bundle as failed before any file is
		// fetched.
		if (String.IsNullOrEmpty(data.error) && !kUtils.StringEmpty(data.text))
		{
			LitJson.JsonData json = LitJson.JsonMapper.ToObject(kJson.CleanJsonDataString(data.text));
			LitJson.JsonData filesJson = kJson.JsonGetData(json, "file_list");
			LitJson.JsonData entry = null;
			
			foreach (object o in (IEnumerable)filesJson)
			{
				entry = (LitJson.JsonData)o;
				
				var pathPostfix = kJson.JsonToString(entry["url"]);
				var fullPath = app.server.CreateUrl(true) + "/" + pathPostfix;
				
				// Example: with languageId "de", ".../languages/de/a" and ".../models/b" are
				// downloaded, while ".../languages/en/a" and anything under "/docs/" are skipped.
				if (!fullPath.Contains("/docs/") && IsCurrentLanguageFolder(fullPath))
				{				
					DownloadStruct fileData = RenderPlayer.downloadManager.CreateDownload(fullPath);
					yield return StartCoroutine(fileData.WaitForDownload());
				
					// A failed file is left out but the loop goes on, so later files still
					// download; the flag alone blocks saving.
					if (String.IsNullOrEmpty(fileData.error))
						container.bundle.files.Add(new OfflineFileInfo(pathPostfix, fileData.GetWWW().bytes));
					else
						offlineBundleFailed = true;
					
					// Unloads any asset bundle held by the download together with its loaded
					// objects, after its bytes have been added.
					if (fileData.GetWWW().assetBundle != null)
						fileData.GetWWW().assetBundle.Unload(true);
				}
			}
		}
		else
			offlineBundleFailed = true;
	}
	
	private bool IsCurrentLanguageFolder(string path)
	{
		// Paths outside a "languages/" folder always pass; inside one, only the current language's
		// subfolder passes.
		return (!path.Contains("languages/") || path.Contains("languages/" + app.manager.languageId + "/"));
	}
	
	public virtual IEnumerator SaveContainer(GalvoDex3DContainer _container)
	{
		// This loading key is cleared on both exits, the failure path and the success path.
		app.manager.SetLoading("SavingOfflineContainer");
		
		// Loads a missing icon before the container's image is taken into the OfflineContainer.
		if (_container.iconImage == null)
			yield return StartCoroutine_Auto(app.model.LoadImage(_container, null, ImageType.icon));
		
		DateTime date = (app.manager.galvodexLoginInfo.IsPremiumUser()) ? app.manager.galvodexLoginInfo.subscriptionExpirationDate : DateTime.MinValue;
		
		// Carries the current language id and an empty OfflineBundle that GetOfflineBundle fills
		// in place.
		OfflineContainer container = new OfflineContainer(_container.GetImage(), new TextsStruct(_container.title, _container.description, _container.lexikonID, _container.sceneId, app.manager.languageId, date), new OfflineBundle());
		
		string url = PrepareUrlForDownloads(_container);
		
		yield return StartCoroutine_Auto(GetOfflineBundle(container, _container, url));
		
		// On failure nothing is added to the list or saved, and no success toast is shown.
		if (offlineBundleFailed)
		{
			app.manager.SetLoading(false, "SavingOfflineContainer");
			yield break;
		}
		
		containers.Add(container);
		
		// Saving runs as its own coroutine and is not awaited, so the loading state clears and the
		// toast appears before it finishes.
		StartCoroutine(OfflineDataManager.Save(container, this));
		
		app.manager.SetLoading(false, "SavingOfflineContainer");
		
		app.utilities.PopToast("offline_download_success", 3);
	}
	
	private string PrepareUrlForDownloads(GalvoDex3DContainer container)
	{
		return (app.server.CreateUrl(true) + "/elnono3D/" + container.categoryPath + "/" + container.sceneId);
	}
	
	private string PrepareUrlForBundleDownloads(string baseUrl, GalvoDex3DContainer container)
	{
		return (baseUrl + "/bundle/" + RenderPlayer.renderPlayer.GetPlatformFromPlayerMode(RenderPlayer.renderPlayer.playerMode) + "/MainBundle/");
	}
	
	public virtual void LoadOfflineMainPage()
	{
		StartCoroutine_Auto(LoadOfflineMainPage(true));
	}
	
	public virtual IEnumerator LoadOfflineMainPage(bool activateOfflineMode)
	{
		// The instance flag follows the argument, while the global offline flag is set to true
		// either way.
		offlineModeActivated = activateOfflineMode;
		kGlobals.offlineModeActive = true;
		
		app.manager.SetLoading("OfflineMainPage");
		
		containers = new List<OfflineContainer>();
		
		yield return StartCoroutine(LoadOfflineContainers(containers));
		
		// True builds the page from the stored texts and images; false only hands scene and
		// lexikon ids to the model to build normal containers.
		if (offlineModeActivated)
		{
			app.views.DestroyHoldersChildrens();
			
			yield return StartCoroutine(app.views.SetView(app.views.GetViewByType(ViewType.list)));
			yield return StartCoroutine(CreateOfflineMainPage(containers));
		}
		else
		{
			var infos = new ContainerInfo[0];
			
			foreach (OfflineContainer container in containers)
			{
				// Builds one ContainerInfo per saved container, keeping the list's order.
				infos = infos.Concat(new ContainerInfo[] { new ContainerInfo(container.texts.sceneID, container.texts.lexikonID) }).ToArray();
			}
			
			yield return StartCoroutine(app.views.SetView(app.views.GetViewByType(ViewType.list)));
			yield return StartCoroutine(app.manager.Reset(true));
			yield return StartCoroutine(app.model.NewContainers(infos));
		}
		
		// Clears a pending "Internet" loading state, if any, so it does not outlast the page load.
		if (app.manager.IsLoading("Internet"))
			app.manager.SetLoading(false, "Internet");
		
		app.manager.SetLoading(false, "OfflineMainPage");
	}
	
	private IEnumerator LoadOfflineContainers(List<OfflineContainer> containers)
	{
		// Loading itself is synchronous; the coroutine only yields one frame afterwards.
		foreach (OfflineContainer container in OfflineDataManager.LoadContainers(this))
		{
			containers.Add(container);
		}
		
		yield return null;
	}
	
	private IEnumerator CreateOfflineMainPage(List<OfflineContainer> containers)
	{
		yield return StartCoroutine(app.manager.Reset(true));
		
		app.controller.SetAdvertisementContainer(AdvertisementType.premium);
		
		foreach (OfflineContainer container in containers)
		{
			// Each container is created in its own coroutine without waiting, so ShowMore and
			// ScrollToTop run before they finish.
			StartCoroutine_Auto(CreateOfflineContainer(container));
		}
		
		app.controller.ShowMore(false);
		app.header.ScrollToTop();
		
		yield return null;
	}
	
	private IEnumerator CreateOfflineContainer(OfflineContainer container)
	{
		Sprite sprite = null;
		GalvoDex3DContainer container3D = new GalvoDex3DContainer(String.Empty, container.texts.title, container.texts.description, false, container.texts.lexikonID, container.texts.sceneID, String.Empty);
		
		if (container.image != null)
		{
			// Crops a centered square of side height: a 300×200 image gives x = (300−200)/2 = 50
			// and a 200×200 rect.
			sprite = Sprite.Create(container.image, new Rect((container.image.width - container.image.height) / 2, 0, container.image.height, container.image.height), new Vector2(0.5f, 0.5f));
		}
		else
			Debug.Log("Üres az image!!!");
		
		Debug.Log(container.texts.sceneID + " lejár: " + container.texts.dateUntilValid);
		
		yield return StartCoroutine(app.model.CreateContainer(container3D, String.Empty, -1, sprite));
	}
	
	public virtual void ShowOfflineDialog()
	{
		app.utilities.PopToast("offline_warning", 3);
	}
	
	public virtual bool IsPanelAllowed(string name)
	{
		foreach (var allowedName in allowedPanelNames)
		{
			if (name == allowedName)
				return (true);
		}
		
		return (false);
	}
	
	public virtual IEnumerator DeleteContainer(GalvoDex3DContainer _container)
	{
		var dateUntilValid = (app.manager.galvodexLoginInfo.IsPremiumUser()) ? app.manager.galvodexLoginInfo.subscriptionExpirationDate : DateTime.MinValue;
		OfflineContainer container = new OfflineContainer(_container.GetImage(), new TextsStruct(_container.title, _container.description, _container.lexikonID, _container.sceneId, dateUntilValid));

		// The stored copy is deleted in an unawaited coroutine; only the first list entry with
		// this sceneID is removed.
		StartCoroutine(OfflineDataManager.DeleteContainer(container, this));

		OfflineContainer containerToDelete = null;

		foreach (OfflineContainer cont in containers)
		{
			if (cont.texts.sceneID == _container.sceneId)
			{
				containerToDelete = cont;
				break;
			}
		}
		
		if (containerToDelete != null)
			containers.Remove(containerToDelete);
		
		app.utilities.PopToast("offline_delete_success", 3);
		
		yield return null;
	}
	
	public virtual bool HasAccess(GalvoDex3DContainer _container)
	{
		foreach (OfflineContainer container in containers)
		{
			if (container.texts.sceneID == _container.sceneId)
			{
				// The first entry with this sceneID decides; a non-premium save has
				// DateTime.MinValue, so it returns false. No entry also gives false.
				return container.texts.dateUntilValid > DateTime.Now;
			}
		}

		return false;
	}
}
