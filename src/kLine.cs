/*
 * Draws a two-point world-space LineRenderer from this object (the peak end) to a target object
 * (the base end), with an optional prefab symbol at each end. Line widths and symbol scales are
 * recomputed every frame from camera distance, the ratio of current to original field of view,
 * screen height and kGlobals.skinSize. Start copies the inspector values into the last* fields,
 * creates the renderer and the symbol objects (each under its own pivot), applies render queue and
 * visibility, then deactivates the object. LateUpdate redraws the geometry first, then applies any
 * change to renderQueue, tintColor or visible found by comparing them with the last* copies. When
 * the base carries a kText2D that is stuck, the line ends at its stuck position and
 * stuckOverRunAlpha is derived for fading.
 */
using UnityEngine;
using System;

[System.Serializable]
[UnityEngine.AddComponentMenu("Teltatix Assets NG/Text Elements/Line/Line")]
public class kLine : kAsset {
	
		/// <summary>
		/// Far end of the line: its object is the target the line points at, and its symbol, color,
		/// lineWidth, offset and symbolScale describe that end.
		/// </summary>
		public LineEndStruct 	@base;
		/// <summary>
		/// Near end of the line; ForcePeakObject keeps its object set to this GameObject, so its
		/// other fields are the only inputs that matter here.
		/// </summary>
		public LineEndStruct	peak;
		
		/// <summary>
		/// The three public values below are polled in LateUpdate and compared with lastTintColor,
		/// lastRenderQueue and lastVisible, so changes made from outside are picked up on the next
		/// frame.
		/// </summary>
		public Color	tintColor;
		public int		renderQueue;
		public bool		visible;
		
		/// <summary>
		/// Read by kLineGlobalSettings.Awake: when true, every override there is skipped except
		/// visible.
		/// </summary>
		public bool		ignoreGlobalSettings;
		
		private LineRenderer	lineRenderer;
		/// <summary>
		/// Each symbol object is parented under a pivot; the pivot carries position, LookAt
		/// rotation and scale, which keeps the symbol's own local transform simple.
		/// </summary>
		private GameObject		peakSymbolObject;
		private GameObject		peakSymbolObjectPivot;
		private GameObject		baseSymbolObject;
		private GameObject		baseSymbolObjectPivot;
		
		private Color			lastTintColor;
		private int				lastRenderQueue;
		private bool			lastVisible;
		/// <summary>
		/// Snapshot written only by StoreVisible and returned by GetStoredVisible; no other code
		/// here reads it.
		/// </summary>
		private bool			originalVisible;
		/// <summary>
		/// Fade factor between 0 and 1 that DoDrawLine rewrites each frame; it stays 1 unless the
		/// base is a stuck kText2D that is overrun or inside its fadeout range.
		/// </summary>
		private float			stuckOverRunAlpha;
		/// <summary>
		/// When true, DoDrawLine chooses a per-symbol symbolOffsetScale that pushes the line ends
		/// and symbols along the symbol's forward axis; when false that scale is 0.
		/// </summary>
		private bool			useSymbolOffset;
		private float			symbolOffsetScale;
		private Vector3			peakSymbolOffset = Vector3.zero;
		private Vector3			baseSymbolOffset = Vector3.zero;
		/// <summary>
		/// Fraction of the ring thickness used by CalculateRingLineWidth when it places the ring's
		/// edge point.
		/// </summary>
		private float 			lineWidthRatio = 0.8f;
		/// <summary>
		/// World-space widths computed in DoDrawLine; CalculateRingLineWidth reuses peakLineWidth
		/// afterwards for the ring thickness.
		/// </summary>
		private float 			peakLineWidth;
		private float 			baseLineWidth;
		
		
		public kLine()
		{
			@base		= new LineEndStruct();
			peak		= new LineEndStruct();
			
			tintColor 		= new Color(0.5f, 0.5f, 0.5f, 1);
			// 3005 matches the default in LineSettingRenderQueue, so a line and the global
			// settings agree unless one of them is changed.
			renderQueue	 	= 3005;
			visible			= true;
			
			lastTintColor 		= new Color();
			lastRenderQueue 	= 3005;
			
			stuckOverRunAlpha = 1;
		}
		
		public override void Start ()
		{
			lastTintColor 		= tintColor;
			lastRenderQueue		= renderQueue;
			lastVisible			= visible;
			
			ForcePeakObject();
			CreateLineRenderer();
			CreatePeakSymbolObject();
			CreateBaseSymbolObject();
			
			SetRenderQueue(renderQueue);
			SetVisible(visible);
			
			SetActive(false);
		}
	
	
	
		/// <summary>
		/// The world width is turned into the pivot's local units by dividing by its lossy x scale.
		/// The edge point is then moved to the ring's inner edge. Example: lossyScale.x 2 and
		/// peakLineWidth 0.1 give a thickness of 0.05 and a local x of (2*0.5 - 2*0.05*0.8)/2 =
		/// 0.46.
		/// </summary>
		private void CalculateRingLineWidth()
		{
			if(peak.symbol==LineEndSymbol.Ring && peakSymbolObject!=null)
			{
				var _peakLineWidth = peakLineWidth/peakSymbolObjectPivot.transform.lossyScale.x;
				peakSymbolObject.GetComponent<Renderer>().material.SetFloat("_RingThickness", _peakLineWidth);
				
				var edgePoint = peakSymbolObject.gameObject.GetComponentInChildren<RingPeakEdgePoint>();
				if(edgePoint) {
					var positionY = (peakSymbolObjectPivot.transform.lossyScale.x*0.5f - (peakSymbolObjectPivot.transform.lossyScale.x * peakSymbolObject.GetComponent<Renderer>().material.GetFloat("_RingThickness") * lineWidthRatio)) / peakSymbolObjectPivot.transform.lossyScale.x;
					var localPosition = edgePoint.gameObject.transform.localPosition;
					// The computed value is written to the local x coordinate; y and z are kept.
					edgePoint.gameObject.transform.localPosition = localPosition = new Vector3(positionY, localPosition.y, localPosition.z);
				}
			}
		}
	
		/// <summary>
		/// DoDrawLine comes before CalculateRingLineWidth so that the ring thickness uses this
		/// frame's peakLineWidth.
		/// </summary>
		public override void LateUpdate ()
		{
			if(peak.@object!=this.gameObject) ForcePeakObject();
			
			DoDrawLine();
			CalculateRingLineWidth();
			
			if(lastRenderQueue!=renderQueue) // update render queue
			{
				SetRenderQueue(renderQueue);
			}
			

			// Only the alpha of the materials is rewritten here. It is the base text's alpha times
			// the tint alpha, and the RGB channels stay as they are.
			if(lastTintColor!=tintColor) // update color
			{
				var objectsAlpha = GetBaseObjectsAlpha();
				SetLineAlpha(objectsAlpha);
				SetSymbolsAlpha(objectsAlpha);
				lastTintColor = tintColor;
			}

			if(lastVisible!=visible) SetVisible(visible); // update original visibility

			
			// A fully transparent line is switched off, and it is switched back on only when
			// visible is set. This is how SetAlpha(0) hides the line without changing visible.
			if(lineRenderer.material.color.a==0 && lineRenderer.enabled==true) lineRenderer.enabled = false; // update renderer
			if(lineRenderer.material.color.a>0 && lineRenderer.enabled==false) lineRenderer.enabled = visible==true;
		}
	
	
		/// <summary>
		/// Takes effect on the next LateUpdate, because tintColor then differs from lastTintColor.
		/// </summary>
		public override void SetAlpha(float alpha)
		{
			tintColor.a = alpha;
		}
		
		/// <summary>
		/// The LineRenderer is this object's Renderer, so this changes the line material. Example:
		/// alpha 0.5 with a tint alpha of 0.8 gives a material alpha of 0.4.
		/// </summary>
		public override void SetLineAlpha(float alpha)
		{
			if(GetComponent<Renderer>()) 	
			{
				var _alpha = alpha * tintColor.a;
				var materialColor = GetComponent<Renderer>().material.color;
				GetComponent<Renderer>().material.color = new Color(materialColor.r, materialColor.g, materialColor.b, _alpha);
			}
		}
		
		public override void SetSymbolsAlpha(float alpha)
		{
			if(peakSymbolObject)
			{
				// A ring peak is tinted with the base color (see CreatePeakSymbolObject), so its
				// alpha comes from @base.color rather than peak.color.
				if(peak.symbol==LineEndSymbol.Ring)
				{
					var _alpha = alpha * @base.color.a * tintColor.a;
					var materialColor = peakSymbolObject.GetComponent<Renderer>().material.color;
					peakSymbolObject.GetComponent<Renderer>().material.color = new Color(materialColor.r, materialColor.g, materialColor.b, _alpha);
				}
				else
				{
					var _alpha = alpha * peak.color.a * tintColor.a;
					var materialColor = peakSymbolObject.GetComponent<Renderer>().material.color;
					peakSymbolObject.GetComponent<Renderer>().material.color = new Color(materialColor.r, materialColor.g, materialColor.b, _alpha);
				}
			}
			
			// The base symbol is touched only when a base object exists, which matches the
			// condition under which CreateBaseSymbolObject set up its material.
			if(baseSymbolObject && @base.@object)
			{
				var _alpha = alpha * @base.color.a * tintColor.a; 
				var materialColor = baseSymbolObject.GetComponent<Renderer>().material.color;
				baseSymbolObject.GetComponent<Renderer>().material.color = new Color(materialColor.r, materialColor.g, materialColor.b, _alpha);
			}
		}
		
		/// <summary>
		/// The given colors are multiplied by tintColor component by component; a ring peak again
		/// takes the base color.
		/// </summary>
		public override void SetSymbolsColor(Color _peakColor, Color _baseColor)
		{
			if(peakSymbolObject)
			{
				if(peak.symbol==LineEndSymbol.Ring) peakSymbolObject.GetComponent<Renderer>().material.color = _baseColor * tintColor;
				else peakSymbolObject.GetComponent<Renderer>().material.color = _peakColor * tintColor;
			}
			
			if(baseSymbolObject && @base.@object)
			{
				baseSymbolObject.GetComponent<Renderer>().material.color = _baseColor * tintColor;
			}
		}
		
		/// <summary>
		/// When activating, LateUpdate runs first so the line and symbols are already positioned on
		/// the first visible frame.
		/// </summary>
		public override void SetActive (bool _active)
		{
			if(_active) LateUpdate();
			this.gameObject.SetActive(_active);
			if(peakSymbolObject) peakSymbolObject.SetActive(_active);
			if(baseSymbolObject) baseSymbolObject.SetActive(_active);
		}
		
		/// <summary>
		/// Toggles only the renderers, not the GameObjects. It also updates lastVisible, so
		/// LateUpdate does not apply the same change again.
		/// </summary>
		public override void SetVisible (bool _visible)
		{
			if(lineRenderer) lineRenderer.enabled = _visible;
			if(peakSymbolObject) peakSymbolObject.GetComponent<Renderer>().enabled = _visible;
			if(baseSymbolObject) baseSymbolObject.GetComponent<Renderer>().enabled = _visible;
			
			lastVisible = _visible;
			visible		= _visible;
		}
		
		public override bool GetStoredVisible()
		{
			return originalVisible;
		}
		
		public override void StoreVisible()
		{
			originalVisible = visible;
		}	
	
		public override float GetStuckOverRunAlpha()
		{
			return stuckOverRunAlpha;
		}
	
	
		/// <summary>
		/// Reuses an existing LineRenderer or adds one, and gives it a fresh material from
		/// kConstants.SHADER_LINE. Initial positions, widths and colors are set only when a base
		/// object exists; DoDrawLine overwrites them every frame.
		/// </summary>
		private void CreateLineRenderer()
		{
			lineRenderer = (LineRenderer)this.gameObject.GetComponent(typeof(LineRenderer));
			if(!lineRenderer) lineRenderer = (LineRenderer)this.gameObject.AddComponent(typeof(LineRenderer));
			
			if(lineRenderer)
			{
				lineRenderer.castShadows 	= false;
				lineRenderer.receiveShadows = false;
				// Positions are world coordinates, so the line does not follow this object's
				// transform on its own; DoDrawLine writes both ends.
				lineRenderer.useWorldSpace  = true;
				
				lineRenderer.material 				= new Material(Shader.Find(kConstants.SHADER_LINE));
				lineRenderer.material.color 		= tintColor;
				lineRenderer.material.renderQueue 	= renderQueue;
				
				if(@base.@object)
				{
					lineRenderer.SetVertexCount(2);
					lineRenderer.SetPosition(0, peak.@object.transform.position);
					lineRenderer.SetPosition(1, @base.@object.transform.position);
					
					lineRenderer.SetWidth(@base.lineWidth, peak.lineWidth);
					
					// With a ring peak, the whole line uses the base color, so it matches the
					// ring's main color.
					if(peak.symbol==LineEndSymbol.Ring) lineRenderer.SetColors(@base.color, @base.color);
					else lineRenderer.SetColors(peak.color, @base.color);
				}
				
				// Starts disabled; the SetVisible call in Start decides the real state.
				lineRenderer.enabled = false;
			}		
		}
		
		
		/// <summary>
		/// InstantiateSymbol returns null for LineEndSymbol.None, in which case no pivot is made.
		/// The symbol is placed under a new pivot at the peak, turned toward the base unless it is
		/// a ring, and scaled through the pivot.
		/// </summary>
		private void CreatePeakSymbolObject()
		{
			peakSymbolObject = InstantiateSymbol(peak.symbol);

			if(peakSymbolObject && peak.@object)
			{
				peakSymbolObjectPivot = new GameObject("peakSymbolObjectPivot");
				peakSymbolObjectPivot.transform.position = peakSymbolObject.transform.position;
				peakSymbolObject.transform.parent = peakSymbolObjectPivot.transform;
				k.temporary.Attach(peakSymbolObjectPivot, (this.gameObject).name);
				// The symbol takes this object's layer, so it is rendered by the same cameras as
				// the line.
				peakSymbolObject.layer = this.gameObject.layer;

				peakSymbolObject.transform.parent.position = peak.@object.transform.position;
				if(@base.@object && peak.symbol!=LineEndSymbol.Ring) 
				{
					peakSymbolObject.transform.parent.LookAt(@base.@object.transform.position);
					peakSymbolObject.transform.rotation = Quaternion.identity;
				}
				
				peakSymbolObject.transform.parent.localScale = peak.symbolScale;
				peakSymbolObject.transform.localScale = Vector3.one; // must be normalized - tweaked using parent scale
				
				// Non-ring symbols get a fresh line-shader material. A ring keeps its prefab
				// material, whose main color takes the base color and whose _DotColor takes the
				// peak color.
				if(peak.symbol!=LineEndSymbol.Ring) peakSymbolObject.GetComponent<Renderer>().material = new Material(Shader.Find(kConstants.SHADER_LINE));
				if(peak.symbol==LineEndSymbol.Ring) 
				{
					peakSymbolObject.GetComponent<Renderer>().material.color = @base.color * tintColor;
					peakSymbolObject.GetComponent<Renderer>().material.SetColor("_DotColor", peak.color * tintColor);
				}
				else peakSymbolObject.GetComponent<Renderer>().material.color = peak.color * tintColor;
				
				peakSymbolObject.GetComponent<Renderer>().material.renderQueue 	= renderQueue;
				// Hidden until SetVisible in Start enables it.
				peakSymbolObject.GetComponent<Renderer>().enabled 				= false;
			}
		}
		
		
		private void CreateBaseSymbolObject()
		{
			baseSymbolObject = InstantiateSymbol(@base.symbol);

			if(baseSymbolObject && @base.@object)
			{
				baseSymbolObjectPivot = new GameObject("baseSymbolObjectPivot");
				baseSymbolObjectPivot.transform.position = baseSymbolObject.transform.position;
				baseSymbolObject.transform.parent = baseSymbolObjectPivot.transform;
				k.temporary.Attach(baseSymbolObjectPivot, (this.gameObject).name);
				baseSymbolObject.layer = this.gameObject.layer;

				baseSymbolObject.transform.parent.position = @base.@object.transform.position;
				if(peak.@object && @base.symbol!=LineEndSymbol.Ring) 
				{
					baseSymbolObject.transform.parent.LookAt(peak.@object.transform.position);
					baseSymbolObject.transform.rotation = Quaternion.identity;
				}
				
				baseSymbolObject.transform.parent.localScale = @base.symbolScale;
				
				if(@base.symbol!=LineEndSymbol.Ring) baseSymbolObject.GetComponent<Renderer>().material = new Material(Shader.Find(kConstants.SHADER_LINE));
				baseSymbolObject.GetComponent<Renderer>().material.color = @base.color * tintColor;
				
				baseSymbolObject.GetComponent<Renderer>().material.renderQueue 	= renderQueue;
				baseSymbolObject.GetComponent<Renderer>().enabled 				= false;
			}
		}
		
		/// <summary>
		/// Loads the prefab for the requested symbol from Resources, instantiates it and names it
		/// after the symbol with this object's name in parentheses. An error is logged when a
		/// symbol other than None yields no object.
		/// </summary>
		private GameObject InstantiateSymbol (LineEndSymbol symbol )
		{
		
			GameObject symbolObject = null;
		
			switch(symbol)
			{
				case LineEndSymbol.Cone:
					symbolObject = (GameObject)GameObject.Instantiate((GameObject)Resources.Load(kConstants.LINE_PREFAB_CONE, typeof(GameObject)));
					if(symbolObject) symbolObject.name = kConstants.LINE_OBJECT_CONE + " ("+(this.gameObject).name+")";
				break;
				
				case LineEndSymbol.Disc:
					symbolObject = (GameObject)GameObject.Instantiate((GameObject)Resources.Load(kConstants.LINE_PREFAB_DISC, typeof(GameObject)));
					if(symbolObject) symbolObject.name = kConstants.LINE_OBJECT_DISC + " ("+(this.gameObject).name+")";
				break;
				
				case LineEndSymbol.Sphere:
					symbolObject = (GameObject)GameObject.Instantiate((GameObject)Resources.Load(kConstants.LINE_PREFAB_SPHERE, typeof(GameObject)));
					if(symbolObject) symbolObject.name = kConstants.LINE_OBJECT_SPHERE + " ("+(this.gameObject).name+")";
				break;
				
				case LineEndSymbol.Ring:
					symbolObject = (GameObject)GameObject.Instantiate((GameObject)Resources.Load(kConstants.LINE_PREFAB_RING, typeof(GameObject)));
					if(symbolObject) symbolObject.name = kConstants.LINE_OBJECT_RING + " ("+(this.gameObject).name+")";
				break;
			}
								
			if(symbol!=LineEndSymbol.None && !symbolObject) BralaVel.Debug.LogError(kLogMessages.ERR_LINESYMBOL_CREATE_FAILED, this);
			
			return symbolObject;
		}
		
		
		/*
		 * MATH CALCULATIONS, functions that will perform calcs for objects lineRenderer position + symbols
		 */
		
		private void ForcePeakObject()
		{
			// Keeps the peak end bound to this GameObject; LateUpdate calls it again whenever the
			// field has been changed.
			peak.@object = this.gameObject;
		}
		
		/// <summary>
		/// Does nothing unless both ends have objects. Its results are the line positions and
		/// widths, the symbol placement and scale, and stuckOverRunAlpha.
		/// </summary>
		private void DoDrawLine()
		{
			if(peak.@object && @base.@object)
			{
				var cameraControl = k.cameraManager.GetCurrentCamera();
				var cameraOrigs   = cameraControl.GetOriginals();
				
				// Ratio of current to original field of view. Example: 30 over 60 gives 0.5, which
				// halves every width and symbol scale below.
				var fovFactor = cameraControl.GetComponent<Camera>().fieldOfView / cameraOrigs.fieldOfView;

				var destPos   = @base.@object.transform.position;
				var destStuck = false;
				var destOver  = false;

				// A stuck kText2D base makes the line end at the text's stuck position instead of
				// its transform position.
				var asset = @base.@object.GetComponent<kText2D>(); // check if its kText2D compotent ala @base is kText2D object
				if(asset && asset.IsStuck()) { // if stuck, get Position of bounding box
					destPos   = asset.GetStuckPosition();
					destStuck = true;
				}

				//get distances between cameras and objects
				var cameraToPeakObjectDist = Vector3.Distance(cameraControl.transform.position, peak.@object.transform.position);
				var cameraToBaseObjectDist = Vector3.Distance(cameraControl.transform.position, destPos);

				//calculate vector points that will be used to represent the both ends of the lineRenderer
				var peakVector3Fixed = OffsetVector(peak.@object.transform.position, destPos, 						peak.offset);
				var baseVector3Fixed = OffsetVector(@base.@object.transform.position, peak.@object.transform.position, 	@base.offset);
				var v3Fixed 		 = OffsetVector(destPos, peak.@object.transform.position, 						@base.offset);

				//calculate screen coords of world object pos
				var baseFixed   = new Vector2();
				var fadeout		= 0.0f;

				// For a kText2D base, the reference point is the viewport position of the average
				// of its lines, and the fadeout comes from the text. Otherwise it is the peak
				// point and the fadeout stays 0.
				if(@base.@object.GetComponent<kText2D>()) {
					baseFixed = cameraControl.GetComponent<Camera>().WorldToViewportPoint(kUtils.AveragePosition(@base.@object.GetComponent<kText2D>().lines));
					fadeout   = @base.@object.GetComponent<kText2D>().stuckFadeout;// get stuckFadeout (fadeout value) position
				} else baseFixed = cameraControl.GetComponent<Camera>().WorldToViewportPoint(peakVector3Fixed);

				Vector2 v2Fixed = cameraControl.GetComponent<Camera>().WorldToViewportPoint(baseVector3Fixed);
				Vector2 v1 		= cameraControl.GetComponent<Camera>().WorldToViewportPoint(v3Fixed);

				var v2tov1Dist = Vector2.Distance(baseFixed, v2Fixed);
				var v1tov1Dist = Vector2.Distance(baseFixed, v1);

				var normalized = kUtils.NormalizeMinMax(v1tov1Dist, 0, v2tov1Dist);

				// The line counts as overrun when the stuck end is farther, in viewport space,
				// from the real base end than the reference point is. That fades the line out
				// completely; otherwise it fades only while normalized is below fadeout.
				destOver = Vector2.Distance(v2Fixed, v1) > v2tov1Dist;
				
				stuckOverRunAlpha = 1;
			
				if(destOver) 		stuckOverRunAlpha = 0;
				else{
				if(normalized < fadeout) stuckOverRunAlpha = kUtils.NormalizeMinMax(normalized, 0, fadeout);
				}
				

				if(useSymbolOffset) { //check if setting is 'on'
					// Sphere and None have no case, so symbolOffsetScale keeps its previous value
					// for them (0 at first).
					switch(peak.symbol) { // if setting is 'on' check for specific symbol and set scale value
					case LineEndSymbol.Cone: //for 'cone'
						symbolOffsetScale = 0.1f;
						break;
					case LineEndSymbol.Disc: //for 'disc'
						symbolOffsetScale = 0.013f;
						break;
					case LineEndSymbol.Ring: //for 'ring'
						symbolOffsetScale = 0.53f;
						break;
					}
				} else symbolOffsetScale = 0; //of settings 'is off' set scale to 0


				//calculate line width
				var normalProjectWindowHeight = kConstants.DEFAULT_WINDOW_HEIGHT*1f/(Screen.height*1f); // get size of current projct window - based on default project size
				
				
				if(lineRenderer) // check for lineRenderer...
				{

					var v3LocalToWorldTransformed = new Vector3(); //for storing dir vecs
					
					if(peakSymbolObject!=null) {
						v3LocalToWorldTransformed = peakSymbolObject.transform.forward; // get forward pointer
						if(peak.symbol == LineEndSymbol.Ring) v3LocalToWorldTransformed = v3Fixed - peakVector3Fixed;
						
						// The offset grows with the pivot's z scale. For a ring, the direction is
						// the unnormalized vector from peak to base, so its length also grows with
						// the line's length.
						peakSymbolOffset = v3LocalToWorldTransformed*peakSymbolObject.transform.parent.localScale.z*symbolOffsetScale*2; //offset lineRenderer by scale value of the symbol		
					}
					
					
					
					// A ring is turned to face the camera, and the line starts on its edge: the
					// direction to the base is flattened into the ring's plane (local z set to 0)
					// and scaled to the edge point's distance. Without a peak symbol object,
					// position 0 stays the zero vector.
					if(peak.symbol == LineEndSymbol.Ring) {
						var distToPeak = 0.0f;
						var ringPeakVector3 = new Vector3();
						
						if(peakSymbolObject) {
							peakSymbolObject.transform.LookAt(k.cameraManager.GetCurrentCamera().transform.position);
							
							var edgePoint = peakSymbolObject.gameObject.GetComponentInChildren<RingPeakEdgePoint>();
							if(edgePoint) distToPeak = Vector3.Distance(peak.@object.transform.position, edgePoint.gameObject.transform.position);
							
							var dirLocalToWorld = peakSymbolObject.transform.InverseTransformPoint(@base.@object.transform.position);
							dirLocalToWorld.z = 0;
							ringPeakVector3 = peakSymbolObject.transform.position + (peakSymbolObject.transform.TransformPoint(dirLocalToWorld) - peakSymbolObject.transform.position).normalized * distToPeak;
						}

						lineRenderer.SetPosition(0, ringPeakVector3);
					}
					
					else lineRenderer.SetPosition(0, peakVector3Fixed + peakSymbolOffset);
					
					
					if(baseSymbolObject!=null) {
						var symbolDirection = baseSymbolObject.transform.forward;
						if(@base.symbol == LineEndSymbol.Ring) symbolDirection = peakVector3Fixed - v3Fixed;
						baseSymbolOffset = symbolDirection*baseSymbolObject.transform.parent.localScale.z*symbolOffsetScale*2; //offset lineRenderer by scale value of the symbol
					}

					lineRenderer.SetPosition(1, v3Fixed + baseSymbolOffset);
					
					// Width grows with distance to the camera, so it keeps a similar size on
					// screen. Example: distance 10 with lineWidth 0.02 gives 10*0.02*0.1 = 0.02
					// when the other factors are 1.
					peakLineWidth = cameraToPeakObjectDist * peak.lineWidth * 0.1f * fovFactor * normalProjectWindowHeight * kGlobals.skinSize;
					baseLineWidth = cameraToBaseObjectDist * @base.lineWidth * 0.1f * fovFactor * normalProjectWindowHeight * kGlobals.skinSize;
					// A text base with empty text gets a zero-width line.
					if(asset && kUtils.StringEmpty(asset.text)) { peakLineWidth = 0; baseLineWidth = 0; }
					lineRenderer.SetWidth(peakLineWidth, baseLineWidth);
				}
				
				if(peakSymbolObject) // check for peak object
				{
					// Non-ring symbols are pushed along the pivot's forward axis by
					// symbolOffsetScale, and their pivot is turned toward the possibly stuck base
					// position.
					peakSymbolObject.transform.parent.position = peakVector3Fixed;
					if(peak.symbol!=LineEndSymbol.Ring) peakSymbolObject.transform.localPosition = new Vector3(0, 0, symbolOffsetScale);
					peakSymbolObject.transform.parent.localScale = peak.symbolScale * cameraToPeakObjectDist * 0.1f * fovFactor * normalProjectWindowHeight * kGlobals.skinSize;
					
					if(peak.symbol!=LineEndSymbol.Ring) {
						peakSymbolObject.transform.parent.LookAt(destPos);
						peakSymbolObject.transform.localRotation = Quaternion.identity;
					}
				}
				
				if(baseSymbolObject) // check for base object
				{
					// The base pivot follows v3Fixed, so it moves with the stuck position. It
					// faces the peak object's actual position, not the offset peak point.
					baseSymbolObject.transform.parent.position = v3Fixed;
					if(@base.symbol!=LineEndSymbol.Ring) baseSymbolObject.transform.localPosition = new Vector3(0, 0, symbolOffsetScale);
					baseSymbolObject.transform.parent.localScale = @base.symbolScale * cameraToBaseObjectDist * 0.1f * fovFactor * normalProjectWindowHeight * kGlobals.skinSize;
					
					if(@base.symbol!=LineEndSymbol.Ring) {
						baseSymbolObject.transform.parent.LookAt(peak.@object.transform.position);
						baseSymbolObject.transform.localRotation = Quaternion.identity;
					}
				}
			}
		}
		
		
		/// <summary>
		/// The alpha of the base object's kText2D textColor, or of its kText3D textColor when there
		/// is no kText2D. It is 1 when there is no base object or neither component.
		/// </summary>
		private float GetBaseObjectsAlpha()
		{
			var alpha = 1.0f;
			if(@base.@object) if(@base.@object.GetComponent(typeof(kText2D))) alpha = ((kText2D)@base.@object.GetComponent(typeof(kText2D))).textColor.a;
			else if(@base.@object.GetComponent(typeof(kText3D))) alpha = ((kText3D)@base.@object.GetComponent(typeof(kText3D))).textColor.a;
			return alpha;
		}
		
		
		/// <summary>
		/// Applies the queue to all three materials and syncs both fields, so LateUpdate stops
		/// seeing a difference.
		/// </summary>
		private void SetRenderQueue(int queue)
		{
			if(lineRenderer) 	    lineRenderer.material.renderQueue 	= queue;
			if(peakSymbolObject) 	peakSymbolObject.GetComponent<Renderer>().material.renderQueue 	= queue;
			if(baseSymbolObject) 	baseSymbolObject.GetComponent<Renderer>().material.renderQueue 	= queue;
			renderQueue = queue;
			lastRenderQueue = queue;
		}
		
		/// <summary>
		/// Example: v1 (0,0,0), v2 (10,0,0) and offset 1 give (-1,0,0). A negative offset pulls v1
		/// toward v2, and 0 returns v1 unchanged.
		/// </summary>
		private Vector3 OffsetVector(Vector3 v1, Vector3 v2, float offset)
		{
			return offset==0 ? v1 : v1 + (v2-v1).normalized*-offset;
		}

		
		public override void OnDrawGizmos()
		{
			Gizmos.DrawIcon(transform.position, "Gizmo Line Object");
		}
		
		public override void OnDrawGizmosSelected()
		{
			// When selected, a black line is drawn to the base object if one is set.
			if(@base!=null && @base.@object)
			{
				Gizmos.color = new Color(0,0,0);
				Gizmos.DrawLine(transform.position, @base.@object.transform.position);
			}
		}
		
		public override void Main()
		{
		
		}
		
}
