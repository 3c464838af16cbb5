/*
 * Builds a scene's hierarchy of texts and lines, with one orbit camera per view, from scene data
 * held by a TextStructureManager, and fetches that data as JSON over the network. Inspector
 * toggles drive everything from Update. Each toggle runs its step once and resets, except the
 * download toggle, which stays set until every pending request is handled. The download chain runs
 * LoadJsonList, DoLoadJsonList (fetches a newline-separated URL list), GetJsonData (starts one
 * request per URL), UpdateJsonDataWWW (collects the results) and finally ExtractJsonSceneStruct,
 * which hands each result to the manager. Generation walks from scene to views to texts, and the
 * view overload leaves the current group objects in fields that the text overload reads.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LitJson;
	
[System.Serializable]
public class TextStructureManagerJsonData {
	public WWW www;
	public string url;
	public bool started;
	public string json;
	public TextStructureManagerJsonSceneStruct jsonSceneStructData;
	
	public TextStructureManagerJsonData() {
		jsonSceneStructData = new TextStructureManagerJsonSceneStruct();
	}
	
	public TextStructureManagerJsonData(string _json) {
		jsonSceneStructData = new TextStructureManagerJsonSceneStruct();
		json = _json;
	}
}

[System.Serializable]
[ExecuteInEditMode]
public class TextStructureFactory : MonoBehaviour {
	public TextStructureManager textStructureManager;
	public TextAsset textData;
	public bool loadData;
	public string sceneId;
	public bool generateStructure;
	public string jsonList = "";
	public bool loadJsonList;
	public bool getJsonData;
	public bool updateJsonDataWWW;
	
	public TextStructureManagerJsonData[] jsonData = new TextStructureManagerJsonData[0];
	
	/// <summary>
	/// Root objects are created only once and reused across runs, while the group fields are
	/// overwritten for each view.
	/// </summary>
	private GameObject textStructureRootObj;
	private GameObject linesRootObj;
	private GameObject textsRootObj;
	private GameObject camerasRootObj;
	private kCameraOrbit cameraOrbit;
	private GameObject cameraOrbitObj;
	private GameObject linesGroupObj;
	private GameObject textsGroupObj;
	private kLineGlobalSettings linesGroup;
	private kText2DGlobalSettings textsGroup;
	private kLine line;
	private kLine[] lines = new kLine[0];
	private kText2D text;
	private string textStructureRootObjName = "feliratok";
	private string lineObjName = "jelolo";
	private string textObjName = "text";
	private string camerasRootObjName = "kamerak";
	private TextStructureManagerSceneData sceneData;
	
	/// <summary>
	/// This is the layer of the first view; view i uses this value plus i.
	/// </summary>
	private int firstTextLayer;
	
	public virtual void Update () {
		if(loadData) {
			LoadData();
			loadData = false;
		}
		if(generateStructure) {
			GenerateStructure();
			generateStructure = false;
		}
		if(loadJsonList) {
			StartCoroutine(DoLoadJsonList());
			loadJsonList = false;
		}
		if(getJsonData) {
			GetJsonData();
			getJsonData = false;
		}
		// This flag is not reset here. The coroutine clears it once no request is left pending, so
		// Update starts the coroutine on every frame until then.
		if(updateJsonDataWWW) {
			StartCoroutine(UpdateJsonDataWWW());
		}
	}
	
	/// <summary>
	/// Creates the camera object and a separate target object under the same parent, then registers
	/// the camera with the shared camera manager, looking the manager up first if none is cached.
	/// </summary>
	public virtual kCameraOrbit CreateCameraOrbit(string name, Transform parent, float fov, int cullingMask) {
		cameraOrbitObj = new GameObject(name);
		cameraOrbitObj.transform.SetParent(parent);
		cameraOrbitObj.AddComponent(typeof(Camera));
		cameraOrbitObj.AddComponent(typeof(GUILayer));
		
		cameraOrbit = (kCameraOrbit)cameraOrbitObj.AddComponent(typeof(kCameraOrbit));
		cameraOrbit.target = new GameObject(name + "_target").transform;
		cameraOrbit.target.SetParent(parent);
		cameraOrbit.GetComponent<Camera>().fieldOfView = fov;
		cameraOrbit.GetComponent<Camera>().cullingMask = cullingMask;
		
		if(k.cameraManager == null) {
			k.cameraManager = (kCameraManager)FindObjectOfType(typeof(kCameraManager));
		}
		k.cameraManager.cameras = k.cameraManager.cameras.Concat( new kCameraControl[] { (cameraOrbit as kCameraControl) } ).ToArray();
		
		return cameraOrbit;
	}
	
	public virtual void GenerateStructure(TextStructureManagerSceneData sceneData) {
		if (sceneData != null) {
			if (textStructureRootObj == null) {
				textStructureRootObj = new GameObject(textStructureRootObjName);
				textStructureRootObj.transform.SetParent(transform);
			}
			
			if (camerasRootObj == null) {
				camerasRootObj = new GameObject(camerasRootObjName);
				camerasRootObj.transform.SetParent(transform);
			}
			
			if (linesRootObj == null) {
				linesRootObj = new GameObject(lineObjName);
				linesRootObj.transform.SetParent(textStructureRootObj.transform);
			}
			
			if (textsRootObj == null) {
				textsRootObj = new GameObject(textObjName);
				textsRootObj.transform.SetParent(textStructureRootObj.transform);
			}
			
			// Picks the first layer from 8 to 31 that is unnamed or named "text1"; if none
			// qualifies, the value stays 0. Example: if layers 8 and 9 are named and layer 10 is
			// unnamed, views 0 and 1 get layers 10 and 11.
			firstTextLayer = 0;
			
			for (int i = 8; i < 32; i++) {
				if (LayerMask.LayerToName(i) == string.Empty || LayerMask.LayerToName(i) == "text1") {
					firstTextLayer = i;
					break;
				}
			}
			
			for (int i = 0; i < sceneData.views.Length; i++) {
				GenerateStructure(sceneData.views[i], i);
			}
		}
	}
	
	public virtual void GenerateStructure(TextStructureManagerViewData viewData, int groupIndex) {
		if (viewData != null) {
			// linesGroup and textsGroup are kept in fields because the per-text overload parents
			// its objects under them, so that overload must run after this setup for the same
			// view.
			linesGroupObj = new GameObject(lineObjName + "_" + (groupIndex + 1));
			linesGroupObj.transform.SetParent(linesRootObj.transform);
			linesGroupObj.layer = firstTextLayer + groupIndex;
			linesGroup = (kLineGlobalSettings)linesGroupObj.AddComponent(typeof(kLineGlobalSettings));
			
			textsGroupObj = new GameObject(textObjName + "_" + (groupIndex + 1));
			textsGroupObj.transform.SetParent(textsRootObj.transform);
			textsGroupObj.layer = firstTextLayer + groupIndex;
			textsGroup = (kText2DGlobalSettings)textsGroupObj.AddComponent(typeof(kText2DGlobalSettings));
			textsGroup.xmlParentIndex.overrideProperty = true;
			textsGroup.xmlParentIndex.xmlParentIndex = groupIndex;
			
			// Names are zero-padded, so view index 0 gives camera01.
			cameraOrbit = CreateCameraOrbit("camera" + GetDoubleDigit(groupIndex + 1), camerasRootObj.transform, viewData.cameraData.fieldOfView, viewData.cameraData.cullingMask);
			// Adds the group's own layer to the mask from the data, so the camera sees this view's
			// texts and lines; for layer 10 the added bit is 1024.
			cameraOrbit.GetComponent<Camera>().cullingMask |= 1 << ((firstTextLayer + groupIndex) & 31);
			cameraOrbit.transform.position = viewData.cameraData.cameraTransform.position;
			cameraOrbit.target.position = viewData.cameraData.targetTransform.position;
			
			for (int i = 0; i < viewData.texts.Length; i++) {
				GenerateStructure(viewData.texts[i], groupIndex, i);
			}
		}
	}
	
	public virtual void GenerateStructure(TextStructureManagerTextData textData, int groupIndex, int index) {
		if (textData != null) {
			text = (kText2D)new GameObject(textObjName + "_" + (groupIndex + 1) + "_" + (index + 1)).AddComponent(typeof(kText2D));
			text.gameObject.layer = firstTextLayer + groupIndex;
			text.transform.SetParent(textsGroup.transform);
			text.transform.position = textData.text3DPosition;
			
			// Creates one line object per position and links each one back to the text by adding
			// it to the text's lines array. With two positions the names get the suffixes _0 and
			// _1; with one position there is no suffix. Positions are world positions, and
			// SetParent keeps them.
			for (int i = 0; i < textData.line3DPositions.Length; i++) {
				line = (kLine)new GameObject(lineObjName + "_" + (groupIndex + 1) + "_" + (index + 1)).AddComponent(typeof(kLine));
				if (textData.line3DPositions.Length > 1) line.name += "_" + i;
				line.gameObject.layer = firstTextLayer + groupIndex;
				line.transform.position = textData.line3DPositions[i];
				line.transform.SetParent(linesGroup.transform);
				
				text.lines = text.lines.Concat( new kLine[] { line } ).ToArray();
				line.@base.@object = text.gameObject;
			}
				
			text.xmlChildIndex = index;
		}
	}
			
	/// <summary>
	/// Example: 7 gives "07", and 12 stays "12".
	/// </summary>
	public virtual string GetDoubleDigit(int index) {
		string returnStr = index + string.Empty;
		if (returnStr.Length < 2) returnStr = "0" + returnStr;
		return returnStr;
	}
	
	/// <summary>
	/// A linear search by id where the first match wins; null means no scene has that id.
	/// </summary>
	public virtual TextStructureManagerSceneData GetSceneById(string id) {
		for (int i = 0; i < textStructureManager.scenes.Length; i++) {
			if (textStructureManager.scenes[i].id == id) {
				return textStructureManager.scenes[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Null camera entries are dropped first, then the XML is written, then the scene is built. A
	/// missing scene id gives a null scene, which the scene overload ignores.
	/// </summary>
	public virtual void GenerateStructure() {
		TrimCameraManagerList();
		WriteDataXML();
		if (textStructureManager != null) GenerateStructure(GetSceneById(sceneId));
	}
	
	public virtual void WriteDataXML() {
		string path = "Assets/External Data/languages/hu/data/data.xml";
		// GetDataXMLString also sets the sceneData field, so it must run before the check below.
		string content = GetDataXMLString();
		// With no scene of sceneId nothing is written, so the file is not emptied.
		if (textStructureManager != null && sceneData != null) textStructureManager.WriteData(path, content);
	}
	
	/// <summary>
	/// Writes one &lt;textN&gt; block per view, starting at 1. Text values are XML-escaped.
	/// </summary>
	public virtual string GetDataXMLString() {
		// Example: views with the texts ["A&B"] and [] give a <text1> block holding <text
		// text="A&amp;B" />, followed by an empty <text2></text2> pair.
		string returnStr = "";
		if (textStructureManager != null) {
			sceneData = GetSceneById(sceneId);
			for (int i = 0; sceneData != null && i < sceneData.views.Length; i++) {
				returnStr += "<text" + (i + 1) + ">" + "\n";
				for (int j = 0; j < sceneData.views[i].texts.Length; j++) {
					returnStr += "\t" + "<text text=\"" + System.Security.SecurityElement.Escape(sceneData.views[i].texts[j].text) + "\" />" + "\n";
				}
				returnStr += "</text" + (i + 1) + ">" + "\n";
			}
		}
		return returnStr;
	}
	
	public virtual void TrimCameraManagerList() {
		// Rebuilds the camera list keeping only the non-null entries, in their order, before new
		// cameras are appended.
		kCameraControl[] cameras = new kCameraControl[0];
		
		if (k.cameraManager == null) k.cameraManager = (kCameraManager)FindObjectOfType(typeof(kCameraManager));
		
		for (int i = 0; i < k.cameraManager.cameras.Length; i++) {
			if (k.cameraManager.cameras[i] != null) cameras = cameras.Concat( new kCameraControl[] { k.cameraManager.cameras[i] } ).ToArray();
		}
		
		k.cameraManager.cameras = cameras;
	}
	
	public virtual void LoadData() {
		if (textData != null) LoadData(textData.text);
	}

	public virtual void LoadJsonList() {
		// Clears the old list and lets Update start the download on its next call.
		jsonList = string.Empty;
		loadJsonList = true;
	}
	
	public virtual IEnumerator DoLoadJsonList() {
		WWW message = null;
		
		message = new WWW("http://text-structure.example/m3d/text_structure_manager_update.php");
		
		yield return message;
		
		// On error the list stays empty, but getJsonData is still set, so GetJsonData then finds
		// no URLs.
		if (!string.IsNullOrEmpty(message.error)) {
			Debug.Log("Error downloading: " + message.error);
		}
		else {
			jsonList = message.text;
		}
		
		getJsonData = true;
	}
	
	public virtual void GetJsonData() {
		// Any earlier results are discarded. Lines are trimmed and blank lines are skipped. Each
		// request starts right away, and UpdateJsonDataWWW gathers the results.
		jsonData = new TextStructureManagerJsonData[0];
		string[] list = jsonList.Split( '\n' );
		
		for (int i = 0; i < list.Length; i++) {
			list[i] = list[i].Trim();
			
			if (list[i] != string.Empty) {
				TextStructureManagerJsonData data = new TextStructureManagerJsonData();
				data.url = list[i];
				jsonData = jsonData.Concat( new TextStructureManagerJsonData[] { data } ).ToArray();
				data.www = new WWW( data.url );
			}
		}
		
		updateJsonDataWWW = true;
	}
	
	public virtual IEnumerator UpdateJsonDataWWW() {
		bool stillDownloading = false;
		// Handles only the first entry that still has a request, then breaks, so each run advances
		// one entry. The first visit waits for the request to finish; afterwards the error message
		// or the text becomes json and the request is dropped. An entry with neither an error nor
		// any text keeps its request and stays pending.
		for (int i = 0; i < jsonData.Length; i++) {
			if (jsonData[i].www != null) {
				stillDownloading = true;
				
				if (!jsonData[i].started) {
					yield return jsonData[i].www;
					jsonData[i].started = true;
				}
				
				if (jsonData[i].www != null) {
					if (!string.IsNullOrEmpty(jsonData[i].www.error)) {
						jsonData[i].json = jsonData[i].www.error;
						jsonData[i].www = null;
					}
					else if (!string.IsNullOrEmpty(jsonData[i].www.text)) {
						jsonData[i].json = jsonData[i].www.text;
						jsonData[i].www = null;
					}
				}
				
				break;
			}
		}
				
		// This point is reached with no pending entry only when every request has been consumed or
		// the list is empty.
		if (stillDownloading == false) {
			updateJsonDataWWW = false;
			ExtractJsonSceneStruct();
		}
	}
	
	public virtual void ExtractJsonSceneStruct() {
		for (int i = 0; i < jsonData.Length; i++) {
			textStructureManager.ExtractJsonSceneStruct(jsonData[i]);
		}
	}
	
	/// <summary>
	/// Adds one entry and waits for it. On error, json stays unset and the error is only logged.
	/// </summary>
	public virtual IEnumerator GetJsonData(string url) {
		
		if (url != string.Empty) {
			Debug.Log( gameObject.name + " - GetJsonData" + " " + url );
			
			TextStructureManagerJsonData newTextStructureManagerJsonData = new TextStructureManagerJsonData();
			jsonData = jsonData.Concat( new TextStructureManagerJsonData[] { newTextStructureManagerJsonData } ).ToArray();
			
			newTextStructureManagerJsonData.www = new WWW( url );
			
			yield return newTextStructureManagerJsonData.www;
			
			if (!string.IsNullOrEmpty(newTextStructureManagerJsonData.www.error)) {
				Debug.Log("Error downloading: " + newTextStructureManagerJsonData.www.error);
			}
			else {
				newTextStructureManagerJsonData.json = newTextStructureManagerJsonData.www.text;
				Debug.Log( gameObject.name + " - newTextStructureManagerJsonData.json <= newTextStructureManagerJsonData.www.text" + "" );
			}
		}
	}
	
	/// <summary>
	/// Both indexes must be in range, or an IndexOutOfRangeException is thrown. The chosen scene id
	/// is stored so that a later GenerateStructure builds that scene.
	/// </summary>
	public virtual void LoadData(int jsonDataIndex, int sceneIndex) {
		Debug.Log( gameObject.name + " - LoadData" + " " + jsonDataIndex + " " + sceneIndex );
		
		if (textStructureManager != null) {
			sceneId = jsonData[jsonDataIndex].jsonSceneStructData.scenes[sceneIndex];
			textStructureManager.LoadData( JsonMapper.ToObject(kJson.CleanJsonDataString(jsonData[jsonDataIndex].json)) );
		}
	}
	
	/// <summary>
	/// kJson cleans the raw text before LitJson parses it.
	/// </summary>
	public virtual void LoadData(string text) {
		if (textStructureManager != null) textStructureManager.LoadData( JsonMapper.ToObject(kJson.CleanJsonDataString(text)) );
	}

	public virtual void Main () {
	}
}
