/*
 * Lays a ring of image objects out along a wall's closed curve and, during play, sets each one's
 * view depth, text label, filter display and content relative to where the active menu camera sits
 * on its rail. UpdateImageObjects measures the curve's segments and turns image width plus gap
 * into fractional segment indexes. It then hands those indexes out, starting from the slot nearest
 * the camera and alternating forwards and backwards. Each frame Update fetches the current camera,
 * reruns layout while update is set (in edit mode too), and calls UpdateViewDepth while the wall
 * is active. Image objects and base positions share index i, and SwitchDatas swaps a dummy
 * placeholder with a neighbour along with their base positions.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
[UnityEngine.ExecuteInEditMode]
public class Menu3DRow : UnityEngine.MonoBehaviour {
	public Menu3DElement[] elements = new Menu3DElement[0];
	public RenderPlayerMenuData[] datas = new RenderPlayerMenuData[0];
	public Menu3DImageBase[] imageObjects = new Menu3DImageBase[0];
	public Menu3DImageBasePosition[] imageObjectBasePositions = new Menu3DImageBasePosition[0];
	public bool update;
	public bool switchImagesOnDummies;
	public Menu3DManager manager;
	public Menu3DWall wall;
	public UnityEngine.Vector3 positionOffset;
	public float facingCenterStrength;
	public float hiddenImageZOffset = 50;
	public float transitionLength = 1f;
	/// <summary>
	/// When 0 &lt;= viewDepthMinimum &lt; viewDepthMaximum, each base position gets a random depth
	/// from that range once; otherwise this fixed viewDepth is applied every frame.
	/// </summary>
	public float viewDepth;
	public float viewDepthMinimum;
	public float viewDepthMaximum = 0.5f;
	public float viewSizeRatio = 0.3f;
	/// <summary>
	/// When set, each base position's depth strength scales with its rail distance from the camera.
	/// </summary>
	public bool viewDepthFollowCamera;
	protected kCameraControl activeCamera;
	protected Menu3DCamera activeMenu3DCamera;
	/// <summary>
	/// Fractional curve index of each layout slot, filled by UpdateImageObjects; the integer part
	/// picks a segment and the fraction the distance along it.
	/// </summary>
	protected float[] segmentIndexes = new float[0];
	/// <summary>
	/// For each slot, the index into imageObjects of the visible image placed there, or -1 when no
	/// visible image took it.
	/// </summary>
	public int[] usedSegmentIndexes = new int[0];
	public Menu3DImageBase[] usedSegmentElements = new Menu3DImageBase[0];
	protected float[] segmentLengths = new float[0];
	/// <summary>
	/// Multiplies depth strength; set from outside through SetViewDepthModifier.
	/// </summary>
	protected float viewDepthModifier;
	private float railIndexDifference;
	/// <summary>
	/// Cached rail index range of the camera; while still zero it lets UpdateViewDepth ask a
	/// disabled camera to compute its rail indexes.
	/// </summary>
	private float cameraRailSegmentIndexRange;
	private TransitionStruct currentTransition;
	/// <summary>
	/// Links every image object and base position back to this row; in play mode the update flag is
	/// cleared so layout does not rerun every frame.
	/// </summary>
	public virtual void Awake() {
		if (UnityEngine.Application.isPlaying) {
			update = false;
		}
		SetRow();
	}

	public virtual void Start() {
		if (UnityEngine.Application.isPlaying) {
			update = false;
		}
	}

	/// <summary>
	/// Disabling also detaches each image's filter display.
	/// </summary>
	public virtual void SetEnabled(bool _enabled) {
		enabled = _enabled;
		for (int i = 0; i < imageObjects.Length; i++) {
			imageObjects[i].SetEnabled(_enabled);
			if (!_enabled) {
				imageObjects[i].DeatchFilterDisplay();
			}
		}
	}

	public virtual void Update() {
		if (UnityEngine.Application.isPlaying) {
			// The camera is looked up every frame; when none is returned, activeMenu3DCamera keeps
			// its previous value.
			activeCamera = k.cameraManager.GetCurrentCamera();
			if ((bool)activeCamera) {
				activeMenu3DCamera = (Menu3DCamera)activeCamera.GetComponent(typeof(Menu3DCamera));
			}
			if (update) {
				UpdateImageObjects();
			}
			// update is passed as forceCalculation, so a frame that relaid out the images also
			// resets depth and size.
			if ((bool)wall && wall.isActive) {
				UpdateViewDepth(update);
			}
		} else {
			if (update) {
				UpdateImageObjects();
			}
		}
	}

	public virtual void CalculateCameraPosition() {
		for (int i = 0; i < imageObjectBasePositions.Length; i++) {
			imageObjectBasePositions[i].CalculateCameraPosition();
		}
	}

	public virtual float GetViewDepthModifier() {
		return viewDepthModifier;
	}

	public virtual void SetViewDepthModifier(float _viewDepthModifier) {
		viewDepthModifier = _viewDepthModifier;
	}

	public virtual void SetRow() {
		for (int i = 0; i < imageObjects.Length; i++) {
			imageObjects[i].SetRow(this);
		}
		for (int i = 0; i < imageObjectBasePositions.Length; i++) {
			imageObjectBasePositions[i].SetRow(this);
		}
	}

	public virtual void SetManager() {
		SetManager(manager);
	}

	public virtual void SetManager(Menu3DManager _manager) {
		manager = _manager;
		if ((bool)manager) {
			for (int i = 0; i < imageObjects.Length; i++) {
				imageObjects[i].SetManager(manager);
			}
			for (int i = 0; i < imageObjectBasePositions.Length; i++) {
				imageObjectBasePositions[i].SetManager(manager);
			}
		}
	}

	/// <summary>
	/// While the camera is flying and a transition exists, depths are computed against the
	/// transition's target camera instead.
	/// </summary>
	public virtual void UpdateViewDepth(bool forceCalculation) {
		currentTransition = k.cameraManager.GetCurrentTransition();
		if ((bool)activeMenu3DCamera && activeMenu3DCamera.IsFlying() && currentTransition != null) {
			activeMenu3DCamera = (Menu3DCamera)currentTransition.toCamera.gameObject.GetComponent(typeof(Menu3DCamera));
		}
		if ((bool)activeMenu3DCamera) {
			for (int i = 0; i < imageObjectBasePositions.Length; i++) {
				// Even indexes get -1 and odd +1, so neighbours push to opposite depths, and size
				// moves against depth. Example: viewDepth 0.4, ratio 0.3 at i = 2 gives depth -0.4
				// and size 0.12.
				int viewDepthIndexSign = 1;
				if (i % 2 == 0) {
					viewDepthIndexSign = -1;
				}
				// A forced pass zeroes depth and size; the zero depth then lets the next unforced
				// pass draw a fresh random depth.
				if (forceCalculation) {
					imageObjectBasePositions[i].SetViewDepth(0);
					imageObjectBasePositions[i].SetViewSize(0);
					imageObjectBasePositions[i].UpdateViewDepth(forceCalculation);
				} else {
					if (viewDepthMinimum >= 0 && viewDepthMaximum > 0 && viewDepthMinimum < viewDepthMaximum) {
						// Depth is drawn only once per base position; zero marks one that has none
						// yet.
						if (imageObjectBasePositions[i].GetViewDepth() == 0) {
							viewDepth = UnityEngine.Random.Range(viewDepthMinimum, viewDepthMaximum);
							imageObjectBasePositions[i].SetViewDepth(viewDepth * viewDepthIndexSign);
							imageObjectBasePositions[i].SetViewSize(viewDepth * viewSizeRatio * viewDepthIndexSign * -1);
						}
					} else {
						imageObjectBasePositions[i].SetViewDepth(viewDepth * viewDepthIndexSign);
						imageObjectBasePositions[i].SetViewSize(viewDepth * viewSizeRatio * viewDepthIndexSign * -1);
					}
					// While the cached range is zero and the camera is disabled, its rail indexes
					// are computed here first so the range read next is filled in.
					if (!activeMenu3DCamera.enabled && cameraRailSegmentIndexRange == 0) {
						activeMenu3DCamera.UpdateRailSegmentIndexes();
					}
					cameraRailSegmentIndexRange = activeMenu3DCamera.GetRailSegmentIndexRange();
					// Distance in rail segments between base position and camera, taken the short
					// way round the closed rail. Example: 40 rail points, indexes 2 and 37 give
					// 35, which exceeds 20, so it becomes 5.
					railIndexDifference = UnityEngine.Mathf.Abs(imageObjectBasePositions[i].GetRailSegmentIndex() - activeMenu3DCamera.GetRailSegmentIndex());
					if (railIndexDifference > activeMenu3DCamera.railCurve.data.curveSegmentPoints.Length * 0.5f) {
						railIndexDifference = UnityEngine.Mathf.Abs(railIndexDifference - activeMenu3DCamera.railCurve.data.curveSegmentPoints.Length);
					}
					if (viewDepthFollowCamera) {
						// Strength rises linearly to 1 at half the camera range, floored at
						// 0.0001, then scaled by viewDepthModifier. Example: range 10, difference
						// 3 gives 0.6.
						imageObjectBasePositions[i].SetViewDepthStrength(UnityEngine.Mathf.Clamp(railIndexDifference / (cameraRailSegmentIndexRange * 0.5f), 0.0001f, 1f) * viewDepthModifier);
					}
					// Only images inside the camera range may trade places with a dummy.
					if (!(railIndexDifference >= cameraRailSegmentIndexRange) && datas.Length > 0) {
						SwitchDatas(i);
					}
					// Text labels change only outside a camera transition: added within two thirds
					// of the range, removed beyond it.
					if (RuntimeServices.EqualityOperator(currentTransition, null)) {
						if (!(railIndexDifference >= cameraRailSegmentIndexRange * 0.66f)) {
							imageObjects[i].AddText2D();
						} else {
							imageObjects[i].RemoveText2D();
						}
					}
				}
			}
			// A second pass, after every depth and strength above is set, updates only images near
			// the camera; ImageObjectInIndexRange also attaches or detaches filter displays as a
			// side effect.
			for (int i = 0; i < imageObjectBasePositions.Length; i++) {
				if (!forceCalculation && ImageObjectInIndexRange(i)) {
					imageObjectBasePositions[i].UpdateViewDepth();
				}
			}
		}
	}

	/// <summary>
	/// Same short-way distance as in UpdateViewDepth but measured from the image object; inside the
	/// range it attaches the filter display and reports the distance to the manager, outside it
	/// detaches. Returns false with no camera.
	/// </summary>
	public virtual bool ImageObjectInIndexRange(int i) {
		if ((bool)activeMenu3DCamera) {
			cameraRailSegmentIndexRange = activeMenu3DCamera.GetRailSegmentIndexRange();
			railIndexDifference = UnityEngine.Mathf.Abs(imageObjects[i].GetRailSegmentIndex() - activeMenu3DCamera.GetRailSegmentIndex());
			if (railIndexDifference > activeMenu3DCamera.railCurve.data.curveSegmentPoints.Length * 0.5f) {
				railIndexDifference = UnityEngine.Mathf.Abs(railIndexDifference - activeMenu3DCamera.railCurve.data.curveSegmentPoints.Length);
			}
			if (!(railIndexDifference >= cameraRailSegmentIndexRange)) {
				imageObjects[i].AttachFilterDisplay();
				manager.UpdateProjectRailIndexDifference(imageObjects[i] as Menu3DImagePreview, imageObjects[i].GetRailSegmentIndex(), activeMenu3DCamera.GetRailSegmentIndex());
				return true;
			} else {
				imageObjects[i].DeatchFilterDisplay();
				return false;
			}
		}
		return false;
	}

	/// <summary>
	/// Acts only when image i shows the project dummy. If only the previous neighbour is also a
	/// dummy, it searches forward (direction 1); if only the next is, it searches backward (-1).
	/// With both or neither it does nothing. Returns whether a search ran.
	/// </summary>
	public virtual bool SwitchDatas(int i) {
		if ((bool)wall && (bool)wall.GetManager() && imageObjects[i].data == wall.GetManager().data.settings.projectDummy) {
			// Neighbours wrap around the ring, so image 0's previous is the last image.
			int previousOffsetIndex = GetModIndex(i - 1, imageObjects.Length);
			int nextOffsetIndex = GetModIndex(i + 1, imageObjects.Length);
			bool previousImageShouldBeDummy = imageObjects[previousOffsetIndex].data == wall.GetManager().data.settings.projectDummy;
			bool nextImageShouldBeDummy = imageObjects[nextOffsetIndex].data == wall.GetManager().data.settings.projectDummy;
			if (previousImageShouldBeDummy && !nextImageShouldBeDummy) {
				SwitchDatas(i, 1);
				UnityEngine.Debug.DrawLine(imageObjects[i].transform.position, activeMenu3DCamera.transform.position, UnityEngine.Color.green);
				return true;
			} else {
				if (!previousImageShouldBeDummy) {
					if (nextImageShouldBeDummy) {
						SwitchDatas(i, -1);
						UnityEngine.Debug.DrawLine(imageObjects[i].transform.position, activeMenu3DCamera.transform.position, UnityEngine.Color.yellow);
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Walks away from i until the next dummy, remembering the last non-dummy passed, then swaps i
	/// with it. Example: direction 1, images i+1 and i+2 real, i+3 dummy: i swaps with i+2. If the
	/// first step already hits a dummy, or none is found, nothing is swapped.
	/// </summary>
	public virtual void SwitchDatas(int i, int direction) {
		int swapIndex = - 1;
		for (int o = 1; o < imageObjects.Length; o++) {
			int offsetIndex = GetModIndex(i + (o * direction), imageObjects.Length);
			UnityEngine.Debug.DrawLine(imageObjects[offsetIndex].transform.position, imageObjects[i].transform.position, new UnityEngine.Color(1f, 1f, 1f, 0.1f));
			if (imageObjects[offsetIndex].data == wall.GetManager().data.settings.projectDummy) {
				if (swapIndex > - 1) {
					SwitchDatas(i, swapIndex, imageObjects);
				}
				break;
			}
			swapIndex = offsetIndex;
		}
	}

	/// <summary>
	/// Image objects trade array slots and base positions together, so each slot keeps its base
	/// position while the images move; both are then snapped onto their new bases.
	/// </summary>
	public virtual void SwitchDatas(int i, int previousOffsetIndex, Menu3DImageBase[] imageObjects) {
		UnityEngine.Debug.DrawLine(imageObjects[i].transform.position, imageObjects[previousOffsetIndex].transform.position, UnityEngine.Color.red);
		Menu3DImageBasePosition swapObjectPosition = imageObjects[i].imageBasePosition;
		imageObjects[i].SetImageBasePosition(imageObjects[previousOffsetIndex].imageBasePosition);
		imageObjects[previousOffsetIndex].SetImageBasePosition(swapObjectPosition);
		Menu3DImageBase swapObject = imageObjects[i];
		imageObjects[i] = imageObjects[previousOffsetIndex];
		imageObjects[previousOffsetIndex] = swapObject;
		SetToBase(imageObjects[i]);
		SetToBase(imageObjects[previousOffsetIndex]);
		// With switchImagesOnDummies, the slot now holding the dummy is given a texture from the
		// other image. The variable dummyIndex holds that other, non-dummy slot; if neither image
		// is the dummy, both indexes stay 0.
		if ((bool)wall && (bool)wall.GetManager() && switchImagesOnDummies) {
			int dummyIndex = default(int);
			int missingImageIndex = default(int);
			if (imageObjects[i].data == wall.GetManager().data.settings.projectDummy) {
				dummyIndex = previousOffsetIndex;
				missingImageIndex = i;
			}
			if (imageObjects[previousOffsetIndex].data == wall.GetManager().data.settings.projectDummy) {
				dummyIndex = i;
				missingImageIndex = previousOffsetIndex;
			}
			// The other image's project image is used. For a synthetic category, a random project
			// image from a random synthetic category is used, and only while the dummy still shows
			// the missing-image texture.
			if (!(imageObjects[dummyIndex].data is RenderPlayerMenuSyntheticCategoryData)) {
				RenderPlayerMenuProjectData projectData = imageObjects[dummyIndex].data as RenderPlayerMenuProjectData;
				if ((bool)projectData) {
					imageObjects[missingImageIndex].SetTexture(projectData.image);
				}
			} else {
				if (imageObjects[missingImageIndex].GetTexture() == wall.GetManager().data.settings.missingImage) {
					RenderPlayerMenuSyntheticCategoryData syntheticCategory = GetRandomSyntheticCategory();
					if ((bool)syntheticCategory) {
						imageObjects[missingImageIndex].SetTexture(syntheticCategory.projects[UnityEngine.Random.Range(0, syntheticCategory.projects.Length)].image);
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns null without a wall; the integer Random.Range excludes its upper bound, so every
	/// category can be picked.
	/// </summary>
	public virtual RenderPlayerMenuSyntheticCategoryData GetRandomSyntheticCategory() {
		if (!(bool)wall) {
			return null;
		}
		return wall.sceneData.syntheticCategories[UnityEngine.Random.Range(0, wall.sceneData.syntheticCategories.Length)];
	}

	/// <summary>
	/// Reparents under the image's base position and resets the local transform, with a fixed scale
	/// of 3.
	/// </summary>
	public virtual void SetToBase(Menu3DImageBase imageObject) {
		imageObject.transform.parent = imageObject.imageBasePosition.transform;
		imageObject.transform.localPosition = UnityEngine.Vector3.zero;
		imageObject.transform.localRotation = UnityEngine.Quaternion.identity;
		imageObject.transform.localScale = UnityEngine.Vector3.one * 3f;
	}

	/// <summary>
	/// Wraps by at most one length: with length 8, -1 gives 7 and 8 gives 0. Callers here stay
	/// within one length of the range.
	/// </summary>
	public virtual int GetModIndex(int index, int length) {
		if (index < 0) {
			index += length;
		} else {
			if (index >= length) {
				index -= length;
			}
		}
		return index;
	}

	public virtual void SetWall(Menu3DWall _wall) {
		wall = _wall;
	}

	/// <summary>
	/// Appends only when a manager is set and the element is non-null; the array is reallocated on
	/// each call.
	/// </summary>
	public virtual void AddElement(Menu3DElement element) {
		if ((bool)manager && (bool)element) {
			elements = (Menu3DElement[])RuntimeServices.AddArrays(typeof(Menu3DElement), elements, new Menu3DElement[] {
				element
			});
		}
	}

	public virtual void AddData(RenderPlayerMenuData data) {
		if ((bool)manager && (bool)data) {
			datas = (RenderPlayerMenuData[])RuntimeServices.AddArrays(typeof(RenderPlayerMenuData), datas, new RenderPlayerMenuData[] {
				data
			});
		}
	}

	/// <summary>
	/// Also wires the image to this row and manager; its base position is appended only when the
	/// image has one.
	/// </summary>
	public virtual void AddImageObject(Menu3DImageBase imageObject) {
		if ((bool)manager && (bool)imageObject) {
			imageObject.SetRow(this);
			imageObject.SetManager(manager);
			imageObjects = (Menu3DImageBase[])RuntimeServices.AddArrays(typeof(Menu3DImageBase), imageObjects, new Menu3DImageBase[] {
				imageObject
			});
			if ((bool)imageObject.imageBasePosition) {
				imageObjectBasePositions = (Menu3DImageBasePosition[])RuntimeServices.AddArrays(typeof(Menu3DImageBasePosition), imageObjectBasePositions, new Menu3DImageBasePosition[] {
					imageObject.imageBasePosition
				});
			}
		}
	}

	/// <summary>
	/// Destroys all image and base position game objects immediately, which also works in edit
	/// mode, then empties every list; manager and wall stay set.
	/// </summary>
	public virtual void Reset() {
		elements = new Menu3DElement[0];
		datas = new RenderPlayerMenuData[0];
		for (int i = 0; i < imageObjects.Length; i++) {
			if ((bool)imageObjects[i]) {
				UnityEngine.Object.DestroyImmediate(imageObjects[i].gameObject);
			}
		}
		for (int i = 0; i < imageObjectBasePositions.Length; i++) {
			if ((bool)imageObjectBasePositions[i]) {
				UnityEngine.Object.DestroyImmediate(imageObjectBasePositions[i].gameObject);
			}
		}
		imageObjects = new Menu3DImageBase[0];
		imageObjectBasePositions = new Menu3DImageBasePosition[0];
	}

	/// <summary>
	/// Slot whose index lies closest to the camera's wrapped rail index, compared without
	/// wrap-around; ties keep the earlier slot. Returns 0 with no camera and -1 when there are no
	/// slots.
	/// </summary>
	public virtual int GetRootIndex() {
		if (!(bool)activeMenu3DCamera) {
			return 0;
		}
		int rootIndex = -1;
		float lowestDistance = UnityEngine.Mathf.Infinity;
		float cameraIndex = manager.GetModuloIndex(activeMenu3DCamera.railSegmentIndex, activeMenu3DCamera.railCurve.data.curveSegmentPoints.Length);
		for (int i = 0; i < segmentIndexes.Length; i++) {
			float distance = UnityEngine.Mathf.Abs(cameraIndex - segmentIndexes[i]);
			if (!(distance >= lowestDistance)) {
				rootIndex = i;
				lowestDistance = distance;
			}
		}
		return rootIndex;
	}

	public virtual void UpdateImageObjects() {
		if ((bool)wall && (bool)wall.curve) {
			segmentLengths = new float[0];
			// Segment i runs from point i to point i+1, with the last wrapping to point 0, so the
			// closed curve has as many segments as points.
			for (int i = 0; i < wall.curve.data.curveSegmentPoints.Length; i++) {
				int nextI = i + 1;
				if (nextI >= wall.curve.data.curveSegmentPoints.Length) {
					nextI = 0;
				}
				float length = (wall.curve.data.curveSegmentPoints[nextI] - wall.curve.data.curveSegmentPoints[i]).magnitude;
				segmentLengths = (float[])RuntimeServices.AddArrays(typeof(float), segmentLengths, new float[] {
					length
				});
			}
			// s is the distance walked since the last placed image; starting at positionOffset.x
			// shifts the whole row along the curve.
			var s = positionOffset.x;
			segmentIndexes = new float[0];
			float plausibleWidth = manager.data.settings.imagePreviewPrototype.transform.localScale.x;
			// Image width is the product of the prototype's own x scale, its image plane's and the
			// plane parent's; adding the wall gap gives the spacing between images.
			float imageSize = plausibleWidth * manager.data.settings.imagePreviewPrototype.imagePlane.transform.localScale.x * manager.data.settings.imagePreviewPrototype.imagePlane.transform.parent.localScale.x;
			float totalImageSize = imageSize + wall.GetGapUnitSize();
			int segment = 0;
			float previousEndpoint = 0;
			// Walks segments, wrapping to 0, and emits a slot each time the walked distance
			// reaches the spacing; its index is the previous segment plus the fraction covered.
			// Example: segments of length 4, spacing 3, offset 0: after segment 0, s = 4, so the
			// index is 0 + (3 - 0)/4 = 0.75, s drops to 1, previousEndpoint to -3, and the next
			// slot lands at 1.5.
			while (segmentIndexes.Length < imageObjects.Length) {
				if (segment >= segmentLengths.Length) {
					segment = 0;
				}
				int modifiedI = segment - 1;
				if (modifiedI < 0) {
					modifiedI = segmentLengths.Length - 1;
				}
				if (s >= totalImageSize) {
					float amount = (totalImageSize - previousEndpoint) / segmentLengths[modifiedI];
					float index = modifiedI + amount;
					segmentIndexes = (float[])RuntimeServices.AddArrays(typeof(float), segmentIndexes, new float[] {
						index
					});
					s -= totalImageSize;
					previousEndpoint -= totalImageSize;
				} else {
					previousEndpoint = s;
					s += segmentLengths[segment];
					segment++;
				}
			}
			// Slots start unused (-1); only visible images claim them below.
			usedSegmentIndexes = new int[segmentIndexes.Length];
			usedSegmentElements = new Menu3DImageBase[segmentIndexes.Length];
			for (int i = 0; i < usedSegmentIndexes.Length; i++) {
				usedSegmentIndexes[i] = -1;
			}
			// Layout starts at the slot nearest the camera and alternates one image forwards, then
			// one backwards from the slot before it, wrapping at both ends. A hidden image still
			// moves to the current slot but does not advance the slot counter, so the next visible
			// image takes the same slot.
			int rootIndex = GetRootIndex();
			int updatedLength = 0;
			int active3DImageIndex = rootIndex;
			int activeNewPositionIndex = rootIndex - 1;
			int used3DImageIndex = rootIndex;
			int usedNewPositionIndex = rootIndex - 1;
			while (updatedLength < imageObjects.Length) {
				if (active3DImageIndex >= segmentIndexes.Length) {
					active3DImageIndex = 0;
				}
				if (used3DImageIndex >= segmentIndexes.Length) {
					used3DImageIndex = 0;
				}
				if (activeNewPositionIndex < 0) {
					activeNewPositionIndex = segmentIndexes.Length - 1;
				}
				if (usedNewPositionIndex < 0) {
					usedNewPositionIndex = segmentIndexes.Length - 1;
				}
				// In play mode images glide over transitionLength; in edit mode they jump.
				imageObjects[active3DImageIndex].SetCurveSegmentIndex(segmentIndexes[used3DImageIndex], UnityEngine.Application.isPlaying ? transitionLength : 0);
				if (!imageObjects[active3DImageIndex].hidden) {
					usedSegmentIndexes[used3DImageIndex] = active3DImageIndex;
					usedSegmentElements[used3DImageIndex] = imageObjects[active3DImageIndex];
					used3DImageIndex++;
				}
				active3DImageIndex++;
				updatedLength++;
				if (updatedLength >= imageObjects.Length) {
					break;
				}
				imageObjects[activeNewPositionIndex].SetCurveSegmentIndex(segmentIndexes[usedNewPositionIndex], UnityEngine.Application.isPlaying ? transitionLength : 0);
				if (!imageObjects[activeNewPositionIndex].hidden) {
					usedSegmentIndexes[usedNewPositionIndex] = activeNewPositionIndex;
					usedSegmentElements[usedNewPositionIndex] = imageObjects[activeNewPositionIndex];
					usedNewPositionIndex--;
				}
				activeNewPositionIndex--;
				updatedLength++;
				if (updatedLength >= imageObjects.Length) {
					break;
				}
			}
		}
	}

	/// <summary>
	/// x of positionOffset is already spent as distance along the curve; y offsets along the base
	/// position's up and z along its forward.
	/// </summary>
	public virtual UnityEngine.Vector3 GetImageObjectPosition(Menu3DImageBasePosition imageObjectPosition, float segmentIndex) {
		UnityEngine.Vector3 pos = GetVectorByFloatIndex(wall.curve.data.curveSegmentPoints, segmentIndex);
		return pos + imageObjectPosition.transform.up * positionOffset.y + imageObjectPosition.transform.forward * positionOffset.z;
	}

	/// <summary>
	/// Tangent spans one segment centred on the index, or a forward half step below 0.5, where
	/// index - 0.5 would be negative. The image faces the curve normal tilted by positionOffset.y
	/// times facingCenterStrength, with up from the negated tangent × facing cross product. A zero
	/// facing vector yields the identity rotation.
	/// </summary>
	public virtual UnityEngine.Quaternion GetImageObjectRotation(Menu3DImageBasePosition imageObjectPosition, float segmentIndex) {
		UnityEngine.Vector3 curveTangent = default(UnityEngine.Vector3);
		if (!(segmentIndex < 0.5f)) {
			curveTangent = GetVectorByFloatIndex(wall.curve.data.curveSegmentPoints, segmentIndex + 0.5f) - GetVectorByFloatIndex(wall.curve.data.curveSegmentPoints, segmentIndex - 0.5f);
		} else {
			curveTangent = GetVectorByFloatIndex(wall.curve.data.curveSegmentPoints, segmentIndex + 0.5f) - GetVectorByFloatIndex(wall.curve.data.curveSegmentPoints, segmentIndex);
		}
		UnityEngine.Vector3 curveNormal = GetVectorByFloatIndex(wall.curve.data.curveSegmentNormals, segmentIndex);
		UnityEngine.Vector3 facingDirection = curveNormal + imageObjectPosition.transform.up * positionOffset.y * facingCenterStrength;
		UnityEngine.Vector3 facingUp = UnityEngine.Vector3.Cross(curveTangent, facingDirection) * (float)- 1;
		if (facingDirection != UnityEngine.Vector3.zero) {
			UnityEngine.Debug.DrawLine(imageObjectPosition.transform.position, imageObjectPosition.transform.position + facingDirection.normalized * curveTangent.magnitude, UnityEngine.Color.red);
			return UnityEngine.Quaternion.LookRotation(facingDirection, facingUp);
		} else {
			return UnityEngine.Quaternion.identity;
		}
	}

	/// <summary>
	/// Only x and y are set; z keeps its inspector value.
	/// </summary>
	public virtual void SetPositionOffset(UnityEngine.Vector2 _positionOffset) {
		positionOffset.x = _positionOffset.x;
		positionOffset.y = _positionOffset.y;
	}

	/// <summary>
	/// Interpolates linearly between neighbouring entries, wrapping indexes past the end. Example:
	/// 4 vectors, index 5.25 wraps to 1.25, a quarter of the way from vectors[1] to vectors[2];
	/// index 3.5 blends vectors[3] with vectors[0]. Expects a non-negative index.
	/// </summary>
	public virtual UnityEngine.Vector3 GetVectorByFloatIndex(UnityEngine.Vector3[] vectors, float index) {
		for (; index >= vectors.Length; index -= vectors.Length) {
		}
		float flooredIndex = UnityEngine.Mathf.Floor(index);
		int nextIndex = UnityEngine.Mathf.FloorToInt(flooredIndex + 1);
		for (; nextIndex >= vectors.Length; nextIndex -= vectors.Length) {
		}
		float diff = index - flooredIndex;
		UnityEngine.Vector3 floorValue = vectors[UnityEngine.Mathf.FloorToInt(flooredIndex)];
		UnityEngine.Vector3 nextValue = vectors[nextIndex];
		return UnityEngine.Vector3.Lerp(floorValue, nextValue, diff);
	}

	public virtual void Main() {
	}
}
