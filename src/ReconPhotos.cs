/*
 * Shows reference photos full-screen over matching scene cameras, with clickable thumbnails
 * stacked down the left edge, and fades the active photo's alpha with a player-style slider.
 * ReconPhotos recomputes sizes when the screen changes and pushes them to every
 * ReconPhotosClickHandler, which places its thumbnail each frame and reports clicks back through
 * ThumbnailClick to SelectPhoto. ReconPhotosAlphaSlider reads and writes the alpha of
 * photos[activeIndex].image, so activeIndex must stay valid while it draws.
 * RenderPlayerMenuAccessManager queues (main, sub) id pairs, fetches one list at a time and passes
 * the trimmed lines to RenderPlayerMenuDataManager, broadcasting OnVisibilityUpdate once the queue
 * is drained. The remaining types are serializable data holders and a base class of empty virtual
 * methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

/// <summary>
/// Pairs screen points on a photo with scene transforms by index; OnDrawGizmos draws only the first
/// min(photoGizmoPositions.Length, objectGizmoPositions.Length) pairs.
/// </summary>
[Serializable()]
public class ReconGizmoData {
	/// <summary>
	/// Screen pixel coordinates, projected through the photo's camera at its near clip plane when
	/// drawn; entry i links to objectGizmoPositions[i].
	/// </summary>
	public Vector2[] photoGizmoPositions = new Vector2[0];
	public Transform[] objectGizmoPositions = new Transform[0];
	public bool lockView;
	public int lockViewTo;
}

[Serializable()]
public class PhotoData {
	public GUITexture image;
	public GUITexture thumbnail;
	public Camera camera;
	public ReconGizmoData gizmos;
}

[Serializable()]
[ExecuteInEditMode()]
public class ReconPhotos : MonoBehaviour {
	/// <summary>
	/// Inspector trigger: when set, the next Update calls AddReconImage once and clears the flag.
	/// </summary>
	public bool addReconImage = false;

    /// <summary>
    /// Array order is thumbnail order: each click handler looks up its own index here, and index 0
    /// is drawn topmost.
    /// </summary>
    public PhotoData[] photos = new PhotoData[0];
    /// <summary>
    /// Set by SelectPhoto and used by the alpha slider to pick which image to fade.
    /// </summary>
    public int activeIndex;
	public Vector2 screenSize;

	/// <summary>
	/// Fraction of screen height, scaled by kGlobals.skinSize; with height 1000 and skinSize 1 the
	/// gap is 20 px.
	/// </summary>
	public float thumbnailGapInNormal = 0.02f; //2% GAP

	/// <summary>
	/// Written by UpdateReconPhotos before the handlers' UpdatePixelInset reads it.
	/// </summary>
	public int thumbnailHeight;
	public ReconEditorData editor = new ReconEditorData();

	private CameraLinkManager cameraLinkManager;
	/// <summary>
	/// Collected once in Awake, so thumbnails created later by AddReconImage are not refreshed
	/// until the next Awake.
	/// </summary>
	private ReconPhotosClickHandler[] reconPhotos = new ReconPhotosClickHandler[0];
	private ReconPhotosAlphaSlider alphaSlider;
	/// <summary>
	/// Starts at zero, so the first Update on a non-zero screen runs UpdateReconPhotos.
	/// </summary>
	private Vector2 lastScreenSize;
	/// <summary>
	/// Height left after subtracting the control bar and toolbar rect heights.
	/// </summary>
	private int vScreenHeight;

	[NonSerialized()]
	public new static String version = "1.0.3";

	/// <summary>
	/// The slider and link manager are looked up only in play mode; click handlers are looked up in
	/// the editor too.
	/// </summary>
	public virtual void Awake(){
		
		if(Application.isPlaying){
			alphaSlider = (ReconPhotosAlphaSlider)FindObjectOfType(typeof(ReconPhotosAlphaSlider));
			cameraLinkManager = (CameraLinkManager)FindObjectOfType(typeof(CameraLinkManager));
		}
		
		reconPhotos = (ReconPhotosClickHandler[])FindObjectsOfType(typeof(ReconPhotosClickHandler));
		
        // Moves each thumbnail to (0,0,1), so its pixel inset is measured from the screen's
        // lower-left corner.
        foreach(PhotoData photo in photos) if(photo.thumbnail) photo.thumbnail.transform.position = Vector3.forward;
 	}

	public virtual void Update () {
		// Relayout happens only when the screen size changes, not every frame.
		if(lastScreenSize.x != Screen.width || lastScreenSize.y != Screen.height){
			UpdateReconPhotos();
			lastScreenSize.x = Screen.width;
			lastScreenSize.y = Screen.height;
		}
		
		if(addReconImage){
			Debug.Log("Recon image Add");
			AddReconImage();
			addReconImage = false;
		}
	}
	
	/// <summary>
	/// Order matters: thumbnailHeight is settled first, then the handlers size themselves from it,
	/// then the photos are fitted to the screen.
	/// </summary>
	public virtual void UpdateReconPhotos(){
		screenSize.x = Screen.width;
		screenSize.y = Screen.height;
		
		vScreenHeight = ((int)((Screen.height - k.controlBar.GetRect().height) - k.toolBar.GetRect().height));
		
		// Default thumbnail height is a fixed fraction of screen height.
		thumbnailHeight = (int)(0.114754096F * Screen.height);
		
		if(Application.isPlaying){
		
			// Shrinks thumbnails when the stack would not fit. Example: height 1000, skinSize 1,
			// gap 20, height 114 and 10 photos give (114+20)*10 = 1340; with vScreenHeight 900 the
			// new height is 900/10 − 20 − 20/10 = 68. With no photos the test is false, so there
			// is no division by zero.
			if((thumbnailHeight + (thumbnailGapInNormal * Screen.height*kGlobals.skinSize)) * photos.Length > vScreenHeight){
			Debug.Log((thumbnailHeight + (thumbnailGapInNormal * Screen.height * kGlobals.skinSize)) + "__" + vScreenHeight);
			thumbnailHeight = ((int)((((vScreenHeight * 1F) / photos.Length) - (thumbnailGapInNormal * Screen.height * kGlobals.skinSize)) - (thumbnailGapInNormal * Screen.height * kGlobals.skinSize) / photos.Length));
			}
		}
		
		
		for(int index = 0; index < reconPhotos.Length; index++)
			(reconPhotos[index]).UpdatePixelInset();
		
		// Fits each image to cover the screen and centres it, cropping the overflow; h is the
		// texture's width/height ratio and the texture must be set.
		for(int index = 0; index < photos.Length; index++)
			if(photos[index].image){
				float h = ((photos[index].image.texture.width*1F) / photos[index].image.texture.height);

				Rect inset = photos[index].image.pixelInset;
				inset.height = screenSize.y;

				inset.width = screenSize.y * h;
				inset.y = 0;
				inset.x = 0;
				
				// Example with a 1920×1080 screen: a 1600×1200 texture (ratio 1.333) gives width
				// 1440 < 1920, so it becomes 1920×1440 with y = −180. A 2400×1000 texture gives
				// width 2592, so x = −336.
				if(inset.width < screenSize.x){
					inset.width = screenSize.x;
					inset.height = screenSize.x / h;
					inset.y -= (inset.height - screenSize.y) * 0.5F;
				}else{
					inset.x -= (inset.width - screenSize.x) * 0.5F;
				}
				photos[index].image.pixelInset = inset;
				
			}
	}

	/// <summary>
	/// Every entry needs an image and photos must be non-empty, because all images are hidden and
	/// SelectPhoto(0) then shows the first.
	/// </summary>
	public virtual void EnableReconPhotos () {
        for(int index = 0; index < photos.Length; index++){
            (photos[index].image).enabled = false;
            if(photos[index].thumbnail) (photos[index].thumbnail).enabled = true;
		}
        activeIndex = 0;
        SelectPhoto(activeIndex);
        if(alphaSlider) alphaSlider.Show();
    }

    /// <summary>
    /// Hides every image and thumbnail, but leaves activeIndex unchanged.
    /// </summary>
    public virtual void DisableReconPhotos () {
        for(int index = 0; index < photos.Length; index++){
            (photos[index].image).enabled = false;
            if(photos[index].thumbnail) (photos[index].thumbnail).enabled = false;
		}
        if(alphaSlider) alphaSlider.Hide();
    }

    /// <summary>
    /// Matches by reference; if the same thumbnail appeared twice, SelectPhoto runs for each and
    /// the last match wins.
    /// </summary>
    public virtual void ThumbnailClick(GUITexture _guiTexture){
        for(int index = 0; index < photos.Length; index++){
            if(photos[index].thumbnail && photos[index].thumbnail == _guiTexture) SelectPhoto(index);
		}
    }

    /// <summary>
    /// Shows only the chosen image at alpha 0.5, which is the slider's time-0 value, switches to
    /// its camera and stops the slider. Hidden images keep whatever alpha they had.
    /// </summary>
    public virtual void SelectPhoto(int index){
        activeIndex = index;
        for(int index2 = 0; index2 < photos.Length; index2++){
            if(index2 == index){
                photos[index2].image.enabled = true;
                Color imageColor = photos[index2].image.color;
                imageColor.a = 0.5f;
                photos[index2].image.color = imageColor;
                k.cameraManager.Switch(photos[index2].camera.name);
            }else photos[index2].image.enabled = false;
		}
        if(alphaSlider) alphaSlider.Stop();
    }

	/// <summary>
	/// For each photo with an enabled camera, draws a half-transparent sphere at the projected
	/// photo point, a cube at the linked object and an opaque line between them.
	/// </summary>
	public virtual void OnDrawGizmos () {
		if(editor.drawGizmos){
			int positionIndex;
			for(int photosIndex = 0; photosIndex < photos.Length; photosIndex++){
				if(photos[photosIndex].camera.enabled){
					for(positionIndex = 0; positionIndex < photos[photosIndex].gizmos.photoGizmoPositions.Length && positionIndex < photos[photosIndex].gizmos.objectGizmoPositions.Length; positionIndex++){
						Gizmos.color = editor.gizmoColor;
						Color sphereColor = Gizmos.color;
						sphereColor.a = 0.5f;
						Gizmos.color = sphereColor;

						Vector3 p = photos[photosIndex].camera.ScreenToWorldPoint(new Vector3(photos[photosIndex].gizmos.photoGizmoPositions[positionIndex].x, photos[photosIndex].gizmos.photoGizmoPositions[positionIndex].y, photos[photosIndex].camera.nearClipPlane));
						Gizmos.DrawSphere(p, editor.photoGizmoSize);
						Gizmos.DrawCube(photos[photosIndex].gizmos.objectGizmoPositions[positionIndex].position, Vector3.one * editor.objectGizmoSize);
						
						Gizmos.color = editor.gizmoColor;
						
						Gizmos.DrawLine(p, photos[photosIndex].gizmos.objectGizmoPositions[positionIndex].position);
						
					}
				}
			}
		}
	}

	/// <summary>
	/// Builds a new photo entry under a shared container created on first use: a hidden image, a
	/// hidden thumbnail with a click handler, and a camera with its own target object. Textures are
	/// not assigned here.
	/// </summary>
	private void AddReconImage () {
		GameObject guiContainer = GameObject.Find("GUI_fenykepek");
		if(!guiContainer){
			guiContainer = new GameObject("GUI_fenykepek");
			guiContainer.transform.localScale = Vector3.zero;
		}
		
		PhotoData newPhotoSet = new PhotoData();
		// AddArrays returns a new array, so photos is replaced rather than grown in place.
		photos = ((PhotoData[])RuntimeServices.AddArrays(typeof(PhotoData), photos, (new PhotoData[]{newPhotoSet})));

		// Names use the length after appending, so the first added photo is numbered 1.
		GameObject giu_texture = new GameObject(("Gui_texture")+(photos.Length));
		giu_texture.AddComponent(typeof(GUITexture));
		giu_texture.GetComponent<GUITexture>().enabled = false;
		giu_texture.transform.localScale = Vector3.zero;
		giu_texture.transform.parent = guiContainer.transform;

		GameObject giu_texture_tumbnail = new GameObject(((("Gui_texture_")+(photos.Length))+("_tumbnail")));
		giu_texture_tumbnail.AddComponent(typeof(GUITexture));
		giu_texture_tumbnail.GetComponent<GUITexture>().enabled = false;
		giu_texture_tumbnail.AddComponent<ReconPhotosClickHandler>();
		giu_texture_tumbnail.transform.localScale = Vector3.zero;
		giu_texture_tumbnail.transform.parent = guiContainer.transform;

		GameObject camera_recon = new GameObject(("camera_recon")+(photos.Length));
		camera_recon.AddComponent(typeof(Camera));
		camera_recon.AddComponent(typeof(GUILayer));
		camera_recon.AddComponent<kCameraFixed>();
		camera_recon.transform.parent = guiContainer.transform;
		
		GameObject camera_recon_target = new GameObject((("camera_recon")+(photos.Length))+("_target"));
		camera_recon_target.transform.parent = guiContainer.transform;
		
		(camera_recon.GetComponent("kCameraControl") as kCameraControl).target = camera_recon_target.transform;

		newPhotoSet.image = (giu_texture.GetComponent<GUITexture>());
		newPhotoSet.thumbnail = (giu_texture_tumbnail.GetComponent<GUITexture>());
		newPhotoSet.camera = (camera_recon.GetComponent<Camera>());
	}

	/// <summary>
	/// Adds 10 to each photo camera's depth on every call, so two calls add 20.
	/// </summary>
	public virtual void OnReady(){
		foreach(PhotoData photo in photos) photo.camera.depth += 10;
	}
	
	/// <summary>
	/// The gap depends on kGlobals.skinSize, so a skin change needs a full relayout.
	/// </summary>
	public virtual void OnSkinChanged(){
		UpdateReconPhotos();
    }
	
	public virtual void OnScreenOrientationChanged(object[] @params){
		UpdateReconPhotos();
	}
	
	public virtual void Main () {
		
	}
}
/// <summary>
/// Reuses the player's time as the fade position: time 0 gives alpha 0.5 and time fadeLength gives
/// alpha 0.
/// </summary>
[Serializable()]
public class ReconPhotosAlphaSlider : kPlayer {

    #region Fields
	
	public float fadeLength;
	public bool autorewind;

	private ReconPhotos reconPhotos;
	private float currentFade;

    #endregion

	public ReconPhotosAlphaSlider (){
		fadeLength = 4F;
	}
	
    /// <summary>
    /// Starts paused, so the fade runs only after a button press.
    /// </summary>
    public override void  Awake () {
		base.Awake();
		reconPhotos = (ReconPhotos) FindObjectOfType(typeof(ReconPhotos));
		state = PlayerState.Paused;
		uptime = 9999;
    }

	/// <summary>
	/// Toggles play and pause; a press while paused at the end rewinds to time 0 before playing.
	/// </summary>
	protected override void DoButtonClick (){
		
		base.DoButtonClick();
		if(state == PlayerState.Playing)
			Pause();
		else if(state == PlayerState.Paused){
			if(time >= fadeLength) Rewind();
			Play();
		}
		ResetUptimeTimer();
	}
	
	/// <summary>
	/// Each GUI pass rebuilds the fade position from the image's current alpha, so changes made
	/// elsewhere (such as SelectPhoto resetting alpha to 0.5) move the slider too.
	/// </summary>
	protected override void Content (bool isRTL, Event @event) {
	
		base.Content(isRTL, @event);
		
		if(state == PlayerState.Playing || state == PlayerState.Paused){
		
			if(showButton && GUILayout.Button("", GetCurrentButtonStyle(isRTL)) && IsOpaque() && kGlobals.sceneStarted){
				DoButtonClick();
			}
            // Example: alpha 0.25 with fadeLength 4 gives (0.5 − 0.25) × 2 × 4 = 2 seconds.
            currentFade = (((float)(0.5F) - (reconPhotos.photos[reconPhotos.activeIndex].image.color.a)) * 2F) * fadeLength;
            if(state == PlayerState.Playing) currentFade += Time.deltaTime;
			// The slider is inverted: time 0 sits at the right end (value fadeLength) and the
			// thumb moves left as the fade plays.
			float fadeCurrent = GUILayout.HorizontalSlider(fadeLength - currentFade, (float)(0), fadeLength, "Player Slider", "Player Slider Thumb");
			if(kGlobals.sceneStarted){
				if(IsOpaque())
					time = fadeLength - fadeCurrent;
				else{
					time = currentFade;
					lastTime = time;
				}
			}
			
			// With autorewind, time is set to 0 before pausing; the lastTime check below then
			// differs and SetAlpha restores alpha 0.5.
			if(state == PlayerState.Playing && time >= fadeLength){
				if(autorewind )time = 0;
				Pause();
				ResetVisibility();
			}
			
			// Alpha is written only when time changed, so an idle pause does not touch the image.
			if(lastTime != time){
				lastTime = time;
				SetAlpha();
			}
			
			isGUIChanged = GUI.changed;
			if(isGUIChanged) {ResetUptimeTimer();}
		}
	}
	
	/// <summary>
	/// Example: fadeLength 4 and time 2 give 0.5 − 2/8 = 0.25; time 4 gives 0.
	/// </summary>
	public override void SetAlpha () {
        float fadeAmount = (((float)(0.5F)) - (time / (fadeLength*2F)));
        Color imageColor = reconPhotos.photos[reconPhotos.activeIndex].image.color;
        imageColor.a = fadeAmount;
        reconPhotos.photos[reconPhotos.activeIndex].image.color = imageColor;
    }

	/// <summary>
	/// Unlike the base reset, leaves the player paused.
	/// </summary>
	public override void ResetPlayer () {
		base.ResetPlayer();
		state = PlayerState.Paused;
    }

	public override void Rewind(){
		time = 0;
        SetAlpha();
    }

    /// <summary>
    /// Rewinds first when the fade has finished, so Play always starts from a fade that can still
    /// advance.
    /// </summary>
    public override void Play(){
		
        if(time >= fadeLength) Rewind();
		base.Play();
	}
	
    public override void Pause () { base.Pause(); }
}
/// <summary>
/// Sits on each thumbnail: UpdatePixelInset sets its size and order from ReconPhotos, and Update
/// positions it and forwards clicks.
/// </summary>
[Serializable()]
[ExecuteInEditMode()]
public class ReconPhotosClickHandler : MonoBehaviour {

    #region Fields
	 private ReconPhotos reconPhotos;
    private  bool photoEnabled;

    /// <summary>
    /// Pixel gap, computed with the same formula as in ReconPhotos.
    /// </summary>
    private  int thumbnailGap;
    /// <summary>
    /// This thumbnail's index in photos; it keeps its previous value, 0 by default, if no entry
    /// matches.
    /// </summary>
    private  int thumbnailOrder;
    private  Vector2 screenSize;
    #endregion


 	public virtual void Awake(){
		reconPhotos = (ReconPhotos)FindObjectOfType(typeof(ReconPhotos));
		
		// In play mode the thumbnail starts hidden and is drawn at z = 1.
		if(Application.isPlaying){
			GetComponent<GUITexture>().enabled = false;
			Vector3 localPosition = transform.localPosition;
			localPosition.z = 1;
			transform.localPosition = localPosition;
		}
	
	}

	public virtual void Update(){
		if(GetComponent<GUITexture>()){
			if(GetComponent<GUITexture>().enabled && photoEnabled == false) photoEnabled = true;
			if(GetComponent<GUITexture>().enabled == false && photoEnabled == true) photoEnabled = false;
			
			// Stacks from the top down. Example: screen height 1000, kScreen.rect.top 0, height
			// 68, gap 20 and order 2 give y = 1000 − 0 − 68 − 20 − 2 × (68 + 10) = 756.
			Rect inset = GetComponent<GUITexture>().pixelInset;
			inset.x = thumbnailGap;
			inset.y = ((((screenSize.y - kScreen.rect.top) - inset.height) - thumbnailGap) - (thumbnailOrder * (inset.height + (thumbnailGap * 0.5F))));
			GetComponent<GUITexture>().pixelInset = inset;
        
			// A click counts only when the thumbnail is visible, the left button went down this
			// frame, the hit test passes and the pointer is not over other GUI.
			if(GetComponent<GUITexture>().enabled && Input.GetMouseButtonDown(0) && GetComponent<GUITexture>().HitTest(Input.mousePosition) && reconPhotos && !k.input.IsMouseOverGUI() && !k.input.IsTouchOverGUI()){
				reconPhotos.ThumbnailClick(GetComponent<GUITexture>());
			}
		}
	}
    
	/// <summary>
	/// Needs a texture on the thumbnail; without one, only the screen size and gap are refreshed.
	/// </summary>
	public virtual void UpdatePixelInset () {
		screenSize = reconPhotos.screenSize;
		thumbnailGap = ((int)((reconPhotos.thumbnailGapInNormal * Screen.height) * kGlobals.skinSize));

		if(reconPhotos && GetComponent<GUITexture>() && GetComponent<GUITexture>().texture){
			for(int index = 0; index < reconPhotos.photos.Length; index++){
				if(GetComponent<GUITexture>() == reconPhotos.photos[index].thumbnail){
					thumbnailOrder = index;
					break;
				}
			}

			Rect inset = GetComponent<GUITexture>().pixelInset;
			inset.height = (reconPhotos.thumbnailHeight);

			// Keeps the aspect ratio: a 400×300 texture at height 68 gets width 400 × 68 / 300 ≈
			// 90.7.
			inset.width = ((GetComponent<GUITexture>().texture.width))*((reconPhotos.thumbnailHeight * 1F)/(GetComponent<GUITexture>().texture.height));
			GetComponent<GUITexture>().pixelInset = inset;
     	
		}
	}
	
	public virtual void Main () {
			
	}
}
/// <summary>
/// One queued visibility request; used marks that its fetch has already been started.
/// </summary>
[Serializable()]
public class RenderPlayerMenuAccessManagerIdPair {

    #region Fields
	public String mainId;
	public String subId;
	public bool used;
    #endregion
	public RenderPlayerMenuAccessManagerIdPair (String _mainId, String _subId) {
		mainId = _mainId;
		subId = _subId;
	}
}
/// <summary>
/// Works through queued id pairs one at a time from Update, requesting each list and handing the
/// result to the data manager on the same object.
/// </summary>
[Serializable()]
public class RenderPlayerMenuAccessManager : MonoBehaviour {
//Needs to know project arrangement
//Gets list of visible projects
//updates list on mainMenu and subMenu

    #region Fields
	public WWW messageWWW;
	/// <summary>
	/// Inspector trigger that clears the queue on the next Update.
	/// </summary>
	public bool resetIdPairs;
    public RenderPlayerMenuAccessManagerIdPair[] idpairs = new RenderPlayerMenuAccessManagerIdPair[0];
	
	private DownloadStruct messageDownload;
	
	/// <summary>
	/// The %MAIN% and %SUB% placeholders are replaced verbatim with the pair's ids.
	/// </summary>
	private string accessUrlTemplate = "http://mobile.example/list.php?main=%MAIN%&sub=%SUB%";
	private RenderPlayerMenuDataManager renderPlayerMenuDataManager;
	/// <summary>
	/// Blocks a new fetch until the running one ends, so requests never overlap.
	/// </summary>
	private bool listGatheringInProgress;
	/// <summary>
	/// Makes OnVisibilityUpdate fire only once after the queue drains; adding a new pair re-arms
	/// it.
	/// </summary>
	private bool updateMessageSent;
    #endregion
	public virtual void Awake () {
		renderPlayerMenuDataManager = (RenderPlayerMenuDataManager)GetComponent(typeof(RenderPlayerMenuDataManager));
	}
	
	/// <summary>
	/// Queues the ("", "") pair, which yields the main category list.
	/// </summary>
	public virtual void Start () {
		if(Application.isPlaying)
			UpdateVisibility();
	}
	
	public virtual void Update () {
		if(resetIdPairs){
			ResetIdPairs();
			resetIdPairs = false;
		}
		UpdateList();
	}

	/// <summary>
	/// Cleared pairs can be queued and fetched again; updateMessageSent is left as it was.
	/// </summary>
	public virtual void ResetIdPairs () {
		idpairs = new RenderPlayerMenuAccessManagerIdPair[0];
	}

	
	/// <summary>
	/// Pairs already present are ignored even if fetched, so repeating a request does not refetch
	/// it.
	/// </summary>
	public virtual void AddIdPair(String mainId, String subId){
		if(!PairRegistered(mainId, subId)){
			idpairs = ((RenderPlayerMenuAccessManagerIdPair[])RuntimeServices.AddArrays(typeof(RenderPlayerMenuAccessManagerIdPair), idpairs, new RenderPlayerMenuAccessManagerIdPair[]{new RenderPlayerMenuAccessManagerIdPair(mainId, subId)}));
			updateMessageSent = false;
		}
	}
	
	public virtual bool PairRegistered(String mainId, String subId){
		for(int index = 0; index < idpairs.Length; index++){
			if(idpairs[index].mainId == mainId && idpairs[index].subId == subId)
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Returns the earliest pair not yet started, in insertion order, and marks it used; returns
	/// null when all have started.
	/// </summary>
	public virtual RenderPlayerMenuAccessManagerIdPair GetLastIdPair(){
		for(int index = 0; index < idpairs.Length; index++){
			if(idpairs[index].used == false){
				idpairs[index].used = true;
				return idpairs[index];
			}
		}
		return null;
	}
	
	public virtual void UpdateList () {
		if(listGatheringInProgress == false) GetList(GetLastIdPair());
	}
	
	public virtual void UpdateVisibility () {
		UpdateVisibility("");
	}
	
	public virtual void UpdateVisibility(String mainId){
		UpdateVisibility (mainId, "");
	}
	
	public virtual void UpdateVisibility(String mainId, String subId){
		AddIdPair(mainId, subId);
	}
	

	/// <summary>
	/// A null pair means the queue is drained: the broadcast goes to this object and its children,
	/// and only once per drain.
	/// </summary>
	public virtual void GetList(RenderPlayerMenuAccessManagerIdPair idPair){
		if(idPair != null)
			StartCoroutine_Auto(GetList(idPair.mainId, idPair.subId));
		else if(updateMessageSent == false){
			gameObject.BroadcastMessage("OnVisibilityUpdate", null, SendMessageOptions.DontRequireReceiver);
			updateMessageSent = true;
		}
	}
	
	/// <summary>
	/// The flag is cleared whether or not the download failed, so one failed pair does not stall
	/// the queue; that pair stays marked used and is not retried.
	/// </summary>
	public virtual IEnumerator GetList(String mainId, String subId){	
		String messageWWWUrl = accessUrlTemplate;
		listGatheringInProgress = true;
		
		messageWWWUrl = (messageWWWUrl.Replace("%MAIN%", mainId));
		messageWWWUrl = (messageWWWUrl.Replace("%SUB%", subId));
		
		messageDownload = k.downloadManager.CreateDownload(messageWWWUrl);
		yield return (StartCoroutine(messageDownload.WaitForDownload()));

		if(!String.IsNullOrEmpty(messageDownload.error))
			Debug.Log(("Error: ")+(messageDownload.error));
		else			
			UseList(mainId, subId, messageDownload.text);

		listGatheringInProgress = false;
		yield return null;
	}

	/// <summary>
	/// Splits on newline and trims each line, which also drops trailing carriage returns. Both ids
	/// set updates projects, only mainId updates subcategories, and neither updates main
	/// categories; an empty response changes nothing.
	/// </summary>
	public virtual void UseList(String mainId, String subId, String list){
		if(renderPlayerMenuDataManager){
			String[] lines = list.Split("\n"[0]);
			for(int index = 0; index < lines.Length; index++)
				lines[index] = lines[index].Trim();
			// A pair with mainId "" but a subId falls through to the main category update.
			if(list != "" && mainId != "" && subId != "")
				renderPlayerMenuDataManager.UpdateProjectVisibility(mainId, subId, lines);
			else if(list != "" && mainId != "")
				renderPlayerMenuDataManager.UpdateSubCategoryVisibility(mainId, lines);
			else if(list != "")
				renderPlayerMenuDataManager.UpdateMainCategoryVisibility(lines);
		}
	}
}

/// <summary>
/// Each default returns null, false or 0, and LoadImage yields nothing.
/// </summary>
[Serializable()]
public class RenderPlayerMenuData : MonoBehaviour {

	public RenderPlayerMenuData () {
		
	}
	
	public virtual void Awake () {
	}
	
	public virtual void Start () {
	
	}
	
	// Methods that subclasses override (their UnityScript sources made every method virtual), empty here.
	public virtual void AddKeyword (GUITextLanguageData _keyword) { }
	public virtual void AddProject (RenderPlayerMenuProjectData projectData) { }
	public virtual void AddTitle (GUITextLanguageData _title) { }
	public virtual float GetImageLoadPriority () { return default; }
	public virtual string GetImagePath () { return default; }
	public virtual GUITextData GetKeyword (string langId) { return default; }
	public virtual GUITextData GetKeyword (string langId, bool ignoreSerializedData) { return default; }
	public virtual GUITextData GetKeyword (string langId, GUITextLanguageData[] _keywords) { return default; }
	public virtual string GetKeywordText (string langId) { return default; }
	public virtual string GetKeywordText (string langId, bool ignoreSerializedData) { return default; }
	public virtual string GetTitle (string languageId) { return default; }
	public virtual GUITextData GetTitle (string langId, bool ignoreSerializedData) { return default; }
	public virtual GUITextData GetTitle (string langId, GUITextLanguageData[] _titles) { return default; }
	public virtual string GetTitleText () { return default; }
	public virtual string GetTitleText (string langId) { return default; }
	public virtual string GetTitleText (string langId, GUIStyle labelStyle, int maxWidth) { return default; }
	public virtual string GetTitleText (string langId, bool ignoreSerializedData, GUIStyle labelStyle, int maxWidth) { return default; }
	public virtual string GetTitleText (string langId, bool ignoreSerializedData) { return default; }
	public virtual bool HasIcon (string iconId) { return default; }
	public virtual bool HasIcon (string iconId, string[] _icons) { return default; }
	public virtual bool HasLanguage (string languageId) { return default; }
	public virtual bool HasLanguage (string languageId, string[] _languages) { return default; }
	public virtual bool IsVisible () { return default; }
	public virtual IEnumerator LoadImage (string imageUrl) { yield break; }
	public virtual void OnVisibilityUpdate () { }
	public virtual void RemoveProject (RenderPlayerMenuProjectData projectData) { }
	public virtual void RemoveSyntheticCategory (RenderPlayerMenuSyntheticCategoryData syntheticCategory) { }
	public virtual void ResetText () { }
	public virtual void SetImage (Texture2D _image) { }
	public virtual void SetImageLoadPriority (float priority) { }
	public virtual void SetKeyword () { }
	public virtual void SetKeyword (string langId) { }
	public virtual void SetKeyword (string langId, GUITextLanguageData[] _keywords) { }
	public virtual void SetTitle (int index) { }
	public virtual void SetTitle () { }
	public virtual void SetTitle (string langId) { }
	public virtual void SetTitle (int index, GUITextLanguageData[] _titles) { }
	public virtual void SetTitle (string langId, GUITextLanguageData[] _titles) { }
	public virtual void SetType () { }
	public virtual void SetType (string _id) { }
	public virtual void SplitKeyword () { }
	public virtual void UpdateVisibility () { }
}

/// <summary>
/// Pairs an id with a column index; RenderPlayerMenuM3dSourceStruct keeps these unique by id.
/// </summary>
[Serializable()]
public class RenderPlayerMenuDataLanguageStruct {
	public String id;
	public int columnIndex;
	public RenderPlayerMenuDataLanguageStruct(String _id, int _index){
		id = _id;
		columnIndex = _index;
	}
}
[Serializable()]
public class RenderPlayerMenuDataIconStruct {
	public String id;
	public int columnIndex;
	public RenderPlayerMenuDataIconStruct(String _id, int _index){
		id = _id;
		columnIndex = _index;
	}
}

/// <summary>
/// Holds a source CSV asset with lists of icon and language ids; both arrays must be non-null
/// before Add or Has is called, since they read Length.
/// </summary>
[Serializable()]
public class RenderPlayerMenuM3dSourceStruct {
	public TextAsset sourceCsv;
	public RenderPlayerMenuDataIconStruct[] iconIds;
	public RenderPlayerMenuDataLanguageStruct[] languageIds;
	
	/// <summary>
	/// Keeps the first entry for an id (compared with kUtils.StringsEqual); a later entry with the
	/// same id but another column index is dropped.
	/// </summary>
	public virtual void AddIconId(RenderPlayerMenuDataIconStruct iconId){
		if(!(HasIconId(iconId.id))){
			iconIds = ((RenderPlayerMenuDataIconStruct[])RuntimeServices.AddArrays(typeof(RenderPlayerMenuDataIconStruct), iconIds, new RenderPlayerMenuDataIconStruct[]{iconId}));
		}
	}
	
	public virtual bool HasIconId(String _id){
		for(int index = 0; index < iconIds.Length; index++){
			if(kUtils.StringsEqual(iconIds[index].id, _id))
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Same rule as AddIconId: an id already present keeps its first column index.
	/// </summary>
	public virtual void AddLanguageId(RenderPlayerMenuDataLanguageStruct languageId){
		if(!(HasLanguageId(languageId.id))){
			languageIds = ((RenderPlayerMenuDataLanguageStruct[])RuntimeServices.AddArrays(typeof(RenderPlayerMenuDataLanguageStruct), languageIds, new RenderPlayerMenuDataLanguageStruct[]{languageId}));
		}
	}
	
	public virtual bool HasLanguageId(String _id){
		for(int index = 0; index < languageIds.Length; index++){
			if(kUtils.StringsEqual(languageIds[index].id, _id))
				return true;
		}
		return false;
	}
}
