/*
 * Runs a 3D menu whose walls hold image objects for projects and categories, in both play mode and
 * the editor. In play mode, each frame it turns clicks into a raycast against the current camera,
 * moves menu cameras along rails, switches walls, and applies low-resolution preview images one
 * project at a time from a distance-ordered queue. In the editor, Update instead runs one-shot
 * actions flagged in data.edit and clears each flag after it runs. Scene, category and hierarchy
 * objects are found or created from a RenderPlayerMenuDataManager or from semicolon-separated text
 * assets. A wall change is detected by comparing currentWall with lastCurrentWall, and the camera
 * switch it causes is carried out on the next frame.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class Menu3DManager : MonoBehaviour {
	/// <summary>
	/// Holds the settings, the text assets read by CreateScenes, and the edit flags that the editor
	/// branch of Update polls and resets.
	/// </summary>
	public Menu3DManagerDataStruct data = new Menu3DManagerDataStruct();
	/// <summary>
	/// Rebuilt from the header row by CreateScenes. Rows then add references to these shared
	/// entries to each scene, instead of creating new ones.
	/// </summary>
	public Menu3DManagerLanguageStruct[] languages = new Menu3DManagerLanguageStruct[0];
	public Menu3DManagerIconStruct[] icons = new Menu3DManagerIconStruct[0];

	public Menu3DWall[] walls = new Menu3DWall[0];
	public Menu3DWall mainWall;
	/// <summary>
	/// Assigning a different wall here from any method is enough to start a switch, because Update
	/// compares it with lastCurrentWall on every frame.
	/// </summary>
	public Menu3DWall currentWall;

	public Menu3DFilterManager filter;

	public GameObject renderPlayerLauncher;

	/// <summary>
	/// One entry per Menu3DCategoryType value, built by CreateCategories. Lookups match the
	/// lower-cased type name against ids read from text or data.
	/// </summary>
	public Menu3DCategory[] categories = new Menu3DCategory[0];

	/// <summary>
	/// Filled only while empty, by InitMenu3DCategoryData, with one entry per synthetic category of
	/// the data manager.
	/// </summary>
	public Menu3DCategoryData[] categoryData = new Menu3DCategoryData[0];

	public Menu3DScene[] scenes = new Menu3DScene[0];

	public RenderPlayerMenuProjectData[] projects = new RenderPlayerMenuProjectData[0];
	public RenderPlayerMenuSyntheticCategoryData[] syntheticCategories = new RenderPlayerMenuSyntheticCategoryData[0];

	public Menu3DHierarchyMain[] mainHierarchyCategories = new Menu3DHierarchyMain[0];

	public RenderPlayerMenuDataManager renderPlayerMenuDataManager;

	public Menu3DFilterDisplayManager filterDisplayManager;

	/// <summary>
	/// When set, every wall's camera recomputes its field of view on every play-mode frame.
	/// </summary>
	public bool updateFieldOfView = false;


	
	/// <summary>
	/// Created only in play-mode Awake. UpdateInput is its only user, and it is reached only in
	/// play mode.
	/// </summary>
	private CommonClickHandler commonClickHandler;
	
	private RaycastHit[] hits;
	private float minDistance;
	private int minIndexminIndex;

	private RaycastHit hit;
	private int minIndex;
	
	private kCameraControl activeCamera;
	private Menu3DCamera activeMenu3DCamera = null;

	/// <summary>
	/// Set on the frame currentWall changes and consumed on the next frame, when Update calls
	/// SwitchCamera with it and clears it.
	/// </summary>
	private Menu3DCamera switchTargetCamera = null;

	/// <summary>
	/// Cache key for the last raycast. GetHitPosition updates it; GetHitCollider only reads it.
	/// </summary>
	private Vector2 lastMousePosition;
	private ControlButtonStruct lastButtonStruct = null;
	/// <summary>
	/// The wall seen on the previous Update. Any difference from currentWall triggers the switch
	/// block.
	/// </summary>
	private Menu3DWall lastCurrentWall = null;

	private CameraLinkManager cameraLinkManager = null;

	private Menu3DCategory secondaryCategoryFocus = null;
	/// <summary>
	/// Set by OnControlButtonClick when the chosen category is not on the current wall.
	/// OnCameraChanged focuses it once the main wall's camera is active, then clears it.
	/// </summary>
	private RenderPlayerMenuSyntheticCategoryData secondarySyntheticCategoryFocus = null;

	private bool titlesInitialized = false;
	private bool starterIdInitialized = false;
	private bool titlesFadeIn = false;


	private Menu3DImageCategory[] allMenu3DImageCategory = new Menu3DImageCategory[0];
	
	/// <summary>
	/// Passed to SetRotating in OnReady. InitStarterId clears it after focusing a starter project.
	/// </summary>
	private bool rotateOnStart;
	/// <summary>
	/// Set just before the loader fades out. OnCameraChanged starts this project once the loader
	/// camera becomes the target.
	/// </summary>
	private RenderPlayerMenuProjectData projectStartData;
	
	private Menu3DImageBase foundImageObject;
	
	private Vector3 hitPosition;
	private Collider hitCollider;
	
	private Menu3DImagePreview hitMenu3DImagePreview;
	private Menu3DImageCategory hitMenu3DImageCategory;
	private Menu3DImage hitMenu3DImage;
	
	private ControlButtonStruct buttonStruct;
	
	
	private bool camerainTransition;
	private bool sceneImageInTransition;
	private bool cameraUsingCalculatedControl;
	private TransitionStruct currentTransition;

	private bool skipClickEvent;
	
	
	/// <summary>
	/// The one project whose low image is currently being applied or loaded. Null means idle, and
	/// UpdateLowImageDownload then pulls the next queue entry.
	/// </summary>
	private RenderPlayerMenuProjectData downloadLowImage;
	/// <summary>
	/// Capacity of both queue arrays. When all slots are full, an insert drops the entry at the far
	/// end.
	/// </summary>
	private int downloadLowImageQueueSize = 10;
	/// <summary>
	/// Only UpdateProjectRailIndexDifference allocates these arrays. Until it runs, both have
	/// length 0 and every add to the queue does nothing.
	/// </summary>
	private Menu3DImageDownloadQueueData[] downloadLowImageQueue = new Menu3DImageDownloadQueueData[0];
	/// <summary>
	/// Scratch buffer. Each add builds the new queue order here and then copies every slot back
	/// into the live array.
	/// </summary>
	private Menu3DImageDownloadQueueData[] tempDownloadLowImageQueue = new Menu3DImageDownloadQueueData[0];
	private RenderPlayerMenuProjectData lastProjectData;
	
	/// <summary>
	/// Set by StartScene. OnHasAccessToScene reads this field rather than its own parameters.
	/// </summary>
	private RenderPlayerMenuProjectData startingProject;
	
	private Menu3DProjectDataImagePreviewLinkManager projectDataImagePreviewLinkManager;
	private Camera dummyCamera;
	/// <summary>
	/// Result flag of the most recent GetHit. GetHitCollider and GetHitPosition read it, including
	/// when they reuse a cached hit.
	/// </summary>
	private bool gotHit;

	private char[] trimChars;
	
	


	private Menu3DTextPoolManager menu3DTextPoolManager;
	private bool triedToFindMenu3DTextPoolManager = false;
	/// <summary>
	/// Searches the scene at most once. After a failed search it keeps returning null without
	/// searching again. OnLanguageChanged reads the field directly, so it sees null until this
	/// getter has run once.
	/// </summary>
	public virtual Menu3DTextPoolManager GetMenu3DTextPoolManager () {
		if(menu3DTextPoolManager==null && !triedToFindMenu3DTextPoolManager) {
			menu3DTextPoolManager = (Menu3DTextPoolManager)FindObjectOfType(typeof(Menu3DTextPoolManager));
			triedToFindMenu3DTextPoolManager = true;
		}
		return menu3DTextPoolManager;
	}


	/// <summary>
	/// In play mode, it sets up click handling, finds the launcher object, ensures one preview link
	/// manager exists and fills it. In the editor, it rebinds references and rebuilds derived
	/// category data.
	/// </summary>
	public virtual void Awake () {
		if(Application.isPlaying) {
			commonClickHandler = new CommonClickHandler(10.0f, 0.025f);
			commonClickHandler.SetFreeExclude(new FreeExclude[]{
				FreeExclude.Text2D,
				FreeExclude.Text3D
			});
			
			// GameObject.Find matches by exact name and returns null when no such active object
			// exists. In that case, DoStartScene takes the page-script path, and a newly created
			// link manager stays at the scene root.
			renderPlayerLauncher = GameObject.Find("RENDERPLAYER_MANAGER");

			// Reuses an existing link manager from the scene if there is one, and creates one only
			// if none is found.
			if(!(((projectDataImagePreviewLinkManager)!=null))) {
				projectDataImagePreviewLinkManager = (Menu3DProjectDataImagePreviewLinkManager)FindObjectOfType(typeof(Menu3DProjectDataImagePreviewLinkManager));
				if(!(((projectDataImagePreviewLinkManager)!=null))) {
					GameObject newProjectDataImagePreviewLinkManagerObj = new GameObject("projectDataImagePreviewLinkManager");
					projectDataImagePreviewLinkManager = (Menu3DProjectDataImagePreviewLinkManager)newProjectDataImagePreviewLinkManagerObj.AddComponent(typeof(Menu3DProjectDataImagePreviewLinkManager));
					if(renderPlayerLauncher!=null) newProjectDataImagePreviewLinkManagerObj.transform.parent = renderPlayerLauncher.transform;

				}
			}

			// Prevents the first play-mode Update from treating the serialized wall as a change.
			// The editor branch does not do this, so in the editor the first Update with
			// currentWall set calls SetWallActive.
			lastCurrentWall = currentWall;

			
			// Needs the link manager set above. Without it, BuildProjectDataImagePreviewLinks does
			// nothing.
			BuildProjectDataImagePreviewLinks();
		}
		else {
			// Order matters: UpdateReferences looks up renderPlayerMenuDataManager, which
			// InitMenu3DCategoryData needs. ClearMissingReferences runs after
			// UpdateCategoryReferences, so the latter still walks the uncleaned scenes array.
			UpdateReferences();
			UpdateCategoryReferences();
			ClearMissingReferences();

			InitMenu3DCategoryData();
		}
	}

	public virtual void Start () {
		if(Application.isPlaying) UseStartupSettings();
	}

	/// <summary>
	/// In play mode: input, control buttons, low-image loading, then one-time initialisations once
	/// their dependencies report ready. In the editor: flagged actions in a fixed order. Both modes
	/// then run the wall-change check at the end.
	/// </summary>
	public virtual void Update () {
		if(Application.isPlaying) {
			UpdateInput();
			UpdateControlButtons();
			
			UpdateLowImageDownload();

			// Runs once, on the first frame where the skin manager reports it is initialised, so
			// titles use skin fonts.
			if(!(titlesInitialized) && k.skinManager!=null && k.skinManager.IsInitialized()) {
				InitTitles();
				UpdateTitles(kGlobals.languageId);
				titlesInitialized = true;
			}
			// Runs once, after the database init data is ready. The starter id is read from that
			// data.
			if(!(starterIdInitialized) && k.dbinitData!=null && k.dbinitData.IsInitialized()) {
				InitStarterId();
				starterIdInitialized = true;
			}

			// An editor flag can force the starter focus again at any time. The flag is cleared
			// after one run.
			if(data.edit.initStarterId){
				InitStarterId();
				data.edit.initStarterId = false;
			}

			if(titlesFadeIn) TitlesFadeIn();

			if(updateFieldOfView) {
				for(int i=0; i<walls.Length; ++i) walls[i].menu3DCamera.UpdateFieldOfView();
			}




		}
		else {
			// Each action runs once and then clears its flag. If several flags are set in the same
			// frame, they run in the order written here.
			if(data.edit.createScenes) {
				CreateScenes();
				data.edit.createScenes = false;
			}
			if(data.edit.createCategories) {
				CreateCategories();
				// Rebuilds every category's scene list and neighbour data so that newly created
				// categories take part.
				UpdateCategoryReferences();
				data.edit.createCategories = false;
			}
			if(data.edit.printCategoryData) {
				PrintCategoryData();
				data.edit.printCategoryData = false;
			}
			if(data.edit.printM3dCategoryXml) {
				PrintM3dCategoryXml();
				data.edit.printM3dCategoryXml = false;
			}
			if(((data.edit.createWall != null))) {
				CreateWall (data.edit.createWall);
				data.edit.createWall = null;
			}

			if(((data.edit.findScene != null))) {
				FindScene(data.edit.findScene);
				data.edit.findScene = null;
			}
			// After the loop, the array is replaced with an empty one. This makes the batch a
			// one-shot action, like the single-object fields.
			if(data.edit.findScenes.Length > 0) {
				for(int i=0; i<data.edit.findScenes.Length; ++i) FindScene(data.edit.findScenes[i]);
				data.edit.findScenes = new RenderPlayerMenuProjectData[0];
			}
			if(((data.edit.findMainCategory != null))) {
				FindMainCategory(data.edit.findMainCategory);
				data.edit.findMainCategory = null;
			}
			if(data.edit.findMainCategories.Length > 0) {
				for(int i=0; i<data.edit.findMainCategories.Length; ++i) FindMainCategory(data.edit.findMainCategories[i]);
				data.edit.findMainCategories = new RenderPlayerMenuMainCategoryData[0];
			}
			if(((data.edit.findSubCategory != null))) {
				FindSubCategory(data.edit.findSubCategory);
				data.edit.findSubCategory = null;
			}
			if(data.edit.findSubCategories.Length > 0) {
				for(int i=0; i<data.edit.findSubCategories.Length; ++i) FindSubCategory(data.edit.findSubCategories[i]);
				data.edit.findSubCategories = new RenderPlayerMenuSubCategoryData[0];
			}
			if(((data.edit.findSyntheticCategory != null))) {
				FindSyntheticCategory(data.edit.findSyntheticCategory);
				data.edit.findSyntheticCategory = null;
			}
			if(data.edit.findSyntheticCategories.Length > 0) {
				for(int i=0; i<data.edit.findSyntheticCategories.Length; ++i) FindSyntheticCategory(data.edit.findSyntheticCategories[i]);
				data.edit.findSyntheticCategories = new RenderPlayerMenuSyntheticCategoryData[0];
			}
			if(((data.edit.useRenderPlayerMenuDataManager != null))) {
				UseRenderPlayerMenuDataManager(data.edit.useRenderPlayerMenuDataManager);
				data.edit.useRenderPlayerMenuDataManager = null;
			}

			if(data.edit.replaceDeprecatedReferences) {
				ReplaceDeprecatedReferences();
				data.edit.replaceDeprecatedReferences = false;
			}
			if(data.edit.updateMaterials) {
				UpdateMaterials();
				data.edit.updateMaterials = false;
			}

			if(data.edit.updateReferences) {
				UpdateReferences();
				data.edit.updateReferences = false;
			}
		}

		
		// make sure the closest camera is set/switched to
		if(currentWall!=lastCurrentWall) {
			// full FocusData is already done in ImageScene::StartTravel - no need to to this here
			if(Application.isPlaying && currentWall.menu3DCamera!=null) {
				// Looked up once and cached. SwitchCamera on the following frame uses it.
				if(!(((cameraLinkManager)!=null))) cameraLinkManager = (CameraLinkManager)FindObjectOfType(typeof(CameraLinkManager));
				switchTargetCamera = currentWall.menu3DCamera;

				// keep rail position when switching from a projectCategory to maincategory wall
				if(lastCurrentWall!=null && lastCurrentWall.sceneData.syntheticCategories.Length==1) {
					// When leaving a sub wall that shows one synthetic category, the new wall's
					// image for that category gives the rail index. The camera jumps there, with
					// -1.0f, the same value FocusData passes for an instant focus.
					foundImageObject = GetImageObjectFromWall(lastCurrentWall.sceneData.syntheticCategories[0], currentWall);
					if(foundImageObject!=null) switchTargetCamera.SetRailSegmentIndex(foundImageObject.GetRailSegmentIndex(), -1.0f);
				}

				switchTargetCamera.ResetLookPosition();
			}
			// Passing false activates the new wall but does not deactivate the others.
			SetWallActive(currentWall, false);
			lastCurrentWall = currentWall;
		}
		else if(switchTargetCamera!=null) {
			// Reached only on a frame where currentWall equals lastCurrentWall, so the switch
			// happens one frame after the change was detected.
			cameraLinkManager.SwitchCamera(switchTargetCamera.name);
			switchTargetCamera = null;
		}
	}

	/// <summary>
	/// Walks every wall, row and image object. It registers each preview whose data is project data
	/// with the link manager, and skips category images and other image types.
	/// </summary>
	public virtual void BuildProjectDataImagePreviewLinks () {
		if(projectDataImagePreviewLinkManager!=null) {
			Menu3DImagePreview newImagePreview = null;
			RenderPlayerMenuProjectData projectData = null;
			for(int i=0; i<walls.Length; ++i) {
				for(int j=0; j<walls[i].rows.Length; ++j) {
					for(int k=0; k<walls[i].rows[j].imageObjects.Length; ++k) {
						newImagePreview = walls[i].rows[j].imageObjects[k] as Menu3DImagePreview;
						if(newImagePreview!=null) {
							projectData = newImagePreview.data as RenderPlayerMenuProjectData;
							if(projectData!=null)  projectDataImagePreviewLinkManager.AddProjectDataImagePreviewLink(projectData, newImagePreview);
						}
					}
				}
			}
		}
	}

	
	
	
	
	#region loat low images and queue
	/// <summary>
	/// Called every play-mode frame. For the current project, it tries the embedded skin texture
	/// first, then preloaded textures, then a finished or failed download, and otherwise starts a
	/// download. When idle, it takes the next queue entry. Priority -1 marks a project as served.
	/// </summary>
	public virtual void UpdateLowImageDownload () {
		if(projectDataImagePreviewLinkManager!=null) {
			if(downloadLowImage!=null) {
				// Asset key of the form images_low/<project id>, resolved by the skin manager.
				string skinLowImage = "images_low/" + downloadLowImage.id;
				Texture2D embeddedImage = k.skinManager.LoadAsset(skinLowImage, typeof(Texture2D)) as Texture2D;
				if(embeddedImage!=null) {
					downloadLowImage.image = embeddedImage;
					// Priority -1 marks the project as served. The queue adders then skip it, and
					// every queue rebuild drops existing entries for it.
					downloadLowImage.imageLoadingPriority = -1;
					downloadLowImage.imageState = RenderPlayerMenuProjectDataImageState.Internal;
					projectDataImagePreviewLinkManager.UpdateImagePlane(downloadLowImage);
					
					// Returns after one embedded image, so at most one skin texture is applied per
					// frame.
					EndDownload();
					return;
				}
			}
			
			if(downloadLowImage!=null) {
				bool preloadingComplete = false;
				Texture2D newPreloadedImage = null;
				// EndDownload moves the next queued project into downloadLowImage. This loop can
				// therefore apply several preloaded textures in one frame, and stops at the first
				// project that has none, when the queue is empty, or when priority is already -1.
				while(!(preloadingComplete) && downloadLowImage!=null && downloadLowImage.imageLoadingPriority>=0) {
					newPreloadedImage = projectDataImagePreviewLinkManager.GetPreloadedImage(downloadLowImage);
					if(newPreloadedImage!=null) {
						downloadLowImage.image = newPreloadedImage;
						downloadLowImage.imageLoadingPriority = -1;
						downloadLowImage.imageState = RenderPlayerMenuProjectDataImageState.Preloaded;
						projectDataImagePreviewLinkManager.UpdateImagePlane(downloadLowImage);
						
						EndDownload();
					}
					else {
						preloadingComplete = true;
						break;
					}
				}
			}
			
			if(downloadLowImage!=null) {
				// Done and Error are handled alike: the plane is refreshed with whatever the
				// project holds, and the slot is freed.
				if(downloadLowImage.imageState==RenderPlayerMenuProjectDataImageState.Done || downloadLowImage.imageState==RenderPlayerMenuProjectDataImageState.Error) {
					projectDataImagePreviewLinkManager.UpdateImagePlane(downloadLowImage);
					EndDownload();
				}
			}
			
			if(downloadLowImage!=null) {
				// Only state None starts a load. Any other state leaves the project in place until
				// a later frame sees Done or Error.
				if(downloadLowImage.imageState==RenderPlayerMenuProjectDataImageState.None) LoadLowImage((RenderPlayerMenuData)downloadLowImage);
			}
			else {
				UpdateDownloadLowImageQueue();
			}
		}
	}
	
	/// <summary>
	/// Clears every queue slot that refers to the finished project, whether through a preview whose
	/// data shares its gameObject or through the same project reference, and then promotes the next
	/// entry. It reads downloadLowImage.gameObject, so it is called only while a project is set.
	/// </summary>
	public virtual void EndDownload () {
		for(int i=0; i<downloadLowImageQueue.Length; ++i) {
			if(downloadLowImageQueue[i]!=null) {
				if(downloadLowImageQueue[i].preview!=null && downloadLowImageQueue[i].preview.data.gameObject==downloadLowImage.gameObject) {
					downloadLowImageQueue[i] = null;
					tempDownloadLowImageQueue[i] = null;
				}
				else if(downloadLowImageQueue[i].projectData!=null && downloadLowImageQueue[i].projectData==downloadLowImage) {
					downloadLowImageQueue[i] = null;
					tempDownloadLowImageQueue[i] = null;
				}
			}
		}
		
		downloadLowImage = null;
		
		UpdateDownloadLowImageQueue();
	}

	/// <summary>
	/// Takes the first non-empty slot, which is the highest-ranked entry because every add keeps
	/// the queue ordered, and empties that slot. The gap this leaves is compacted by the next
	/// rebuild. A preview whose data is not project data sets downloadLowImage to null.
	/// </summary>
	public virtual void UpdateDownloadLowImageQueue () {
		for(int i=0; i<downloadLowImageQueue.Length; ++i) {
			if(downloadLowImageQueue[i]!=null) {
				if(downloadLowImageQueue[i].projectData!=null) downloadLowImage = downloadLowImageQueue[i].projectData;
				else if(downloadLowImageQueue[i].preview!=null) downloadLowImage = downloadLowImageQueue[i].preview.data as RenderPlayerMenuProjectData;
				
				downloadLowImageQueue[i] = null;
				break;
			}
		}
	}
	
	public virtual void UpdateProjectRailIndexDifference (
		Menu3DImagePreview imageObject,
		float railSegmentIndex,
		float cameraRailSegmentIndex
	) {
		// This absolute distance, not the image's own index, is what gets passed on as the adder's
		// railSegmentIndex and stored in the entry.
		float indexDifference = Mathf.Abs(cameraRailSegmentIndex - railSegmentIndex);

		if(downloadLowImageQueue.Length==0) {
			downloadLowImageQueue = new Menu3DImageDownloadQueueData[downloadLowImageQueueSize];
			tempDownloadLowImageQueue = new Menu3DImageDownloadQueueData[downloadLowImageQueueSize];
		}

		if(imageObject!=null) {
			RenderPlayerMenuProjectData projectData = imageObject.data as RenderPlayerMenuProjectData;
			if(projectData!=null) {
				// Only projects whose low image is still pending, meaning priority above -1, are
				// queued.
				if(projectData.imageLoadingPriority>-1) AddToDownloadLowImageQueue(imageObject, indexDifference, cameraRailSegmentIndex);
			}
		}
	}
	
	public virtual void UpdateProjectScrollPositionDifference (
		RenderPlayerMenuProjectData projectData,
		float scrollPosition,
		float pageScrollPosition
	) {
		if(projectData!=null) {
			// Passes the call through unchanged. The queue arrays must already have been allocated
			// by the rail variant.
			if(projectData.imageLoadingPriority>-1) AddToDownloadLowImageQueue(projectData, scrollPosition, pageScrollPosition);
		}
	}
	
	public virtual void AddToDownloadLowImageQueue (
		RenderPlayerMenuProjectData projectData,
		float scrollPosition,
		float pageScrollPosition
	) {
		if(projectData!=null) {
			int i = 0;
			int j = 0;
			// Example: queue [A at 0.5, B at 2, empty...], page 0, new scroll 1, so the distance
			// is 1. A (0.5) is kept at slot 0, the new entry goes to slot 1 because B's 2 is
			// greater than 1, and B moves to slot 2. The empty slots are skipped, so the result is
			// [A, new, B, empty...].
			float newScrollPositionDifference = Mathf.Abs(pageScrollPosition - scrollPosition);
			bool added = false;
			
			// Rebuilds the queue into the temp array in one pass. i is the write slot and j is the
			// read slot. The new entry is put before the first empty slot or the first entry whose
			// stored scrollPosition is farther from the page position than the new one. Other
			// entries are copied over only while they are still pending, meaning priority above
			// -1, and are not the same project. An entry that fails this check advances j alone,
			// so it leaves no slot behind.
			for(i=0; (i<downloadLowImageQueue.Length && j<downloadLowImageQueue.Length); ++i) {
				if(!(added) && (!(downloadLowImageQueue[j]!=null) || Mathf.Abs(downloadLowImageQueue[j].scrollPosition - pageScrollPosition)>newScrollPositionDifference)) {
					// A new entry: the temp and live arrays share entry objects, so the one in the
					// slot may still be queued.
					tempDownloadLowImageQueue[i] = new Menu3DImageDownloadQueueData(projectData, scrollPosition);
					added = true;
				}
				else {
					if(downloadLowImageQueue[j]!=null && downloadLowImageQueue[j].projectData!=null) {
						lastProjectData = downloadLowImageQueue[j].projectData;

						// Dropping older entries for the same project means re-adding a project
						// moves it instead of duplicating it.
						if(downloadLowImageQueue[j].projectData!=projectData && lastProjectData.imageLoadingPriority>-1) {
							tempDownloadLowImageQueue[i] = downloadLowImageQueue[j];
							++j;
							continue;
						}
					}
					++j;
					--i;
				}
			}
			// The slots after the last entry read are emptied; the new entry takes the first of
			// them when no kept entry was farther.
			for(; i<downloadLowImageQueue.Length; ++i) {
				tempDownloadLowImageQueue[i] = added ? null : new Menu3DImageDownloadQueueData(projectData, scrollPosition);
				added = true;
			}
			
			// Copies every slot, including trailing nulls, so the live queue exactly matches the
			// rebuilt order.
			for(i=0; i<downloadLowImageQueue.Length; ++i) {
				downloadLowImageQueue[i] = tempDownloadLowImageQueue[i];
			}
		}
	}
	
	/// <summary>
	/// The same one-pass rebuild as the scroll overload, keyed on previews. Here, the new entry
	/// goes before the first empty slot, or before the first entry whose stored railSegmentIndex
	/// lies closer to the camera index than the new entry's difference. This is a less-than test,
	/// where the scroll overload uses greater-than.
	/// </summary>
	public virtual void AddToDownloadLowImageQueue (
		Menu3DImagePreview imageObject,
		float railSegmentIndex,
		float cameraRailSegmentIndex
	) {
		if(imageObject!=null) {
			int i = 0;
			int j = 0;
			// Example: camera 5 and stored value 2 give 3. An entry stored at 4 is 1 away from 5,
			// and 1 < 3, so the new entry is placed before it.
			float currentIndexDifference = Mathf.Abs(cameraRailSegmentIndex - railSegmentIndex);
			bool added = false;
			
			for(i=0; (i<downloadLowImageQueue.Length && j<downloadLowImageQueue.Length); ++i) {
				if(!(added) && (!(downloadLowImageQueue[j]!=null) || Mathf.Abs(downloadLowImageQueue[j].railSegmentIndex - cameraRailSegmentIndex)<currentIndexDifference)) {
					tempDownloadLowImageQueue[i] = new Menu3DImageDownloadQueueData(imageObject, railSegmentIndex);
					added = true;
				}
				else {
					if(downloadLowImageQueue[j]!=null && downloadLowImageQueue[j].preview!=null) {
						lastProjectData = downloadLowImageQueue[j].preview.data as RenderPlayerMenuProjectData;

						// Entries for the same preview are dropped, and so are entries whose
						// project is no longer pending, so re-adding a preview moves it.
						if(downloadLowImageQueue[j].preview!=imageObject && lastProjectData.imageLoadingPriority>-1) {
							tempDownloadLowImageQueue[i] = downloadLowImageQueue[j];
							++j;
							continue;
						}
					}
					++j;
					--i;
				}
			}
			for(; i<downloadLowImageQueue.Length; ++i) {
				tempDownloadLowImageQueue[i] = added ? null : new Menu3DImageDownloadQueueData(imageObject, railSegmentIndex);
				added = true;
			}
			
			for(i=0; i<downloadLowImageQueue.Length; ++i) {
				downloadLowImageQueue[i] = tempDownloadLowImageQueue[i];
			}
		}
	}
	#endregion
	
	



	/// <summary>
	/// Reads settings/starterId, finds that project's image on mainWall or else on the first wall
	/// that holds it, and makes that wall current when it is not mainWall. It then focuses the
	/// image instantly and stops rotation. settings/starterCategoryId is only logged.
	/// </summary>
	public virtual void InitStarterId() {
		if(kJson.JsonContainsKey(kData.dbinit, "settings/starterId")) {
			string starterId = kJson.JsonToString(kData.dbinit["settings"]["starterId"]);

			
			Debug.Log(starterId);


			// May return null. GetImageObjectFromWall returns null for null data, so nothing is
			// focused in that case.
			RenderPlayerMenuProjectData starterProject = renderPlayerMenuDataManager.GetProject(starterId);
			Menu3DImageBase starterProjectImageObject = GetImageObjectFromWall(starterProject, mainWall);
			Menu3DWall starterProjectWall = mainWall;

			if(starterProjectImageObject==null) {
				// If no wall holds the project, starterProjectWall ends as the last wall, but the
				// checks below also require a found object, so nothing happens.
				for(int i=0; i<walls.Length; ++i) {
					starterProjectImageObject = GetImageObjectFromWall(starterProject, walls[i]);
					starterProjectWall = walls[i];
					if(starterProjectImageObject!=null) {
						break;
					}
				}
			}


			if(starterProjectImageObject!=null && starterProjectWall!=mainWall) {
				
				
				
				Debug.Log(starterProjectImageObject.name+" "+starterProjectWall.name);
				
				// The wall's camera index in the camera manager becomes current, and a running
				// transition is retargeted to it, so the view ends on that wall.
				for(int i=0; i<k.cameraManager.cameras.Length; ++i) {
					if(k.cameraManager.cameras[i].gameObject==starterProjectWall.menu3DCamera.gameObject) {
						k.cameraManager.cameraIndex = i;
						
						currentTransition = k.cameraManager.GetCurrentTransition();
						if(currentTransition!=null) currentTransition.toCamera = starterProjectWall.menu3DCamera;
						
						// Changing currentWall here makes the next Update run the wall-change
						// block for this wall.
						currentWall = starterProjectWall;
						
						break;
					}
				}
			}

			if(starterProjectImageObject!=null && starterProjectWall!=null) {
				k.control.SetRotating(false);
				FocusData(starterProjectImageObject, starterProjectWall, true);
				
				// Cleared so that OnReady does not restart rotation after the starter focus.
				rotateOnStart = false;
			}	
		}
		if(kJson.JsonContainsKey(kData.dbinit, "settings/starterCategoryId")) {
			Debug.Log(kJson.JsonToString(kData.dbinit["settings"]["starterCategoryId"]));
		}
	}

	/// <summary>
	/// Binds this manager to every wall and every non-null main hierarchy. It searches for the data
	/// manager only when none is assigned.
	/// </summary>
	public virtual void UpdateReferences() {
		for(int i=0; i<walls.Length; ++i) walls[i].SetManager(this);
		foreach(Menu3DHierarchyMain hierarchyMain in mainHierarchyCategories) {
			if(hierarchyMain!=null) hierarchyMain.SetManager(this);
		}

		if(!(((renderPlayerMenuDataManager)!=null))) renderPlayerMenuDataManager = (RenderPlayerMenuDataManager)FindObjectOfType(typeof(RenderPlayerMenuDataManager));
	}

	/// <summary>
	/// Called from Start. Each wall first updates its closest category image, then its curve stops
	/// updating and drawing, and its size is frozen for play.
	/// </summary>
	public virtual void UseStartupSettings() {
		for(int i=0; i<walls.Length; ++i) {
			if(walls[i]!=null) {
				walls[i].UpdateClosestCategoryImage();
				if(walls[i].curve!=null) {
					walls[i].curve.update = false;
					walls[i].curve.drawCurve = false;
					walls[i].updateCurveSize = false;
				}
			}
		}
	}

	public virtual void TitlesFadeIn() {
	}

	public virtual void UpdateTitles (string toLanguageId) {
		for(int i=0; i<walls.Length; ++i) walls[i].UpdateTitles(toLanguageId);
	}

	public virtual void InitTitles(Menu3DWall wall) {
		wall.InitTitles();
	}

	/// <summary>
	/// Clears the text manager's 3D text list, shows the image-scene prototype's 3D text with its
	/// project's title, starts the fade flag, and then initialises the current wall's titles. The
	/// calls after the guarded SetText need the prototype's text3D and currentWall to be set.
	/// </summary>
	public virtual void InitTitles () {
		k.textManager.text3Ds = new kText3D[0];
		RenderPlayerMenuProjectData imageSceneProjectData = data.settings.imageScenePrototype.data as RenderPlayerMenuProjectData;
		if(imageSceneProjectData!=null && (data.settings.imageScenePrototype.text3D!=null)) data.settings.imageScenePrototype.text3D.SetText(imageSceneProjectData.title.GetText());
		data.settings.imageScenePrototype.text3D.UpdateFont();
		data.settings.imageScenePrototype.text3D.SetActive(true, true);
		titlesFadeIn = true;
		
		currentWall.InitTitles();
	}

	/// <summary>
	/// Seeds the array only when it is empty and a data manager is known, so later calls keep
	/// existing entries.
	/// </summary>
	public virtual void InitMenu3DCategoryData() {
		if(categoryData.Length==0 && renderPlayerMenuDataManager!=null) {
			for(int i=0; i<renderPlayerMenuDataManager.syntheticCategories.Length; ++i) {
				categoryData = AddToArray(categoryData, new Menu3DCategoryData(renderPlayerMenuDataManager.syntheticCategories[i]));
			}
		}
	}

	/// <summary>
	/// Returns a new array one element longer and leaves the argument untouched, so callers must
	/// reassign the result. Example: [a, b] with c gives [a, b, c]. Building n items this way
	/// copies about n²/2 elements.
	/// </summary>
	private static T[] AddToArray<T>(T[] array, T item) {
		T[] result = new T[array.Length + 1];
		System.Array.Copy(array, result, array.Length);
		result[array.Length] = item;
		return result;
	}







	public virtual void UpdateMaterials() {
	}



	public virtual void ReplaceDeprecatedReferences() {
	}

	#region dummy camera
	/// <summary>
	/// Created on the first call, then reused. It is parented beside the current camera and kept
	/// disabled, so it never renders on its own.
	/// </summary>
	public virtual Camera GetDummyCamera () {
		if(dummyCamera==null) {
			GameObject dummyCameraObj = new GameObject("_dummyCamera");
			activeCamera = k.cameraManager.GetCurrentCamera();
			dummyCameraObj.transform.parent = activeCamera.transform.parent;
			dummyCamera = (Camera)dummyCameraObj.AddComponent(typeof(Camera));
			dummyCamera.enabled = false;
		}
		return dummyCamera;
	}
	#endregion











	#region get Synthetic Category/Project/Category status
	/// <summary>
	/// Searches the scene for the data manager on every call, shadowing the field. The two types
	/// are different enums, so they are compared by name. It logs and returns null when no name
	/// matches.
	/// </summary>
	public virtual RenderPlayerMenuSyntheticCategoryData GetSyntheticCategory (Menu3DCategory category) {
		RenderPlayerMenuDataManager renderPlayerMenuDataManager = (RenderPlayerMenuDataManager)FindObjectOfType(typeof(RenderPlayerMenuDataManager));
		if(renderPlayerMenuDataManager!=null && category!=null) {
			for(int i=0; i<renderPlayerMenuDataManager.syntheticCategories.Length; ++i) if(category.type.ToString()==renderPlayerMenuDataManager.syntheticCategories[i].type.ToString()) return renderPlayerMenuDataManager.syntheticCategories[i];
			Debug.Log("category not found - "+category.name);
		}
		return null;
	}

	/// <summary>
	/// Matches a scene to a project by id using a fresh scene search for the data manager. It logs
	/// and returns null when none matches.
	/// </summary>
	public virtual RenderPlayerMenuProjectData GetProject (Menu3DScene scene) {
		RenderPlayerMenuDataManager renderPlayerMenuDataManager = (RenderPlayerMenuDataManager)FindObjectOfType(typeof(RenderPlayerMenuDataManager));
		if(renderPlayerMenuDataManager!=null && scene!=null) {
			for(int i=0; i<renderPlayerMenuDataManager.projects.Length; ++i) if(scene.id==renderPlayerMenuDataManager.projects[i].id) return renderPlayerMenuDataManager.projects[i];
			Debug.Log("scene not found - "+scene.name);
		}
		return null;
	}

	/// <summary>
	/// Returns the first entry of that type, or null.
	/// </summary>
	public virtual Menu3DCategoryData GetCategoryData (RenderPlayerMenuSyntheticCategoryType type) {
		for(int i=0; i<categoryData.Length; ++i) if(categoryData[i].type==type) return categoryData[i];
		return null;
	}
	#endregion

	#region set Layer
	/// <summary>
	/// Recursively sets the layer on the object and its whole subtree.
	/// </summary>
	public virtual void SetLayer(GameObject go, int layer) {
		go.layer = layer;
		foreach (Transform child in go.transform) {
			SetLayer (child.gameObject, layer);
		}
	}
	#endregion

	/// <summary>
	/// Drops destroyed references first, so the lookups do not match destroyed entries. It then
	/// finds or creates objects for every project, main category, sub category and synthetic
	/// category, with updateData true for each.
	/// </summary>
	public virtual void UseRenderPlayerMenuDataManager (RenderPlayerMenuDataManager renderPlayerMenuDataManager) {
		ClearMissingReferences();
		
		for(int i=0; i<renderPlayerMenuDataManager.projects.Length; ++i) FindScene(renderPlayerMenuDataManager.projects[i], true);
		for(int i=0; i<renderPlayerMenuDataManager.mainCategories.Length; ++i) {
			FindMainCategory(renderPlayerMenuDataManager.mainCategories[i], true);
			for(int j=0; j<renderPlayerMenuDataManager.mainCategories[i].subCategories.Length; ++j) FindSubCategory(renderPlayerMenuDataManager.mainCategories[i].subCategories[j], true);
		}
		for(int i=0; i<renderPlayerMenuDataManager.syntheticCategories.Length; ++i) FindSyntheticCategory(renderPlayerMenuDataManager.syntheticCategories[i], true);
	}

	#region get/create objects from renderPlayerMenuDataManager
	public virtual Menu3DScene FindScene (RenderPlayerMenuProjectData data) {return FindScene(data, false);}
	/// <summary>
	/// Finds the scene by project id, or creates it under its main and sub category. It then binds
	/// the manager and the project data. UpdateData runs only when updateData is set.
	/// </summary>
	public virtual Menu3DScene FindScene(RenderPlayerMenuProjectData data, bool updateData) {
		Menu3DScene foundScene = null;
		if(data!=null) {
			
			// find
			for(int i=0; i<scenes.Length; ++i) {
				if(scenes[i].id==data.id) {
					foundScene = scenes[i];
					break;
				}
			}
			
			// create (if main category and/or sub category don't exist) if not found
			if(foundScene==null) foundScene = CreateScene(data.mainCategory.id, data.subCategory.id, data.id);

			// update
			if(foundScene!=null) {
				foundScene.SetManager(this);
				foundScene.projectData = data;
				if(updateData) foundScene.UpdateData();
			}
		}
		return foundScene;
	}
	
	public virtual Menu3DHierarchyMain FindMainCategory (RenderPlayerMenuMainCategoryData data) {return FindMainCategory(data, false);}
	/// <summary>
	/// Finds the main hierarchy by id, or creates one. CreateMainHierarchy adds it to
	/// mainHierarchyCategories, so later lookups find it, and it needs data.settings.scenesParent.
	/// </summary>
	public virtual Menu3DHierarchyMain FindMainCategory(RenderPlayerMenuMainCategoryData data, bool updateData) {
		Menu3DHierarchyMain foundMainCategory = null;
		if(data!=null) {
			
			// find
			for(int i=0; i<mainHierarchyCategories.Length; ++i) {
				if(mainHierarchyCategories[i].id==data.id) {
					foundMainCategory = mainHierarchyCategories[i];
					break;
				}
			}
			
			// create (if main category doesn't exist) if not found
			if(foundMainCategory==null) foundMainCategory = CreateMainHierarchy(data.id);
			
			// update
			if(foundMainCategory!=null) {
				foundMainCategory.SetManager(this);
				foundMainCategory.mainCategoryData = data;
				if(updateData) foundMainCategory.UpdateData();
			}
		}
		return foundMainCategory;
	}
	
	public virtual Menu3DHierarchySub FindSubCategory (RenderPlayerMenuSubCategoryData data) {return FindSubCategory(data, false);}
	/// <summary>
	/// Searches in three stages: the registered sub categories, then any sub category object in the
	/// scene (re-registered under its parent main hierarchy), then a new one under the main
	/// category found or made from data.mainCategory. Only the inner loop breaks, so if an id
	/// occurs under two main categories, the last one scanned wins.
	/// </summary>
	public virtual Menu3DHierarchySub FindSubCategory(RenderPlayerMenuSubCategoryData data, bool updateData) {
		Menu3DHierarchySub foundSubCategory = null;
		if(data!=null) {
			
			// find
			Menu3DHierarchyMain mainHierarchyCategory = null;
			for(int i=0; i<mainHierarchyCategories.Length; ++i) {
				mainHierarchyCategory = mainHierarchyCategories[i];
				for(int j=0; j<mainHierarchyCategories[i].subHierarchyCategories.Length; ++j) {
					if(mainHierarchyCategories[i].subHierarchyCategories[j].id==data.id) {
						foundSubCategory = mainHierarchyCategories[i].subHierarchyCategories[j];
						break;
					}
				}
			}
			if(foundSubCategory==null) {
				// deleted/unchanged categories are not visible to the MenuManager steering but still exist - so we have to search for existing but not directly accessible sub categories
				Menu3DHierarchySub[] _subCategories = (Menu3DHierarchySub[])FindObjectsOfType(typeof(Menu3DHierarchySub));
				for(int i=0; i<_subCategories.Length; ++i) {
					if(_subCategories[i].id==data.id) {
						foundSubCategory = _subCategories[i];
						// The object found must sit directly under a Menu3DHierarchyMain, because
						// the result is used without a check.
						mainHierarchyCategory = (Menu3DHierarchyMain)foundSubCategory.transform.parent.gameObject.GetComponent(typeof(Menu3DHierarchyMain));
						mainHierarchyCategory.AddSubCategory(foundSubCategory);
						break;
					}
				}
			}
			
			// create (if main category and/or sub category don't exist) if not found
			if(foundSubCategory==null) foundSubCategory = CreateSubHierarchy(FindMainCategory(data.mainCategory), data.id);

			// update
			if(foundSubCategory!=null) {
				foundSubCategory.SetManager(this);
				foundSubCategory.subCategoryData = data;
				if(updateData) foundSubCategory.UpdateData();
			}
		}
		return foundSubCategory;
	}
	
	public virtual Menu3DCategory FindSyntheticCategory (RenderPlayerMenuSyntheticCategoryData data) {return FindSyntheticCategory(data, false);}
	/// <summary>
	/// Matches the lower-cased category type name against data.id. Unlike the other finders, it
	/// never creates anything and only logs when nothing matches.
	/// </summary>
	public virtual Menu3DCategory FindSyntheticCategory(RenderPlayerMenuSyntheticCategoryData data, bool updateData) {
		Menu3DCategory foundCategory = null;
		if(data!=null) {
			for(int i=0; i<categories.Length; ++i) {
				string categoryId = categories[i].type.ToString().ToLower();
				if(categoryId==data.id) {
					foundCategory = categories[i];
					break;
				}
			}
			if(foundCategory==null) Debug.Log("!element - FindSyntheticCategory()");
			if(foundCategory!=null) {
				foundCategory.SetManager(this);
				foundCategory.syntheticCategoryData = data;
				if(updateData) foundCategory.UpdateData();
			}
		}
		return foundCategory;
	}
	#endregion







	#region create Wall
	public virtual void CreateWall (Menu3DCategory category) {
	}

	/// <summary>
	/// Instantiates the transform-field prototype under the sub wall and links it to the category
	/// and both walls. Its original is the main wall's image for the category, looked up by type
	/// name, and stays unset when there is none.
	/// </summary>
	public virtual void AddFieldMatchData (Menu3DWall subWall, Menu3DWall mainWall, Menu3DCategory category) {
		GameObject transformFieldObj = (GameObject)Instantiate(data.settings.transformFieldPrototype.gameObject);
		transformFieldObj.name = data.settings.transformFieldPrototype.name;
		transformFieldObj.transform.parent = subWall.transform;

		subWall.transformField = (Menu3DCameraTransformField)transformFieldObj.GetComponent(typeof(Menu3DCameraTransformField));
		subWall.transformField.category = category;
		subWall.transformField.wall = subWall;
		subWall.transformField.mainWall = mainWall;

		Menu3DImageCategory menu3DImageCategory = (mainWall.GetCategoryImageObjectById(category.type.ToString()));
		if(menu3DImageCategory!=null) subWall.transformField.original = menu3DImageCategory.transform;
	}





	public virtual void CreateWall (RenderPlayerMenuSyntheticCategoryData category) {
	}

	public virtual void AddFieldMatchData (Menu3DWall subWall, Menu3DWall mainWall, RenderPlayerMenuSyntheticCategoryData syntheticCategory) {
		GameObject transformFieldObj = (GameObject)Instantiate(data.settings.transformFieldPrototype.gameObject);
		transformFieldObj.name = data.settings.transformFieldPrototype.name;
		transformFieldObj.transform.parent = subWall.transform;

		// Only creates and parents the object; SetupFieldMatchData does the linking. Any existing
		// Menu3DCameraTransformField can therefore be linked without instantiating a new one.
		SetupFieldMatchData(subWall, mainWall, syntheticCategory, (Menu3DCameraTransformField)transformFieldObj.GetComponent(typeof(Menu3DCameraTransformField)));
	}	

	/// <summary>
	/// Links the field to both walls and the synthetic category. Its original transform comes from
	/// the main wall's image for that category's type name, when there is one.
	/// </summary>
	public virtual void SetupFieldMatchData (Menu3DWall subWall, Menu3DWall mainWall, RenderPlayerMenuSyntheticCategoryData syntheticCategory, Menu3DCameraTransformField transformField) {
		subWall.transformField = transformField;
		subWall.transformField.syntheticCategory = syntheticCategory;
		subWall.transformField.wall = subWall;
		subWall.transformField.mainWall = mainWall;

		Menu3DImageCategory menu3DImageCategory = (mainWall.GetCategoryImageObjectById(syntheticCategory.type.ToString()));
		if(menu3DImageCategory!=null) subWall.transformField.original = menu3DImageCategory.transform;
	}
	#endregion





	#region scene switch and edit
	public virtual void SetWallActive (Menu3DWall wall) {SetWallActive(wall, true);}
	/// <summary>
	/// Activates the given wall and, when disableOthers is set, deactivates every other wall. The
	/// filter is always pointed at currentWall rather than at the argument; every call within this
	/// class passes currentWall.
	/// </summary>
	public virtual void SetWallActive(Menu3DWall wall, bool disableOthers) {
		for(int i=0; i<walls.Length; ++i) {
			if(wall==walls[i]) walls[i].SetActive(true);
			else if(disableOthers) walls[i].SetActive(false);
		}
		
		if(filter!=null) {
			filter.wall = currentWall;
			filter.InitializeFilterData();
		}

		wall.SetManager(this);
		InitTitles(wall);
	}
	#endregion

	#region focus: project/category
	public virtual void FocusProject (RenderPlayerMenuProjectData project) {FocusData(project as RenderPlayerMenuData);}
	public virtual void FocusCategory (RenderPlayerMenuSyntheticCategoryData category) {
		Debug.Log("FocusCategory - "+category.name);
		FocusData(category as RenderPlayerMenuData);
	}

	public virtual void FocusData (RenderPlayerMenuData data) {FocusData(data, currentWall);}
	public virtual void FocusData (RenderPlayerMenuData data, Menu3DWall wall) {FocusData(data, wall, false);}
	/// <summary>
	/// Resolves the data to its image object on the wall, and logs when the wall does not show it.
	/// </summary>
	public virtual void FocusData (RenderPlayerMenuData data, Menu3DWall wall, bool instantFocus) {
		foundImageObject = GetImageObjectFromWall(data, wall);
		if(foundImageObject!=null) FocusData(foundImageObject, wall, instantFocus);
		else Debug.Log(data.name+" - not found in wall");
	}

	/// <summary>
	/// Moves the active menu camera to the image's rail index, instantly when instantFocus is set.
	/// The camera is taken from the current camera, or else from the target of a running
	/// transition. If the manager returns no camera, the field keeps the camera stored by an
	/// earlier call. Rotation is stopped whenever the image object is set.
	/// </summary>
	public virtual void FocusData (Menu3DImageBase imageObject, Menu3DWall wall, bool instantFocus) {
		if(imageObject!=null) {
			float railSegmentIndex = imageObject.GetRailSegmentIndex();
			
			activeCamera = k.cameraManager.GetCurrentCamera();
			if(activeCamera!=null) activeMenu3DCamera = (Menu3DCamera)activeCamera.GetComponent(typeof(Menu3DCamera));
			if(!(activeMenu3DCamera!=null)) {
				currentTransition = k.cameraManager.GetCurrentTransition();
				if(currentTransition!=null && currentTransition.toCamera!=null) activeMenu3DCamera = (Menu3DCamera)currentTransition.toCamera.GetComponent(typeof(Menu3DCamera));
			}
			
			if(activeMenu3DCamera!=null) {
				Debug.Log(activeMenu3DCamera.name+" -> "+railSegmentIndex);


				if(instantFocus) activeMenu3DCamera.SetRailSegmentIndex(railSegmentIndex, -1.0f);
				else activeMenu3DCamera.SetRailSegmentIndex(railSegmentIndex);
			}
			kGlobals.rotating = false;
		}
	}

	/// <summary>
	/// Matches on the data's gameObject and returns the first image object in row order, or null.
	/// </summary>
	public virtual Menu3DImageBase GetImageObjectFromWall (RenderPlayerMenuData data, Menu3DWall wall) {
		if(data!=null && wall!=null) {
			for(int i=0; i<wall.rows.Length; ++i) {
				for(int j=0; j<wall.rows[i].imageObjects.Length; ++j) {
					if(wall.rows[i].imageObjects[j].data!=null && wall.rows[i].imageObjects[j].data.gameObject==data.gameObject) {
						return wall.rows[i].imageObjects[j];
					}
				}
			}
		}
		return null;
	}
	#endregion













	#region Update Input
	// find hitCollider
	public virtual Collider GetHitCollider (Vector2 mousePosition) {
		// Raycasts only when the mouse moved since the last GetHitPosition. UpdateInput calls
		// GetHitPosition first with the same position, so a click costs one raycast.
		if(lastMousePosition!=mousePosition) hit = GetHit(mousePosition);
		if(!(gotHit && hit.collider!=null)) return null;
		else return hit.collider;
	}
	
	// find hitPosition
	public virtual Vector3 GetHitPosition (Vector2 mousePosition) {
		Vector3 resultVector = new Vector3();
		
		if(lastMousePosition!=mousePosition) hit = GetHit(mousePosition);
		if(gotHit) resultVector = hit.point;
		else resultVector = Vector3.zero;
		
		// Only this method updates the cache key, so GetHitCollider on its own raycasts again
		// while the mouse position differs from the last one stored here.
		lastMousePosition = mousePosition;
		return resultVector;
	}

	/// <summary>
	/// Casts through every collider in the current camera's culling mask and keeps the nearest hit
	/// that has a collider. Example: distances 3.2, 1.5 and 7 give index 1. The current camera must
	/// exist, because its Camera component is used without a check.
	/// </summary>
	public virtual RaycastHit GetHit (Vector2 mousePosition) {
		RaycastHit result = new RaycastHit();
		activeCamera = k.cameraManager.GetCurrentCamera();
		if(activeCamera!=null) activeMenu3DCamera = (Menu3DCamera)activeCamera.GetComponent(typeof(Menu3DCamera));
		hits = Physics.RaycastAll(activeCamera.GetComponent<Camera>().ScreenPointToRay(mousePosition), float.PositiveInfinity, activeCamera.GetComponent<Camera>().cullingMask);

		minDistance = float.PositiveInfinity;
		minIndex = -1;
		// The negated >= form also skips hits with a NaN distance.
		for (int i=0; i<hits.Length; ++i) if(hits[i].collider!=null && !(hits[i].distance>=minDistance)) {
			minDistance = hits[i].distance;
			minIndex = i;
		}

		if(minIndex>-1) {
			result = hits[minIndex];
			gotHit = true;
		}
		else {
			gotHit = false;
		}

		return result;
	}
	#endregion
	
	
	#region math calculations
	/// <summary>
	/// Gives the signed shortest step from one index to another on a loop of the given length.
	/// Example with length 10: 1 to 9 gives -2, 9 to 1 gives 2, and 0 to 5 gives -5, because
	/// exactly half a loop wraps backwards.
	/// </summary>
	public virtual float GetIndexDistance(float indexFrom, float indexTo, float length) {
		float indexDifference = indexTo - indexFrom;
		
		if(Mathf.Abs(indexDifference)<length*0.5f) return indexDifference;
		else {
			if(indexFrom<indexTo) indexTo -= length;
			else indexTo += length;
			return indexTo - indexFrom;
		}
	}

	/// <summary>
	/// Projects the point onto segment AB, clamped to its ends. Example: A (0,0,0), B (10,0,0),
	/// point (4,3,0) gives (4,0,0); point (-2,1,0) gives A. When A equals B, the projection is 0,
	/// so A is returned.
	/// </summary>
	public virtual Vector3 ClosestPointOnLine(Vector3 vA, Vector3 vB, Vector3 vPoint) {
		Vector3 vVector1 = vPoint - vA;
		Vector3 vVector2 = (vB - vA).normalized;
		float distance = Vector3.Distance(vA, vB);
		float d = Vector3.Dot(vVector2, vVector1);
		
		if(d<0) return vA;
		else if(d>distance) return vB;
		else {
			Vector3 vVector3 = vVector2 * d;
			Vector3 vClosestPoint = vA + vVector3;
			return vClosestPoint;
		}
	}

	/// <summary>
	/// Turns a world position into a fractional rail index between its two nearest curve points.
	/// Returns 0 when there is no curve or when it has fewer than two points.
	/// </summary>
	public virtual float GetRailSegmentIndex (Vector3 vector, PathCurve railCurve) {
		// Example: the nearest points are index 3 at 0.2 and index 4 at 0.8 from the projected
		// point, which gives 3 + 0.2 / 1.0 = 3.2. The result lies between 0 and the point count.
		if(railCurve!=null) {
			float shortestDistance = float.PositiveInfinity;
			float secondShortestDistance = float.PositiveInfinity;
			int foundIndexA = -1;
			int foundIndexB = -1;

			float newDistance = float.PositiveInfinity;
			for(int i=0; i<railCurve.data.curveSegmentPoints.Length; ++i) {
				newDistance = Vector3.Distance(vector, railCurve.data.curveSegmentPoints[i]);
				// foundIndexA is the nearest point and foundIndexB the second-nearest. The written
				// ">=" form also means a NaN distance never replaces the best.
				if(!(newDistance>=shortestDistance)) {
					secondShortestDistance = shortestDistance;
					shortestDistance = newDistance;
					foundIndexB = foundIndexA;
					foundIndexA = i;
				}
				else if(newDistance<secondShortestDistance) {
					secondShortestDistance = newDistance;
					foundIndexB = i;
				}
			}

			if(foundIndexA>-1 && foundIndexB>-1) {
				float foundIndex = 0.0f;
				float foundIndexPercentage = 0.0f;
				
				Vector3 closestPoint = ClosestPointOnLine(railCurve.data.curveSegmentPoints[foundIndexA], railCurve.data.curveSegmentPoints[foundIndexB], vector);
				
				float distanceA = Vector3.Distance(railCurve.data.curveSegmentPoints[foundIndexA],  closestPoint);
				float distanceB = Vector3.Distance(railCurve.data.curveSegmentPoints[foundIndexB],  closestPoint);
				
				// Handles the seam of a closed rail. With 8 points, nearest 0 and second-nearest
				// 7, index 0 becomes 8, so the lower index is 7. Distances of 0.25 to the point at
				// 0 and 0.75 to the point at 7 then give 7 + 0.75 = 7.75.
				if(!(Mathf.Abs(foundIndexA-foundIndexB)<=railCurve.data.curveSegmentPoints.Length*0.5f)) {
					if(foundIndexA<foundIndexB) foundIndexA += railCurve.data.curveSegmentPoints.Length;
					else foundIndexB += railCurve.data.curveSegmentPoints.Length;
				}
				
				if(foundIndexA<foundIndexB) {
					foundIndex = foundIndexA;
					foundIndexPercentage = distanceA/(distanceA+distanceB);
				}
				else {
					foundIndex = foundIndexB;
					foundIndexPercentage = distanceB/(distanceA+distanceB);
				}
				
				return foundIndex + foundIndexPercentage;
			}
		}
		return 0.0f;
	}
	
	public virtual float GetModuloIndex(float index, int length) {return GetModuloIndex(index, length, 0.0f);}
	/// <summary>
	/// Wraps the index into [t, t + length), where t is the start of the loop period containing
	/// referenceIndex. Example with length 8 and reference 13: t is 8, index 3 becomes 11, and
	/// index 20 becomes 12. The length must be above zero for the loops to end.
	/// </summary>
	public virtual float GetModuloIndex(float index, int length, float referenceIndex) {
		float t = Mathf.Floor(referenceIndex/length)*length;
		for(; index<t; index += length) {}
		for(; index>=t+length; index -= length) {}
		return index;
	}
	#endregion



	#region start scene
	/// <summary>
	/// With a launcher object, it sends Open3D with the main, sub and project ids. Otherwise it
	/// gathers the current settings as strings and evaluates two JavaScript calls through kEvents,
	/// each guarded by a typeof check, so a page without those functions ignores them.
	/// </summary>
	public virtual void DoStartScene (RenderPlayerMenuProjectData project) {
		if(project!=null) {
			Debug.Log("StartScene: "+project.name);
			// Set before either path, so the started content can tell that it was launched from
			// this menu.
			kService.fromMenu3D = true;
			if(renderPlayerLauncher!=null) renderPlayerLauncher.SendMessage("Open3D", new string[] {project.mainCategory.id, project.subCategory.id, project.id}, SendMessageOptions.DontRequireReceiver);
			else {
				string currentLanguage = kData.language.id;
				string currentSecondaryLanguage = kData.secondaryLanguage.id;
				string currentVolume = kGlobals.volume.ToString();
				string currentFontSize = kGlobals.fontSize.ToString();
				string currentToolbarAlign = null;
				// Other align values leave the string null, which then concatenates as empty.
				switch(kGlobals.joystickAlign) {
					case JoystickHorizontalAlign.Left: currentToolbarAlign = "left"; break;
					case JoystickHorizontalAlign.Center: currentToolbarAlign = "center"; break;
					case JoystickHorizontalAlign.Right: currentToolbarAlign = "right"; break;
				}
				// The toolbar is reported visible exactly when full screen is off.
				string currentToolbarVisible = !kGlobals.fullScreen?"true":"false";
				string currentDragDropEnabled = kGlobals.dragDrop.ToString().ToLower();
				string currentIsExercise = kGlobals.exercise.ToString().ToLower();
				string allowedLanguages = string.Empty;
				// Joins the allowed language ids with commas, for example en,de. If
				// kUtils.StringEmpty reports the result empty, all is sent instead.
				if(kJson.JsonContainsKey(kData.dbinit, "settings/allowedLanguages")) for(int i=0; i<kData.dbinit["settings"]["allowedLanguages"].Count; ++i) allowedLanguages += kJson.JsonToString(kData.dbinit["settings"]["allowedLanguages"][i]) + (i<kData.dbinit["settings"]["allowedLanguages"].Count-1?",":"");
				if(kUtils.StringEmpty(allowedLanguages)) allowedLanguages = "all";
				string currentScreenshot = kGlobals.screenshotVisible.ToString().ToLower();
				string currentBaseUrl = "undefined";
				// The value from dbinit wins over the one from service, and undefined is sent when
				// neither has it.
				if(kJson.JsonContainsKey(kData.dbinit, "settings/baseUrl")) currentBaseUrl = kJson.JsonToString(kData.dbinit["settings"]["baseUrl"]);
				else if(kJson.JsonContainsKey(kData.service, "settings/baseUrl")) currentBaseUrl = kJson.JsonToString(kData.service["settings"]["baseUrl"]);
				string currentSkin = k.skinManager.GetCurrentSkinBaseId();
				string currentGuiScale = k.skinManager.GetCurrentSkinSize().ToString();

				bool cameFromStarter = true;
				string cameFromStarterString = cameFromStarter.ToString().ToLower();
				
				string internalString = "internals=";
				internalString += "{";
				 internalString += "\"globals\":{";
				  internalString += "\"language\":\""+currentLanguage+"\",";
				  internalString += "\"dictionary\":\""+currentSecondaryLanguage+"\",";
				  internalString += "\"volume\":"+currentVolume+",";
				  internalString += "\"fontSize\":"+currentFontSize+",";
				  internalString += "\"navigatorAlign\":\""+currentToolbarAlign+"\",";
				  internalString += "\"toolbarVisible\":"+currentToolbarVisible+",";
				  internalString += "\"dragDropEnabled\":"+currentDragDropEnabled+",";
				  internalString += "\"screenshot\":"+currentScreenshot+",";
				  internalString += "\"baseUrl\":\""+currentBaseUrl+"\",";
				  internalString += "\"skin\":\""+currentSkin+"\",";
				  internalString += "\"guiscale\":"+currentGuiScale+"";
				 internalString += "},";
				 internalString += "\"locals\":{},";
				 internalString += "\"additional\":{";
					internalString += "\"cameFromStarter\":"+cameFromStarterString+",";
					internalString += "\"starterId\":\"ID\",";
					internalString += "\"starterScene\":\"CONTENT_ID\",";
					internalString += "\"starterLanguage\":\"LANG_ID\",";
					internalString += "\"contentId\":\""+project.id+"\"";
				 internalString += "}";
				internalString += "}";
				
				// Same main/sub/project path as the ids sent to the launcher.
				string sceneStartParamString = project.mainCategory.id+"/"+project.subCategory.id+"/"+project.id;
				
				string starterId = "dickbutt";
				kEvents kEventsInstance = (kEvents)FindObjectOfType(typeof(kEvents));
				// Free text goes through EscapeJsString and is wrapped in single quotes. Numbers
				// and booleans are inserted bare, and the toolbar align is inserted unescaped.
				// This call takes the longer argument list; the second passes only the first five
				// values.
				internalString = "if (typeof OnContentStartedNG == 'function') OnContentStartedNG('"+starterId+"', '"+EscapeJsString(project.GetTitleText())+"', '"+EscapeJsString(sceneStartParamString)+"', '"+EscapeJsString(currentLanguage)+"', '"+EscapeJsString(currentSecondaryLanguage)+"', "+currentVolume+", "+currentFontSize+", '"+currentToolbarAlign+"', "+currentToolbarVisible+", "+currentDragDropEnabled+", "+currentIsExercise+", "+currentScreenshot+", "+cameFromStarterString+", '"+EscapeJsString(currentSkin)+"', "+currentGuiScale+", '"+EscapeJsString(allowedLanguages)+"');";
				kEventsInstance.ExternalEval(internalString);

				internalString = "if (typeof OnContentStarted == 'function') OnContentStarted('"+starterId+"', '"+EscapeJsString(project.GetTitleText())+"', '"+EscapeJsString(sceneStartParamString)+"', '"+EscapeJsString(currentLanguage)+"', '"+EscapeJsString(currentSecondaryLanguage)+"');";
				kEventsInstance.ExternalEval(internalString);
			}
		}
	}

	/// <summary>
	/// Escapes backslash first so that the backslashes added for quotes and line breaks are not
	/// doubled. Example: It's becomes It\'s. Null is returned as is.
	/// </summary>
	private static string EscapeJsString(string value) {
		if(value==null) return value;
		return value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\n", "\\n").Replace("\r", "\\r");
	}

	/// <summary>
	/// Stores the project, which OnHasAccessToScene reads. It routes through the access manager's
	/// coroutine when that API is in use and the telrilia flag is off, and otherwise grants access
	/// immediately.
	/// </summary>
	public virtual void StartScene (RenderPlayerMenuData renderPlayerMenuData) {
		startingProject = renderPlayerMenuData as RenderPlayerMenuProjectData;
		
		object[] startSceneParams = new string[]{startingProject.mainCategory.id, startingProject.subCategory.id, startingProject.id};
		
		if(!kGlobals.telrilia && k.galvoDexSceneAccessManager.GetUsingGalvodexApi()) {
			// try requesting access to the scene // if user has access, you get back the params that are needed to identify the id, title and other attributes of the scene via a callback function
			StartCoroutine (k.galvoDexSceneAccessManager.RequestOpenFrom3DMenu (startSceneParams));
		}
		else {
			OnHasAccessToScene(startSceneParams);
		}
	}
	
	/// <summary>
	/// Ignores its parameters and uses startingProject. With a loader, it stores the project and
	/// fades out, and OnCameraChanged starts the scene once the loader camera is reached. Without a
	/// loader, it starts at once.
	/// </summary>
	public virtual void OnHasAccessToScene (object[] _params) {
		RenderPlayerMenuProjectData data = startingProject;
		LoaderObjectManager loaderObjectManager = (LoaderObjectManager)FindObjectOfType(typeof(LoaderObjectManager));
		if(loaderObjectManager!=null) {
			projectStartData = data;
			
			loaderObjectManager.DoFadeOut(data.mainCategory.id, data.subCategory.id, data.id);
		}
		else {
			DoStartScene(data);
		}
	}
	#endregion







	#region control
	/// <summary>
	/// Click input is read only when a menu camera is active, no camera transition is running, the
	/// image scene is neither arriving nor leaving, and the camera is not under calculated control.
	/// The click state is reset at the end of every such frame.
	/// </summary>
	public virtual void UpdateInput() {

		activeCamera = k.cameraManager.GetCurrentCamera();
		if(activeCamera!=null) activeMenu3DCamera = (Menu3DCamera)activeCamera.GetComponent(typeof(Menu3DCamera));
		
		currentTransition = k.cameraManager.GetCurrentTransition();
		camerainTransition = currentTransition!=null;
		
		if(data.settings.imageScenePrototype.travelState==Menu3DImageTravelState.Incoming || data.settings.imageScenePrototype.travelState==Menu3DImageTravelState.Leaving) sceneImageInTransition = true;
		else sceneImageInTransition = false;
		
		if(activeMenu3DCamera!=null) cameraUsingCalculatedControl = activeMenu3DCamera.UsingCalculatedControl();
		
		if(activeMenu3DCamera!=null && !camerainTransition && !sceneImageInTransition && !cameraUsingCalculatedControl) {
			commonClickHandler.Update();
			
			bool done = false;
			
			if(commonClickHandler.leftButton.click && k.input.IsMouseFree() && (activeMenu3DCamera.IsInputFree())) {
				hitPosition = GetHitPosition(Input.mousePosition);
				hitCollider = GetHitCollider(Input.mousePosition);
				skipClickEvent = false;
				
				// While the image scene is open, any click is consumed: a click on its start
				// button starts the scene, and any other click closes it.
				if(data.settings.imageScenePrototype!=null && data.settings.imageScenePrototype.travelState==Menu3DImageTravelState.Staying) {
					if(data.settings.imageScenePrototype.startButton!=null && data.settings.imageScenePrototype.startButton.GetComponent<Collider>()!=null && hitCollider==data.settings.imageScenePrototype.startButton.GetComponent<Collider>()) StartScene(data.settings.imageScenePrototype.data);
					else data.settings.imageScenePrototype.Leave();
					done = true;
				}



				if(!done && (hitCollider != null) && (hitCollider.transform.parent != null) && !skipClickEvent) {
					// Components are looked up on the collider's parent object. When several are
					// present, a preview wins over a Menu3DImage, and that wins over a category
					// image.
					hitMenu3DImagePreview = (Menu3DImagePreview)hitCollider.transform.parent.gameObject.GetComponent(typeof(Menu3DImagePreview));
					hitMenu3DImageCategory = (Menu3DImageCategory)hitCollider.transform.parent.gameObject.GetComponent(typeof(Menu3DImageCategory));
					hitMenu3DImage = (Menu3DImage)hitCollider.transform.parent.gameObject.GetComponent(typeof(Menu3DImage));
					
					if(hitMenu3DImagePreview!=null) ShowImageScene(hitMenu3DImagePreview);
					else if(hitMenu3DImage!=null) HideImageScene(hitMenu3DImage);
					else if(hitMenu3DImageCategory!=null) SwitchWall(hitMenu3DImageCategory.data as RenderPlayerMenuSyntheticCategoryData);
				}
			}
			
			commonClickHandler.Reset();
		}
	}
	
	
	
	/// <summary>
	/// On a sub wall, clicking its own category returns to mainWall. Otherwise it goes to the first
	/// wall whose single synthetic category matches. If nothing matches, currentWall is unchanged.
	/// Update carries out the actual camera switch.
	/// </summary>
	public virtual void SwitchWall (RenderPlayerMenuSyntheticCategoryData category) {
		bool foundMainWallSwitch = false;
		bool foundSubWallSwitch = false;

		// manual camera switch back to main wall
		if(currentWall!=null && mainWall!=null && currentWall.sceneData.syntheticCategories.Length==1 && currentWall.sceneData.syntheticCategories[0]==category) {
			foundMainWallSwitch = true;
		}

		// switch to sub wall
		if(foundMainWallSwitch) {
			currentWall = mainWall;
			foundSubWallSwitch = true;
		}
		else {
			for(int i=0; i<walls.Length; ++i) {
				if(walls[i].sceneData.syntheticCategories.Length==1 && walls[i].sceneData.syntheticCategories[0]==category) {
					currentWall = walls[i];
					foundSubWallSwitch = true;
					break;
				}
			}
		}

		if(foundSubWallSwitch) {
			// Both the object and the component are enabled, because the target wall may have been
			// deactivated by an earlier SetWallActive.
			currentWall.gameObject.SetActive(true);
			currentWall.enabled = true;
		}
	}

	/// <summary>
	/// Starts the high-resolution image download, moves the camera to the preview's rail index, and
	/// starts the image scene travel when the preview has an element or data.
	/// </summary>
	public virtual void ShowImageScene (Menu3DImagePreview hitMenu3DImagePreview) {
		if(hitMenu3DImagePreview.data!=null) LoadHighImage(hitMenu3DImagePreview.data);

		activeMenu3DCamera.SetRailSegmentIndex(hitMenu3DImagePreview.GetRailSegmentIndex(), 0.5f);
		if(hitMenu3DImagePreview.element!=null) data.settings.imageScenePrototype.StartTravel(hitMenu3DImagePreview);
		else if(hitMenu3DImagePreview.data!=null) data.settings.imageScenePrototype.StartTravel(hitMenu3DImagePreview);
	}
	
	public virtual void HideImageScene (Menu3DImage hitMenu3DImage) {
		hitMenu3DImage.Leave();
	}
	#endregion







	#region setup scene/category hierarchy GameObjects (editor)
	/// <summary>
	/// Editor import from semicolon-separated CSV text, one line per row. Row 0 is the header. The
	/// "ID" column picks the scene, which is made if missing from a "main/sub/project" path; a row
	/// whose bare id names no scene is skipped. The "priority" column must come after
	/// "ID" in a row, because it writes to the current tempScene.
	/// </summary>
	public virtual void CreateScenes() {
		string languageIdNameXml = "ID";
		// Header cells equal to one of these names are treated as icon columns rather than
		// language columns.
		string[] missingTitleLanguages = new string[]{"Narranim", "Animation", "Narration", "Othergame", "Quizgame", "Walking", "Dragdrop", "Timeline"};
		string sceneSortingIndexIdXml = "priority";
		
		
		
		
		string[] languagesFromXmlFile = new string[0];
		
		int columnIndexLanguageId = -1;
		int columnIndexSceneSortingIndex = -1;
		int firstColumnIndexIcon = -1;
		int firstColumnIndexLanguage = -1;
		int lastColumnIndexLanguage = -1;

		Menu3DScene tempScene = null;
		
		if(data.sceneData!=null) {
			
			languages = new Menu3DManagerLanguageStruct[0];
			icons = new Menu3DManagerIconStruct[0];
			
			
			
			
			string referenceData = data.sceneData.text;
			// Splits on line feeds only. Carriage returns are removed later when each cell is
			// trimmed.
			string[] referenceXmlLines = referenceData.Split(new char[]{"\n"[0]});
			
			
			
			
			if(referenceXmlLines.Length>0) {
				string[] referenceXmlColumns = referenceXmlLines[0].Split(new char[]{";"[0]});
				
				
				
				
				// Only columns after the first icon column can be languages. The first non-empty
				// name becomes a language, and a repeated name is renamed with _title, so its
				// cells hold titles. Example header ID;priority;Animation;en;de;en;de gives icon
				// Animation, languages en and de, and columns en_title and de_title.
				for(int j=0; j<referenceXmlColumns.Length; ++j) {
					// The header also trims the curly closing quote; row cells do not.
					trimChars = new char[] {"\""[0], "”"[0], " "[0], "\n"[0], "\r"[0]};
					referenceXmlColumns[j] = referenceXmlColumns[j].Trim(trimChars);
					
					if(languageIdNameXml==referenceXmlColumns[j]) {
						columnIndexLanguageId = j;
					}
					
					if(sceneSortingIndexIdXml==referenceXmlColumns[j]) {
						columnIndexSceneSortingIndex = j;
					}

					if(IsStringInArray(referenceXmlColumns[j], missingTitleLanguages)) {
						if(firstColumnIndexIcon==-1) firstColumnIndexIcon = j;
						icons = AddToArray(icons, new Menu3DManagerIconStruct(referenceXmlColumns[j]));
					}
					
					else {
						if(firstColumnIndexIcon>-1 && referenceXmlColumns[j]!=string.Empty) lastColumnIndexLanguage = j;
						if(lastColumnIndexLanguage>-1 && referenceXmlColumns[j]!=string.Empty) {
							if(!(IsStringInArray(referenceXmlColumns[j], languagesFromXmlFile))) {
								languagesFromXmlFile = AddToArray(languagesFromXmlFile, referenceXmlColumns[j]);
								languages = AddToArray(languages, new Menu3DManagerLanguageStruct(referenceXmlColumns[j]));
							}
							else {
								referenceXmlColumns[j] += "_title";
							}
						}
					}
				}
				
				
				
				
				// Example row p/s/p7;3;1;1;0;Title;Titel under that header: the scene p7 is found
				// or created and its lists reset, priority is 3, the icon and language en are
				// added, de with value 0 is skipped, and titles are added for en and de. tempScene
				// is not reset between rows, so a row with an empty ID cell writes into the
				// previous row's scene.
				for(int i=1; i<referenceXmlLines.Length; ++i) {
					string[] xmlColumns = referenceXmlLines[i].Split(new char[]{";"[0]});
					for(int j=0; (j<xmlColumns.Length && j<referenceXmlColumns.Length); ++j) {
						if(xmlColumns[j]!=string.Empty) {
							trimChars = new char[] {"\""[0], " "[0], "\n"[0], "\r"[0]};
							xmlColumns[j] = xmlColumns[j].Trim(trimChars);
							
							if(j==columnIndexSceneSortingIndex) {
								int newSortingIndex = 0;
								if(int.TryParse(xmlColumns[j], out newSortingIndex)) {
									// tempScene is null until an "ID" column has been read, or when
									// the row's ID found no scene; the priority is then not set.
									if(tempScene!=null) tempScene.priority = newSortingIndex;
								}
							}
							else if(j==columnIndexLanguageId) {
								tempScene = GetScene(xmlColumns[j]);
								if(tempScene!=null) {
									tempScene.icons = new Menu3DManagerIconStruct[0];
									tempScene.languages = new Menu3DManagerLanguageStruct[0];
									tempScene.title = new Menu3DElementLanguageData[0];
								}
							}
							
							else if(IsStringInArray(referenceXmlColumns[j], missingTitleLanguages) && xmlColumns[j]=="1") {
								if(tempScene!=null) tempScene.icons = AddToArray(tempScene.icons, GetIconStruct(referenceXmlColumns[j]));
							}
							
							else if(IsStringInArray(referenceXmlColumns[j], languagesFromXmlFile) && xmlColumns[j]=="1") {
								if(tempScene!=null) tempScene.languages = AddToArray(tempScene.languages, GetLanguageStruct(referenceXmlColumns[j]));
							}
							
							else if(IsStringInArray(referenceXmlColumns[j].Replace("_title", string.Empty), languagesFromXmlFile) && xmlColumns[j]!=string.Empty && xmlColumns[j]!="1" && xmlColumns[j]!="0") {
								if(tempScene!=null) tempScene.title = AddToArray(tempScene.title, new Menu3DElementLanguageData(referenceXmlColumns[j].Replace("_title", string.Empty), xmlColumns[j]));
							}
						}
					}
				}
			}
		}
		// The tag file uses the same ID column. Its other non-empty cells become tags named by
		// their header cell, and a scene's tags are reset when its ID is read.
		if(data.sceneTagData!=null) {
			string sceneTagData = data.sceneTagData.text;
			string[] sceneTagDataLines = sceneTagData.Split(new char[]{"\n"[0]});
			if(sceneTagDataLines.Length>0) {
				string[] referenceXmlColumns = sceneTagDataLines[0].Split(new char[]{";"[0]});
				columnIndexLanguageId = -1;
				
				for(int j=0; j<referenceXmlColumns.Length; ++j) {
					trimChars = new char[] {"\""[0], "”"[0], " "[0], "\n"[0], "\r"[0]};
					referenceXmlColumns[j] = referenceXmlColumns[j].Trim(trimChars);
					
					if(languageIdNameXml==referenceXmlColumns[j]) {
						columnIndexLanguageId = j;
					}
				}
				
				for(int i=1; i<sceneTagDataLines.Length; ++i) {
					string[] xmlColumns = sceneTagDataLines[i].Split(new char[]{";"[0]});
					
					for(int j=0; (j<xmlColumns.Length && j<referenceXmlColumns.Length); ++j) {
						if(xmlColumns[j]!=string.Empty) {
							trimChars = new char[] {"\""[0], " "[0], "\n"[0], "\r"[0]};
							xmlColumns[j] = xmlColumns[j].Trim(trimChars);
							
							if(j==columnIndexLanguageId) {
								tempScene = GetScene(xmlColumns[j]);
								if(tempScene!=null) {
									tempScene.tags = new Menu3DElementLanguageData[0];
								}
							}
							
							else {
								if(tempScene!=null) tempScene.tags = AddToArray(tempScene.tags, new Menu3DElementLanguageData(referenceXmlColumns[j], xmlColumns[j]));
							}
						}
					}
				}
			}
		}
		
		// Runs after scenes exist so that category assignment can find them by id.
		SetupCategories();
	}
	
	/// <summary>
	/// Each line is a bare scene id followed by category type names matched without regard to case.
	/// The scene's category list is reset and rebuilt, and each category also records the scene. If
	/// the id names no scene, the rest of the line is ignored. Unknown names are skipped.
	/// </summary>
	public virtual void SetupCategories () {
		if(data.categoryData!=null) {
			string categoryData = data.categoryData.text;
			string[] xmlLines = categoryData.Split(new char[]{"\n"[0]});
			for(int i=0; i<xmlLines.Length; ++i) {
				string[] xmlColumns = new string[0];
				xmlColumns = xmlLines[i].Split(new char[]{";"[0]});
				Menu3DScene tempScene = null;
				for(int j=0; j<xmlColumns.Length; ++j) {
					trimChars = new char[] {"\""[0], " "[0], "\n"[0], "\r"[0]};
					xmlColumns[j] = xmlColumns[j].Trim(trimChars);
					
					if(tempScene==null) {
						if(xmlColumns.Length>0) {
							tempScene = FindSceneById(xmlColumns[0]);
							if(tempScene!=null) tempScene.categories = new Menu3DCategory[0];
						}
					}
					else if(j>0) {
						for(int k=0; k<categories.Length; ++k) {
							if(categories[k].type.ToString().ToLower()==xmlColumns[j].ToLower()) {
								if(tempScene!=null) {
									tempScene.categories = AddToArray(tempScene.categories, categories[k]);
									categories[k].AddScene(tempScene);
								}
								break;
							}
						}
					}
				}
			}
		}
	}
	#endregion
	#region setup scene/category hierarchy GameObjects (editor)
	/// <summary>
	/// A single part is looked up only. Three parts (main/sub/project) are looked up by project id,
	/// and the scene is created under that main and sub category when missing.
	/// </summary>
	public virtual Menu3DScene GetScene (string projectPath) {
		Menu3DScene scene = null;
		string[] projectIds = projectPath.Split(new char[]{"/"[0]});
		string mainCatId = string.Empty;
		string subCatId = string.Empty;
		string projectId = string.Empty;

		if(projectIds.Length>0) {
			if(projectIds.Length==1) projectId = projectIds[0];
			if(projectIds.Length==3) {
				mainCatId = projectIds[0];
				subCatId = projectIds[1];
				projectId = projectIds[2];
			}
			scene = FindSceneById(projectId);
			if(scene!=null) return scene;
			else if(mainCatId!=string.Empty && subCatId!=string.Empty && projectId!=string.Empty) return CreateScene(mainCatId, subCatId, projectId);
		}

		return null;
	}

	public virtual Menu3DScene FindSceneById (string sceneId) {
		for(int i=0; i<scenes.Length; ++i) if(scenes[i]!=null && scenes[i].id==sceneId) {
			return scenes[i];
		}
		return null;
	}

	/// <summary>
	/// Normalises by lower-casing and removing underscores. It returns the first enum name, in
	/// declaration order, contained in the id, so an id containing two names resolves to the
	/// earlier one. Example: Foo_Bar becomes foobar and matches the name Bar.
	/// </summary>
	public virtual Menu3DCategory FindCategoryById (string categoryId) {
		categoryId = categoryId.ToLower().Replace("_", string.Empty);
		int i = 0;
		foreach (int category in System.Enum.GetValues (typeof(Menu3DCategoryType))) {
			i = category;
			string categoryName = System.Enum.GetName(typeof(Menu3DCategoryType), category);
			if(categoryId.IndexOf(categoryName.ToLower().Replace("_", string.Empty))>-1) return GetCategory((Menu3DCategoryType)i);
		}
		return null;
	}

	public virtual Menu3DCategory GetCategory (Menu3DCategoryType type) {
		for(int i=0; i<categories.Length; ++i) if(categories[i].type==type) return categories[i];
		return null;
	}
	
	/// <summary>
	/// Creates a GameObject named by the id, with a Menu3DScene, and places it under its main and
	/// sub hierarchy objects.
	/// </summary>
	public virtual Menu3DScene CreateScene(string sceneMainId, string sceneSubId, string sceneId) {
		GameObject sceneObject = new GameObject();
		Menu3DScene scene = (Menu3DScene)sceneObject.AddComponent(typeof(Menu3DScene));
		scene.id = sceneId;
		sceneObject.name = sceneId;
		
		SetSceneHierarchy(sceneMainId, sceneSubId, sceneId, scene);

		return scene;
	}
	
	public virtual Menu3DManagerLanguageStruct GetLanguageStruct (string id) {
		for(int i=0; i<languages.Length; ++i) if(languages[i].id==id) return languages[i];
		return null;
	}

	public virtual int GetLanguageIndex (string id) {
		for(int i=0; i<languages.Length; ++i) if(languages[i].id==id) return i;
		return -1;
	}
	
	public virtual int GetCategoryIndex (Menu3DCategoryType type) {
		for(int i=0; i<categories.Length; ++i) if(categories[i].type==type) return i;
		return -1;
	}
	
	public virtual Menu3DManagerIconStruct GetIconStruct (string id) {
		for(int i=0; i<icons.Length; ++i) if(icons[i].id==id) return icons[i];
		return null;
	}

	/// <summary>
	/// Gets or creates the main hierarchy, then the sub hierarchy, and adds the scene to the sub
	/// hierarchy. With no scenesParent, both lookups return null.
	/// </summary>
	public virtual void SetSceneHierarchy (string sceneMainId, string sceneSubId, string sceneId, Menu3DScene newScene) {
		Debug.Log(sceneMainId+" "+sceneSubId+" "+sceneId+" "+newScene.id+" ");

		Menu3DHierarchyMain mainHierarchyCategory = GetMainHierarchy(sceneMainId);
		Menu3DHierarchySub subHierarchyCategory = GetSubHierarchy(mainHierarchyCategory, sceneSubId);
		

		if(newScene!=null) {
			subHierarchyCategory.AddScene(newScene);
		}
	}

	// only needed in editor
	public virtual Menu3DHierarchyMain GetMainHierarchy (string sceneMainId) {
		Menu3DHierarchyMain mainHierarchyCategory = null;
		
		if(data.settings.scenesParent!=null) {
			for(int i=0; i<mainHierarchyCategories.Length; ++i) {
				if(mainHierarchyCategories[i].id==sceneMainId) {
					mainHierarchyCategory = mainHierarchyCategories[i];
					break;
				}
			}
			if(mainHierarchyCategory==null) mainHierarchyCategory = CreateMainHierarchy(sceneMainId);
		}
		
		return mainHierarchyCategory;
	}
	/// <summary>
	/// Needs data.settings.scenesParent, because the new object is parented to it directly. The
	/// result is registered in mainHierarchyCategories so that later lookups find it.
	/// </summary>
	public virtual Menu3DHierarchyMain CreateMainHierarchy (string sceneMainId) {
		GameObject mainPath = new GameObject(sceneMainId);
		mainPath.transform.parent = data.settings.scenesParent.transform;
		Menu3DHierarchyMain mainHierarchyCategory = (Menu3DHierarchyMain)mainPath.AddComponent(typeof(Menu3DHierarchyMain));
		mainHierarchyCategory.SetManager(this);
		mainHierarchyCategory.id = sceneMainId;
		mainHierarchyCategories = AddToArray(mainHierarchyCategories, mainHierarchyCategory);
		return mainHierarchyCategory;
	}

	// only needed in editor
	public virtual Menu3DHierarchySub GetSubHierarchy (Menu3DHierarchyMain mainHierarchyCategory, string sceneSubId) {
		Menu3DHierarchySub subHierarchyCategory = null;
		
		if(data.settings.scenesParent!=null && mainHierarchyCategory!=null) {
			for(int i=0; i<mainHierarchyCategory.subHierarchyCategories.Length; ++i) {
				if(mainHierarchyCategory.subHierarchyCategories[i].id==sceneSubId) {
					subHierarchyCategory = mainHierarchyCategory.subHierarchyCategories[i];
					break;
				}
			}
			if(subHierarchyCategory==null) subHierarchyCategory = CreateSubHierarchy(mainHierarchyCategory, sceneSubId);
		}
		
		return subHierarchyCategory;
	}
	/// <summary>
	/// Creates the sub hierarchy under the main hierarchy's transform and appends it to that
	/// hierarchy's list.
	/// </summary>
	public virtual Menu3DHierarchySub CreateSubHierarchy (Menu3DHierarchyMain mainHierarchyCategory, string sceneSubId) {
		GameObject subPath = new GameObject(sceneSubId);
		subPath.transform.parent = mainHierarchyCategory.transform;
		Menu3DHierarchySub subHierarchyCategory = (Menu3DHierarchySub)subPath.AddComponent(typeof(Menu3DHierarchySub));
		subHierarchyCategory.SetManager(this);
		subHierarchyCategory.id = sceneSubId;
		mainHierarchyCategory.subHierarchyCategories = AddToArray(mainHierarchyCategory.subHierarchyCategories, subHierarchyCategory);
		return subHierarchyCategory;
	}
	
	/// <summary>
	/// Renames and reparents only when a scenes parent is set. Otherwise the object is left
	/// unchanged.
	/// </summary>
	public virtual void SetSceneHierarchy (GameObject newSceneObj, string scenePath) {
		if(data.settings.scenesParent!=null) {
			newSceneObj.name = scenePath;
			newSceneObj.transform.parent = data.settings.scenesParent.transform;
		}
	}

	public virtual bool IsIntInArray(int i, int[] array) {
		foreach(int j in array) if(i==j) return true;
		return false;
	}
	#endregion










	#region create queries/strings
	public virtual bool IsStringInArray(string s, string[] array) {
		foreach(string t in array) if(s==t) return true;
		return false;
	}

	/// <summary>
	/// == on UnityEngine.Object types uses Unity's equality, so a destroyed entry compares equal to
	/// null.
	/// </summary>
	public virtual bool IsElementInArray(Menu3DElement element, Menu3DElement[] array) {
		foreach(Menu3DElement i in array) if(i==element) return true;
		return false;
	}

	public virtual bool IsSceneInArray(Menu3DScene scene, Menu3DScene[] array) {
		foreach(Menu3DScene i in array) if(i==scene) return true;
		return false;
	}

	public virtual bool IsCategoryInArray(Menu3DCategory category, Menu3DCategory[] array) {
		foreach(Menu3DCategory i in array) if(i==category) return true;
		return false;
	}

	public virtual bool IsCategoryNeighbourInArray(Menu3DCategoryNeighbourData category, Menu3DCategoryNeighbourData[] array) {
		foreach(Menu3DCategoryNeighbourData i in array) if(i==category) return true;
		return false;
	}

	public virtual bool IsCategoryTypeInArray(Menu3DCategoryType category, Menu3DCategoryType[] array) {
		foreach(Menu3DCategoryType i in array) if(i==category) return true;
		return false;
	}




	/// <summary>
	/// Logs an XML listing with one block per scene. The main id is the lower-cased name of the
	/// scene's grandparent, the sub id is its parent's name, the project is the scene's name, and
	/// the categories are the lower-cased types joined by spaces. Each scene must sit two levels
	/// below another object.
	/// </summary>
	public virtual void PrintM3dCategoryXml() {
		string xmlString = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
		xmlString += "\n";
		xmlString += "<data date=\"2015.03.02\" time=\"13:37\">";
		xmlString += "\n";
		string xmlClosingString = "</data>";
		
		// Concatenating onto a null string treats it as empty, so the first += yields plain text.
		string line = null;
		line += "\t" + "<MAIN_%MAIN% id=\"%MAIN%\">" + "\n";
		line += "\t\t" + "<sub_%SUB% id=\"%SUB%\">" + "\n";
		line += "\t\t\t" + "<project id=\"%PROJECT%\" categories=\"%CATEGORY%\" />" + "\n";
		line += "\t\t" + "</sub_%SUB%>" + "\n";
		line += "\t" + "</MAIN_%MAIN%>" + "\n\n";
		
		string xmlContent = string.Empty;
		int j = 0;
		for(int i=0; i<scenes.Length; ++i) {
			string currentCategory = string.Empty;
			for(j=0; j<scenes[i].categories.Length; ++j) {
				currentCategory += scenes[i].categories[j].type.ToString().ToLower();
				if(j<scenes[i].categories.Length-1) currentCategory += " ";
			}
			
			string tempLine = line;
			
			tempLine = tempLine.Replace("%MAIN%", scenes[i].transform.parent.parent.name.ToLower());
			tempLine = tempLine.Replace("%SUB%", scenes[i].transform.parent.name);
			tempLine = tempLine.Replace("%PROJECT%", scenes[i].name);
			tempLine = tempLine.Replace("%CATEGORY%", currentCategory);
			
			xmlContent += tempLine;
		}
		
		Debug.Log(xmlString + xmlContent + xmlClosingString);
	}
	/// <summary>
	/// Logs one row per scene: its quoted id followed by as many quoted cells as the scene with the
	/// most categories has. Shorter rows are padded. Example with a maximum of 3: scene p7 with
	/// category A gives "p7";"A";"";"".
	/// </summary>
	public virtual void PrintCategoryData() {
		string allCategories = null;
		
		int i = 0;
		int j = 0;
		
		int maxNumCategories = 0;
		for(i=0; i<scenes.Length; ++i) if(scenes[i]!=null) maxNumCategories = Mathf.Max(maxNumCategories, scenes[i].categories.Length);
		
		for(i=0; i<scenes.Length; ++i) {
			if(scenes[i]!=null) {
				allCategories += "\"";
				allCategories += scenes[i].id;
				allCategories += "\";\"";
				
				for(j=0; j<maxNumCategories; ++j) {
					if(j<scenes[i].categories.Length) allCategories += scenes[i].categories[j].type.ToString();
					if(j<maxNumCategories-1) allCategories += "\";\"";
				}
				
				allCategories += "\"" + "\n";
			}
		}
		
		Debug.Log(allCategories);
	}
	#endregion










	#region init hierarchy script components (editor)
	/// <summary>
	/// Runs only while categories is empty. It clears the categories parent and creates one object
	/// per enum value, named value_name (for example 2_X), holding a Menu3DCategory of that type.
	/// </summary>
	public virtual void CreateCategories() {
		if(categories.Length==0) {
			DestroyChildren(data.settings.categoriesParent);
			
			foreach (int category in System.Enum.GetValues (typeof(Menu3DCategoryType))) {
				string categoryId = System.Enum.GetName(typeof(Menu3DCategoryType), category);
				GameObject categoryGameObject = new GameObject(category + "_" + categoryId);
				
				if(data.settings.categoriesParent!=null) categoryGameObject.transform.parent = data.settings.categoriesParent.transform;
				Menu3DCategory newCategory = (Menu3DCategory)categoryGameObject.AddComponent(typeof(Menu3DCategory));

				newCategory.type = (Menu3DCategoryType)category;
				categories = AddToArray(categories, newCategory);
			}
		}
		else Debug.LogWarning("categories.Length != 0");
	}
	
	
	
	/// <summary>
	/// Clears both arrays before destroying the objects under the scenes parent.
	/// </summary>
	public virtual void DestroyScenes() {
		scenes = new Menu3DScene[0];
		mainHierarchyCategories = new Menu3DHierarchyMain[0];
		DestroyChildren(data.settings.scenesParent);
	}
	
	
	/// <summary>
	/// GetComponentsInChildren without includeInactive skips inactive children, and the parent's
	/// own transform is excluded. In the editor, DestroyImmediate removes whole subtrees at once,
	/// so later entries may already compare equal to null, which the check skips.
	/// </summary>
	public virtual void DestroyChildren(GameObject parentObject) {
		Component[] allTransformComponents = parentObject.GetComponentsInChildren(typeof(Transform));
		foreach(Transform child in allTransformComponents) {
			if(child!=null && child!=parentObject.transform) {
				if(Application.isPlaying) Destroy(child.gameObject);
				else DestroyImmediate(child.gameObject);
			}
		}
	}
	#endregion





	#region misc
	/// <summary>
	/// The first pass rebuilds every category's scene list. The second pass needs all of those
	/// lists, so it runs afterwards: it restores the stored neighbour order, recomputes the
	/// neighbours, and then each neighbour's own neighbours among its shared scenes.
	/// </summary>
	public virtual void UpdateCategoryReferences () {
		int i = 0;
		int j = 0;
		int k = 0;
		
		for(i=0; i<categories.Length; ++i) {
			categories[i].scenes = new Menu3DScene[0];
			for(j=0; j<scenes.Length; ++j) {
				if(IsCategoryInArray(categories[i], scenes[j].categories)) categories[i].scenes = AddToArray(categories[i].scenes, scenes[j]);
			}
		}
		
		// now one after the other because we need all scene refereces first
		for(i=0; i<categories.Length; ++i) {
			// create category neighbour data - num scenes that belong to multiple categories
			categories[i].categoryNeighbourData = UpdateCategoryNeighbourOrder(categories[i].categoryNeighbourData);
			categories[i].categoryNeighbourData = GetCategoryNeighbours(new Menu3DCategoryType[]{categories[i].type}, categories[i].scenes, categories[i].categoryNeighbourData);
			
			for(j=0; j<categories[i].categoryNeighbourData.Length; ++j) {
				categories[i].categoryNeighbourData[j].categoryNeighbourData = GetCategoryNeighbours(new Menu3DCategoryType[]{categories[i].type, categories[i].categoryNeighbourData[j].category.type}, categories[i].categoryNeighbourData[j].scenes, categories[i].categoryNeighbourData[j].categoryNeighbourData);
			}
		}
	}

	/// <summary>
	/// Orders the entries by their stored order value. Entries whose order is outside 0 to n-1
	/// follow in their original order, and all are renumbered. Example: orders A 2, B 0, C 5 give
	/// B, A, C numbered 0, 1, 2.
	/// </summary>
	public virtual Menu3DCategoryNeighbourData[] UpdateCategoryNeighbourOrder(Menu3DCategoryNeighbourData[] categoryNeighbourData) {
		int i = 0;
		int j = 0;
		
		Menu3DCategoryNeighbourData[] newCategoryNeighbourData = new Menu3DCategoryNeighbourData[0];
		for(i=0; i<categoryNeighbourData.Length; ++i) {
			for(j=0; j<categoryNeighbourData.Length; ++j) {
				if(categoryNeighbourData[j].order==i && !(IsCategoryNeighbourInArray(categoryNeighbourData[j], newCategoryNeighbourData))) newCategoryNeighbourData = AddToArray(newCategoryNeighbourData, categoryNeighbourData[j]);
			}
		}
		for(i=0; i<categoryNeighbourData.Length; ++i) if(!(IsCategoryNeighbourInArray(categoryNeighbourData[i], newCategoryNeighbourData))) newCategoryNeighbourData = AddToArray(newCategoryNeighbourData, categoryNeighbourData[i]);
		for(i=0; i<newCategoryNeighbourData.Length; ++i) newCategoryNeighbourData[i].order = i;
		
		return newCategoryNeighbourData;
	}
	
	/// <summary>
	/// Wraps across one period only. Example with length 5: 7 gives 2 and -1 gives 4, but 12 gives
	/// 7.
	/// </summary>
	public virtual int GetValidIndex(int index, int length) {
		if(index>=0) {
			if(index<length) return index;
			else return index - length;
		}
		else return length + index;
	}

	/// <summary>
	/// Counts scenes per category, leaving out the given types. It repeatedly takes the highest
	/// count, with ties going to the lower category index. Categories already in the old list keep
	/// their old order, new ones follow by count, and the result is renumbered. Example: scenes
	/// {A,B}, {A,C}, {A,B} with A excluded give B (2) then C (1).
	/// </summary>
	public virtual Menu3DCategoryNeighbourData[] GetCategoryNeighbours(Menu3DCategoryType[] categoryType, Menu3DScene[] scenes, Menu3DCategoryNeighbourData[] neighbourData) {
		int i = 0;
		int j = 0;
		
		int[] categoryNeighbourCount = new int[categories.Length];
		Menu3DCategoryNeighbourData[] currentCategoryNeighbourData = new Menu3DCategoryNeighbourData[0];
		
		// count number of scene in each category
		for(i=0; i<scenes.Length; ++i) {
			for(j=0; j<scenes[i].categories.Length; ++j) {
				if(!(IsCategoryTypeInArray(scenes[i].categories[j].type, categoryType))) {
					int k = GetCategoryIndex(scenes[i].categories[j].type);
					// Every category on a scene must be present in categories; otherwise the index
					// is -1.
					categoryNeighbourCount[k]++;
				}
			}
		}
		
		// At most 99 neighbours are taken, and the loop ends early when no positive count remains.
		int l = 99, m, n, o;
		Menu3DCategoryNeighbourData addCategoryNeighbour;
		for(m=0; m<l; ++m) {
			n = 0;
			o = -1;
			for(i=0; i<categoryNeighbourCount.Length; ++i) if(categoryNeighbourCount[i]>n) {
				n = categoryNeighbourCount[i];
				o = i;
			}
			
			if(o>-1) {
				addCategoryNeighbour = new Menu3DCategoryNeighbourData(categories[o], categoryNeighbourCount[o], m);
				
				Menu3DScene[] neighbourScenes = new Menu3DScene[0];
				for(i=0; i<scenes.Length; ++i) {
					if(IsCategoryInArray(addCategoryNeighbour.category, scenes[i].categories)) {
						neighbourScenes = AddToArray(neighbourScenes, scenes[i]);
					}
				}
				addCategoryNeighbour.scenes = neighbourScenes;
				currentCategoryNeighbourData = AddToArray(currentCategoryNeighbourData, addCategoryNeighbour);
				// Negating the count keeps this category from being picked again while still
				// leaving the value recoverable.
				categoryNeighbourCount[o] = categoryNeighbourCount[o] * -1;
			}
			else {
				break;
			}
		}
		
		Menu3DCategoryNeighbourData[] newCategoryNeighbourData = new Menu3DCategoryNeighbourData[0];
		// Neighbours from the old list that no longer occur are dropped here. Those that remain
		// keep their old relative order.
		for(i=0; i<neighbourData.Length; ++i) {
			for(j=0; j<currentCategoryNeighbourData.Length; ++j) {
				if(currentCategoryNeighbourData[j].category.type==neighbourData[i].category.type) {
					newCategoryNeighbourData = AddToArray(newCategoryNeighbourData, currentCategoryNeighbourData[j]);
					break;
				}
			}
		}
		
		// add new neighbourData that don't exist yet
		for(j=0; j<currentCategoryNeighbourData.Length; ++j) {
			bool exists = false;
			for(i=0; i<newCategoryNeighbourData.Length; ++i) {
				if(currentCategoryNeighbourData[j].category.type==newCategoryNeighbourData[i].category.type) {
					exists = true;
					break;
				}
			}
			if(!(exists)) newCategoryNeighbourData = AddToArray(newCategoryNeighbourData, currentCategoryNeighbourData[j]);
		}
		
		for(i=0; i<newCategoryNeighbourData.Length; ++i) newCategoryNeighbourData[i].order = i;
		
		return newCategoryNeighbourData;
	}

	/// <summary>
	/// A destroyed Unity object converts to false, so destroyed and null entries are filtered out.
	/// Each array is reassigned only when something was removed, and every remaining main hierarchy
	/// then cleans its own references.
	/// </summary>
	public virtual void ClearMissingReferences() {
		Menu3DScene[] newScenes = new Menu3DScene[0];
		bool remove = false;
		Menu3DScene tempScene = null;

		remove = false;
		foreach(Menu3DScene i in scenes) {tempScene = (Menu3DScene)i;
			if(tempScene) newScenes = AddToArray(newScenes, tempScene);
			else remove = true;
		}
		if(remove) scenes = newScenes;


		Menu3DHierarchyMain[] newMainHierarchyCategories = new Menu3DHierarchyMain[0];
		Menu3DHierarchyMain tempMainHierarchyCategory = null;

		remove = false;
		foreach(Menu3DHierarchyMain i in mainHierarchyCategories) {tempMainHierarchyCategory = (Menu3DHierarchyMain)i;
			if(tempMainHierarchyCategory) newMainHierarchyCategories = AddToArray(newMainHierarchyCategories, tempMainHierarchyCategory);
			else remove = true;
		}
		if(remove) mainHierarchyCategories = newMainHierarchyCategories;

		foreach(Menu3DHierarchyMain i in mainHierarchyCategories) {tempMainHierarchyCategory = (Menu3DHierarchyMain)i;if(tempMainHierarchyCategory) tempMainHierarchyCategory.ClearMissingReferences();}
	}



	/// <summary>
	/// The base URL comes from service settings, but dbinit overrides it. The directory comes from
	/// dbinit's imageHighDirectory, or else the scene image directory. The base is prepended with
	/// no separator added, and only when the directory has no protocol.
	/// </summary>
	public virtual void LoadHighImage (RenderPlayerMenuData menuData) {
		string baseUrl = string.Empty;
		if(kJson.JsonContainsKey(kData.service, "settings/baseUrl")) baseUrl = kJson.JsonToString(kData.service["settings"]["baseUrl"]);
		if(kJson.JsonContainsKey(kData.dbinit, "settings/baseUrl")) baseUrl = kJson.JsonToString(kData.dbinit["settings"]["baseUrl"]);

		string highImageDirectory = "imageHighDirectory";
		string imageDirectory = null;
		if(kJson.JsonContainsKey(kData.dbinit, "settings/"+highImageDirectory)) imageDirectory = kJson.JsonToString(kData.dbinit["settings"][highImageDirectory]);
		else imageDirectory = data.settings.sceneImageDir;

		if(!(kUtils.HasProtocol(imageDirectory))) imageDirectory = baseUrl + imageDirectory;

		LoadImage(menuData, imageDirectory);
	}

	/// <summary>
	/// Unlike the high image, no base URL is prepended. A directory without a protocol is resolved
	/// later through the data source.
	/// </summary>
	public virtual void LoadLowImage (RenderPlayerMenuData menuData) {
		string lowImageDirectory = "imageLowDirectory";
		string imageDirectory = null;
		if(kJson.JsonContainsKey(kData.dbinit, "settings/"+lowImageDirectory)) imageDirectory = kJson.JsonToString(kData.dbinit["settings"][lowImageDirectory]);
		else imageDirectory = data.settings.sceneImageDir;

		LoadImage(menuData, imageDirectory);
	}

	/// <summary>
	/// Handles project data only. The URL is the directory plus /&lt;id&gt;.jpg. If none of the
	/// file, http or https protocol strings appears anywhere in the directory, the path is resolved
	/// through k.dataSource.GetFileUrl. The coroutine runs on this component, so it stops if this
	/// object is deactivated or destroyed.
	/// </summary>
	public virtual void LoadImage (RenderPlayerMenuData menuData, string imageDirectory) {
		RenderPlayerMenuProjectData projectData = menuData as RenderPlayerMenuProjectData;
		if(projectData!=null) {
			string url = string.Empty;
			
			if(imageDirectory.IndexOf(kConstants.PROTOCOL_FILE)==-1 && imageDirectory.IndexOf(kConstants.PROTOCOL_HTTP)==-1 && imageDirectory.IndexOf(kConstants.PROTOCOL_HTTPS)==-1) url = k.dataSource.GetFileUrl(imageDirectory + "/" + projectData.id + ".jpg");
			else url = imageDirectory + "/" + projectData.id + ".jpg";

			StartCoroutine(projectData.LoadImage(url));
		}
	}
	#endregion



	#region ControlButtons
	public virtual string GetClosestCategoryId() {
		if(currentWall!=null) return currentWall.GetClosestCategoryId();
		else return string.Empty;
	}

	/// <summary>
	/// Runs every play-mode frame, but pushes to the control buttons only when the looked-up button
	/// reference changes.
	/// </summary>
	public virtual void UpdateControlButtons() {
		buttonStruct = kService.controlButtons.GetButton(GetClosestCategoryId());
		
		if(buttonStruct!=lastButtonStruct) {
			k.controlButtons.SetCurrentButton(buttonStruct);
			
			lastButtonStruct = buttonStruct;
		}
	}
	#endregion

	/// <summary>
	/// Applies the stored rotation, activates the current wall while deactivating the others, and
	/// then runs the language-change handling, with the global language id as the source and the
	/// data language id as the target.
	/// </summary>
	public virtual void OnReady () {
		k.control.SetRotating(rotateOnStart);
		SetWallActive(currentWall);
		OnLanguageChanged(new object[]{kGlobals.languageId, k.data.languageId, null});
	}


	/// <summary>
	/// Only the target id at index 1 is used. It reloads titles from the XML data, updates every
	/// wall and the image scene, and resets the text pools when the cached pool manager exists.
	/// </summary>
	public virtual void OnLanguageChanged (object[] @params) {
		string from = System.Convert.ToString(@params[0]);
		string to = System.Convert.ToString(@params[1]);

		if(renderPlayerMenuDataManager!=null) renderPlayerMenuDataManager.UpdateTitlesFromXml();
		UpdateTitles(to);
		if(data.settings.imageScenePrototype!=null) data.settings.imageScenePrototype.UpdateScene();

		if(menu3DTextPoolManager!=null) {
			menu3DTextPoolManager.SetupText2D();
			menu3DTextPoolManager.SetupText3D();
		}
	}

	/// <summary>
	/// Expects the parameters [from, to, method, flying, fading]. Index 2 is unboxed directly, so
	/// it must hold a CameraChangeMethod. A pending category focus wins when the main wall's camera
	/// is reached. Otherwise, reaching the loader camera with a stored project starts that project.
	/// </summary>
	public virtual void OnCameraChanged(object[] @params) {
		kCameraControl fromCamera = @params[0] as kCameraControl;
		kCameraControl toCamera = @params[1] as kCameraControl;
		CameraChangeMethod method = (CameraChangeMethod)@params[2];
		FlyingStruct flyingEffect = @params[3] as FlyingStruct;
		FadingStruct fadingEffect = @params[4] as FadingStruct;

		SetWallActive(currentWall);


		if(secondarySyntheticCategoryFocus!=null && toCamera.gameObject==mainWall.menu3DCamera.gameObject) {
			FocusCategory(secondarySyntheticCategoryFocus);
			secondarySyntheticCategoryFocus = null;
		}
		else if(toCamera.name == kConstants.LOADER_CAMERA_OBJECT && projectStartData!=null)  {
			DoStartScene(projectStartData);
		}
		// Runs a generation-0 collection after every camera change.
		System.GC.Collect(0);
	}

	/// <summary>
	/// If the current wall shows the clicked category, it is focused directly. Otherwise the menu
	/// switches to the main wall, and the category is remembered for OnCameraChanged to focus once
	/// that wall's camera is active.
	/// </summary>
	public virtual void OnControlButtonClick (object[] @params) {
		ControlButtonStruct result = @params[0] as ControlButtonStruct;
		RenderPlayerMenuSyntheticCategoryData syntheticCategory = null;

		if(result!=null && currentWall!=null) {
			syntheticCategory = currentWall.GetSyntheticCategoryById(result.id);
			if(syntheticCategory!=null) FocusCategory(syntheticCategory);
			else {
				currentWall = mainWall;
				secondarySyntheticCategoryFocus = mainWall.GetSyntheticCategoryById(result.id);
			}
		}
	}

	public virtual void Main() {
	}
}
