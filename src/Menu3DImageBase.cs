/*
 * Shows one menu image in both edit and play mode and keeps its image plane's texture in step with
 * `element` and `data`. Update reruns the texture choice whenever either of them changes. The text
 * pool hands out 2D or 3D labels through AssignText, which moves the label under this object's
 * parent and writes the project title in the current language into it. Requests to rescale 3D text
 * are queued by the UpdateText3D overloads. LateUpdateText3D flushes that queue at the end of each
 * Update and keeps it until every active text fits `text3DBound`. Segment indices, and moves along
 * the curve, come from or go to an optional Menu3DImageBasePosition.
 */
using System;
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class Menu3DImageBase : MonoBehaviour {
		public Menu3DElement element;
		public RenderPlayerMenuData data;
		
	public Renderer borderPlane;
	public Renderer imagePlane;
	public Collider hitPlane;
	
		public kText3D text3D;
		public Collider text3DBound;
		
		public bool createTextureInstance = false;
		
		/// <summary>
		/// When set, the segment index getters fall back to this object, and SetManager, SetRow and
		/// SetCurveSegmentIndex pass their arguments on to it.
		/// </summary>
		public Menu3DImageBasePosition imageBasePosition = null;
		public bool hidden = false;

		public Menu3DManager manager = null;
		/// <summary>
		/// Update compares these with `element` and `data`, so UpdateScene runs once per change
		/// rather than every frame.
		/// </summary>
		[HideInInspector] public Menu3DElement lastElement;
		[HideInInspector] public RenderPlayerMenuData lastMenuData;
		
		/// <summary>
		/// -1 means unset; the getters then ask `imageBasePosition` instead.
		/// </summary>
		public float railSegmentIndex = -1;
		public float curveSegmentIndex = -1;
		
		
		
		protected bool lastHidden = false;
		protected Menu3DRow row = null;
		
		protected string lastText = "";
		
		protected kCameraControl activeCamera;
		protected Menu3DCamera activeMenu3DCamera = null;
		protected Menu3DCamera menu3DCamera = null;
		
		protected Renderer[] allRenderers = new Renderer[0];
		
		protected RenderPlayerMenuProjectData projectData = null;
		
		private kText2D text2D = null;
		private kText3D addedText3D = null;
		
		private Menu3DTextPoolManager menu3DTextPoolManager = null;
		
		private RenderPlayerMenuProjectData menuProjectData = null;
		/// <summary>
		/// Holds the pool manager's AssignText result, so AddText2D keeps asking only until a text
		/// is granted; RemoveText2D clears it so the next call asks again.
		/// </summary>
		private bool gotText = false;
		
		private Vector3 originalEulerAngles;
		
		public bool updateText3D = false;
		
		/// <summary>
		/// Texts waiting to be fitted to `text3DBound`. The list only grows until one whole pass
		/// succeeds, and duplicates are not filtered out.
		/// </summary>
		private kText3D[] lateText3Ds = new kText3D[0];
		
		public virtual void AssignText (kText3D _text3D, Transform _transform){
			// The previous label is hidden only if it still sits under this object's parent; if
			// the pool has already moved it under another image, it must stay visible there.
			if(addedText3D != null){
				if(addedText3D.transform.parent == transform.parent){
					addedText3D.visible = false;
				}
			}
			
			// Copying the layer makes the label drawn by the same cameras that draw this image.
			if(_text3D.gameObject.layer != gameObject.layer){
				_text3D.gameObject.layer = gameObject.layer;
				_text3D.SetActive(kGlobals.texts);
			}
			
			_text3D.visible = true;
			addedText3D = _text3D;
			
			// The holder's local rotation survives reparenting, while its position and scale are
			// reset. The text itself is then placed a fixed offset below the image (y -1.26) and
			// slightly toward -z.
			originalEulerAngles = _transform.localEulerAngles;
			
			_transform.parent = transform.parent;
			_transform.localPosition = Vector3.zero;
			_transform.localEulerAngles = originalEulerAngles;
			_transform.localScale = Vector3.one;
			
			addedText3D.transform.localPosition = new Vector3(0,-1.26f,-0.1f);
			addedText3D.transform.localEulerAngles = Vector3.zero;
			addedText3D.transform.localScale = Vector3.one;
			
			// The project data component on `data` is looked up once and cached. Without it the
			// label is blanked, so it does not keep a title from its previous owner.
			if(menuProjectData == null && data != null){
				menuProjectData = (RenderPlayerMenuProjectData)data.gameObject.GetComponent(typeof(RenderPlayerMenuProjectData));
			}
			
			if(menuProjectData != null){
				SetupText3D();
			}else{
				addedText3D.SetText("");
			}
		}
		
		/// <summary>
		/// Does nothing until AssignText has set `addedText3D` and the global `k.data` exists;
		/// calling it again rewrites the title using the current `languageId`.
		/// </summary>
		public virtual void SetupText3D (){
			if(
				addedText3D != null &&
				menuProjectData != null &&
				k.data != null
			){
				addedText3D.SetText(menuProjectData.GetTitle(k.data.languageId, false).GetText());
			}
		}
		
		public virtual void AssignText (kText2D _text2D, Transform _transform){
			if(text2D != null){
				if(text2D.transform.parent == transform.parent){
					text2D.visible = false;
				}
			}
			
			if(_text2D.gameObject.layer != gameObject.layer){
				_text2D.gameObject.layer = gameObject.layer;
				_text2D.SetActive(kGlobals.texts);
			}
			
			_text2D.visible = true;
			text2D = _text2D;
			
			originalEulerAngles = _transform.localEulerAngles;
			
			_transform.parent = transform.parent;
			_transform.localPosition = Vector3.zero;
			_transform.localEulerAngles = originalEulerAngles;
			_transform.localScale = Vector3.one;
			
			// The 2D label sits at y -1.3 with no z offset, unlike the 3D variant.
			text2D.transform.localPosition = new Vector3(0,-1.3f,0);
			text2D.transform.localEulerAngles = Vector3.zero;
			text2D.transform.localScale = Vector3.one;
			
			if(menuProjectData == null && data != null){
				menuProjectData = (RenderPlayerMenuProjectData)data.gameObject.GetComponent(typeof(RenderPlayerMenuProjectData));
			}
			
			if(menuProjectData != null){
				SetupText2D();
			}else{
				text2D.SetText("");
			}
		}
		
		public virtual void SetupText2D (){
			if(
				text2D != null &&
				menuProjectData != null &&
				k.data != null
			){
				text2D.SetText(menuProjectData.GetTitle(k.data.languageId, false).GetText());
			}
		}
		
		public virtual void AddText2D (){
			// SetRow must have run first, because the pool manager is reached through
			// `row.manager`.
			if(menu3DTextPoolManager == null){
				menu3DTextPoolManager = row.manager.GetMenu3DTextPoolManager();
			}
			
			if(
				menu3DTextPoolManager != null &&
				!gotText
			){
				gotText = menu3DTextPoolManager.AssignText(this);
			}
		}
		
		public virtual bool HasText (){
			return gotText;
		}
		
		public virtual void RemoveText2D (){
			gotText = false;
		}
		
		public virtual void SetManager (Menu3DManager _manager){
			manager = _manager;
			if(imageBasePosition){
				imageBasePosition.SetManager(manager);
			}
		}
		
		public virtual void SetRow (Menu3DRow _row){
			row = _row;
			
			// The camera is also read again in Start, so it is found whether the row is assigned
			// before or after Start.
			if(row && row.wall){
				menu3DCamera = row.wall.menu3DCamera;
			}
			
			if(imageBasePosition){
				imageBasePosition.SetRow(_row);
			}
		}
		
		public virtual void Awake (){
			// Edit mode only: it caches the segment indices, and if the project data has no image
			// it copies the plane's material texture into it, so an image set up in the scene
			// seeds the data.
			if(Application.isPlaying) return;
			
			railSegmentIndex = GetRailSegmentIndex();
			
			curveSegmentIndex = GetCurveSegmentIndex();
			
			projectData = this.data as RenderPlayerMenuProjectData;
			
			if(
				imagePlane &&
				imagePlane.sharedMaterial &&
				projectData &&
				!projectData.image
			){
				projectData.image = (Texture2D)imagePlane.sharedMaterial.mainTexture;
			}
		}
		
		public virtual void Start (){
			if(Application.isPlaying){
				if(text3DBound){
					// Unity reports collider bounds only while the collider is enabled, so the
					// bound stays off except during the brief fit in UpdateText3D(kText3D,
					// Collider).
					text3DBound.enabled = false;
				}
				
				// Captured once, including inactive children; Show and Hide toggle only these
				// renderers, and in edit mode the list stays empty.
				allRenderers = GetRendererChildren(gameObject);
			}
			
			
			if(row && row.wall){
				menu3DCamera = row.wall.menu3DCamera;
			}
		}
		
		public virtual Renderer[] GetRendererChildren (GameObject go){
			Renderer[] renderers = new Renderer[0];
			
			Component[] components =  go.GetComponentsInChildren(typeof(Renderer),true);
			for (int i = 0, il = components.Length; i<il; i++){
				// The array is rebuilt by appending one renderer at a time, keeping the order
				// returned by GetComponentsInChildren.
				renderers = (Renderer[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Renderer), renderers, new Renderer[]{ (Renderer)components[i] });
			}
			
			return renderers;
		}
		
		public virtual void Update (){
			// If both `element` and `data` changed in the same frame, UpdateScene runs twice.
			if(lastElement != element){
				UpdateScene();
				lastElement = element;
			}
			
			if(lastMenuData != data){
				UpdateScene();
				lastMenuData = data;
			}
			
			// A public flag that lets a caller request one fit of `text3D`; the queued fit is
			// flushed later in this same Update.
			if(updateText3D){
				UpdateText3D();
				updateText3D = false;
			}
			
			LateUpdateText3D();
		}
		
		public virtual void UpdateText3D (){
			// Queues the `text3D` field itself; SetText uses this after changing the string.
			lateText3Ds = (kText3D[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(kText3D), lateText3Ds, new kText3D[]{ text3D });
		}
		
		public virtual void UpdateText3D (kText3D text3D){
			lateText3Ds = (kText3D[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(kText3D), lateText3Ds, new kText3D[]{ text3D });
		}
		
		public virtual void UpdateText3D (kText3D[] text3Ds){
			lateText3Ds = (kText3D[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(kText3D), lateText3Ds, text3Ds);
		}
		
		public virtual void LateUpdateText3D (){
			// On failure the queue is kept, so the fit is retried every frame until every text in
			// it succeeds.
			if(lateText3Ds.Length > 0){
				if(DoUpdateText3D(lateText3Ds)){
					lateText3Ds = new kText3D[0];
				}
			}
		}
		
		public virtual bool DoUpdateText3D (kText3D[] text3Ds){
			int i;
			bool success = true;
			for(i=0; i<text3Ds.Length; i++){
				// Inactive texts are skipped and do not count as failures; each failed text is
				// logged on every frame it fails.
				if(text3Ds[i].gameObject.activeSelf && !UpdateText3D(text3Ds[i], text3DBound)){
					success = false;
					Debug.Log(this.gameObject.name + " - success = false;" + " " + text3Ds[i].name);
				}
			}
            
			return success;
		}
		
		/// <summary>
		/// Moves the bound onto the text, compares their world bounds per axis and multiplies the
		/// text's current scale by the smallest ratio, so the text fits on all axes. Example: bound
		/// 4×1×1, text 8×0.5×2 gives ratios 0.5, 2 and 0.5, so the scale is halved. A result that
		/// is NaN, zero, negative or +infinity leaves the scale unchanged and returns false.
		/// </summary>
		public virtual bool UpdateText3D (kText3D text3D, Collider text3DBound){
			bool success = false;
			
			if(
				text3D &&
				text3D.GetComponent<Renderer>() &&
				text3DBound
			){
				text3DBound.transform.position = text3D.transform.position;
				text3DBound.transform.rotation = text3D.transform.rotation;
				text3DBound.enabled = true;
				float xScale = text3DBound.bounds.size.x / text3D.GetComponent<Renderer>().bounds.size.x;
				float yScale = text3DBound.bounds.size.y / text3D.GetComponent<Renderer>().bounds.size.y;
				float zScale = text3DBound.bounds.size.z / text3D.GetComponent<Renderer>().bounds.size.z;

				float smallestScale = Mathf.Min(xScale,yScale,zScale);
				
				if(
					!(float.IsNaN(smallestScale)) &&
					smallestScale > 0 &&
					smallestScale != float.PositiveInfinity
				){
					text3D.transform.localScale = text3D.transform.localScale * smallestScale; 
					success = true;
				}
				
				// The bound is switched off again whatever the outcome, and `lastText` is recorded
				// even when the fit failed.
				text3DBound.enabled = false;
				lastText = text3D.GetText();
			}
			
			return success;
		}
		
		public virtual void SetText (string text){
			// Needs `text3D` to be set; the new string is rescaled on the next Update.
			text3D.SetText(text);
			UpdateText3D();
		}
		
		public virtual void Show (){
			// Show and Hide affect `allRenderers`, `hitPlane` and `text3D`, not the pooled
			// `addedText3D` or `text2D`.
			SetRendererEnabled(allRenderers, true);
			
			if(hitPlane){
				hitPlane.enabled = true;
			}
			
			if(text3D){
				text3D.visible = true;
			}
		}
  
		public virtual void Hide (){
			SetRendererEnabled(allRenderers, false);
			
			if(hitPlane){
				hitPlane.enabled = false;
			}
			
			if(text3D){
				text3D.visible = false;
			}
		}
		
		public virtual void SetEnabled (bool _enabled){
			enabled = _enabled;
		}
		
		public virtual void SetRendererEnabled (Renderer[] renderers, bool _enabled){
			int i;
			for(i=0; i<renderers.Length; i++){
				renderers[i].enabled = _enabled;
			}
		}
		
		
		public virtual void UpdateScene (){
			UpdateImagePlane();
		}
		
		public virtual void UpdateImagePlane (){
			if(!manager){
				// If no manager was assigned, the first one found in the scene is used.
				manager = (Menu3DManager)FindObjectOfType(typeof(Menu3DManager));
			}
			
			if(element || data){
				if(imagePlane){
					Texture2D image = null;
					
					Texture2D planeTexture = null;
					// In play mode, reading `.material` gives this renderer its own copy of the
					// material. Edit mode uses `sharedMaterial`, so changes there apply to the
					// shared asset.
					if(Application.isPlaying){
						if(imagePlane.GetComponent<Renderer>().material){
							planeTexture = (Texture2D)imagePlane.GetComponent<Renderer>().material.mainTexture;
						}
					}else{
						if(imagePlane.GetComponent<Renderer>().sharedMaterial){
							planeTexture = (Texture2D)imagePlane.GetComponent<Renderer>().sharedMaterial.mainTexture;
						}
					}
					
					RenderPlayerMenuProjectData projectData = null;
					RenderPlayerMenuSyntheticCategoryData syntheticCategoryData = null;
					if(data){
						projectData = this.data as RenderPlayerMenuProjectData;
						syntheticCategoryData = this.data as RenderPlayerMenuSyntheticCategoryData;
					}
					
					// Priority order: the element's image, the project image, the synthetic
					// category's image from the manager, the texture already on the plane, and
					// last the manager's missing-image setting.
					if(element && element.image){
						image = element.image;
					}else if(projectData && projectData.image){
						image = projectData.image;
					}else if(syntheticCategoryData && manager){
						image = manager.GetCategoryData(syntheticCategoryData.type).image;
					}else if(planeTexture){
						image = planeTexture;
					}else if(manager.data.settings.missingImage){
						image = manager.data.settings.missingImage;
					}
					
					if(createTextureInstance){
						// The new material is built from the shader alone, so only the texture set
						// just below is carried over; other properties of the shared material are
						// not.
						imagePlane.GetComponent<Renderer>().material = new Material(imagePlane.GetComponent<Renderer>().sharedMaterial.shader);
					}
					
					SetTexture(image);
				}
			}
		}
		
		public virtual Texture2D GetTexture (){
			if(!imagePlane){
				return null;
			}else if(Application.isPlaying){
				return (Texture2D)imagePlane.GetComponent<Renderer>().material.mainTexture;
			}else{
				return (Texture2D)imagePlane.GetComponent<Renderer>().sharedMaterial.mainTexture;
			}
		}
		
		public virtual void SetTexture (Texture2D image){
			if(imagePlane){
				if(Application.isPlaying){
					imagePlane.GetComponent<Renderer>().material.mainTexture = image;
				}else{
					imagePlane.GetComponent<Renderer>().sharedMaterial.mainTexture = image;
				}
			}
		}
    	
    	public virtual float GetRailSegmentIndex (){
    		// Any stored value other than -1 wins, even if `imageBasePosition` has since moved.
    		if(railSegmentIndex != -1){
    			return railSegmentIndex;
    		}else if(imageBasePosition){
    			return imageBasePosition.GetRailSegmentIndex();
    		}else{
    			return -1;
    		}
		}
		
		public virtual float GetCurveSegmentIndex (){
			if(curveSegmentIndex != -1){
				return curveSegmentIndex;
			}else if(imageBasePosition){
				return imageBasePosition.GetCurveSegmentIndex();
			}else{
				return -1;
			}
		}
		
		public virtual void SetCurveSegmentIndex (float _curveSegmentIndex){
			if(imageBasePosition){
				imageBasePosition.SetCurveSegmentIndex(_curveSegmentIndex);
			}
		}
		
		public virtual void SetCurveSegmentIndex (float _curveSegmentIndex, float _transitionTime){
			if(imageBasePosition){
				imageBasePosition.SetCurveSegmentIndex(_curveSegmentIndex, _transitionTime);
			}
		}
		
		/// <summary>
		/// Needs a non-null argument. The indices are copied once, and from then on they take
		/// precedence over the position object's later values unless a copied value was -1.
		/// </summary>
		public virtual void SetImageBasePosition (Menu3DImageBasePosition _imageBasePosition){
			imageBasePosition = _imageBasePosition;
			railSegmentIndex = imageBasePosition.GetRailSegmentIndex();
			curveSegmentIndex = imageBasePosition.GetCurveSegmentIndex();
		}
		
		/// <summary>
		/// Empty hooks here; calling them does nothing.
		/// </summary>
		public virtual void AttachFilterDisplay (){
		}
		
		public virtual void DeatchFilterDisplay (){
		}
	
	// Methods that subclasses override (their UnityScript sources made every method virtual), empty here.
	public virtual void AddIconPlane (Menu3DManagerIconStruct icon) { }
	public virtual void AddLanguagePlane (Menu3DManagerLanguageStruct language) { }
	public virtual void DoStartTravel (Menu3DImagePreview hitMenu3DImagePreview) { }
	public virtual void FadeImage (int layerMask) { }
	public virtual void FadeImage (int layerMask, bool useFade) { }
	public virtual void FadeInImage () { }
	public virtual void FadeInImage (bool useFade) { }
	public virtual void FadeOutImage () { }
	public virtual void FadeOutImage (bool useFade) { }
	public virtual Renderer GetIconPlane (string id) { return default; }
	public virtual Renderer GetLanguagePlane (string id) { return default; }
	public virtual bool ImageOutOfView () { return default; }
	public virtual void InitPlanes () { }
	public virtual void Leave () { }
	public virtual void Leave (bool fadeOutImage) { }
	public virtual void Leave (bool fadeOutImage, float _travelSpeed) { }
	public virtual void Main () { }
	public virtual void SetObjectsLayer (int layer) { }
	public virtual float SmoothTime (float travelTime) { return default; }
	public virtual void StartTravel (Menu3DImagePreview hitMenu3DImagePreview) { }
	public virtual void UpdateImageLoading () { }
	public virtual void UpdatePlanes () { }
	public virtual void UpdatePlanes (Renderer[] planes, Transform pivot, float offsetScale) { }
	public virtual void UpdatePlaneVisibility () { }
	public virtual void UpdateStartTravelQueue () { }
	public virtual void UpdateTravel () { }
}
