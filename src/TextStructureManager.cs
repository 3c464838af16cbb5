/*
 * Keeps a list of scenes, each holding views (a camera plus saved camera data) that in turn hold
 * texts, and lets the user edit them through immediate-mode GUI drawn in OnGUI. Each Update picks
 * the scene whose id matches the current scene id, tracks the selected view and pushes a changed
 * shared text depth onto that view's texts. The Print methods build a JSON string by hand.
 * PrintData writes it to a local file and UploadData posts it as a form, while LoadData parses the
 * file with LitJson and rebuilds scenes, views and texts through the Create factories. Hover tests
 * made while buttons are drawn decide whether the active view's camera control is frozen, so
 * PrepareCameraFreeze must run before the buttons and ManageCameraFreeze after them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System;
using System.IO;
using System.Text;

[System.Serializable]
public class TextStructureManager : MonoBehaviour {
	
	/// <summary>
	/// Supplies the icons for the save, load and upload buttons drawn in OnGUI.
	/// </summary>
	public TextStructureManagerResourceData resources = new TextStructureManagerResourceData();
	
	/// <summary>
	/// When this is empty, Update adds a scene for the current scene id, so it does not stay empty
	/// after an Update.
	/// </summary>
	public TextStructureManagerSceneData[] scenes = new TextStructureManagerSceneData[0];
	/// <summary>
	/// This and the next two flags work as one-shot commands: Update runs the matching action once
	/// and resets the flag to false.
	/// </summary>
	public bool addScene = false;
	public bool printData = false;
	public bool loadData = false;
	public TextAsset textData;
	/// <summary>
	/// Index into scenes of the scene whose id matches the current scene id; Update overwrites it
	/// each frame when a match exists.
	/// </summary>
	public int sceneIndex = 0;
	
	/// <summary>
	/// Toggled by the Text Depth button; it decides whether the depth slider is drawn, and
	/// IsDepthSliderVisible reports it.
	/// </summary>
	private bool depthSliderVisible = false;
	
	private TextStructureManagerSceneData currentScene;
	private TextStructureManagerViewData currentView;
	
	/// <summary>
	/// Holds GUI.color while a button is dimmed or tinted, so the colour can be restored before the
	/// next control is drawn.
	/// </summary>
	private Color guiColor;
	
	/// <summary>
	/// Relative path shared by PrintData (write) and LoadData (read), so a save followed by a load
	/// round-trips the same file.
	/// </summary>
	private string textDataFileName = "textData.txt";
	
	/// <summary>
	/// Set by FreezeCamOnHover during one OnGUI pass and reset by PrepareCameraFreeze at the start
	/// of the next.
	/// </summary>
	private bool gotHover = false;
	
	/// <summary>
	/// Value of the shared depth slider; Update compares it with lastOverallTextDepth and writes it
	/// into the texts only when the two differ.
	/// </summary>
	private float overallTextDepth;
	private float lastOverallTextDepth;

	/// <summary>
	/// Update copies the current view camera's position, rotation and field of view onto this
	/// camera only when it is non-null.
	/// </summary>
	private Camera textDepthCamera;
	
	private GalvoDexSceneAccessManager galvoDexSceneAccessManager;
	
	/// <summary>
	/// Scratch fields reused across calls: each Create method overwrites newScene, newView or
	/// newText, so they only hold the most recently built object.
	/// </summary>
	private Color tempColor;
	private TextStructureManagerSceneData newScene;
	private TextStructureManagerViewData newView;
	private TextStructureManagerTextData newText;
	/// <summary>
	/// Created lazily by CreateView and reused to turn world poses into local poses under a given
	/// parent.
	/// </summary>
	private Transform tempTransform;

	/// <summary>
	/// When sendToLocalServer is true, uploads go to localServerAddress plus updateRequestUrl;
	/// otherwise they go to webServerAddress plus updateRequestUrl.
	/// </summary>
	private bool sendToLocalServer = false;
	private bool sendToWebServer = true;
	/// <summary>
	/// Prepended to each form field name, giving the field names prefix+"deviceId" and
	/// prefix+"json".
	/// </summary>
	private string postDataPrefix = "unity_";
	private string devideId = string.Empty;
	private string localServerAddress = "localhost";
	private string webServerAddress = "http://textserver.example/m3d";
	private string updateRequestUrl = "/text_structure_manager_update.php";

	/// <summary>
	/// Allocates a new array one longer, copies the old items in and puts the item last; the passed
	/// array is left unchanged, so callers must store the result. For example, an array of length 2
	/// yields one of length 3 with the item at index 2.
	/// </summary>
	private static T[] AppendToArray<T>(T[] array, T item) {
		var result = new T[array.Length + 1];
		array.CopyTo(result, 0);
		result[array.Length] = item;
		return result;
	}

	public virtual Camera GetTextDepthCamera() {
		return textDepthCamera;
	}

	/// <summary>
	/// Gives every non-null scene a back reference to this manager; it has to run again whenever
	/// the scenes array is replaced or extended, as AddScene and LoadData do.
	/// </summary>
	public virtual void SetTextStructureManager() {
		for(var i = 0; i < scenes.Length; i++ ) {
			if(scenes[i] != null) {
				scenes[i].SetTextStructureManager(this);
			}
		}
	}
	
	/// <summary>
	/// Does a linear search by id, so an id that is already present is not added twice; the back
	/// references are refreshed in both cases.
	/// </summary>
	public virtual void AddScene(string sceneId) {
		var foundAsset = false;
		for(var i = 0; i < scenes.Length; i++) {
			if(scenes[i] != null && scenes[i].id == sceneId) { 
				foundAsset = true;
				break;
			}
		}
		if(foundAsset == false) {
			var sceneData = new TextStructureManagerSceneData();
			sceneData.id = sceneId;
			scenes = AppendToArray(scenes, sceneData);
			
		}
		SetTextStructureManager();
	}
	
	/// <summary>
	/// Prefers kData.sceneId and falls back to the data source's projectId only when that id equals
	/// the empty string; a null id is returned as it is.
	/// </summary>
	public virtual string GetCurrentSceneId() {
		if(k.data == null) k.data = (kData)FindObjectOfType(typeof(kData));
		var sceneId = kData.sceneId;
		if(sceneId == string.Empty) {
			if(k.dataSource == null) k.dataSource = (kDataSource)FindObjectOfType(typeof(kDataSource));
			sceneId = k.dataSource.projectId;
		}
		return sceneId;
	}
	
	/// <summary>
	/// Back references are set before the first Update. This expects a GalvoDexSceneAccessManager
	/// in the scene: with none, the cast yields null and the following call throws.
	/// </summary>
	public virtual void Awake() {
		SetTextStructureManager();
		galvoDexSceneAccessManager = (GalvoDexSceneAccessManager)FindObjectOfType(typeof(GalvoDexSceneAccessManager));
		galvoDexSceneAccessManager.SetUsingGalvodexApi(false);
	}
	
	public virtual void Update () {
		
		// An empty scene list forces an AddScene for the current id in this same frame.
		if(scenes.Length == 0) addScene = true;
		
		if(addScene == true) {
			AddScene(GetCurrentSceneId());
			addScene = false;
		}
		if(printData == true) {
			Debug.Log(PrintData());
			printData = false;
		}
		
		if(loadData == true) {
			LoadData();
			loadData = false;
		}
		
		// Every non-null scene is updated; when several scenes share the current id, sceneIndex
		// ends on the last one.
		for(var i = 0; i < scenes.Length; i++ ) {
			if(scenes[i] != null) {
				scenes[i].Update();
				if(scenes[i].id == GetCurrentSceneId()) sceneIndex = i;
			}
		}
		// The bounds and id checks keep a stale sceneIndex from selecting the wrong scene; when
		// nothing matches, currentScene keeps whatever it held before.
		if(sceneIndex > -1 && sceneIndex < scenes.Length && scenes[sceneIndex].id == GetCurrentSceneId()) {
			currentScene = scenes[sceneIndex];
		}
		if(currentScene != null) {
			// The depth camera follows the view's camera only while that camera still matches its
			// saved data by the CloseEnough test.
			if(textDepthCamera != null && CloseEnough(currentScene.views[currentScene.viewIndex].cameraControl, currentScene.views[currentScene.viewIndex].cameraData)) {
				textDepthCamera.transform.position = currentView.cameraControl.transform.position;
				textDepthCamera.transform.rotation = currentView.cameraControl.transform.rotation;
				textDepthCamera.fieldOfView = currentView.cameraControl.GetComponent<Camera>().fieldOfView;
			}
			if(currentScene.viewIndex > -1 && currentScene.viewIndex < currentScene.views.Length) {
				if(currentView != currentScene.views[currentScene.viewIndex]) {
					// On a view switch the slider is seeded with the new view's average depth, and
					// setting the last value equal keeps the change check below from writing that
					// average into the texts.
					overallTextDepth = GetAverageDepth(currentScene.views[currentScene.viewIndex]);
					lastOverallTextDepth = overallTextDepth;
				}
				currentView = currentScene.views[currentScene.viewIndex];
			}
		} else {
			// Scenes exist but none has matched yet, so a scene is added for the current id; it is
			// picked up as currentScene on the next Update.
			if(scenes.Length > 0) {
				AddScene(GetCurrentSceneId());
			}
		}
		if(currentView != null) {
			for(var j = 0; j < currentView.texts.Length; j++ ) {
				// PlaceCamera runs once for each text flagged setTextPosition, so it can run more
				// than once in a frame.
				if(currentView.texts[j] != null && currentView.texts[j].setTextPosition) currentView.PlaceCamera();
			}
		}
		
		UpdateLineRendererVisibility();
		
		// Runs only after the slider has moved; the NaN guard skips the write when the average
		// came from a view with no counted texts.
		if(overallTextDepth != lastOverallTextDepth) {
			for(var k = 0; k < currentView.texts.Length; k++ ) {
				if(currentView.texts[k] != null && !float.IsNaN(overallTextDepth)) currentView.texts[k].textDepth = overallTextDepth;
			}
			lastOverallTextDepth = overallTextDepth;
		}
	}

	/// <summary>
	/// Turns on the line renderers of texts in the current scene's current view and turns off all
	/// others; the loops expect no null scenes, views or texts.
	/// </summary>
	public virtual void UpdateLineRendererVisibility() {
		for(var i = 0; i < scenes.Length; i++ ) {
			for(var j = 0; j < scenes[i].views.Length; j++ ) {
				for(var k = 0; k < scenes[i].views[j].texts.Length; k++ ) {
					if(scenes[i] == currentScene && scenes[i].views[j] == currentView) {
						if(scenes[i].views[j].texts[k].lineRenderer != null) scenes[i].views[j].texts[k].lineRenderer.enabled = true;
					} else {
						if(scenes[i].views[j].texts[k].lineRenderer != null) scenes[i].views[j].texts[k].lineRenderer.enabled = false;
					}
				}
			}
		}
	}
	
	public virtual void OnGUI() {

		// Hover state must be cleared before any FreezeCamOnHover call in this pass.
		PrepareCameraFreeze();
		
		int i = 0;
		
		var button_space = 20.0f;

		var button_size = new Vector2( 40, 40 );
		var small_button_size = new Vector2( 30, 20 );
		
		var saveContent = new GUIContent();
		saveContent.image = resources.saveIcon;
		var loadContent = new GUIContent();
		loadContent.image = resources.loadIcon;

		var uploadContent = new GUIContent();
		uploadContent.image = resources.uploadIcon;
		
		// The save, load and upload icons sit side by side at 40 by 40 px along kScreen.rect.top,
		// starting at x = 0.
		var saveButtonRect = new Rect(0, kScreen.rect.top, button_size.x, button_size.y);
		var loadButtonRect = new Rect(saveButtonRect.x + saveButtonRect.width, kScreen.rect.top, button_size.x, button_size.y);
		var uploadButtonRect = new Rect(loadButtonRect.x + loadButtonRect.width, kScreen.rect.top, button_size.x, button_size.y);
		
		guiColor = GUI.color;
		// With no scenes the save button is drawn at half alpha, and the alpha check inside the
		// click handler makes the dimmed button do nothing.
		if(scenes.Length == 0) {
			tempColor = GUI.color;
			tempColor.a = 0.5f;
			GUI.color = tempColor;
		}
		if(GUI.Button(saveButtonRect, saveContent)) {
			// PrintData writes the JSON file as well as returning the text that is logged here.
			if(GUI.color.a == 1.0f) Debug.Log(PrintData());
		}
		FreezeCamOnHover(saveButtonRect);
		GUI.color = guiColor;
		if(GUI.Button(loadButtonRect, loadContent)) {
			LoadData();
		}
		FreezeCamOnHover(loadButtonRect);
		guiColor = GUI.color;
		// Upload is dimmed and disabled the same way as save, through the alpha test on click.
		if(scenes.Length == 0) {
			tempColor = GUI.color;
			tempColor.a = 0.5f;
			GUI.color = tempColor;
		}
		if(GUI.Button(uploadButtonRect, uploadContent)) {
			if(GUI.color.a == 1.0f) StartCoroutine(UploadData());
		}
		FreezeCamOnHover(uploadButtonRect);
		GUI.color = guiColor;
		
		var textDepthTextOffset = new Vector2(10, 0);
		
		var textDepthText = "Text Depth";
		if(depthSliderVisible) textDepthText = "Text Depth <color=green>ON</color>";
		else textDepthText = "Text Depth <color=red>OFF</color>";
		
		var textDepthTextSize = GUI.skin.button.CalcSize(new GUIContent(textDepthText));
		
		// The depth toggle is placed 80 px to the right of the upload button, sized to fit its
		// rich-text label.
		var textDepthButtonRect = new Rect(uploadButtonRect.x + uploadButtonRect.width + 80, uploadButtonRect.y, textDepthTextSize.x, textDepthTextSize.y);
		if(GUI.Button(textDepthButtonRect, textDepthText)) {
			depthSliderVisible = !depthSliderVisible;
		}
		FreezeCamOnHover(textDepthButtonRect);
		Rect textDepthRect;
		if(currentView != null) {
			guiColor = GUI.color;
			// While the texts' depths differ, the slider is dimmed and reseeded with the average
			// on every GUI pass. Only a drag away from that value makes Update write one depth
			// into all texts, after which they are equal and the dimming stops.
			if(!AllTextDepthsAreEqual(currentView)) {
				tempColor = GUI.color;
				tempColor.a = 0.5f;
				GUI.color = tempColor;
				overallTextDepth = GetAverageDepth(currentScene.views[currentScene.viewIndex]);
				lastOverallTextDepth = overallTextDepth;
			}
			if(depthSliderVisible) {
				textDepthRect = new Rect( textDepthButtonRect.x + textDepthButtonRect.width + 10, uploadButtonRect.y + (button_space) * .25f, 60.0f, button_space * .5f );
				// Depth is limited to the range 0.2 to 1.0 by the slider.
				overallTextDepth = GUI.HorizontalSlider( textDepthRect, overallTextDepth, .2f, 1.0f );
				FreezeCamOnHover(textDepthRect);
				// Hovering over the slider during a repaint calls PlaceCamera for the view.
				if(Event.current.type == EventType.Repaint && textDepthRect.Contains(Event.current.mousePosition)) currentView.PlaceCamera(); 
			}
			GUI.color = guiColor;
		}
		
		// Camera buttons are stacked vertically, starting 20 px below the icon row; each is
		// widened by the 10 px offset, and clicking one switches to that camera by index.
		var buttonPosY = kScreen.rect.top + uploadButtonRect.height + 20;
		for (i = 0; i < k.cameraManager.cameras.Length; i++) {
			if( k.cameraManager.cameras[i] != null ) {
				var label = k.cameraManager.cameras[i].name;				
				var size = GUI.skin.button.CalcSize( new GUIContent( label ) ) + textDepthTextOffset;				
				var rect = new Rect(0, buttonPosY, size.x, size.y );				
				if( GUI.Button( rect, label ) ) k.cameraManager.Switch( i );				
				FreezeCamOnHover(rect);				
				buttonPosY += size.y;
			}
		}
		
		var saveText = "SAVE cam";
		var addTextText = "+[TEXT]";
		var addViewText = "+[VIEW]";
		var buttonText = "";
		
		var addViewTextSize = GUI.skin.button.CalcSize( new GUIContent( addViewText ) ) + textDepthTextOffset;
		var addTextTextSize = GUI.skin.button.CalcSize( new GUIContent( addTextText ) ) + textDepthTextOffset;
		var saveTextSize = GUI.skin.button.CalcSize( new GUIContent( saveText ) ) + textDepthTextOffset;
		Rect[] viewRects;
		
		Rect saveCamButtonRect;
		Rect addTextButtonRect;
		Rect textDepthSliderRect;
		
		if(currentScene != null) {
			currentScene.DrawLabels();
			// There is one rect per view plus a final one for the +[VIEW] button, all
			// right-aligned. For example, with Screen.width 1000, a +[VIEW] width of 60 and 3
			// views, the x values are 850, 880, 910 and 940, so the add button ends at 1000.
			viewRects = new Rect[currentScene.views.Length+1];
			for(i = 0; i < currentScene.views.Length+1; i++ ) {
				viewRects[i].x = Screen.width;
				viewRects[i].x -= addViewTextSize.x;
				viewRects[i].x -= (currentScene.views.Length-i) * small_button_size.x;
				viewRects[i].y = kScreen.rect.top;
				if(i < currentScene.views.Length) {
					viewRects[i].width = small_button_size.x;			
					viewRects[i].height = small_button_size.y;
				} else {
					viewRects[i].width = addViewTextSize.x;
					viewRects[i].height = addViewTextSize.y;
				}
			}
			
			saveCamButtonRect = new Rect();
			
			// Save cam is right-aligned one button_space below the top and +[TEXT] two below; both
			// are padded by the 10 px offset.
			saveCamButtonRect.x = Screen.width - saveTextSize.x;
			saveCamButtonRect.y = kScreen.rect.top + button_space;
			saveCamButtonRect.width = saveTextSize.x;
			saveCamButtonRect.height = saveTextSize.y;
			
			addTextButtonRect = new Rect();
			
			addTextButtonRect.x = Screen.width - addTextTextSize.x;
			addTextButtonRect.y = kScreen.rect.top + button_space*2.0f;
			addTextButtonRect.width = addTextTextSize.x;
			addTextButtonRect.height = addTextTextSize.y;
			
			textDepthSliderRect = new Rect();
			textDepthSliderRect.width = 80;
			// The field-of-view slider sits 10 px left of the save cam button, is 80 px wide, and
			// is vertically centred on that button's row.
			textDepthSliderRect.x = Screen.width - saveCamButtonRect.width - textDepthSliderRect.width - 10;
			textDepthSliderRect.y = kScreen.rect.top + button_space + saveTextSize.y*.25f;
			textDepthSliderRect.height = saveTextSize.y*.5f;
			
			for(i = 0; i < currentScene.views.Length+1; i++ ) {
			 	if(i >= currentScene.views.Length) {
					buttonText = addViewText;
					if(GUI.Button(viewRects[i], buttonText)) {
						currentScene.addView = true;
					}
					FreezeCamOnHover(viewRects[i]);
				} else {
					guiColor = GUI.color;
					// The selected view turns red when its camera has drifted from the saved data
					// or when the active camera is not the view's camera; it is drawn opaque, and
					// the other views at half alpha.
					if(!CloseEnough(currentScene.views[i].cameraControl, currentScene.views[i].cameraData) && i == currentScene.viewIndex) GUI.color = Color.red;
					if(i == currentScene.viewIndex) {
						if(currentScene.views[i].cameraControl != k.cameraManager.GetCurrentCamera()) GUI.color = Color.red;
						tempColor = GUI.color;
						tempColor.a = 1.0f;
						GUI.color = tempColor;
					}
					else {
						tempColor = GUI.color;
						tempColor.a = 0.5f;
						GUI.color = tempColor;
					} 
					buttonText = (i+1)+"";
					if(GUI.Button(viewRects[i], buttonText)) {
						// Switches cameras by name only when the view's camera differs from the
						// active one, then flags the view to place its camera and selects it.
						if(currentScene.views[i].cameraControl != null && k.cameraManager.GetCurrentCamera() != currentScene.views[i].cameraControl) k.cameraManager.Switch(currentScene.views[i].cameraControl.name);
						currentScene.views[i].placeCamera = true;
						currentScene.viewIndex = i;
					}
					FreezeCamOnHover(viewRects[i]);
					GUI.color = guiColor;
				}
			}
			if(currentView != null) {
				// The slider writes the field of view straight onto the view's camera, within 10
				// to 70 degrees, which also affects whether CloseEnough matches.
				if(currentScene.views[currentScene.viewIndex].cameraControl != null) currentScene.views[currentScene.viewIndex].cameraControl.GetComponent<Camera>().fieldOfView = GUI.HorizontalSlider( textDepthSliderRect, currentScene.views[currentScene.viewIndex].cameraControl.GetComponent<Camera>().fieldOfView, 10.0f, 70.0f );
				FreezeCamOnHover(textDepthSliderRect);
				guiColor = GUI.color;
				// The dimming only signals that the camera already matches its saved data;
				// clicking still calls SetCamera.
				if(CloseEnough(currentScene.views[currentScene.viewIndex].cameraControl, currentScene.views[currentScene.viewIndex].cameraData)) {
					tempColor = GUI.color;
					tempColor.a = 0.5f;
					GUI.color = tempColor;
				}
				if(GUI.Button( saveCamButtonRect, saveText )) {
					currentScene.views[currentScene.viewIndex].SetCamera();
				}
				FreezeCamOnHover(saveCamButtonRect);
				GUI.color = guiColor;
				// The camera is placed first, then the view is flagged to add a text.
				if(GUI.Button( addTextButtonRect, addTextText ) && currentView != null) {
					currentView.PlaceCamera();
					currentView.addText = true;
				}
				FreezeCamOnHover(addTextButtonRect);
			}
			
		}
		// Runs after every button has reported hover, so the freeze reflects this whole pass.
		ManageCameraFreeze();
	}
	
	/// <summary>
	/// Sums the depths from index 1 onward, so the first text is left out, and counts only non-null
	/// entries. For example, depths 0.3, 0.5 and 0.7 give (0.5 + 0.7) / 2 = 0.6; with zero or one
	/// text the float division 0/0 gives NaN.
	/// </summary>
	public virtual float GetAverageDepth(TextStructureManagerViewData view) {
		float sum = 0;
		var countNotNull = 0 ;
		for(var i = 1; i < view.texts.Length; i++) {
			if(view.texts[i] != null) {
				sum += view.texts[i].textDepth;
				countNotNull++;
			}
		}
		return sum/countNotNull;
	}
	
	/// <summary>
	/// Compares only adjacent pairs with exact float equality; a null entry means its neighbours
	/// are not compared with each other, and views with zero or one text count as equal.
	/// </summary>
	public virtual bool AllTextDepthsAreEqual(TextStructureManagerViewData view) {
		if(view.texts.Length > 1) {
			for(var i = 1; i < view.texts.Length; i++) {
				if( view.texts[i] != null && view.texts[i-1] != null && view.texts[i].textDepth != view.texts[i-1].textDepth ) return false;
			}
			return true;
		} else return true;
	}
	
	public virtual void PrepareCameraFreeze() {
		gotHover = false;
	}
	
	/// <summary>
	/// The freeze state is updated only while Fire1 is not held, so a drag keeps the state it
	/// started with until the button is released.
	/// </summary>
	public virtual void ManageCameraFreeze() {
		if( currentScene != null && currentScene.viewIndex < currentScene.views.Length ) {
			if(!Input.GetButton("Fire1") && currentScene.views[currentScene.viewIndex].cameraControl != null) currentScene.views[currentScene.viewIndex].cameraControl.freezed = gotHover;
		}
	}
	
	/// <summary>
	/// Counts hover only on Repaint events, and only when the current view exists and has a camera
	/// control to freeze.
	/// </summary>
	public virtual void FreezeCamOnHover(Rect rect) {
		if( currentScene != null && currentScene.viewIndex < currentScene.views.Length && currentScene.views[currentScene.viewIndex] != null )  {
			if( currentScene.views[currentScene.viewIndex].cameraControl != null )  {
				if( Event.current.type == EventType.Repaint && rect.Contains( Event.current.mousePosition ) )  {
					gotHover = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Finds the text by reference and returns sceneId_viewIndex_textIndex; for example, scene "A",
	/// view 1, text 2 gives "A_1_2". It returns the empty string when the text is not found.
	/// </summary>
	public virtual string GetPostfix(TextStructureManagerTextData textStructureManagerTextData) {
		for(var i = 0; i < scenes.Length; i++) {
			for(var j = 0; j < scenes[i].views.Length; j++) {
				for(var k = 0; k < scenes[i].views[j].texts.Length; k++) {
					if( scenes[i].views[j].texts[k] == textStructureManagerTextData ) {
						return scenes[i].id+"_"+j+"_"+k;
					}
				}
			}
		}
		return string.Empty;
	}
	
	public virtual bool IsDepthSliderVisible() {
		return depthSliderVisible;
	}
	
	public virtual bool CloseEnough(kCameraControl cameraControl, CameraOriginalsStruct cameraData) {
		// A view loaded without its camera never matches its saved data.
		if(cameraControl == null) return false;
		var nearClipPlane = cameraControl.GetComponent<Camera>().nearClipPlane;
		var cameraControlPosition = cameraControl.transform.position;
		var cameraDataCameraTransformPosition = cameraData.cameraTransform.position;
		// Within the near clip distance counts as the same place; for example, a near plane of 0.3
		// and a distance of 0.2 match, but the field of view must be exactly equal.
		var cameraPositionCloseEnough = (Vector3.Distance(cameraDataCameraTransformPosition, cameraControlPosition) < nearClipPlane);
		var cameraFieldOfViewCloseEnough = cameraControl.GetComponent<Camera>().fieldOfView == cameraData.fieldOfView;
		return cameraPositionCloseEnough == true && cameraFieldOfViewCloseEnough == true;
	}
	
	/// <summary>
	/// Flattens all points into one object with indexed keys x0, y0, z0, x1 and so on, the form
	/// that LoadTextData's indexed branch reads back.
	/// </summary>
	public virtual string PrintPositions(Vector3[] positions) {
		var positionString = string.Empty;
		positionString = positionString + "{";
		for(var i = 0; i < positions.Length; i++) {
			positionString = positionString + "\"x" + i + "\": " + positions[i].x + ", ";
			positionString = positionString + "\"y" + i + "\": " + positions[i].y + ", ";
			positionString = positionString + "\"z" + i + "\": " + positions[i].z + "";
			if(i < positions.Length-1) positionString = positionString + ", ";
		}
		positionString = positionString + "}";
		return positionString;
	}
	
	public virtual string PrintPosition(Vector3 position) {
		var positionString = string.Empty;
		positionString = positionString + "{";
		positionString = positionString + "\"x\": "+position.x + ", ";
		positionString = positionString + "\"y\": "+position.y + ", ";
		positionString = positionString + "\"z\": "+position.z + "";
		positionString = positionString + "}";
		return positionString;
	}
	
	public virtual string PrintPosition(Vector2 position) {
		var positionString = string.Empty;
		positionString = positionString + "{";
		positionString = positionString + "\"x\": "+position.x + ", ";
		positionString = positionString + "\"y\": "+position.y + "";
		positionString = positionString + "}";
		return positionString;
	}
	
	private static string EscapeJsonString(string value) {
		if(value == null) return string.Empty;
		// Backslashes are doubled before quotes are escaped, so the backslash added in front of a
		// quote is not doubled again; for example, a"b\c becomes a\"b\\c.
		return value.Replace("\\", "\\\\").Replace("\"", "\\\"");
	}
	
	/// <summary>
	/// Writes each text as an object and separates entries with commas; several line points use the
	/// indexed form, otherwise the single line3DPosition is written.
	/// </summary>
	public virtual string PrintTexts(TextStructureManagerViewData view, int tabCount) {
		var textString = string.Empty;
		var tabs = string.Empty;
		for(var i = 0; i < tabCount; i++ ) {
			tabs = tabs+"\t";
		}
		for(var i = 0; i < view.texts.Length; i++) {
			textString = textString + tabs + "{" +"\n";
			// Text is inserted between quotes with backslashes and quotes escaped, so the output
			// stays readable as JSON.
			textString = textString + tabs + "\t" + "\"text\": \"" + EscapeJsonString(view.texts[i].text) + "\"," + "\n";
			textString = textString + tabs + "\t" + "\"text3DPosition\": " + PrintPosition(view.texts[i].text3DPosition) + "," + "\n";
			textString = textString + tabs + "\t" + "\"text2DPosition\": " + PrintPosition(view.texts[i].text2DPosition) + "," + "\n";
			textString = textString + tabs + "\t" + "\"textDepth\": " + view.texts[i].textDepth + "," + "\n";
			if(view.texts[i].line3DPositions.Length > 0) textString = textString + tabs + "\t" + "\"line3DPosition\": " + PrintPositions(view.texts[i].line3DPositions) + "" + "\n";
			else textString = textString + tabs + "\t" + "\"line3DPosition\": " + PrintPosition(view.texts[i].line3DPosition) + "" + "\n";
			textString = textString + tabs + "}";
			if(i < view.texts.Length-1) textString = textString + ", ";
			textString = textString + "\n";
		}
		return textString;
	}
	
	/// <summary>
	/// Writes the world positions of the camera and target transforms together with the field of
	/// view, orthographic size and culling mask.
	/// </summary>
	public virtual string PrintCameraData(CameraOriginalsStruct cameraData, int tabCount) {
		var cameraString = string.Empty;
		var tabs = string.Empty;
		for(var i = 0; i < tabCount; i++ ) {
			tabs = tabs+"\t";
		}
		cameraString = cameraString + tabs + "{" +"\n";
		cameraString = cameraString + tabs + "\t" + "\"cameraPosition\" : " + PrintPosition(cameraData.cameraTransform.position) + ", " + "\n";
		cameraString = cameraString + tabs + "\t" + "\"targetPosition\" : " + PrintPosition(cameraData.targetTransform.position) + ", " + "\n";
		cameraString = cameraString + tabs + "\t" + "\"fieldOfView\" : " + cameraData.fieldOfView + ", " + "\n";
		cameraString = cameraString + tabs + "\t" + "\"orthographicSize\" : " + cameraData.orthographicSize + ", " + "\n";
		cameraString = cameraString + tabs + "\t" + "\"cullingMask\" : " + cameraData.cullingMask + "" + "\n";
		cameraString = cameraString + tabs + "}";
		return cameraString;
	}
	
	/// <summary>
	/// The camera name comes from cameraControl.name, so every view needs a camera control when it
	/// is printed; the camera data and texts are nested two tab levels deeper.
	/// </summary>
	public virtual string PrintViews(TextStructureManagerSceneData scene, int tabCount) {
		var viewString = string.Empty;
		var tabs = string.Empty;
		for(var i = 0; i < tabCount; i++ ) {
			tabs = tabs+"\t";
		}
		for(var i = 0; i < scene.views.Length; i++) {
			viewString = viewString + tabs + "{" +"\n";
			viewString = viewString + tabs + "\t" + "\"cameraName\": \"" + scene.views[i].cameraControl.name + "\"," + "\n";
			viewString = viewString + tabs + "\t" + "\"cameraData\": " + "\n";
			viewString = viewString + PrintCameraData(scene.views[i].cameraData, tabCount+2) + "," + "\n";
			viewString = viewString + tabs + "\t" + "\"texts\": [" + "\n";
			viewString = viewString + PrintTexts(scene.views[i], tabCount+2);
			viewString = viewString + tabs + "\t" + "]" + "\n";
			viewString = viewString + tabs + "}";
			if(i < scene.views.Length-1) viewString = viewString + ", ";
			viewString = viewString + "\n";
		}
		return viewString;
	}
	
	/// <summary>
	/// Each scene id becomes an object key whose value is the array of its views.
	/// </summary>
	public virtual string PrintScenes(int tabCount) {
		var sceneString = string.Empty;
		var tabs = string.Empty;
		for(var i = 0; i < tabCount; i++ ) {
			tabs = tabs+"\t";
		}
		for(var i = 0; i < scenes.Length; i++) {
			sceneString = sceneString + tabs + "\"" + scenes[i].id + "\": [" + "\n";
			sceneString = sceneString + PrintViews(scenes[i], tabCount+1);
			sceneString = sceneString + tabs + "]";
			if(i < scenes.Length-1) sceneString = sceneString + ", ";
			sceneString = sceneString + "\n";
		}
		return sceneString;
	}
	
	/// <summary>
	/// Top-level shape: deviceName plus a scenes object, which is the shape that LoadData and
	/// ExtractJsonSceneStruct expect.
	/// </summary>
	public virtual string GetJsonText() {
		var jsonString = string.Empty;
		jsonString = jsonString + "{" +"\n";
		jsonString = jsonString + "\t" + "\"deviceName\": \"" + SystemInfo.deviceName + "\"," + "\n";
		jsonString = jsonString + "\t" + "\"scenes\": {" + "\n";
		jsonString = jsonString + PrintScenes(2);
		jsonString = jsonString + "\t" + "}" + "\n";
		jsonString = jsonString + "}" + "\n";
		return jsonString;
	}
	
	/// <summary>
	/// With no scenes, nothing is written and the existing file is left untouched.
	/// </summary>
	public virtual string PrintData() {
		if(scenes.Length > 0) {
			var jsonText = GetJsonText();
			WriteData(textDataFileName, jsonText);
			return ( jsonText );
		} else {
			return string.Empty;
		}
	}
	
	public virtual void WriteData(string path, string text) {
		try {
			//Pass the filepath and filename to the StreamWriter Constructor
			var enc = new UTF8Encoding();
			// The false argument overwrites any existing file instead of appending to it.
			var streamWriter = new StreamWriter(path, false, enc);
			//Write a line of text
			streamWriter.WriteLine(text);
			//Close the file
			streamWriter.Close ();
		} catch (Exception e) {
			// Write failures are only logged, so callers such as PrintData still return the JSON
			// text.
			Debug.LogWarning(e);
			
		}
	}
	
	/// <summary>
	/// Missing keys leave zero vectors, zero depth or a null text. A line3DPosition with an "x" key
	/// is read as one point; otherwise the indexed keys x0, x1 and so on are read up to 10 points,
	/// stopping at the first missing index.
	/// </summary>
	public virtual void LoadTextData(JsonData json, TextStructureManagerViewData view) {
		string textValue = null;
		var textPosition = new Vector3();
		float textDepth = 0;
		
		if( kJson.JsonContainsKey( json, "text" ) ) {
			textValue = kJson.JsonToString(json["text"]);
		}
		if( kJson.JsonContainsKey( json, "text2DPosition" ) ) {
			textPosition.x = kJson.JsonToFloat(json["text2DPosition"]["x"]);
			textPosition.y = kJson.JsonToFloat(json["text2DPosition"]["y"]);
			textPosition.z = kJson.JsonToFloat(json["text2DPosition"]["z"]);
		}
		
		if( kJson.JsonContainsKey( json, "textDepth" ) ) {
			textDepth = kJson.JsonToFloat(json["textDepth"]);
		}
		
		var text3DPosition = new Vector3();
		var line3DPositions = new Vector3[0];
		var line3DPosition = new Vector3();
		if( kJson.JsonContainsKey( json, "text3DPosition" ) ) {
			text3DPosition.x = kJson.JsonToFloat(json["text3DPosition"]["x"]);
			text3DPosition.y = kJson.JsonToFloat(json["text3DPosition"]["y"]);
			text3DPosition.z = kJson.JsonToFloat(json["text3DPosition"]["z"]);
		}
		
		if( kJson.JsonContainsKey( json, "line3DPosition" ) ) {
			if( kJson.JsonContainsKey( json["line3DPosition"], "x" ) ) {
				line3DPosition.x = kJson.JsonToFloat(json["line3DPosition"]["x"]);
				line3DPosition.y = kJson.JsonToFloat(json["line3DPosition"]["y"]);
				line3DPosition.z = kJson.JsonToFloat(json["line3DPosition"]["z"]);
				line3DPositions = AppendToArray(line3DPositions, line3DPosition);
			} else {
				for(var i = 0; i < 10; i++ ) {
					if(kJson.JsonContainsKey( json["line3DPosition"], "x"+i )) {
						line3DPosition.x = kJson.JsonToFloat(json["line3DPosition"]["x"+i]);
						line3DPosition.y = kJson.JsonToFloat(json["line3DPosition"]["y"+i]);
						line3DPosition.z = kJson.JsonToFloat(json["line3DPosition"]["z"+i]);
						line3DPositions = AppendToArray(line3DPositions, line3DPosition);
					} else {
						break;
					}
				}
			}
		}
		// The overload is chosen by whether any line points were read, so the single-point form
		// still yields a one-element array.
		if(line3DPositions.Length > 0) newText = CreateText(textValue, text3DPosition, line3DPositions);
		else newText = CreateText(textValue, text3DPosition, line3DPosition);
		newText.text2DPosition = textPosition;
		newText.textDepth = textDepth;
		
		view.texts = AppendToArray(view.texts, newText);
	}
	
	/// <summary>
	/// cameraName and both camera positions are read without key checks, while field of view,
	/// orthographic size and culling mask default to 0 when absent.
	/// </summary>
	public virtual void LoadViewData(JsonData json, TextStructureManagerSceneData scene) {
		
		string cameraName = null;
		var cameraPosition = new Vector3();
		var targetPosition = new Vector3();
		float fieldOfView = 0;
		float orthographicSize = 0;
		int cullingMask = 0;
		
		cameraName = kJson.JsonToString(json["cameraName"]);
		cameraPosition.x = kJson.JsonToFloat(json["cameraData"]["cameraPosition"]["x"]);
		cameraPosition.y = kJson.JsonToFloat(json["cameraData"]["cameraPosition"]["y"]);
		cameraPosition.z = kJson.JsonToFloat(json["cameraData"]["cameraPosition"]["z"]);
		targetPosition.x = kJson.JsonToFloat(json["cameraData"]["targetPosition"]["x"]);
		targetPosition.y = kJson.JsonToFloat(json["cameraData"]["targetPosition"]["y"]);
		targetPosition.z = kJson.JsonToFloat(json["cameraData"]["targetPosition"]["z"]);
		
		if(kJson.JsonContainsKey(json["cameraData"], "fieldOfView")) {
			fieldOfView = kJson.JsonToFloat(json["cameraData"]["fieldOfView"]);
		}
		
		if(kJson.JsonContainsKey(json["cameraData"], "orthographicSize")) {
			orthographicSize = kJson.JsonToFloat(json["cameraData"]["orthographicSize"]);
		}
		
		if(kJson.JsonContainsKey(json["cameraData"], "cullingMask")) {
			cullingMask = kJson.JsonToInt(json["cameraData"]["cullingMask"]);
		}
		
		
		newView = CreateView(cameraName, cameraPosition, targetPosition, fieldOfView, orthographicSize, cullingMask);
		
		// The view is appended before its texts are loaded, and the texts go onto newView by
		// reference.
		scene.views = AppendToArray(scene.views, newView);
		
		for(var i = 0; i < json["texts"].Count; i++) {
			LoadTextData(json["texts"][i], newView);
		}
		
	}
	
	/// <summary>
	/// The first point is mirrored into line3DPosition; an empty array leaves that position at its
	/// default. Both placement flags start false.
	/// </summary>
	public virtual TextStructureManagerTextData CreateText(string text, Vector3 text3DPosition, Vector3[] line3DPositions) {
		newText = new TextStructureManagerTextData();
		newText.text = text;
		newText.text3DPosition = text3DPosition;
		if(line3DPositions.Length > 0) newText.line3DPosition = line3DPositions[0];
		newText.line3DPositions = line3DPositions;
		newText.setTextPosition = false;
		newText.setLinePosition = false;
		return newText;
	}
	
	public virtual TextStructureManagerTextData CreateText(string text, Vector3 text3DPosition, Vector3 line3DPosition) {
		newText = new TextStructureManagerTextData();
		newText.text = text;
		newText.text3DPosition = text3DPosition;
		newText.line3DPosition = line3DPosition;
		newText.setTextPosition = false;
		newText.setLinePosition = false;
		return newText;
	}
	
	/// <summary>
	/// The camera is looked up by name; when it is not found, the view keeps a null cameraControl
	/// and default cameraData, and CloseEnough then reports false.
	/// </summary>
	public virtual TextStructureManagerViewData CreateView(string cameraName, Vector3 cameraPosition, Vector3 targetPosition, float fieldOfView, float orthographicSize, int cullingMask) {
		newView = new TextStructureManagerViewData();
		if(k.cameraManager == null) k.cameraManager = (kCameraManager)FindObjectOfType(typeof(kCameraManager));
		newView.cameraControl = k.cameraManager.GetCamera(cameraName);
		if(newView.cameraControl != null) {
			newView.cameraData = newView.cameraControl.ReadCameraOriginals();
			
			newView.cameraData.cameraTransform.position = cameraPosition;
			newView.cameraData.targetTransform.position = targetPosition;
			// Derives the saved rotation so the camera faces the target; for example, a camera at
			// (0,0,-10) with its target at the origin gets the rotation for direction (0,0,10).
			newView.cameraData.cameraTransform.rotation = Quaternion.LookRotation(targetPosition-cameraPosition);
			newView.cameraData.cullingMask = cullingMask;
			newView.cameraData.fieldOfView = fieldOfView;
			newView.cameraData.orthographicSize = orthographicSize;
			
			// The temporary transform is parented under the camera's parent and given the world
			// pose, and its local pose is then read back, turning the world values into values
			// relative to that parent.
			if(tempTransform == null) tempTransform = new GameObject("tempTransform").transform;
			tempTransform.parent = newView.cameraControl.transform.parent;
			tempTransform.position = newView.cameraData.cameraTransform.position;
			tempTransform.rotation = newView.cameraData.cameraTransform.rotation;
			newView.cameraData.cameraTransform.localPosition = tempTransform.localPosition;
			newView.cameraData.cameraTransform.localRotation = tempTransform.localRotation;
			
			// The same conversion is done for the target, relative to the target's own parent.
			tempTransform.parent = newView.cameraControl.target.parent;
			tempTransform.position = newView.cameraData.targetTransform.position;
			tempTransform.rotation = newView.cameraData.targetTransform.rotation;
			newView.cameraData.targetTransform.localPosition = tempTransform.localPosition;
			newView.cameraData.targetTransform.localRotation = tempTransform.localRotation;
		}
		return newView;
	}
	
	public virtual TextStructureManagerSceneData CreateScene(string id) {
		newScene = new TextStructureManagerSceneData();
		newScene.id = id;
		return newScene;
	}
	
	/// <summary>
	/// Runs as a coroutine and does nothing when there are no scenes; the yield waits for the POST
	/// to finish before the result is logged.
	/// </summary>
	public virtual IEnumerator UploadData() {
		if(scenes.Length > 0) {
			devideId = "device_"+SystemInfo.deviceType+"_"+SystemInfo.deviceUniqueIdentifier;
			var form = new WWWForm();
			form.AddField(postDataPrefix+"deviceId", devideId);
			form.AddField(postDataPrefix+"json", GetJsonText());
			WWW message = null;
			message = new WWW(sendToLocalServer ? localServerAddress+updateRequestUrl : webServerAddress+updateRequestUrl, form);
			
			yield return message;
			
			if (!string.IsNullOrEmpty(message.error)) {
				Debug.Log("Error: "+message.error);
			} else {
				Debug.Log("Good shit!");
			}
			
			Debug.Log(gameObject.name + " - UploadData" + " " + devideId);
		}
	}
	
	
	/// <summary>
	/// Replaces all scenes with the parsed ones: each key under "scenes" becomes a scene whose
	/// views load in array order, and the back references are then refreshed.
	/// </summary>
	public virtual void LoadData(JsonData json) {
		scenes = new TextStructureManagerSceneData[0];
		foreach(KeyValuePair<string, JsonData> kvp in json["scenes"]) {
			var sceneId = kvp.Key;
			var scene = kvp.Value;
			newScene = CreateScene(sceneId);
			for(var j = 0; j < scene.Count; j++) {
				LoadViewData(scene[j], newScene);
			}
			scenes = AppendToArray(scenes, newScene);
		}
		SetTextStructureManager();
	}
	
	public virtual void LoadData(string text) {
		// The text goes through kJson.CleanJsonDataString before LitJson parses it.
		LoadData(JsonMapper.ToObject(kJson.CleanJsonDataString(text)));
	}
	
	/// <summary>
	/// Reads only the device name and the list of scene ids from stored JSON, without building any
	/// scenes, views or texts.
	/// </summary>
	public virtual void ExtractJsonSceneStruct(TextStructureManagerJsonData jsonData) {
		var jsonObject = JsonMapper.ToObject(kJson.CleanJsonDataString(jsonData.json));
		jsonData.jsonSceneStructData = new TextStructureManagerJsonSceneStruct();
		jsonData.jsonSceneStructData.deviceName = kJson.JsonToString(jsonObject["deviceName"]);
		foreach(KeyValuePair<string, JsonData> kvp in jsonObject["scenes"]) {
			var sceneId = kvp.Key;
			jsonData.jsonSceneStructData.scenes = AppendToArray(jsonData.jsonSceneStructData.scenes, sceneId);
		}
	}
	
	/// <summary>
	/// A missing file makes this a no-op; any read or parse failure is logged instead of thrown.
	/// </summary>
	public virtual void LoadData() {
		try {
			//Pass the filepath and filename to the StreamReader constructor
			if(System.IO.File.Exists(textDataFileName)) {
				var streamReader = new StreamReader(textDataFileName);
				var text = string.Empty;
				while(!streamReader.EndOfStream) {
					// Lines are joined without separators, which JSON accepts because newlines
					// between tokens are only whitespace.
					text = text + streamReader.ReadLine();
				}
				//Close the file
				streamReader.Close ();
				LoadData(text);
			}
		} catch(Exception e) {
			//Display any error
			Debug.LogWarning(e);
		}
	}
}
