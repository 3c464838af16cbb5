/// <summary>
/// Shows or hides scene objects and texts depending on which camera is active, using
/// GroupRenderSwitcherData groups that each tie cameras to objects and texts. In edit mode, Update
/// copies the serialized groups array into child group components and keeps their names
/// descriptive. In play mode, Awake builds per-camera, per-object and per-text lookup arrays, plus
/// a table of original materials keyed by hierarchy path. The camera change callbacks
/// OnBeforeCameraChange and then OnCameraChanged record the source and target camera. Update then
/// decides, during the transition, when to call SwitchRenderer for the target. Hiding a renderer
/// either disables it or swaps in the global materials, and showing it restores the stored ones.
/// </summary>
[System.Serializable]
[UnityEngine.ExecuteInEditMode]
public class GroupRenderSwitcher : UnityEngine.MonoBehaviour {
	/// <summary>
	/// Read only in edit mode: Update copies each entry into a new child GameObject carrying a
	/// GroupRenderSwitcherData, and does so only while groupData is still empty.
	/// </summary>
	[UnityEngine.HideInInspector]
	public GroupData[] groups = new GroupData[] {};
	
	/// <summary>
	/// Groups used at runtime. Awake reads their cameras, objects and texts and fills each group's
	/// objectDataIndexes with positions in the objectData array.
	/// </summary>
	public GroupRenderSwitcherData[] groupData = new GroupRenderSwitcherData[0];
	/// <summary>
	/// Each combination lists groups to show together. GetGroupCombinationIndex appends a new entry
	/// when no existing one covers the requested cameras.
	/// </summary>
	public GroupCombinationData[] groupCombinations = new GroupCombinationData[0];
	
	/// <summary>
	/// Stored as a float but floored in Update before use. A change is detected by comparing it
	/// with lastActiveGroupCombinationIndex, and values below 0 or at or above
	/// groupCombinations.Length select nothing.
	/// </summary>
	public float activeGroupCombinationIndex;
				
	/// <summary>
	/// When its materials array is non-empty, hiding swaps renderers to these materials instead of
	/// disabling them.
	/// </summary>
	public GroupSwitchRendererSettings globalSettings = new GroupSwitchRendererSettings();
	/// <summary>
	/// Root whose child renderers define rendererLayerMask. When it is unassigned, Awake builds no
	/// lookup data at all.
	/// </summary>
	public UnityEngine.GameObject objectsParent;
	
	/// <summary>
	/// Chooses between the transition-driven switch in Update and the per-object check against the
	/// current transition's cameras.
	/// </summary>
	public GroupRenderSwitchMode switchMode = GroupRenderSwitchMode.SwitchByTransition;

	/// <summary>
	/// Maps a path from GetObjectPath to a GroupSwitchRendererSettings holding the materials read
	/// in Awake, so SetObjectVisibility can restore them. Objects with identical paths share one
	/// entry, and the later write wins.
	/// </summary>
	private System.Collections.Hashtable settingsTable = new System.Collections.Hashtable();

	/// <summary>
	/// Looked up once at the end of Awake. When present, SwitchRenderer asks it to refresh after
	/// every switch, and OnBeforeCameraChange then never arms the distance-based switch.
	/// </summary>
	private ObjectFadeHandler objectFadeHandler;
	
	/// <summary>
	/// One entry per camera found in Awake, holding the objects and renderers to show and to hide
	/// for that camera.
	/// </summary>
	private RenderSwitcherCameraData[] cameraData = new RenderSwitcherCameraData[0];
	private RenderSwitcherTextData[] textData = new RenderSwitcherTextData[0];
	private RenderSwitcherObjectData[] objectData = new RenderSwitcherObjectData[0];
		
	private bool initialized = false;
		
	private string cameraFlyingFrom = null;
	/// <summary>
	/// Target camera name recorded in OnBeforeCameraChange. Update and OnCameraChanged switch to it
	/// by name.
	/// </summary>
	private string cameraFlyingTo = null;

	/// <summary>
	/// Union of the layer bits of all renderers under objectsParent, used by
	/// CullingMasksAreIdentical to compare only those layers.
	/// </summary>
	private UnityEngine.LayerMask rendererLayerMask;
	
	private UnityEngine.Component[] allRenderers;
	private UnityEngine.GameObject[] allObjects = new UnityEngine.GameObject[0];

	/// <summary>
	/// Set in OnBeforeCameraChange only when SameObjectView holds and no fade handler exists.
	/// Update then switches at half the starting distance.
	/// </summary>
	private bool changeBetween = false;
	
	/// <summary>
	/// Distance between the two cameras' positions at the start of the change. Update switches once
	/// their distance falls below half of it.
	/// </summary>
	private float originalCameraDistance;
	
	private kCameraControl cameraFrom;
	private kCameraControl cameraTo;
	
	private CameraChangeMethod changeMethod;

	private FlyingStruct flyingStruct;
	private FadingStruct fadingStruct;

	private kCameraControl currentCamera;
	
	/// <summary>
	/// Set by OnCameraChanged when the change finished before Update had switched, so the next
	/// Update performs the switch and clears the flag.
	/// </summary>
	private bool onCameraTransitionEnd = false;
	/// <summary>
	/// True from OnBeforeCameraChange until Update or OnCameraChanged has handled the switch to the
	/// target camera.
	/// </summary>
	private bool cameraInTransition;

	/// <summary>
	/// Refreshed by Update only while cameraInTransition is set in SwitchByTransition mode, then
	/// read by OnCameraChanged. It can therefore still hold an earlier transition.
	/// </summary>
	private TransitionStruct currentTransition;

	/// <summary>
	/// Starts at 0, so an activeGroupCombinationIndex of 0 in play mode is not applied until the
	/// value changes at least once.
	/// </summary>
	private float lastActiveGroupCombinationIndex;

	/// <summary>
	/// Pending requests to show texts. SetTextVisibility queues them and UpdateTextVisibility
	/// applies them once no transition is current.
	/// </summary>
	private RenderSwitcherTextSettingsData[] textVisibilitySettings = new RenderSwitcherTextSettingsData[0];
	
	public virtual void Awake ()
	{
		// Everything inside depends on objectsParent; only the ObjectFadeHandler lookup at the end
		// runs without it.
		if((bool)objectsParent)
		{
			// GetComponentsInChildren includes the parent's own renderer, so the layer summary
			// covers it as well.
			allRenderers = objectsParent.GetComponentsInChildren(typeof(UnityEngine.Renderer));
			rendererLayerMask = GetLayerSummary(allRenderers);
		
			// The lookup arrays are built only in play mode; in edit mode Awake stops after
			// computing the layer mask.
			if(UnityEngine.Application.isPlaying)
			{
				#region Build CameraObject and CameraText struct
				// Setup struct with cameras and corresponding objects and texts, used to hide/show these
				// in SwitchRenderer()
				UnityEngine.Camera[] cameras = (UnityEngine.Camera[])UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.Camera));
				
				// totalObjects is reset for each camera below and again before the object pass, so
				// it only guards against duplicates within one pass.
				UnityEngine.GameObject[] totalObjects = new UnityEngine.GameObject[0];
				UnityEngine.GameObject[] totalTexts = new UnityEngine.GameObject[0];
				
				bool visible;
				
				if(cameras != null)
				{
					// Build camerasVisible and camerasHidden cameras and objects struct for each camera
					cameraData = new RenderSwitcherCameraData[cameras.Length];
					// Every camera returned by FindObjectsOfType gets an entry, even one that no
					// group lists. Such a camera ends with no visible objects and all group
					// objects hidden.
					for (int i = 0; i < cameraData.Length; i++)
					{
						cameraData[i] = new RenderSwitcherCameraData();
						
						cameraData[i].objectsVisible = new UnityEngine.GameObject[0];
						cameraData[i].objectsHidden = new UnityEngine.GameObject[0];
						
						cameraData[i].name = cameras[i].name;
						cameraData[i].camera = cameras[i];
						
						totalObjects = new UnityEngine.GameObject[0];
						
						for (int j = 0; j < groupData.Length; j++)
						{	
							visible = false;
							
							// Check if current camera is part of current group.
							for (int k = 0; k < groupData[j].cameras.Length; k++)
							{
								// Group membership is decided by camera name, not by reference, so
								// cameras sharing a name share their groups.
								if(groupData[j].cameras[k].name == cameraData[i].camera.name)
								{
									visible = true;
									break;
								}
							}
							
							// Add objects to total objects for camera
							for (int k = 0; k < groupData[j].objects.Length; k++)
							{
								// Because totalObjects is rebuilt for each camera, the material
								// capture below runs once per camera for each object and rewrites
								// the same settingsTable keys.
								if(!IsGameObjectInArray(groupData[j].objects[k], totalObjects))
								{
									// AddArrays returns a new concatenated array, so each append
									// allocates an array one element longer.
									totalObjects = (UnityEngine.GameObject[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.GameObject), totalObjects, new UnityEngine.GameObject[] { groupData[j].objects[k] });

									GroupSwitchRendererSettings setting2 = new GroupSwitchRendererSettings();
									if(groupData[j].objects[k].GetComponent<UnityEngine.Renderer>())
										setting2.materials = groupData[j].objects[k].GetComponent<UnityEngine.Renderer>().materials;									
									// An object without its own Renderer still gets an entry,
									// holding the materials of a freshly constructed settings
									// object.
									settingsTable[GetObjectPath(groupData[j].objects[k])] = setting2;
									
									// Renderers on child objects are stored under their own paths as well.
									UnityEngine.Renderer[] childRenderers = groupData[j].objects[k].GetComponentsInChildren<UnityEngine.Renderer>();
									for (int r = 0; r < childRenderers.Length; r++)
									{
										GroupSwitchRendererSettings childSetting = new GroupSwitchRendererSettings();
										childSetting.materials = childRenderers[r].materials;
										settingsTable[GetObjectPath(childRenderers[r].gameObject)] = childSetting;
									}
								}
							}
							
							
							// If the camera is part of the group, add the group's objects to the camera's visible objects
							if(visible)
							{
								// Add objects to "visible" object array
								for (int k = 0; k < groupData[j].objects.Length; k++)
								{
									// Duplicates are skipped, so an object listed by two groups
									// that share this camera appears once.
									if(!IsGameObjectInArray(groupData[j].objects[k], cameraData[i].objectsVisible))
										cameraData[i].objectsVisible = (UnityEngine.GameObject[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.GameObject), cameraData[i].objectsVisible, new UnityEngine.GameObject[] { groupData[j].objects[k] });
								}
							}
						}
						
						// Hidden objects are all group objects this camera does not see. Example:
						// group G1 has camera A and objects X and Y, and group G2 has camera B and
						// object Z. Camera A gets visible X and Y and hidden Z; camera B gets
						// visible Z and hidden X and Y.
						for (int j = 0; j < totalObjects.Length; j++)
						{
							// Add objects that are not in the cameras visible array to the hidden array
							if(!IsGameObjectInArray(totalObjects[j], cameraData[i].objectsVisible) && !IsGameObjectInArray(totalObjects[j], cameraData[i].objectsHidden))
								cameraData[i].objectsHidden = (UnityEngine.GameObject[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.GameObject), cameraData[i].objectsHidden, new UnityEngine.GameObject[] { totalObjects[j] });
						}
					}
				}

				// From here, totalObjects tracks objects that already have an objectData entry
				// across all groups.
				totalObjects = new UnityEngine.GameObject[0];
				
				// Build objectData struct ===============================================================
				for (int i = 0; i < groupData.Length; i++)
				{
					// Rebuilt on every Awake, so indexes always point into the objectData array
					// built here.
					groupData[i].objectDataIndexes = new int[0];
					
					for (int j = 0; j < groupData[i].objects.Length; j++)
					{
						// An object listed by several groups gets a single entry, indexed only by
						// the first group listing it. Later groups record no index for it, so
						// group-based visibility changes reach it only through that first group.
						if(!IsGameObjectInArray(groupData[i].objects[j], totalObjects))
						{
							RenderSwitcherObjectData o = new RenderSwitcherObjectData();
							o.@object = groupData[i].objects[j];
							
							objectData = (RenderSwitcherObjectData[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(RenderSwitcherObjectData), objectData, new RenderSwitcherObjectData[] { o });

							// objectData.Length - 1 is the position of the entry just appended.
							groupData[i].objectDataIndexes = (int[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), groupData[i].objectDataIndexes, new int[] { objectData.Length - 1 });
							
							totalObjects = (UnityEngine.GameObject[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.GameObject), totalObjects, new UnityEngine.GameObject[] { groupData[i].objects[j] });
						}
					}
				}				
				
				// cameras now collects every camera referenced by any group, which defines the
				// candidates for hidden cameras below.
				cameras = new UnityEngine.Camera[0];
				
				for (int i = 0; i < groupData.Length; i++)
				{
					// The local objectData inside this loop shadows the field and is the shared
					// entry found by reference, so changes land in the field array.
					for (int j = 0; j < groupData[i].objects.Length; j++)
					{
						// Get Render Switcher Object Struct for current GameObject
						RenderSwitcherObjectData objectData = GetRenderSwitcherObjectData (groupData[i].objects[j]);
						
						// Set the name of the output
						objectData.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(objectData.@object.name, " - ");
						// The name is restarted for each group listing the object, so it ends with
						// the cameras of the last such group. camerasVisible keeps accumulating
						// across groups and can hold repeats.
						objectData.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(objectData.name, "V: ");
						
						// Add cameras to visible array
						for (int k = 0; k < groupData[i].cameras.Length; k++) 
						{
							objectData.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(objectData.name, Boo.Lang.Runtime.RuntimeServices.op_Addition(groupData[i].cameras[k].name, " "));
							
							objectData.camerasVisible = (UnityEngine.Camera[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.Camera), objectData.camerasVisible, new UnityEngine.Camera[] { groupData[i].cameras[k] });
							
							if(!IsCameraInArray(groupData[i].cameras[k], cameras))
								cameras = (UnityEngine.Camera[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.Camera), cameras, new UnityEngine.Camera[] { groupData[i].cameras[k] });
						}
					}
				}
				
				// Add cameras to hidden array
				for (int i = 0; i < objectData.Length; i++)
				{
					// Hidden cameras are group cameras absent from camerasVisible. Example: with
					// group cameras A, B and C, an object X visible in A only gets the name "X -
					// V: A H: B C " and camerasHidden B, C.
					objectData[i].name = Boo.Lang.Runtime.RuntimeServices.op_Addition(objectData[i].name, "H: ");
					
					for (int j = 0; j < cameras.Length; j++)
					{
						if(!IsCameraInArray(cameras[j], objectData[i].camerasVisible))
						{
							objectData[i].name = Boo.Lang.Runtime.RuntimeServices.op_Addition(objectData[i].name, Boo.Lang.Runtime.RuntimeServices.op_Addition(cameras[j].name, " "));
							
							objectData[i].camerasHidden = (UnityEngine.Camera[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.Camera), objectData[i].camerasHidden, new UnityEngine.Camera[] { cameras[j] });
						}
					}
				}
				// =====================================================================================================

				
				// Build textData struct ===============================================================
				totalTexts = new UnityEngine.GameObject[0];
				
				// Texts are deduplicated like objects, but groups keep no index list for them.
				for (int i = 0; i < groupData.Length; i++)
				{
					for (int j = 0; j < groupData[i].texts.Length; j++)
					{
						if(!IsGameObjectInArray(groupData[i].texts[j], totalTexts))
						{
							RenderSwitcherTextData t = new RenderSwitcherTextData();
							t.text = groupData[i].texts[j];
							
							textData = (RenderSwitcherTextData[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(RenderSwitcherTextData), textData, new RenderSwitcherTextData[] { t });
							
							totalTexts = (UnityEngine.GameObject[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.GameObject), totalTexts, new UnityEngine.GameObject[] { groupData[i].texts[j] });
						}
					}
				}
				
				cameras = new UnityEngine.Camera[0];
				
				for (int i = 0; i < groupData.Length; i++)
				{
					for (int j = 0; j < groupData[i].texts.Length; j++)
					{
						// Get Render Switcher Text Struct for current Text Struct
						RenderSwitcherTextData textData = GetRenderSwitcherTextData(groupData[i].texts[j]);

						// Set the name of the output
						textData.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(textData.text.name, " - ");
						textData.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(textData.name, "V: ");
						
						// Add cameras to visible array
						for (int k = 0; k < groupData[i].cameras.Length; k++) 
						{
							textData.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(textData.name, Boo.Lang.Runtime.RuntimeServices.op_Addition(groupData[i].cameras[k].name, " "));
							
							textData.camerasVisible = (UnityEngine.Camera[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.Camera), textData.camerasVisible, new UnityEngine.Camera[] { groupData[i].cameras[k] });
							
							if(!IsCameraInArray(groupData[i].cameras[k], cameras))
								cameras = (UnityEngine.Camera[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.Camera), cameras, new UnityEngine.Camera[] { groupData[i].cameras[k] });
						}
					}
				}
				
				// Add cameras to hidden array
				for (int i = 0; i < this.textData.Length; i++)
				{
					// After the previous loop ends, textData refers to the field array again, not
					// to the loop's local.
					textData[i].name = Boo.Lang.Runtime.RuntimeServices.op_Addition(textData[i].name, "H: ");
					
					for (int j = 0; j < cameras.Length; j++)
					{
						textData[i].name = Boo.Lang.Runtime.RuntimeServices.op_Addition(textData[i].name, Boo.Lang.Runtime.RuntimeServices.op_Addition(cameras[j].name, " "));
						
						if(!IsCameraInArray(cameras[j], textData[i].camerasVisible))
							textData[i].camerasHidden = (UnityEngine.Camera[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.Camera), textData[i].camerasHidden, new UnityEngine.Camera[] { cameras[j] });
					}
				}
				// =====================================================================================================

				CreateRendererReferences();
				ClearRendererCrossover();

				#endregion
				
				// Runs once the lookup data is complete, so each entry starts from its own
				// visibility state.
				UpdateVisibility();

			}
		}

		// Attempt to find the ObjectFadeHandler in scene
		objectFadeHandler = (ObjectFadeHandler)UnityEngine.Object.FindObjectOfType(typeof(ObjectFadeHandler));
	}

	/// <summary>
	/// Sets one bit per layer used by any component in the array. Example: renderers on layers 0
	/// and 8 give 1 | 256 = 257; an empty array gives 0.
	/// </summary>
	public virtual UnityEngine.LayerMask GetLayerSummary (UnityEngine.Component[] allRenderers)
	{
		int renderLayerMask = 0;
		
		for (int i = 0; i < allRenderers.Length; i++)
			renderLayerMask |= 1 << allRenderers[i].gameObject.layer;
			
		UnityEngine.LayerMask allRendersLayerMask = (UnityEngine.LayerMask) renderLayerMask;
		
		return allRendersLayerMask;
	}

	/// <summary>
	/// Linear search by reference that returns null when no entry exists. Awake's naming loops rely
	/// on an entry having been created for every group object beforehand.
	/// </summary>
	public virtual RenderSwitcherObjectData GetRenderSwitcherObjectData (UnityEngine.GameObject @object)
	{
		for (int i = 0; i < objectData.Length; i++)
		{
			if(objectData[i].@object == @object)
				return objectData[i];
		}
		
		return null;
	}

	/// <summary>
	/// Linear search by reference over the text entries; returns null when the text has no entry.
	/// </summary>
	public virtual RenderSwitcherTextData GetRenderSwitcherTextData (UnityEngine.GameObject text)
	{
		for (int i = 0; i < textData.Length; i++)
		{
			if(textData[i].text == text)
				return textData[i];
		}
		
		return null;
	}

	/// <summary>
	/// Uses the runtime's equality operator on each element, so boxed numbers compare by value.
	/// </summary>
	public virtual bool IsIntInArray (int INT, UnityScript.Lang.Array array)
	{
		bool result = false;
		
		for (int i = 0; i < array.length; i ++)
		{
			if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(array[i], INT))
			{
				result = true;
				break;
			}
		}

		return result;
	}

	public virtual bool IsGameObjectInArray (UnityEngine.GameObject go, UnityEngine.GameObject[] array)
	{		
		
		for (int i = 0; i < array.Length; i++)
		{
			if(go == array[i])
				return true;
		}

		return false;
	}

	public virtual bool IsCameraInArray (UnityEngine.Camera c, UnityEngine.Camera[] array)
	{
		
		for (int i = 0; i < array.Length; i++)
		{
			if(c == array[i])
				return true;
		}

		return false;
	}

	public virtual bool IsText2DInArray (kText2D t, kText2D[] array)
	{

		for (int i = 0; i < array.Length; i++)
		{
			if(t == array[i])
				return true;
		}

		return false;
	}

	public virtual bool IsText3DInArray (kText3D t, kText3D[] array)
	{
		
		for (int i = 0; i < array.Length; i++)
		{
			if(t == array[i])
				return true;
		}

		return false;
	}

	public virtual bool IsStringInArray (string s, string[] array)
	{
		foreach (string value in array) {
			if(s == value)
				return true;
		}

		return false;
	}
		
	public virtual bool IsGroupInArray (GroupRenderSwitcherData g, GroupRenderSwitcherData[] array)
	{
		for (int i = 0; i < array.Length; i++)
		{
			if (g == array[i])
				return true;
		}

		return false;
	}

	/// <summary>
	/// Order-insensitive set comparison: nulls and repeats are dropped first, then equal lengths
	/// plus every member of the first being found in the second means equal. Example: [A, A, B] and
	/// [B, A] both reduce to two cameras and compare equal.
	/// </summary>
	public virtual bool AreCameraArraysIdentical (UnityEngine.Camera[] cameras1, UnityEngine.Camera[] cameras2)
	{
		// Remove duplicates
		cameras1 = RemoveDuplicates(cameras1);
		cameras2 = RemoveDuplicates(cameras2);
		
		if(cameras1.Length == cameras2.Length)
		{
			for (int i = 0; i < cameras1.Length; i ++)
			{
				if(!IsCameraInArray(cameras1[i], cameras2))
					return false;
			}
		}
		else	return false;
		
		return true;
	}
	
	/// <summary>
	/// Same set comparison as AreCameraArraysIdentical, applied to 2D text components.
	/// </summary>
	public virtual bool AreText2DArraysIdentical (kText2D[] texts1, kText2D[] texts2)
	{
		// Remove duplicates
		texts1 = RemoveDuplicates(texts1);
		texts2 = RemoveDuplicates(texts2);
		
		if(texts1.Length == texts2.Length)
		{
			for (int i = 0; i < texts1.Length; i ++)
			{
				if(!IsText2DInArray(texts1[i], texts2))
					return false;
			}
		}
		else	return false;
		
		return true;
	}
	
	public virtual bool AreText3DArraysIdentical (kText3D[] texts1, kText3D[] texts2)
	{
		// Remove duplicates
		texts1 = RemoveDuplicates(texts1);
		texts2 = RemoveDuplicates(texts2);
		
		if(texts1.Length == texts2.Length)
		{
			for (int i = 0; i < texts1.Length; i ++)
			{
				if(!IsText3DInArray(texts1[i], texts2))
					return false;
			}
		}
		else	return false;
		
		return true;
	}

	/// <summary>
	/// Hides the other objects and shows the named camera's, letting the fade handler update rather
	/// than rebuild.
	/// </summary>
	public virtual void SwitchRenderer (string to)
	{
		SwitchRenderer (to, true);
	}

	public virtual void SwitchRenderer (string to, bool hideObjects)
	{
		SwitchRenderer (new string[] { to }, hideObjects, false);
	}	
	
	public virtual void SwitchRenderer (string to, bool hideObjects, bool switchImmediately)
	{
		SwitchRenderer (new string[] { to }, hideObjects, switchImmediately);
	}
	
	/// <summary>
	/// Cameras are matched by name, so every entry whose camera has one of the given names is
	/// applied. Hiding runs before showing, so a renderer that appears in both lists of one camera
	/// (for example a hidden object nested under a visible one) ends up visible.
	/// </summary>
	public virtual void SwitchRenderer (string[] cameraNames, bool hideObjects, bool switchImmediately)
	{
		string names = string.Empty;
		
		foreach (string s in cameraNames)
			names += " " + s;
		
		// Check if camera = from 
		for (int i = 0; i < this.cameraData.Length; i++)
		{
			if(this.cameraData[i] != null && this.cameraData[i].camera && IsStringInArray(this.cameraData[i].camera.name, cameraNames))
			{
				if(hideObjects)
					SetHiddenObjectVisibility(this.cameraData[i], false);
				SetVisibleObjectVisibility(this.cameraData[i], true);
			}
		}
		
		// With switchImmediately the fade handler is rebuilt at once through SetupObjects;
		// otherwise it is only asked to update its fading objects.
		if(objectFadeHandler)
		{
			// Switch without delay?
			if(switchImmediately)
				objectFadeHandler.SetupObjects();
			else objectFadeHandler.UpdateFadeObjects();
		}
	}

	/// <summary>
	/// Must run after Awake has filled objectsVisible, objectsHidden and objectData, since it
	/// flattens them into the renderer arrays that every later visibility call reads.
	/// </summary>
	public virtual void CreateRendererReferences ()
	{
		for (int i = 0; i < this.cameraData.Length; i++) {
			RenderSwitcherCameraData camera = this.cameraData[i];
			
			camera.renderersVisible = GetRendererChildren(camera.objectsVisible);
			camera.renderersHidden = GetRendererChildren(camera.objectsHidden);
		}

		for (int i = 0; i < this.objectData.Length; i++) {
			RenderSwitcherObjectData objectData = this.objectData[i];
			
			objectData.renderers = GetRendererChildren(objectData.@object);
			
			// Calculate layer mask
			objectData.layerMask = (UnityEngine.LayerMask) 0;
			// The & 31 keeps the shift within 32 bits. Example: renderers on layers 3 and 8 give 8
			// | 256 = 264.
			for (int j = 0; j < objectData.renderers.Length; j++)
				objectData.layerMask = (UnityEngine.LayerMask) (objectData.layerMask.value | (1 << (objectData.renderers[j].gameObject.layer & 31)));
		}
	}
	
	public virtual void ClearRendererCrossover ()
	{
	}
	
	/// <summary>
	/// Returns false for every input, so each Set*Visibility call applies its change regardless of
	/// the last recorded setting.
	/// </summary>
	public virtual bool VisibilitySettingsMatch (VisibilitySettings visibilitySetting, object visible)
	{
		return false;
	}
				
	public virtual void SetVisibleObjectVisibility (RenderSwitcherCameraData cameraData, bool visible)
	{
		if(!VisibilitySettingsMatch(cameraData.lastVisibleObjectsVisibilitySetting, visible))
		{
			for (int i = 0; i < cameraData.renderersVisible.Length; i++)
				SetObjectVisibility(cameraData.renderersVisible[i], visible);
		}
		
		cameraData.lastVisibleObjectsVisibilitySetting = visible ? VisibilitySettings.Visible : VisibilitySettings.Hidden;
	}
	
	public virtual void SetHiddenObjectVisibility (RenderSwitcherCameraData cameraData, bool visible)
	{
		if(!VisibilitySettingsMatch(cameraData.lastHiddenObjectsVisibilitySetting, visible))
		{
			for (int i = 0; i < cameraData.renderersHidden.Length; i++)
				SetObjectVisibility(cameraData.renderersHidden[i], visible);
		}
		
		cameraData.lastHiddenObjectsVisibilitySetting = visible ? VisibilitySettings.Visible : VisibilitySettings.Hidden;
	}
	
	public virtual void SetObjectVisibility (RenderSwitcherObjectData objectData, bool visible)
	{
		if(!VisibilitySettingsMatch(objectData.lastVisibilitySetting, visible))
		{	
			for (int i = 0; i < objectData.renderers.Length; i++)
				SetObjectVisibility(objectData.renderers[i], visible);
		}
		
		// Update Visibility setting
		objectData.lastVisibilitySetting = (visible ? VisibilitySettings.Visible : VisibilitySettings.Hidden);
	}
	
	/// <summary>
	/// Groups in the combination get the requested state, and with hideAllElse every other group is
	/// hidden. Each per-group call passes hideAllElse false, so groups do not hide one another.
	/// </summary>
	public virtual void SetObjectVisibility (GroupCombinationData groupCombination, bool visible, bool hideAllElse)
	{
		
		for (int i = 0; i < groupData.Length; i++)
		{
			if(IsGroupInArray(groupData[i], groupCombination.groupData))
			{
				// Target group
				SetObjectVisibility(groupData[i], visible, false);
			}
			else if(hideAllElse)
			{
				// Non-target groups
				SetObjectVisibility(groupData[i], false, false);
			}
		}
	}
	
	public virtual void SetObjectVisibility (GroupRenderSwitcherData groupData, bool visible, bool hideAllElse)
	{
		if(hideAllElse)
		{ 
			// With hideAllElse every objectData entry is touched: this group's indexed entries get
			// the requested state, and all others are hidden.
			for (int i = 0; i < objectData.Length; i++)
			{
				if(IsIntInArray(i, (UnityScript.Lang.Array) groupData.objectDataIndexes))
				{
					// Target group
					SetObjectVisibility(objectData[i], visible);
				}
				else
				{
					// Non-target groups
					SetObjectVisibility(objectData[i], false);
				}
			}
		}
		else 
		{
			// Only entries indexed by this group change; objects first indexed by another group
			// are not reached this way.
			for (int i = 0; i < groupData.objectDataIndexes.Length; i++)
				SetObjectVisibility(objectData[groupData.objectDataIndexes[i]], visible);
		}
	}
	
	/// <summary>
	/// Concatenates the child renderers of each object in turn. An object nested under another
	/// listed object contributes its renderers twice.
	/// </summary>
	public virtual UnityEngine.Renderer[] GetRendererChildren (UnityEngine.GameObject[] objects)
	{
		UnityEngine.Renderer[] renderers = new UnityEngine.Renderer[0];
		
		for (int i = 0; i < objects.Length; i++)
			renderers = (UnityEngine.Renderer[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.Renderer), renderers, GetRendererChildren(objects[i]));
		
		return renderers;
	}
	
	public virtual UnityEngine.Renderer[] GetRendererChildren (UnityEngine.GameObject @object)
	{
		UnityEngine.Renderer[] renderers = new UnityEngine.Renderer[0];
		
		// GetComponentsInChildren includes the object's own renderer as well as its descendants'.
		UnityEngine.Component[] comps = @object.GetComponentsInChildren(typeof(UnityEngine.Renderer));
			
		for (int i = 0; i < comps.Length; i++) {
			// Renderers whose GameObject also carries a LineRenderer are skipped, which excludes
			// every LineRenderer itself.
			UnityEngine.Component comp = comps[i];
			
			// Don't add line renderers
			if(!(UnityEngine.LineRenderer)((UnityEngine.Renderer)comp).gameObject.GetComponent(typeof(UnityEngine.LineRenderer)))
				renderers = (UnityEngine.Renderer[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.Renderer), renderers, new UnityEngine.Renderer[] { (UnityEngine.Renderer)comp });
		}
		
		return renderers;
	}

	public virtual void SetObjectVisibility (UnityEngine.Renderer objectRenderer, bool visible)
	{
		// There are two hiding modes. With global materials set, hidden renderers stay enabled but
		// use those materials, and showing restores the stored ones from settingsTable. Without
		// global materials, the renderer is simply disabled or enabled.
		if(globalSettings.materials.Length > 0)
		{
			if(visible)
			{
				// A renderer whose path has no entry, such as one added, renamed or reparented
				// after Awake, is logged and left unchanged.
				if(!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(settingsTable[GetObjectPath(objectRenderer.gameObject)], null))
					objectRenderer.materials = (settingsTable[GetObjectPath(objectRenderer.gameObject)] as GroupSwitchRendererSettings).materials;
				else UnityEngine.Debug.LogError("settingsTable[GetObjectPath(objectRenderer.gameObject)] == null");
			}
			else objectRenderer.materials = globalSettings.materials;
		}
		else
		{
			objectRenderer.enabled = visible;
		}
	}
	
	/// <summary>
	/// Applies queued show requests only when GetCurrentTransition returns null, so texts appear
	/// once a camera change has ended. The queue is emptied only after every entry has been
	/// applied.
	/// </summary>
	public virtual void UpdateTextVisibility ()
	{
		
		TransitionStruct transition = k.cameraManager.GetCurrentTransition();
		
		if(transition == null)
		{
			for (int i = 0; i < textVisibilitySettings.Length; i++)
			{
				if(!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(textVisibilitySettings[i], null))
				{
					if(!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(textVisibilitySettings[i].textData, null))
					{
						DoSetTextVisibility(textVisibilitySettings[i].textData, textVisibilitySettings[i].visible);
						textVisibilitySettings[i].hasBeenSet = true;
					}
				}
			}
		}
		
		if(textVisibilitySettings.Length > 0)
		{
			bool hasAllBeenSet = true;
			
			for (int i = 0; i < textVisibilitySettings.Length; i++)
			{
				if(!textVisibilitySettings[i].hasBeenSet)
				{
					hasAllBeenSet = false;
					break;
				}
			}
			
			// Replacing the array rather than removing entries means nothing is dropped while any
			// request is still pending.
			if(hasAllBeenSet) textVisibilitySettings = new RenderSwitcherTextSettingsData[0];
		}
	}
	
	/// <summary>
	/// Showing is deferred through the queue, while hiding is applied at once. A show request is
	/// queued only when no queued entry has the same camera and text sets. Otherwise hasBeenAdded
	/// is false and the request is dropped.
	/// </summary>
	public virtual void SetTextVisibility (RenderSwitcherTextData textData, bool visible)
	{
		if(!VisibilitySettingsMatch(textData.lastVisibilitySetting, visible))
		{
			if(visible)
			{
				bool hasBeenAdded = true;
				
				for (int i = 0; i < textVisibilitySettings.Length; i++)
				{
					// Each comparison ignores order, repeats and nulls, so requests from texts
					// sharing the same cameras and components count as one.
					if (AreCameraArraysIdentical(textVisibilitySettings[i].textData.camerasHidden, textData.camerasHidden) && 
					    AreCameraArraysIdentical(textVisibilitySettings[i].textData.camerasVisible, textData.camerasVisible) && 
						AreText2DArraysIdentical(textVisibilitySettings[i].textData.text2Ds, textData.text2Ds) &&
						AreText3DArraysIdentical(textVisibilitySettings[i].textData.text3Ds, textData.text3Ds) )
					{
						hasBeenAdded = false;
						break;
					}
				}
				
				if(hasBeenAdded) 
				{
					textVisibilitySettings = (RenderSwitcherTextSettingsData[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(RenderSwitcherTextSettingsData), textVisibilitySettings, new RenderSwitcherTextSettingsData[] { new RenderSwitcherTextSettingsData(textData, visible) });
				}
			}
			else DoSetTextVisibility(textData, visible);
		}
		
		// Update Visibility setting
		textData.lastVisibilitySetting = (visible ? VisibilitySettings.Visible : VisibilitySettings.Hidden);
	}

	/// <summary>
	/// On first use, text2Ds and text3Ds are filled from the text object's children. If none exist,
	/// the search repeats on each call.
	/// </summary>
	public virtual void DoSetTextVisibility (RenderSwitcherTextData textData, bool visible)
	{
		if(textData != null)
		{
			UnityEngine.Component[] comps = null;
			
			// Add 2D Texts in case they are not present
			if(textData.text2Ds.Length == 0)
			{
				comps = textData.text.GetComponentsInChildren(typeof(kText2D));
				
				for (int j = 0; j < comps.Length; j++)
					textData.text2Ds = (kText2D[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(kText2D), textData.text2Ds, new kText2D[] { (kText2D)comps[j] });
			}

			// Add 3D Texts in case they are not present
			if(textData.text3Ds.Length == 0)
			{
				comps = textData.text.GetComponentsInChildren(typeof(kText3D));
				
				for (int j = 0; j < comps.Length; j++)
					textData.text3Ds = (kText3D[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(kText3D), textData.text3Ds, new kText3D[] { (kText3D)comps[j] });
			}
			
			int i = 0;
			
			// Hide/Show 2D texts and lines
			for (int j = 0; j < textData.text2Ds.Length; j++) {
				kText2D text2D = textData.text2Ds[j];

				text2D.visible = visible;
				
				
				// Reuses the outer i as the line counter. Empty line slots are skipped by the
				// Unity object check.
				for (i = 0; i < text2D.lines.Length; i ++ )
				{				
					if(text2D.lines[i])
						text2D.lines[i].visible = visible;
				}
			}

			// Hide/Show 3D texts
			for (int j = 0; j < textData.text3Ds.Length; j++) {
				kText3D text3D = textData.text3Ds[j];

				text3D.visible = visible;
			}
		}
	}

	/// <summary>
	/// Builds a root-first path with a trailing slash: an object Lamp under Room under Scene gives
	/// "Scene/Room/Lamp/". These paths key settingsTable, so renaming or reparenting after Awake
	/// loses the stored materials.
	/// </summary>
	public virtual string GetObjectPath (UnityEngine.GameObject go)
	{
		UnityEngine.Transform t = go.transform;
		
		string path = string.Empty;
		
		while(t)
		{
			path = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(t.name, "/"), path);
			t = t.parent;
		}

		return path;
	}
	
	public virtual void Update ()
	{
		// The edit-mode branch only prepares and names the group components; no visibility is
		// changed here.
		if (!UnityEngine.Application.isPlaying)
		{
			// Check if GroupData has been initialized from the Groups array
			if(groupData.Length == 0 && groups.Length > 0)
			{
				// Runs only while groupData is empty, so once group components exist the
				// serialized groups array is ignored.
				for (int i = 0; i < groups.Length; i ++)
				{
					// The group GameObject is parented to this component's transform so it is
					// saved with the switcher.
					UnityEngine.GameObject group = new UnityEngine.GameObject("#" + i + " " + groups[i].label);
					
					group.transform.parent = transform;
					
					GroupRenderSwitcherData groupData = (GroupRenderSwitcherData) group.AddComponent(typeof(GroupRenderSwitcherData));
					groupData.label = groups[i].name;
					groupData.cameras = groups[i].cameras;
					groupData.objects = groups[i].objects;
					groupData.texts = groups[i].texts;
					groupData.objectGroupVisible = groups[i].objectGroupVisible;
					groupData.objectDataIndexes = groups[i].objectDataIndexes;
					
					this.groupData = (GroupRenderSwitcherData[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GroupRenderSwitcherData), this.groupData, new GroupRenderSwitcherData[] { groupData });
				}
			}
			
			// Edit Name of Groups
			for (int i = 0; i < this.groupData.Length; i ++)
			{
			
				// Builds names such as "#0 Main@[ CamA CamB ] - ( Box Lamp )"; null cameras and
				// objects are left out.
				string cameras = "@[";
			
				for (int j = 0; j < groupData[i].cameras.Length; j ++)
					if((bool)groupData[i] && (bool)groupData[i].cameras[j])
						cameras += " " + groupData[i].cameras[j].name;
				
				
				string objects = " ] - (";
				
				for (int j = 0; j < groupData[i].objects.Length; j ++)
					if((bool)groupData[i] && (bool)groupData[i].objects[j])
						objects += " " + groupData[i].objects[j].name;
						
				objects += " )";
				
				if((bool)groupData[i])
					groupData[i].name = "#" + i + " " + groupData[i].label  + cameras + objects;
			}
			
		}
		else
		{
			// Initialize GroupRenderSwitcher at first update 
			if(!initialized)
			{
				// Waits until k.cameraManager is non-null, then shows the objects of the camera at
				// its cameraIndex once and marks the switcher initialized.
				if ((bool)k.cameraManager) 
				{	
					string cameraName = k.cameraManager.cameras[k.cameraManager.cameraIndex].name;
					
					SwitchRenderer (cameraName);
					
					initialized = true;
				}			
			}			
			
			if(activeGroupCombinationIndex != lastActiveGroupCombinationIndex)
			{
				// Flooring turns fractional values into whole indexes: 2.7 becomes 2, and -0.5
				// becomes -1, which is rejected. With three combinations, an index of 3 is also
				// rejected but is still stored as the last value.
				activeGroupCombinationIndex = UnityEngine.Mathf.Floor(activeGroupCombinationIndex);
				
				if(!(activeGroupCombinationIndex <= -1) && !(activeGroupCombinationIndex >= groupCombinations.Length))
				{
					SetObjectVisibility(groupCombinations[(int)activeGroupCombinationIndex], true, true);
				}
				
				lastActiveGroupCombinationIndex = activeGroupCombinationIndex;
			}
			
			UpdateTextVisibility();
				
			#region Visibility
			// In transition mode the target's objects are switched in at a point that depends on
			// how the current transition fades.
			if(switchMode == GroupRenderSwitchMode.SwitchByTransition)
			{
				if(cameraInTransition)
				{
					// The stored transition is also read later by OnCameraChanged.
					currentTransition = k.cameraManager.GetCurrentTransition();
					
					if (currentTransition != null)
					{
						if (currentTransition.fadingStruct != null)
						{
							// Overlay fades switch once smoothTime reaches 0.5, hiding the source
							// camera's objects and rebuilding the fade handler immediately.
							if(currentTransition.fadingStruct.method == FadingMethod.SolidColor || currentTransition.fadingStruct.method == FadingMethod.Texture)
							{						
								// Show late when overlay has faded fully
								if(currentTransition.smoothTime >= (0.5f))
								{
									SwitchRenderer(cameraFlyingTo, true, true);
									cameraInTransition = false;
								}
							}
							else if(currentTransition.fadingStruct.method == FadingMethod.CameraView)
							{
								// CameraView fades show the target's objects without hiding the
								// source camera's. OnCameraChanged later runs the hiding,
								// immediate switch for this method.
								SwitchRenderer(cameraFlyingTo, false, false);
								cameraInTransition = false;
							}
						}
						// Better than nothing
						else if(objectFadeHandler != null)
						{
							SwitchRenderer(cameraFlyingTo, true);
							cameraInTransition = false;
						}                                              
						else if(changeBetween)
						{	
							// Example: cameras 10 units apart at the start switch once they are
							// less than 5 units apart.
							float cameraDistance = UnityEngine.Vector3.Distance(cameraFrom.transform.position, cameraTo.transform.position);
							
							// If the camera has reached half the distance it is changing between, and objects are the same view...
							if(cameraDistance < (originalCameraDistance * 0.5f))
							{
								SwitchRenderer(cameraFlyingTo, true);
								cameraInTransition = false;
							}
						}
					}
				}
			
			// Transition Method has called OnCameraChanged (and this is after OnAfterCameraChange is called)
			// In this case, after the previous camera has faded entirely out, and the camera has changed between
			// cameras, we can then assign the new camera after it has faded out since now it is out of view.
			else if(onCameraTransitionEnd)
			{
				// Reached only when no switch is pending during a transition but OnCameraChanged
				// has flagged that the change ended first.
				SwitchRenderer(cameraFlyingTo, true);
				onCameraTransitionEnd = false;
			}}
			

			TransitionStruct transition = null;

			// Per-object mode evaluates each object only while a transition is current; with no
			// transition, objects keep their last state.
			if (switchMode == GroupRenderSwitchMode.SwitchByObjectVisibility) {
				for (int i = 0; i < objectData.Length; i++) {
					
					transition = k.cameraManager.GetCurrentTransition();
					
					bool visible = false;
					
					if(transition != null)
					{
						// An object counts as visible when either transition camera is in its
						// visible list, or any camera in that list is enabled. The layer test
						// compares the object's renderer layers with the target camera's culling
						// mask.
						for (int j = 0; j < objectData[i].camerasVisible.Length; j ++)
						{
							// If the targeted camera is on the list, the object will be visible at the start of the transition
							if(transition.fromCamera.GetComponent<UnityEngine.Camera>() == objectData[i].camerasVisible[j] ||
							   transition.toCamera.GetComponent<UnityEngine.Camera>() == objectData[i].camerasVisible[j] )
							{
								visible = true;
								break;
							}
							else if(objectData[i].camerasVisible[j].enabled)
							{
								visible = true;
								break;
							}
							
							// Check if the objects layer is rendered in the target camera
							if(!ExclusiveLayerMasks(objectData[i].layerMask.value, transition.toCamera.GetComponent<UnityEngine.Camera>().cullingMask))
								visible = true;
						}
						
						if(!visible)
						{
							SetObjectVisibility(objectData[i], false);
							objectData[i].objectVisible = false;
						}
						
						if(visible)
						{
							SetObjectVisibility(objectData[i], true);
							objectData[i].objectVisible = true;
						}
					}
				}
			}
			
			// Texts are evaluated every frame in either mode, but only while a transition is
			// current. Showing goes through the deferred queue, so texts appear after the
			// transition ends.
			for (int i = 0; i < textData.Length; i ++)
			{
							
				bool visible = false;
				
				transition = k.cameraManager.GetCurrentTransition();
				
				if(transition != null)
				{
					for (int j = 0; j < textData[i].camerasVisible.Length; j ++)
					{
						// If the targeted camera is on the list, the object will be visible at the start of the transition
						if(transition.fromCamera.GetComponent<UnityEngine.Camera>() == textData[i].camerasVisible[j] ||
						   transition.toCamera.GetComponent<UnityEngine.Camera>() == textData[i].camerasVisible[j] )
						{
							visible = true;
							break;
						}
						else if(textData[i].camerasVisible[j].enabled)
						{
							visible = true;
							break;
						}
					}
					
					if(!visible)
					{
						SetTextVisibility(textData[i], false);			
						textData[i].textVisible = false;	
					}
					
					if(visible)
					{	
						SetTextVisibility(textData[i], true);
						textData[i].textVisible = true;	
					}
					#endregion
				}
			}
		}
	}

	/// <summary>
	/// True when the masks share no bits. Example: 0b0110 and 0b1010 share bit 1, so 0b1010 &amp;
	/// ~0b0110 = 0b1000, which differs from 0b1010, and the result is false.
	/// </summary>
	public virtual bool ExclusiveLayerMasks (int layerMask1, int layerMask2)
	{
		return ((layerMask2 & ~layerMask1) == layerMask2);
	}

	/// <summary>
	/// True when every bit of layerMask is also in cullingMask. Example: 0b0010 | 0b1010 = 0b1010,
	/// so the result is true.
	/// </summary>
	public virtual bool IsLayerMaskOnLayerMask (int layerMask, int cullingMask)
	{
		return ((layerMask | cullingMask) == cullingMask) ? true : false;
	}

	/// <summary>
	/// Example: masks 0b1011 and 0b0011 differ in full, but with rendererLayerMask 0b0011 both
	/// reduce to 0b0011 and compare equal.
	/// </summary>
	public virtual bool CullingMasksAreIdentical (int cullingMask1, int cullingMask2, bool onRendererLayersOnly)
	{
		if(!onRendererLayersOnly)
		{
			// Compare the full layer mask
			return cullingMask1 == cullingMask2;
		}
		else
		{
			// Compare only the layers used by renderers
			return (cullingMask1 & rendererLayerMask.value) == (cullingMask2 & rendererLayerMask.value);
		}
	}
	
	// Update the visibility of the objects
	public virtual void UpdateVisibility ()
	{	
		// Update visibility for all objects
		for (int i = 0; i < objectData.Length; i ++)
			objectData[i].UpdateVisibility();
		
		// Update visibility for all texts
		for (int i = 0; i < textData.Length; i ++)
			textData[i].UpdateVisibility();
	}	
	
	/// <summary>
	/// Expects params ordered as source camera, target camera, change method, flying data and
	/// fading data; other types fail at the cast. Must precede OnCameraChanged and the Update
	/// checks, which read the names and flags set here.
	/// </summary>
	public virtual void OnBeforeCameraChange (object[] @params)
	{
		this.cameraFrom = (kCameraControl) @params[0];
		this.cameraTo = (kCameraControl) @params[1];
		
		this.changeMethod = (CameraChangeMethod) @params[2];
		this.flyingStruct = (FlyingStruct) @params[3];
		this.fadingStruct = (FadingStruct) @params[4];
		
		cameraFlyingFrom = this.cameraFrom.name;
		cameraFlyingTo = this.cameraTo.name;

		
		// Change visibility to desired objects
		UpdateVisibility();
		
		// The distance-based switch is armed only without a fade handler, because Update checks
		// the fade handler first.
		if (SameObjectView(cameraFrom, cameraTo) && objectFadeHandler == null)
		{
			originalCameraDistance = UnityEngine.Vector3.Distance(cameraFrom.transform.position, cameraTo.transform.position);
			changeBetween = true;
		}
		else changeBetween = false;

		cameraInTransition = true;
	}
	
	// Handle visibility on camera changed
	public virtual void OnCameraChanged (object[] @params)
	{
		// Uses the transition stored by Update, which is only refreshed while a switch was
		// pending.
		if(currentTransition != null)
		{
			if(currentTransition.fadingStruct != null && currentTransition.fadingStruct.method == FadingMethod.CameraView)
			{
				// Change visibility to desired objects after the camera has changed
				SwitchRenderer(cameraFlyingTo, true, true);
			}
		}		
		
		// The flag is set before cameraInTransition is cleared, so a change that ended before
		// Update switched still gets its switch on the next frame.
		if(cameraInTransition) onCameraTransitionEnd = true;
		cameraInTransition = false;
		
		// Change visibility to desired objects after the camera has changed
		UpdateVisibility();
	}

	
	/// <summary>
	/// True when both cameras see objects on a single shared layer, or when both see none. One
	/// empty list and one non-empty list give false, as does a camera with no entry. A layer of 0
	/// never starts the comparison; the check applies only once a layer above 0 has been recorded.
	/// Example: source objects on layer 8 and target objects on layer 8 give true; a target object
	/// on layer 9 gives false.
	/// </summary>
	public virtual bool SameObjectView (kCameraControl cameraFrom, kCameraControl cameraTo)
	{
		
		int layer;

		for (int i = 0; i < cameraData.Length; i ++)
		{
			if(cameraData[i].camera == cameraFrom.GetComponent<UnityEngine.Camera>())
			{
				for (int j = 0; j < cameraData.Length; j ++)
				{
					if(cameraData[j].camera == cameraTo.GetComponent<UnityEngine.Camera>())
					{
						if(cameraData[i].objectsVisible.Length == 0 && cameraData[j].objectsVisible.Length == 0)
							return true;
						else if(cameraData[i].objectsVisible.Length == 0)
							return false;
						else if(cameraData[j].objectsVisible.Length == 0)
							return false;
							
						layer = -1;
						
						for (int k = 0; k < cameraData[i].objectsVisible.Length; k ++)
						{
							if(layer > 0 && layer != cameraData[i].objectsVisible[k].layer)
							{
								return false;
							}
							
							layer = cameraData[i].objectsVisible[k].layer;
						}
						
						for (int k = 0; k < cameraData[j].objectsVisible.Length; k ++)
						{
							if(layer > 0 && layer != cameraData[j].objectsVisible[k].layer)
							{
								return false;
							}
							
							layer = cameraData[j].objectsVisible[k].layer;
						}
						
						return true;
					}
				}
			}
		}
			
		return false;
	}
	
	/// <summary>
	/// Drops null (destroyed or unassigned) entries and repeats, keeping the first-seen order.
	/// </summary>
	public virtual UnityEngine.Camera[] RemoveDuplicates (UnityEngine.Camera[] cameras)
	{
		UnityEngine.Camera[] cleanCameras = new UnityEngine.Camera[0];
		
		for (int i = 0; i < cameras.Length; i ++)
			if((bool)cameras[i] && !IsCameraInArray(cameras[i], cleanCameras))
				cleanCameras = (UnityEngine.Camera[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.Camera), cleanCameras, new UnityEngine.Camera[] { cameras[i] });
		
		return cleanCameras;
	}
	
	public virtual UnityEngine.GameObject[] RemoveDuplicates (UnityEngine.GameObject[] objects)
	{
		UnityEngine.GameObject[] cleanObjects = new UnityEngine.GameObject[0];
		
		for (int i = 0; i < objects.Length; i ++)
			if((bool)objects[i] && !IsGameObjectInArray(objects[i], cleanObjects))
				cleanObjects = (UnityEngine.GameObject[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.GameObject), cleanObjects, new UnityEngine.GameObject[] { objects[i] });
		
		return cleanObjects;
	}
	
	public virtual kText2D[] RemoveDuplicates (kText2D[] objects)
	{
		kText2D[] cleanTexts = new kText2D[0];
		
		for (int i = 0; i < objects.Length; i ++)
			if((bool)objects[i] && !IsText2DInArray(objects[i], cleanTexts))
				cleanTexts = (kText2D[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(kText2D), cleanTexts, new kText2D[] { objects[i] });
		
		return cleanTexts;
	}

	public virtual kText3D[] RemoveDuplicates (kText3D[] objects)
	{
		kText3D[] cleanTexts = new kText3D[0];
		
		for (int i = 0; i < objects.Length; i ++)
			if((bool)objects[i] && !IsText3DInArray(objects[i], cleanTexts))
				cleanTexts = (kText3D[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(kText3D), cleanTexts, new kText3D[] { objects[i] });
		
		return cleanTexts;
	}
	
	/// <summary>
	/// For each camera, only the first group listing it is taken because of the break, so a camera
	/// in several groups brings in just one group. Cameras in no group add nothing.
	/// </summary>
	public virtual GroupCombinationData CreateGroupCombination (UnityEngine.Camera[] cameras)
	{	
		GroupRenderSwitcherData[] newGroups = new GroupRenderSwitcherData[0];
		
		// look through each camera and add the group if it is active for this switch
		for (int j = 0; j < cameras.Length; j ++)
		{
			for (int i = 0; i < groupData.Length; i ++)
			{
				if(IsCameraInArray(cameras[j], groupData[i].cameras))
				{
					if(!IsGroupInArray(groupData[i], newGroups))
						newGroups = (GroupRenderSwitcherData[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GroupRenderSwitcherData), newGroups, new GroupRenderSwitcherData[] { groupData[i] });
					break;
				}
			}
		}
		
		return new GroupCombinationData(newGroups);
	}
	
	/// <summary>
	/// A combination matches when its groups' cameras cover every requested camera that belongs to
	/// some group. Cameras outside all groups are ignored and extra cameras in the combination are
	/// allowed, so the first covering combination wins. Example: with groups G1 {A} and G2 {B} and
	/// combinations 0: {G1} and 1: {G1, G2}, a request for {B, X}, where X is in no group, skips 0
	/// and returns 1.
	/// </summary>
	public virtual int GetGroupCombinationIndex (UnityEngine.Camera[] cameras)
	{
		// Logs on every call, including calls that find an existing combination.
		UnityEngine.Debug.Log ("GetGroupCombinationIndex " + ListCameraNames(cameras));
		
		// Remove duplicate references to the same cameras
		cameras = RemoveDuplicates(cameras);
		
		// Create a combination of cameras from the GroupData array
		UnityEngine.Camera[] allCameras = new UnityEngine.Camera[0];
		
		for (int i = 0; i < groupData.Length; i ++)
			for (int j = 0; j < groupData[i].cameras.Length; j ++)
				if(!IsCameraInArray(groupData[i].cameras[j], allCameras))
					allCameras = (UnityEngine.Camera[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.Camera), allCameras, new UnityEngine.Camera[] { groupData[i].cameras[j] });

		// Test against all combinations listed in the GroupCombination arrays
		for (int i = 0; i < groupCombinations.Length; i ++)
		{
			UnityEngine.Camera[] _cameras = new UnityEngine.Camera[0];
			
			for (int j = 0; j < groupCombinations[i].groupData.Length; j ++)
				for (int k = 0; k < groupCombinations[i].groupData[j].cameras.Length; k ++)
					_cameras = (UnityEngine.Camera[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.Camera), _cameras, new UnityEngine.Camera[] { groupCombinations[i].groupData[j].cameras[k] });
		
			_cameras = RemoveDuplicates(_cameras);

			bool match = true;
			
			for (int j = 0; j < cameras.Length; j ++)
				if(!IsCameraInArray(cameras[j], _cameras) && IsCameraInArray(cameras[j], allCameras))
				{
					match = false;
					break;
				}
				
			// An empty request, or one made only of cameras outside all groups, matches
			// combination 0 whenever any combination exists.
			if(match)
				return i;
		}
		
		// Nope! It's a completely new combination! Add to array of combinations
		groupCombinations = (GroupCombinationData[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GroupCombinationData), groupCombinations, new GroupCombinationData[] { CreateGroupCombination(cameras) });
		
		// Reached only when no combination covers the request. The appended combination comes from
		// CreateGroupCombination, so groupCombinations grows by one and its last index is
		// returned.
		return groupCombinations.Length - 1;
	}
	
	/// <summary>
	/// Each name is followed by a space, so two cameras A and B give "A B ".
	/// </summary>
	public virtual string ListCameraNames (UnityEngine.Camera[] cameras)
	{
		string names = string.Empty;
		
		for (int j = 0; j < cameras.Length; j ++)
			names += cameras[j].name + " ";
			
		return names;
	}
	
	public virtual void Main ()
	{
	}
}
