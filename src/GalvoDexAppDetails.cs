/*
 * Fills the details sheet for one project container. StartDetailsLoading runs one setup at a time.
 * It stores a copy of the container and runs SetupDetails, which downloads the main image, sets
 * the texts and the play and favourite state, and fetches the db init. From the db init it derives
 * extras flags and the screenshot titles, then loads the screenshots into carousel holders and
 * builds the related list. The coroutines report progress through the screenshots and relateds
 * flags of loading, and Update calls LoadingDone once both are set. Reopening the same container
 * in the same language skips the reload. The favourite, played and offline buttons then act on the
 * stored copy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using RenderSharp;
using Debug = RenderSharp.Debug;

[Serializable]
public class GalvoDexAppDetails : MonoBehaviour
{
	/// <summary>
	/// When false, the screenshots flag is released early once the loop index exceeds
	/// coruselImageLoadingTreshold. With 3, that happens from the fifth image on.
	/// </summary>
	public bool waitUntilScreenshotLoadingFinished;
	public int coruselImageLoadingTreshold = 3;

	[Space(10)]
	public bool waitUntilRelatedLoadingFinished;
	public int relatedLoadingTreshold = 5;
	public int relatedNumber = 10;
	[Space(10)] 
	public GalvoDex3DContainer[] currentRelatedContainers = new GalvoDex3DContainer[ 0];

	[Space(10)] 
	public bool keywordSearchActive;
	
	/// <summary>
	/// Carousel slots, one per screenshot title. ClearScreenshots resizes this array and
	/// ClearScreenshotHolders compacts out destroyed entries.
	/// </summary>
	private ScreenshotHolder[] screenshotHolders;
	/// <summary>
	/// The copy made in StartDetailsLoading. Play, share, favourite and offline actions read it,
	/// and IsTheSameContainer compares against it.
	/// </summary>
	private GalvoDex3DContainer detailsContainer;
	private GameObject keywordsHolder;
	private ScrollRect coruselScroll;
	private ScrollRect extrasScroll;
	private ScrollRect relatedsScroll;
	private string related_container_prefab_path = "Prefabs/Containers/projectContainer_list_basic";
	private string related_container_prefab_path_tablet = "Prefabs/Containers/projectContainer_list_tablet_basic";
	private string keyword_prefab_path = "Prefabs/KeywordHolder";

	private DetailsLoadingStruct loading = new DetailsLoadingStruct();
	/// <summary>
	/// Armed when a load starts so that Update fires LoadingDone only once per load.
	/// </summary>
	private bool checkLoading;
	/// <summary>
	/// Blocks overlapping loads. A hard ResetDetails clears it mid-load, which also stops the sheet
	/// from being opened when that load finishes.
	/// </summary>
	private bool detailsSetupRunning;
	private bool rtlized;
	/// <summary>
	/// Lets a language change force a reload even for the same container.
	/// </summary>
	private string lastDetailsLanguage = String.Empty;
	
	public GameObject title;
	public GameObject description;
	public GameObject play;
	public GameObject played;
	
	public virtual void Start()
	{
		if (typeof(app) != null && app.om)
		{
			coruselScroll = app.om.GetObject("Corusel").GetComponent<ScrollRect>();
			extrasScroll = app.om.GetObject("ExtrasScroll").GetComponent<ScrollRect>();
			relatedsScroll = app.om.GetObject("RelatedsScroll").GetComponent<ScrollRect>();
			keywordsHolder = app.om.GetObject("KeywordsHolder");
		}
	}

	public virtual void Update()
	{
		// Polled every frame, because the two flags are set by separate coroutines in no fixed
		// order.
		if (checkLoading && loading.relateds && loading.screenshots)
		{
			checkLoading = false;
			loading.LoadingDone();
		}
	}

	public virtual void TransitionInFinishedDetailsSheet()
	{
		// In right-to-left layouts the horizontal lists start at their right end (1) instead of
		// the left (0).
		if (app.language.isRTL)
		{
			extrasScroll.horizontalNormalizedPosition = 1;
			coruselScroll.horizontalNormalizedPosition = 1;
		}
		else
		{
			extrasScroll.horizontalNormalizedPosition = 0;
			coruselScroll.horizontalNormalizedPosition = 0;
		}

		if (detailsContainer != null) SetDetailsTexts(detailsContainer);
	}

	public virtual void TransitionOutFinishedDetailsSheet()
	{
		// Kept when a keyword search is active, so that search can still use the container.
		if (!keywordSearchActive) detailsContainer = null;
	}

	public virtual void CallDetailsLoading(GalvoDex3DContainer container)
	{
		StartCoroutine(StartDetailsLoading(container));
	}

	/// <summary>
	/// A second call while a setup is running is silently ignored.
	/// </summary>
	public virtual IEnumerator StartDetailsLoading(GalvoDex3DContainer container)
	{
		if (!detailsSetupRunning)
		{
			detailsSetupRunning = true;
			loading.Clear();
			checkLoading = true;

			app.manager.SetLoading("Details");
			// Must be computed before detailsContainer is replaced, since it compares against the
			// previous container.
			bool same = IsTheSameContainer(container);
			// Only the constructor values are copied. Extras flags, screenshot titles and images
			// are later written onto the argument container, not onto this copy.
			detailsContainer = new GalvoDex3DContainer(container.extraItemName, container.title, container.description,
				container.isFree, container.lexikonID, container.sceneId, container.categoryPath);
			yield return StartCoroutine(SetupDetails(container, loading, same));

			// Opens the sheet only if it is not already open and no hard reset happened during the
			// load.
			if (!app.panels.IsPanelActive("DetailsSheet") && detailsSetupRunning)
				app.panels.PanelTransitionByName("DetailsSheet", true);

			detailsSetupRunning = false;
		}
	}
	
	public virtual void CloseDetailsSheet()
	{
		ResetDetails(true);
	}

	private void ResetDetails()
	{
		ResetDetails(false);
	}

	/// <summary>
	/// Stops horizontal motion and rewinds all three lists. A hard reset also ends the running
	/// setup and clears the loading flags.
	/// </summary>
	private void ResetDetails(bool hard)
	{
		coruselScroll.velocity = new Vector2(0, coruselScroll.velocity.y);
		extrasScroll.velocity = new Vector2(0, extrasScroll.velocity.y);
		relatedsScroll.velocity = new Vector2(0, relatedsScroll.velocity.y);
		
		coruselScroll.horizontalNormalizedPosition = 0;
		extrasScroll.horizontalNormalizedPosition = 0;
		relatedsScroll.verticalNormalizedPosition = 1;

		if (hard)
		{
			detailsSetupRunning = false;
			loading.Clear();
			if (!keywordSearchActive) detailsContainer = null;
		}
	}

	private IEnumerator SetupDetails(GalvoDex3DContainer container, DetailsLoadingStruct loading, bool sameContainer)
	{
		ResetDetails();
		
		// A full rebuild happens for a different container or a changed language. Otherwise both
		// flags are set at once, which lets Update finish the load immediately.
		if (!sameContainer || lastDetailsLanguage != app.manager.languageId)
		{
			keywordSearchActive = false;
			lastDetailsLanguage = app.manager.languageId;
			yield return StartCoroutine(SetDetailsMainImage(container));
			SetDetailsTexts(container);
			SetDetailsPlay(container);
			SetDetailsFavorite(container);
			yield return StartCoroutine(app.model.GetDbInitOfContainer(container));
			CheckOfflineStatus();

			// Without a db init there are no extras or screenshots, so the screenshots flag is set
			// right away to avoid blocking LoadingDone.
			string dbInit = app.model.GetLastDownloadedDbInit();
			if (dbInit != null)
			{
				yield return StartCoroutine(GetAndSetDetailsExtrasInfoFromDbInit(dbInit, container));
				yield return StartCoroutine(GetDetailsScreenshotTitlesFromDbInit(
					JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(dbInit)), container));

				// Screenshot loading is started without waiting for it, so the related list loads
				// at the same time. That coroutine sets the screenshots flag itself.
				if (container.screenshotTitleArray.Length > 0)
					StartCoroutine(LoadAndSetupScreenshotImages(container, loading));
				else
				{
					Debug.Log("Hiba: üres a screenshot titles");
					loading.screenshots = true;
				}
			}
			else loading.screenshots = true;
				
			RTLize(app.language.isRTL);
			
			yield return StartCoroutine(GetAndSetRelateds(container, loading));
		}
		else
		{
			loading.relateds = true;
			loading.screenshots = true;
		}
	}

	/// <summary>
	/// Plain substring tests on the raw text, so a key or value anywhere in it counts. "narranim"
	/// turns on animation, narration and their combination together.
	/// </summary>
	private IEnumerator GetAndSetDetailsExtrasInfoFromDbInit(string dbinit, GalvoDex3DContainer container)
	{
		string dbText = dbinit;

		if (dbText.Contains("narration")) container.narration = true;
		if (dbText.Contains("animation")) container.animations = true;
		if (dbText.Contains("narranim"))
		{
			container.animAndNar = true;
			container.animations = true;
			container.narration = true;
		}
		if (dbText.Contains("walking")) container.walk = true;
		if (dbText.Contains("quizgame")) container.exercise = true;
		if (dbText.Contains("othergame")) container.game = true;

		yield return StartCoroutine(SetDetailsExtrasInfo(container));
	}
	
	private IEnumerator SetDetailsExtrasInfo(GalvoDex3DContainer container)
	{
		if (typeof(app) != null && app.om)
		{
			var holder = app.om.GetObject("ExtrasNewContent");
			bool isTablet = app.utilities.IsDeviceTablet();
			// The width per child is measured before any child is hidden, so the new width is the
			// active count times that share. For example, 600 wide with 6 children gives 100 each,
			// and 4 active children give 400.
			float holderSizePerChild = holder.GetComponent<RectTransform>().rect.width / holder.transform.childCount;

			SetObjectActiveState("Details Extras Free", container.isFree);
			// The VR entry is hidden on tablets. Its icon is always drawn in the active colour.
			SetObjectActiveState("Details Extras VR", !isTablet);

			SetObjectIconColor("Details Extras Animation", container.animAndNar);
			SetObjectIconColor("Details Extras VR", true);
			SetObjectIconColor("Details Extras Walk", container.walk);
			SetObjectIconColor("Details Extras Exercises", container.exercise);
			SetObjectIconColor("Details Extras Game", container.game);

			int active = 0;

			for (int i = 0; i < holder.transform.childCount; i++) 
				if (holder.transform.GetChild(i).gameObject.activeInHierarchy) active++;
			
			float targetWidth = active * holderSizePerChild;
			holder.GetComponent<RectTransform>().sizeDelta = new Vector2(targetWidth, holder.GetComponent<RectTransform>().sizeDelta.y);
			
		}
		else Debug.LogError("Nincs meg az Object Manager");

		yield return null;
	}

	private void SetObjectActiveState(string name, bool isActive)
	{
		if (typeof(app) != null && app.om)
		{
			GameObject obj = app.om.GetObject(name);
			if (obj != null) obj.SetActive(isActive);
		}
	}

	private void SetObjectIconColor(string name, bool isActive)
	{
		if (typeof(app) != null && app.om)
		{
			GameObject obj = app.om.GetObject(name);
			if (obj != null)
			{
				for (int i = 0; i < obj.transform.childCount; i++)
				{
					if (obj.transform.GetChild(i).gameObject.GetComponent<Image>())
						obj.transform.GetChild(i).gameObject.GetComponent<Image>().color = GetColorByBool(isActive);
					
					if (obj.transform.GetChild(i).gameObject.GetComponent<Text>())
						obj.transform.GetChild(i).gameObject.GetComponent<Text>().color = GetColorByBool(isActive);
				}
			}
		}
	}

	private Color32 GetColorByBool(bool b)
	{
		// Grey for inactive features and light blue for active ones.
		if (!b) return new Color32(164, 164, 164, 255);
		else return new Color32( 45, 209, 252, 255);
	}

	/// <summary>
	/// The titles are the keys of "controlButtons" in enumeration order. If an exception occurs,
	/// the titles collected so far are still kept. The method returns an empty enumerator, so the
	/// caller's yield completes at once.
	/// </summary>
	private IEnumerator GetDetailsScreenshotTitlesFromDbInit(JsonData dbinit, GalvoDex3DContainer container)
	{
		JsonData screenshots = null;
		string[] titleArray = new string[0];
		int count = 0;

		try
		{
			if (kJson.JsonContainsKey(dbinit, "controlButtons"))
			{
				screenshots = dbinit["controlButtons"];
				titleArray = new string[0];
				count = 0;

				if (screenshots != null)
				{
					int j = 0;
					IEnumerator enumerator = UnityRuntimeServices.GetEnumerator((object) screenshots);

					while (enumerator.MoveNext())
					{
						KeyValuePair<string, JsonData> kvp = (KeyValuePair<string, JsonData>) enumerator.Current;
						titleArray = (string[]) RuntimeServices.AddArrays(typeof (string), titleArray, new string[] { kvp.Key });
						j++;
					}
				}
			}
		}
		catch (Exception e)
		{
			Debug.Log(e);
		}
		
		container.screenshotTitleArray = titleArray;

		if (typeof(app) != null && app.om)
			app.om.GetObject("CoruselHolder").SetActive( (titleArray.Length >= 1) );

		return UnityRuntimeServices.EmptyEnumerator;
	}

	private IEnumerator LoadAndSetupScreenshotImages(GalvoDex3DContainer container, DetailsLoadingStruct loading)
	{
		ScreenshotDownloadStruct[] downloads = new ScreenshotDownloadStruct[0];
		container.coruselImages = new Sprite[0];

		// Includes inactive holders, so slots hidden earlier are reused.
		screenshotHolders = gameObject.GetComponentsInChildren<ScreenshotHolder>(true);
		yield return StartCoroutine(ClearScreenshots(container.screenshotTitleArray.Length, downloads));

		// Title i is paired with holder i. ClearScreenshots has just made the holder count equal
		// the title count.
		for (var i = 0; i < container.screenshotTitleArray.Length; i++)
		{
			downloads = (ScreenshotDownloadStruct[]) RuntimeServices.AddArrays(
				typeof (ScreenshotDownloadStruct), downloads,
				new ScreenshotDownloadStruct[] {new ScreenshotDownloadStruct(container.screenshotTitleArray[i], screenshotHolders[i])});
		}

		yield return StartCoroutine(LoadAndSetScreenshotImages(container, downloads, loading));
		StartCoroutine(SetHolderSize(app.om.GetObject("CoruselHolder"), downloads));
	}
	
	/// <summary>
	/// Grows or shrinks the holder set to screenshotCount, then resets every slot to the
	/// placeholder sprite and light grey tint. For example, with 5 holders and 3 titles, indices 4
	/// and 3 are destroyed.
	/// </summary>
	private IEnumerator ClearScreenshots(int screenshotCount, ScreenshotDownloadStruct[] downloads)
	{
		if (typeof(app) != null && app.om)
		{
			GameObject coruselHolder = app.om.GetObject("CoruselHolder");
			ScreenshotHolder[] holders = screenshotHolders;
			GameObject screenshotPrefab = (GameObject) Resources.Load("Prefabs/CoruselImage", typeof(GameObject));

			if (screenshotCount < holders.Length)
			{
				for (var i = holders.Length - 1; i >= screenshotCount; --i)
					Destroy(holders[i].gameObject);
			}
			else if (screenshotCount > holders.Length)
			{
				while (screenshotCount > holders.Length)
				{
					//creates new screenshot holders
					GameObject temp = (GameObject) Instantiate(screenshotPrefab);
					temp.transform.SetParent(coruselHolder.transform, false);
					temp.transform.localScale = new Vector3(1, 1, 1);
					holders = (ScreenshotHolder[])RuntimeServices.AddArrays(
						typeof(ScreenshotHolder), holders, new ScreenshotHolder[] { temp.GetComponent<ScreenshotHolder>()});
				}
			}

			screenshotHolders = holders;
			// Called here with the still-empty downloads array, so the carousel width becomes zero
			// until later calls count the loaded sprites.
			StartCoroutine(SetHolderSize(coruselHolder, downloads));
			
			// az újonnan létrehozott screenshot holdereknek cserélnie kell a képet:
			for (var i = 0; i < screenshotHolders.Length; i++)
			{
				var image = screenshotHolders[i].GetComponent<Image>();
				image.color = new Color(0.87f, 0.87f, 0.87f);
				image.sprite = Resources.Load("Sprites/Other/ph1") as Sprite;
			}
		}
		else Debug.LogError("Nincs meg az object manager");

		return UnityRuntimeServices.EmptyEnumerator;
	}

	/// <summary>
	/// Counts sprites that loaded and did not fail. Cells take the carousel height and the prefab's
	/// aspect ratio, and each cell gets 5 units of extra width. Example: height 200 and a 300×200
	/// prefab give 300×200 cells, and 4 loaded images give 4×300+20 = 1220.
	/// </summary>
	private IEnumerator SetHolderSize(GameObject coruselHolder, ScreenshotDownloadStruct[] downloads)
	{
		yield return StartCoroutine(ClearScreenshotHolders());
		 
		int count = 0;
		
		for (int i = 0; i < downloads.Length; i++)
			if (downloads[i].sprite != null && !downloads[i].failed) count++;

		GameObject prefab = (GameObject) Resources.Load("Prefabs/CoruselImage", typeof(GameObject));
	
		float aspectRatio = prefab.GetComponent<RectTransform>().rect.width / prefab.GetComponent<RectTransform>().rect.height;
		Vector2 gridSize = new Vector2(0, 0);
		gridSize.y = app.om.GetObject("Corusel").GetComponent<RectTransform>().rect.height;
		gridSize.x = gridSize.y * aspectRatio;

		float targetWidth = count * gridSize.x + 5 * count;

		coruselHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(targetWidth, coruselHolder.GetComponent<RectTransform>().sizeDelta.y);
		coruselHolder.GetComponent<GridLayoutGroup>().cellSize = gridSize;
	}
	
	private IEnumerator LoadAndSetScreenshotImages(GalvoDex3DContainer container,
		ScreenshotDownloadStruct[] downloads, DetailsLoadingStruct loading)
	{
		container.coruselImages = new Sprite[0];
		
		if (typeof(app) != null && app.manager)
		{
			var baseUrl = app.server.CreateUrl(true) + "/" + container.screenshotFolder + "/";
			
			for (int i = 0; i < downloads.Length; i++)
			{
				//nem kell az összes betöltésére várni, elindítjuk korábban is
				if (!waitUntilScreenshotLoadingFinished && i > coruselImageLoadingTreshold
					&& !app.language.isRTL)
				{ 
					StartCoroutine(SetHolderSize(app.om.GetObject("CoruselHolder"), downloads));
					loading.screenshots = true;
				}

				string url = baseUrl + downloads[i].title + ".jpg";
				DownloadStruct download = RenderPlayer.downloadManager.CreateDownload(url);

				yield return StartCoroutine(download.WaitForDownload());

				if (string.IsNullOrEmpty(download.error))
				{
					if (download.texture)
					{
						var texture = download.texture;
						texture.wrapMode = TextureWrapMode.Clamp;

						Sprite createdSprite = null;

						// Textures not exactly 980×610 are rescaled in place before the sprite is
						// built.
						if (texture.width == 980 && texture.height == 610)
						{
							createdSprite = Sprite.Create(
								texture,
								new Rect(0, 0, texture.width, texture.height),
								new Vector2(0.5f, 0.5f));
						}
						else
						{
							TextureScale.Bilinear(texture, 980, 610);
							createdSprite = Sprite.Create(
								texture,
								new Rect(0, 0, texture.width, texture.height),
								new Vector2(0.5f, 0.5f));
						}

						downloads[i].sprite = createdSprite;

						// An entry is added on success and on a missing texture, but not on a
						// download error. Indices in coruselImages can therefore drift from the
						// title order.
						container.coruselImages = (Sprite[])RuntimeServices.AddArrays(
							typeof (Sprite), container.coruselImages, new Sprite[] {createdSprite});
						
						StartCoroutine(SetScreenshot(downloads[i], true));
					}
					else
					{
						container.coruselImages = (Sprite[])RuntimeServices.AddArrays(
							typeof (Sprite), container.coruselImages, new Sprite[] {new Sprite()});
						
						StartCoroutine(SetScreenshot(downloads[i], false));
						Debug.LogWarning("Nincs meg a textúra");
					}
				}
				else
				{
					StartCoroutine(SetScreenshot(downloads[i], false));
					Debug.Log("Hiba a letöltésben");
				}
			}

			// Set again after the loop in case the early release never happened.
			loading.screenshots = true;
		}
		else Debug.Log("Nincs meg a manager");
	}

	/// <summary>
	/// A failed slot is destroyed and marked failed, so SetHolderSize stops counting it. The holder
	/// list is then compacted. A loaded slot gets its sprite and normal scale.
	/// </summary>
	private IEnumerator SetScreenshot(ScreenshotDownloadStruct download, bool loadingSuccesfull)
	{
		if (download == null || download.sprite == null || !loadingSuccesfull)
		{
			Destroy(download.holder.gameObject);
			download.failed = !loadingSuccesfull;
			yield return StartCoroutine(ClearScreenshotHolders());
		}
		else
		{
			download.holder.gameObject.GetComponent<Image>().sprite = download.sprite;
			download.holder.gameObject.transform.localScale = new Vector3(1, 1, 1);
		}
	}
	
	private void SetDetailsTexts(GalvoDex3DContainer container)
	{
		if (typeof(app) != null)
		{
			app.texts.SetTextBasedOnReadingDirection(container.title, title.GetComponent<Text>(), true);
			app.texts.SetTextBasedOnReadingDirection(container.description, description.GetComponent<Text>(), true);
		}
		else Debug.LogError("Nincs meg az object manager");
	}

	/// <summary>
	/// played holds space-separated "sceneId#lexikonID" tokens, such as "12#7 15#3". The else
	/// belongs to the inner if, so nothing changes when the app checks fail.
	/// </summary>
	private void SetDetailsPlay(GalvoDex3DContainer container)
	{
		if (typeof(app) != null && app.controller && app.om)
			if ( m3DStatic.ArrayContains(app.controller.played.Split(' '), container.sceneId + "#" + container.lexikonID))
			{
				play.SetActive(false);
				played.SetActive(true);
			}
		else
			{
				play.SetActive(true);
				played.SetActive(false);
			}	
	}

	/// <summary>
	/// Adds the token only once. Trim removes the leading space when the list was empty. The result
	/// is saved to the preferences.
	/// </summary>
	private void DetailsAddToPlayed()
	{	
		if( (typeof(app) != null && app.om) && (app.controller) )
			if ( !m3DStatic.ArrayContains(app.controller.played.Split(' '), detailsContainer.sceneId + "#" + detailsContainer.lexikonID))
			{
				play.SetActive(false);
				played.SetActive(true);

				app.controller.played += " " + detailsContainer.sceneId + "#" + detailsContainer.lexikonID;
				app.controller.played = app.controller.played.Trim();

				UserData newData = app.prefs.GetData();
				newData.played = app.controller.played;
				app.prefs.SetData(newData);
			}
	}
	
	private void SetDetailsFavorite(GalvoDex3DContainer container)
	{	
		if( typeof(app) != null && app.om )
		{
			Image image = app.om.GetObject("FavoriteImage").GetComponent<Image>();
			
			// A favourite shows in orange, otherwise in grey.
			if (m3DStatic.ArrayContains(app.controller.favorites.Split(' '), container.sceneId + "#" + container.lexikonID))
			{
				image.color = new Color32(252, 154, 38, 255);
			}
			else
			{
				image.color = new Color32(164, 164, 164, 255);
			}
		}
	}

	/// <summary>
	/// Crops the centre of the downloaded image to the aspect ratio of the MainImage rect. For
	/// example, 960×540 with aspect 1.0 gives x = 480−270 = 210 and a 540×540 rect. Sprite.Create
	/// rejects a rect outside the texture, and the catch logs that case.
	/// </summary>
	private IEnumerator SetDetailsMainImage(GalvoDex3DContainer container)
	{
		if (typeof(app) != null && app.manager && app.om)
		{
			var url = app.server.CreateUrl(true) + "/" + container.sceneFolder + "/960.jpg";
			DownloadStruct data = RenderPlayer.downloadManager.CreateDownload(url);

			yield return StartCoroutine(data.WaitForDownload());

			if (string.IsNullOrEmpty(data.error) )
			{
				if (data.texture)
				{
					Image mainImage = app.om.GetObject("MainImage").GetComponent<Image>();
					var texture = data.texture;
					var aspectRatio = mainImage.rectTransform.rect.width/mainImage.rectTransform.rect.height;
					var newRect = new Rect(texture.width*0.5f-texture.height*aspectRatio*0.5f,0,texture.height*aspectRatio,texture.height);
					texture.wrapMode = TextureWrapMode.Clamp;

					try { mainImage.sprite = Sprite.Create(texture, newRect, new Vector2(0.5f, 0.5f)); }
					catch(Exception e) { Debug.Log("Nem sikerült spriteot kreálni : " + e); }
				}
				else Debug.LogError("Nincs meg a textúra");
			}
			else Debug.LogError("Hiba a letöltésben");
		}
		else Debug.LogError("Nincs meg a manager");
	}

	/// <summary>
	/// Fetches the related list first, stores it in currentRelatedContainers and then builds the UI
	/// from it.
	/// </summary>
	private IEnumerator GetAndSetRelateds(GalvoDex3DContainer container, DetailsLoadingStruct loading)
	{
		GalvoDex3DContainerStack stack = new GalvoDex3DContainerStack(new GalvoDex3DContainer[0]);
		yield return StartCoroutine(GetRelatedContainers(stack, container));
		currentRelatedContainers = stack.containers;
		yield return StartCoroutine(SetRelatedContainers(stack, container, loading));
	}

	private IEnumerator GetRelatedContainers(GalvoDex3DContainerStack stack, GalvoDex3DContainer container)
	{
		
		if (typeof(app) != null && app.manager)
		{
		
			var urlPostfix = "?acmd=related_json&azon=" + container.sceneId + "&lang_id=" +
			                 LanguageData.GetUppercaseLanguageId(app.manager.languageId);
			var url = app.server.CreateUrl(true) + "/" + "lexikon.php" + urlPostfix;
			DownloadStruct data = RenderPlayer.downloadManager.CreateDownload(url);

			yield return StartCoroutine(data.WaitForDownload());

			if (string.IsNullOrEmpty(data.error) && !kUtils.StringEmpty(data.text))
			{
				JsonData json = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(data.text));

				KeyValuePair<string, JsonData> kvp = new KeyValuePair<string, JsonData>();
				int i = 0;
				IEnumerator enumerator = UnityRuntimeServices.GetEnumerator((object) json);
				while (enumerator.MoveNext())
				{
					kvp = (KeyValuePair<string, JsonData>) enumerator.Current;
					// Each JSON entry has its key used as sceneId and its url used as the name.
					// The lexikonID is the url's last hyphen-separated part, for example "a-b-42"
					// gives "42".
					stack.containers = (GalvoDex3DContainer[]) RuntimeServices.AddArrays(
						typeof (GalvoDex3DContainer), stack.containers,
						new GalvoDex3DContainer[] {
							new GalvoDex3DContainer(
								kJson.JsonToString(kvp.Value["url"]),
								kJson.JsonToString(kvp.Value["title"]),
								kJson.JsonToString(kvp.Value["description"]),
								kJson.JsonToBoolean(kvp.Value["isFree"]),
								kJson.JsonToString(kvp.Value["url"]).Split("-"[0])[kJson.JsonToString(kvp.Value["url"]).Split("-"[0]).Length - 1],
								kJson.JsonToString((JsonData) kvp.Key),
								kJson.JsonToString(kvp.Value["category"])
							)});
					i++;
				}
			}
		}
	}
	
	private IEnumerator SetRelatedContainers(GalvoDex3DContainerStack stack, GalvoDex3DContainer container, DetailsLoadingStruct loading)
	{
		GameObject relatedHolder = app.om.GetObject("RelatedsHolder");
		
		// In list view, or in tablet mode, the grid uses the active view's cell size override.
		if(app.views.activeView.type == ViewType.list || app.views.activeView.type == ViewType.tablet && app.views.tabletModeEnabled)
			relatedHolder.GetComponent<GridLayoutGroup>().cellSize = app.views.activeView.gridSizeOverride;
			
		if (relatedHolder)
		{
			if (relatedHolder.transform.childCount > 0) GalvoDexAppUtils.DestroyAllChildren(relatedHolder);
			
			if (stack.containers.Length > 0)
			{
				// The list is capped at relatedNumber. For example, 14 results with relatedNumber
				// 10 build 10 items.
				int iterator = stack.containers.Length;
				
				if (stack.containers.Length >= relatedNumber) iterator = relatedNumber;
				
				GameObject prefab = null;

				// Phones, and tablets outside tablet mode, use the basic list prefab. Tablet mode
				// uses the tablet prefab.
				if(!app.views.IsDeviceTablet() || (app.views.IsDeviceTablet() && !app.views.tabletModeEnabled))
					prefab = (GameObject) Resources.Load(related_container_prefab_path, typeof(GameObject));
				else if(app.views.tabletModeEnabled)
					prefab = (GameObject) Resources.Load(related_container_prefab_path_tablet, typeof(GameObject));
				
				for (var i = 0; i < iterator; i++)
				{
					//nem kell az összes betöltésére várni, elindítjuk korábban is
					if (!waitUntilRelatedLoadingFinished && i > relatedLoadingTreshold) loading.relateds = true;
					
					GameObject temp = (GameObject) Instantiate(prefab);
					temp.transform.SetParent(relatedHolder.transform, false);
					temp.transform.localScale = new Vector3(1, 1, 1);

					GalvoDexAppProject project = temp.GetComponent<GalvoDexAppProject>();
					project.container = stack.containers[i];
					project.SetProjectTexts();
					
					// Each icon finishes loading before the next item is created, which is why the
					// early release exists.
					yield return StartCoroutine(app.model.LoadImage(project.container, project, ImageType.icon));
					
					project.SetImage();
				}
				
			}
		}
		// Also set when nothing was built, so LoadingDone is never blocked by an empty list.
		loading.relateds = true;
	}

	public virtual void DetailsPlay()
	{
		if (detailsContainer != null)
		{
			// The scene is marked as played before the access check runs.
			DetailsAddToPlayed();
			StartCoroutine(app.access.CheckSceneAccessForGalvodexApp(detailsContainer));
		}
		else Debug.LogError("Nincs konténer amit lejátszhatnánk");
	}

	public virtual void DetailsBackButton()
	{
		if (typeof(app) != null && app.panels && app.access) app.panels.PanelHistory();
		else Debug.LogError("Nincs meg a panels");
	}

	public virtual void DetailsShare()
	{
		if (typeof(app) != null && app.manager)
		{
			Debug.Log(detailsContainer.extraItemName + "megosztva");
			var url = app.server.CreateUrl() + "/" + app.manager.languageId + "/" + detailsContainer.extraItemName;
		}
		else Debug.LogError("Nincs manager");
	}

	public virtual void DetailsFavorite()
	{
		if (typeof(app) != null && app.controller && app.om)
		{
			Image image = app.om.GetObject("FavoriteImage").GetComponent<Image>();
			// Toggles membership with the same token format as played, updates the star colour and
			// then refreshes favourites everywhere.
			if (m3DStatic.ArrayContains(app.controller.favorites.Split(' '), detailsContainer.sceneId + "#" + detailsContainer.lexikonID))
			{
				app.controller.RemoveFavorite(detailsContainer.sceneId + "#" + detailsContainer.lexikonID);
				image.color = new Color32(164, 164, 164, 255);
			}
			else
			{
				app.controller.AddFavorite(detailsContainer);
				image.color = new Color32(252, 154, 38, 255);
			}
		}

		GalvoDexAppUtils.CheckFavorites();
	}

	/// <summary>
	/// Rebuilds the array without null entries. Unity's equality treats destroyed objects as null,
	/// so slots destroyed earlier are dropped.
	/// </summary>
	private IEnumerator ClearScreenshotHolders()
	{
		ScreenshotHolder[] holders = new ScreenshotHolder[0];

		foreach (ScreenshotHolder u in screenshotHolders)
			if (u != null) holders = (ScreenshotHolder[])RuntimeServices.AddArrays(typeof(ScreenshotHolder), holders,
				new ScreenshotHolder[] { u });
			
		screenshotHolders = holders;
		return UnityRuntimeServices.EmptyEnumerator;
	}

	private bool IsTheSameContainer(GalvoDex3DContainer container)
	{
		// Only lexikonID is compared.
		return ((detailsContainer != null) && (container.lexikonID == detailsContainer.lexikonID));
	}

	/// <summary>
	/// Swaps are applied only when the direction changes. Swapping twice restores the original
	/// order, so rtlized tracks the current state.
	/// </summary>
	private void RTLize(bool isRTL)
	{
		if (isRTL && !rtlized)
		{
			rtlized = true;
			
			SwitchObjectsInLayoutGroup(app.om.GetObject("ExtrasNewContent"));
			SwitchObjectsInLayoutGroup(app.om.GetObject("FunctionsHolder"));
		}
		else if (!isRTL && rtlized)
		{
			rtlized = false;
			
			SwitchObjectsInLayoutGroup(app.om.GetObject("ExtrasNewContent"));
			SwitchObjectsInLayoutGroup(app.om.GetObject("FunctionsHolder"));
		}
		
	}

	/// <summary>
	/// For each child with at least two children, the second moves to the front, so [icon, label]
	/// becomes [label, icon].
	/// </summary>
	private void SwitchObjectsInLayoutGroup(GameObject holder)
	{
		for (int i = 0; i < holder.transform.childCount; i++)
		{
			GameObject child = holder.transform.GetChild(i).gameObject;
			
			if (child.transform.childCount >= 2)
			{
 				var child2 = child.transform.GetChild(1);
				child2.SetAsFirstSibling();
			}
		}
	}

	public virtual void CheckOfflineStatus()
	{
		SetSavedIcon( app.offline.GetHasSavedContainer(detailsContainer) );
	}

	/// <summary>
	/// One button toggles: it saves when the container is not stored and deletes it otherwise, then
	/// updates the icons.
	/// </summary>
	public virtual void SaveForOfflineUseButton()
	{
		if (!app.offline.GetHasSavedContainer(detailsContainer))
			StartCoroutine(SaveForOfflineUse());
			
		else StartCoroutine(DeleteOfflineContainer());
	}

	private IEnumerator SaveForOfflineUse()
	{
		yield return StartCoroutine(app.offline.SaveContainer(detailsContainer));
		
		SetSavedIcon(true);
	}

	private IEnumerator DeleteOfflineContainer()
	{
		yield return  StartCoroutine(app.offline.DeleteContainer(detailsContainer));
		
		SetSavedIcon(false);
	}

	/// <summary>
	/// Only premium users with offline mode enabled see a button: delete when saved, download
	/// otherwise. Everyone else sees neither. statusSetFromCode mirrors the visibility on each
	/// button.
	/// </summary>
	private void SetSavedIcon(bool value)
	{
		bool m = true;
		
		GameObject download =
			app.om.GetObject("OfflineSaveButtonDownload", app.manager.gameObject);
		GameObject delete =
			app.om.GetObject("OfflineSaveButtonDelete", app.manager.gameObject);
		
		 GalvoDexAppSandwichMenuButton menuButtonDownload = null, menuButtonDelete = null;

		if (download != null && delete != null)
		{
			menuButtonDownload = download.GetComponent<GalvoDexAppSandwichMenuButton>();
			menuButtonDelete = delete.GetComponent<GalvoDexAppSandwichMenuButton>();
		}
		
		if (download != null && delete != null)
			if (app.manager.galvodexLoginInfo.IsPremiumUser() && app.offline.offlineModeEnabled == m)
			{
				if (value == m)
				{
					download.SetActive(false);
					menuButtonDownload.statusSetFromCode = TriBool.False;
					
					delete.SetActive(true);
					menuButtonDelete.statusSetFromCode = TriBool.True;
				}
				else
				{
					download.SetActive(true);
					menuButtonDownload.statusSetFromCode = TriBool.True;
					
					delete.SetActive(false);
					menuButtonDelete.statusSetFromCode = TriBool.False;
				}
			}
			else
			{
				download.SetActive(false);
				delete.SetActive(false);
				
				menuButtonDownload.statusSetFromCode = TriBool.False;
				menuButtonDelete.statusSetFromCode = TriBool.False;
			}
	}
}
