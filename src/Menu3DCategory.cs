/*
 * Lays out a category's scenes in segments grouped by neighbouring categories. In edit mode,
 * ticking updateCategoryNeighbourData rebuilds categoryNeighbourSegments: main and secondary
 * segments are chosen from categoryNeighbourData, scenes shared with a neighbour move into the
 * secondary segment, leftover scenes go into "other" segments, duplicates are dropped and
 * segmentedSceneCount is recounted. Ticking updateWall then creates or reuses a Menu3DWall and
 * deals the segmented scenes across its rows in segment order, so the neighbour data should be
 * rebuilt first. OnDrawGizmos draws the same segments as a ring of arcs.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class Menu3DCategory : Menu3DElement {
	public Menu3DCategoryType type;
	public Color color;
	public Menu3DScene[] scenes = new Menu3DScene[0];
	/// <summary>
	/// Neighbour categories of this one, each with its own nested neighbours; their order decides
	/// which neighbour starts the next main segment.
	/// </summary>
	public Menu3DCategoryNeighbourData[] categoryNeighbourData = new Menu3DCategoryNeighbourData[0];
	/// <summary>
	/// Ordered result of UpdateCategoryNeighbourData; both the wall rows and the gizmo ring walk it
	/// in this order.
	/// </summary>
	public Menu3DCategoryNeighbourSegment[] categoryNeighbourSegments = new Menu3DCategoryNeighbourSegment[0];
	public bool updateCategoryNeighbourData = false;
	public Menu3DWall wall;
	/// <summary>
	/// Only used when a wall has no rows yet.
	/// </summary>
	public int rowCount = 4;
	public bool updateWall = false;
	
	/// <summary>
	/// Sum of scene counts over categoryNeighbourSegments after the last rebuild; it is not
	/// refreshed when scenes change.
	/// </summary>
	public int segmentedSceneCount = 0;
	
	public RenderPlayerMenuSyntheticCategoryData syntheticCategoryData = null;
	
	/// <summary>
	/// Scratch state of the last UpdateCategoryNeighbourData run.
	/// </summary>
	private Menu3DScene[] leftoverScenes;
	private int[] insertOtherSceneIndexes;
	
	public override void Awake() {
		base.Awake();
	}
	
	public override void Start() {
		base.Start();
	}
	
	public override void Update() {
		base.Update();
		
		// The flags work as inspector buttons in edit mode only, and each one is cleared after its
		// action runs.
		if(Application.isPlaying)
			return;
		if(updateCategoryNeighbourData) {
			UpdateCategoryNeighbourData();
			updateCategoryNeighbourData = false;
		}
		if(updateWall) {
			UpdateWall();
			updateWall = false;
		}
	}
	
	/// <summary>
	/// Replaces scenes with the scenes the manager finds for the synthetic category's projects, in
	/// project order, skipping null projects and projects with no scene. Without synthetic data, id
	/// and scenes are left as they are. The manager must already be set.
	/// </summary>
	public override void UpdateData() {		
		if(syntheticCategoryData) {
			id = syntheticCategoryData.id;
		
			int i;
			Menu3DScene foundScene = null;
			scenes = new Menu3DScene[0];
			for(i = 0; i < syntheticCategoryData.projects.Length; i++) {
				if(syntheticCategoryData.projects[i]) {
					foundScene = manager.FindScene(syntheticCategoryData.projects[i]);
					if(foundScene)
						scenes = (Menu3DScene[]) ArrayUtility.AddInArray(scenes, foundScene);
				}
			}
		}
		else
			Debug.Log("!syntheticCategoryData - " + gameObject.name);
	}
	
	/// <summary>
	/// Duplicates are ignored; with no manager set, nothing is added.
	/// </summary>
	public virtual void AddScene(Menu3DScene scene) {
		if(manager && !manager.IsSceneInArray(scene, scenes))
			scenes = (Menu3DScene[]) ArrayUtility.AddInArray(scenes, scene);
	}
	
	/// <summary>
	/// The category type's name is part of the file name, so each type needs a matching image at
	/// this path.
	/// </summary>
	public virtual string GetImagePath() {
		string first = "Assets/Resources/GUI Images/Control Button Images/Flat300/";
		string second = "GUI Control Button Image " + type + " Disabled";
		string third = ".png";
		return first + second + third;
	}
	
	/// <summary>
	/// Returns the segmented flag of this category's top-level neighbour entry for the given
	/// category; a category with no entry counts as not segmented.
	/// </summary>
	public virtual bool IsSegmented(Menu3DCategory category) {
		int i;
		for(i = 0; i < categoryNeighbourData.Length; i++) {
			if(categoryNeighbourData[i].category == category)
				return categoryNeighbourData[i].IsSegmented();
		}
		return false;
	}

	public virtual void UpdateWall() {
		int i;
		int j;
		// A missing wall is created under the manager's walls parent and named after the type in
		// lower case.
		if(!wall) {
			GameObject wallGameObject = new GameObject("" + type.ToString().ToLower());
			wallGameObject.transform.parent = manager.data.settings.wallsParent.transform;
			wallGameObject.transform.localPosition = Vector3.zero;
			wall = (Menu3DWall) wallGameObject.AddComponent(typeof(Menu3DWall));
		}
		
		//Add rows
		if(wall.rows.Length == 0) {
			// Rows are only created for a wall with none, so changing rowCount later does not
			// resize an existing wall.
			for(i = 0; i < rowCount; i++) {
				GameObject newRowGameObject = new GameObject("row" + i);
				newRowGameObject.transform.parent = wall.transform;
				newRowGameObject.transform.localPosition = Vector3.zero;
				Menu3DRow newRow = (Menu3DRow) newRowGameObject.AddComponent(typeof(Menu3DRow));
				newRow.manager = manager;
				newRow.wall = wall;
				wall.rows = (Menu3DRow[]) ArrayUtility.AddInArray(wall.rows, newRow);
			}
		}
		
		//Clear elements
		for(i = 0; i < wall.rows.Length; i++) {
			// Rows are emptied first, so repeated updates do not stack scenes.
			wall.rows[i].elements = new Menu3DElement[0];
		}
		
		int segmentationCategoryIndex = 0;
		int segmentationSceneIndex = 0;
		// Scenes are dealt round-robin, one per row per pass, walking the segments in order. With
		// 4 rows and segments of 3 and 2 scenes, rows 0 to 2 get the first segment, row 3 gets the
		// second segment's first scene and row 0 gets its second. Later passes find no segments
		// left and add nothing.
		for(i = 0; i < segmentedSceneCount; i++) {
			for(j = 0; j < wall.rows.Length; j++) {
				if(segmentationCategoryIndex < categoryNeighbourSegments.Length) {
					// An empty segment adds nothing, but it still uses up that row's turn before
					// the walk moves on.
					if(segmentationSceneIndex < categoryNeighbourSegments[segmentationCategoryIndex].scenes.Length)
						wall.rows[j].elements = (Menu3DElement[]) ArrayUtility.AddInArray(wall.rows[j].elements, categoryNeighbourSegments[segmentationCategoryIndex].scenes[segmentationSceneIndex]);
					segmentationSceneIndex++;
					//If there are no more scenes, go to next segment
					if(segmentationSceneIndex >= categoryNeighbourSegments[segmentationCategoryIndex].scenes.Length) {
						segmentationSceneIndex = 0;
						segmentationCategoryIndex++;
					}
				}
			}
		}

	}
	
	public virtual void UpdateCategoryNeighbourData() {
		//Reset segments
		int i;
		int j;
		int k;
		// Segment flags are cleared on every entry and its nested entries so the search starts
		// fresh.
		for(i = 0; i < categoryNeighbourData.Length; i++) {
			categoryNeighbourData[i].SetSegmented(false);
			for(j = 0; j < categoryNeighbourData[i].categoryNeighbourData.Length; j++) {
				categoryNeighbourData[i].categoryNeighbourData[j].SetSegmented(false);
			}
		}
		categoryNeighbourSegments = new Menu3DCategoryNeighbourSegment[0];
		
		//Add neighbour segments
		int maximumSegments = 100;
		bool allSegmented = false;
		int currentSegmentIndex = 0;
		Menu3DCategory forceOnCategory = null;
		// Each pass adds at most one main segment and at most one secondary segment. The loop
		// stops once a pass finds every neighbour segmented, or after 100 passes.
		for(currentSegmentIndex = 0; currentSegmentIndex < maximumSegments && !allSegmented; currentSegmentIndex++) {
			bool addedCategory = false;
			allSegmented = true;
			
			for(i = 0; i < categoryNeighbourData.Length; i++) {
				if(!IsSegmented(categoryNeighbourData[i].category)) {
					allSegmented = false;
					// When forceOnCategory is set, only that category may open a main segment, so
					// segments chain: main A, secondary B beside A, then main B, and so on.
					if(!forceOnCategory || categoryNeighbourData[i].category == forceOnCategory) {
						
						
						//Add main segment
						addedCategory = true;
						categoryNeighbourSegments = (Menu3DCategoryNeighbourSegment[]) ArrayUtility.AddInArray(categoryNeighbourSegments, new Menu3DCategoryNeighbourSegment(categoryNeighbourData[i], null));
							
						//Add secondary segment
						for(j = 0; j < categoryNeighbourData[i].categoryNeighbourData.Length; j++) {
							if(!IsSegmented(categoryNeighbourData[i].categoryNeighbourData[j].category)) {
								addedCategory = true;
								// The first unsegmented nested neighbour becomes the secondary
								// segment and is forced as the next pass's main segment.
								categoryNeighbourSegments = (Menu3DCategoryNeighbourSegment[]) ArrayUtility.AddInArray(categoryNeighbourSegments, new Menu3DCategoryNeighbourSegment(categoryNeighbourData[i].categoryNeighbourData[j], categoryNeighbourData[i]));
								forceOnCategory = categoryNeighbourData[i].categoryNeighbourData[j].category;
								break;
							}
						}
						
						// Only the first eligible neighbour is handled in each pass.
						break;
					}
				}
			}
			if(!addedCategory)
				forceOnCategory = null;
		}
		
		//See if categories overlap
		if(!manager)
			manager = (Menu3DManager) GameObject.FindObjectOfType(typeof(Menu3DManager));
		// A scene in a secondary segment is removed from both its parent's and its own main
		// segment so it appears only between them. GetCategoryNeighbourSegmentParent returns null
		// for a category with no main segment, which is skipped here.
		for(i = 0; i < categoryNeighbourSegments.Length; i++) {
			if(categoryNeighbourSegments[i].segmentedCategoryNeighbourDataParent != null) {
				Menu3DCategoryNeighbourSegment parentCategoryNeighbourSegment;
				parentCategoryNeighbourSegment = GetCategoryNeighbourSegmentParent(categoryNeighbourSegments[i].segmentedCategoryNeighbourDataParent.category);
				Menu3DScene[] leftoverScenes = new Menu3DScene[0];
				// A secondary segment is only created in the same pass as its parent's main
				// segment, so the parent segment exists here.
				for(j = 0; j < parentCategoryNeighbourSegment.scenes.Length; j++) {
					if(!manager.IsSceneInArray(parentCategoryNeighbourSegment.scenes[j], categoryNeighbourSegments[i].scenes)) {
						leftoverScenes = (Menu3DScene[]) ArrayUtility.AddInArray(leftoverScenes, parentCategoryNeighbourSegment.scenes[j]);
					}
				}
				// A main segment may share its scenes array with its neighbour data, because the
				// constructor assigns it directly. Assigning a new array here leaves the neighbour
				// data's array untouched.
				parentCategoryNeighbourSegment.scenes = leftoverScenes;
				
				Menu3DCategoryNeighbourSegment selfCategoryNeighbourSegment;
				selfCategoryNeighbourSegment = GetCategoryNeighbourSegmentParent(categoryNeighbourSegments[i].segmentedCategoryNeighbourData.category);
				leftoverScenes = new Menu3DScene[0];
				for(j = 0; selfCategoryNeighbourSegment != null && j < selfCategoryNeighbourSegment.scenes.Length; j++) {
					if(!manager.IsSceneInArray(selfCategoryNeighbourSegment.scenes[j], categoryNeighbourSegments[i].scenes)) {
						leftoverScenes = (Menu3DScene[]) ArrayUtility.AddInArray(leftoverScenes, selfCategoryNeighbourSegment.scenes[j]);
					}
				}
				if(selfCategoryNeighbourSegment != null)
					selfCategoryNeighbourSegment.scenes = leftoverScenes;
				
			}
		}
		
		//Find leftover scenes
		leftoverScenes = new Menu3DScene[0];
		bool foundScene;
		// Leftovers are this category's scenes that appear in no segment, kept in scene order.
		// They go to the leftoverScenes field, not the loop-local array of the same name used
		// above.
		for(i = 0; i < scenes.Length; i++) {
			foundScene = false;
			for(j = 0; j < categoryNeighbourSegments.Length; j++) {
				for(k = 0; k < categoryNeighbourSegments[j].scenes.Length; k++) {
					if(categoryNeighbourSegments[j].scenes[k] == scenes[i]) {
						foundScene = true;
						break;
					}
				}
				if(foundScene) {
					break;
				}
			}
			if(!foundScene)
				leftoverScenes = (Menu3DScene[]) ArrayUtility.AddInArray(leftoverScenes, scenes[i]);
		}

		//Find indexes where I will insert the "other" scenes
		insertOtherSceneIndexes = new int[0];
		int nextIndex;
		// A gap is marked after segment i when neither it nor the next segment (wrapping to the
		// first) is secondary. For segments A, A→B, B, C, gaps fall after B (indexes 2) and after
		// C (index 3, whose next is A).
		for(i = 0; i < categoryNeighbourSegments.Length; i++) {
			nextIndex = i + 1;
			if(nextIndex >= categoryNeighbourSegments.Length)
				nextIndex = 0;
			//If this segment is not a secondary segment and the next segment isn't either, insert leftover scenes between these
			if(categoryNeighbourSegments[i].segmentedCategoryNeighbourDataParent == null && categoryNeighbourSegments[nextIndex].segmentedCategoryNeighbourDataParent == null)
				insertOtherSceneIndexes = (int[]) ArrayUtility.AddInArray(insertOtherSceneIndexes, i);
		}
		
		// Leftovers spread evenly over the gaps, at least one per gap: 7 leftovers over 3 gaps
		// gives 3, 3, 1. With no gaps the division gives infinity and leftovers go into one
		// segment at the end.
		int segmentSize = Mathf.FloorToInt(Mathf.Max(Mathf.Ceil((leftoverScenes.Length) / (float) insertOtherSceneIndexes.Length), 1));
		Menu3DCategoryNeighbourSegment[] tmpCategoryNeighbourSegments = new Menu3DCategoryNeighbourSegment[0];
		int tmpLeftoverSceneIndex = 0;
		// Each gap keeps its segment and is followed by a new "other" segment of up to segmentSize
		// leftovers. An "other" segment that ends up empty is not added.
		for(i = 0; i < categoryNeighbourSegments.Length; i++) {
			if(!manager.IsIntInArray(i, insertOtherSceneIndexes))
				tmpCategoryNeighbourSegments = (Menu3DCategoryNeighbourSegment[]) ArrayUtility.AddInArray(tmpCategoryNeighbourSegments, categoryNeighbourSegments[i]);
			else {
				Menu3DCategoryNeighbourSegment tmpCategoryNeighbourSegment = new Menu3DCategoryNeighbourSegment();
				for(j = 0; j < segmentSize; j++) {
					if(tmpLeftoverSceneIndex < leftoverScenes.Length) {
						tmpCategoryNeighbourSegment.scenes = (Menu3DScene[]) ArrayUtility.AddInArray(tmpCategoryNeighbourSegment.scenes, leftoverScenes[tmpLeftoverSceneIndex]);
						tmpLeftoverSceneIndex++;
					}
				}
				
				tmpCategoryNeighbourSegments = (Menu3DCategoryNeighbourSegment[]) ArrayUtility.AddInArray(tmpCategoryNeighbourSegments, categoryNeighbourSegments[i]);
				
				if(tmpCategoryNeighbourSegment.scenes.Length > 0)
					tmpCategoryNeighbourSegments = (Menu3DCategoryNeighbourSegment[]) ArrayUtility.AddInArray(tmpCategoryNeighbourSegments, tmpCategoryNeighbourSegment);
				
			}

		}
		// With at least one gap nothing is left over here, since segmentSize times the gap count
		// is at least the number of leftovers.
		if(tmpLeftoverSceneIndex < leftoverScenes.Length) {
			Menu3DCategoryNeighbourSegment restCategoryNeighbourSegment = new Menu3DCategoryNeighbourSegment();
			for(; tmpLeftoverSceneIndex < leftoverScenes.Length; tmpLeftoverSceneIndex++)
				restCategoryNeighbourSegment.scenes = (Menu3DScene[]) ArrayUtility.AddInArray(restCategoryNeighbourSegment.scenes, leftoverScenes[tmpLeftoverSceneIndex]);
			tmpCategoryNeighbourSegments = (Menu3DCategoryNeighbourSegment[]) ArrayUtility.AddInArray(tmpCategoryNeighbourSegments, restCategoryNeighbourSegment);
		}
		categoryNeighbourSegments = tmpCategoryNeighbourSegments;
		// Runs after the merge, so a scene listed in several segments survives only in the first
		// one.
		RemoveSegmentRedundancy();

		// Both UpdateWall and OnDrawGizmos step through exactly this many scenes. Names are reset
		// because the scene counts changed.
		segmentedSceneCount = 0;
		for(i = 0; i < categoryNeighbourSegments.Length; i++) {
			segmentedSceneCount += categoryNeighbourSegments[i].scenes.Length;
			categoryNeighbourSegments[i].SetName();
		}
	}
	
	
	/// <summary>
	/// Each entry of scenes may be used once across all segments, in the first segment that lists
	/// it, and segment scenes not in this category are dropped. For example, scenes {s1, s2} with
	/// segments [s1, s3] and [s1, s2] become [s1] and [s2].
	/// </summary>
	public virtual void RemoveSegmentRedundancy() {
		int i;
		int j;
		int k;
		
		//Remove redundancy
		Menu3DScene[] stillAvailableScenes = new Menu3DScene[0];
		for(i = 0; i < scenes.Length; i++) 
			stillAvailableScenes = (Menu3DScene[]) ArrayUtility.AddInArray(stillAvailableScenes, scenes[i]);
		
		for(i = 0; i < categoryNeighbourSegments.Length; i++) {
			Menu3DScene[] fixedScenes = new Menu3DScene[0];
			for(j = 0; j < categoryNeighbourSegments[i].scenes.Length; j++) {
				bool foundScene = false;
				for(k = 0; k < stillAvailableScenes.Length; k++) {
					if(stillAvailableScenes[k] == categoryNeighbourSegments[i].scenes[j]) {
						// Nulling the slot uses it up, so the same scene cannot match again in a
						// later segment.
						stillAvailableScenes[k] = null;
						foundScene = true;
						break;
					}
				}
				if(foundScene)
					fixedScenes =  (Menu3DScene[]) ArrayUtility.AddInArray(fixedScenes, categoryNeighbourSegments[i].scenes[j]);
			}
			categoryNeighbourSegments[i].scenes = fixedScenes;
		}
		
	}
	
	/// <summary>
	/// Returns the main (parentless) segment for a category, or null. It is called before "other"
	/// segments are added, since those have no neighour data to compare against.
	/// </summary>
	public virtual Menu3DCategoryNeighbourSegment GetCategoryNeighbourSegmentParent(Menu3DCategory category) {
		int i;
		for(i = 0; i < categoryNeighbourSegments.Length; i++) {
			if(categoryNeighbourSegments[i].segmentedCategoryNeighbourDataParent == null && categoryNeighbourSegments[i].segmentedCategoryNeighbourData.category == category)
				return categoryNeighbourSegments[i];
		}
		return null;
	}
	
	/// <summary>
	/// Draws segmentedSceneCount equal arcs starting at the object's Y rotation, with a radius of
	/// local scale magnitude times the scene count; for example, 8 segmented scenes give 45 degrees
	/// per arc.
	/// </summary>
	public virtual void OnDrawGizmos() {
		int i;
		
		if(!manager)
			manager = (Menu3DManager) GameObject.FindObjectOfType(typeof(Menu3DManager));

		Gizmos.color = color;
		
		if(segmentedSceneCount > 0) {
			float degreesPerUnit = 360 / (float) segmentedSceneCount;
			float currentAngle = transform.localEulerAngles.y;
			float previousAngle;
			int currentSegmentIndex = 0;
			bool drewLine = false;
			int currentSceneIndex = 0;
			for(i = 0; i < segmentedSceneCount; i++) {
				Menu3DCategory neighbourCategory = null;
				// Segments with neighbour data take their category's colour; "other" segments have
				// none and are drawn white.
				if(currentSegmentIndex < categoryNeighbourSegments.Length && categoryNeighbourSegments[currentSegmentIndex] != null && categoryNeighbourSegments[currentSegmentIndex].segmentedCategoryNeighbourData != null && categoryNeighbourSegments[currentSegmentIndex].segmentedCategoryNeighbourData.category)
					neighbourCategory = categoryNeighbourSegments[currentSegmentIndex].segmentedCategoryNeighbourData.category;
				Menu3DCategory parentNeighbourCategory = null;
				if(currentSegmentIndex < categoryNeighbourSegments.Length && categoryNeighbourSegments[currentSegmentIndex] != null && categoryNeighbourSegments[currentSegmentIndex].segmentedCategoryNeighbourDataParent != null && categoryNeighbourSegments[currentSegmentIndex].segmentedCategoryNeighbourDataParent.category)
					parentNeighbourCategory = categoryNeighbourSegments[currentSegmentIndex].segmentedCategoryNeighbourDataParent.category;
				previousAngle = currentAngle;
				currentAngle += degreesPerUnit;
				Vector3 previousCategoryPosition = Quaternion.Euler(0, previousAngle, 0) * Vector3.forward * transform.localScale.magnitude * scenes.Length;
				Vector3 previousPosition = transform.position + previousCategoryPosition;
				Vector3 currentCategoryPosition = Quaternion.Euler(0, currentAngle, 0) * Vector3.forward * transform.localScale.magnitude * scenes.Length;
				Vector3 currentPosition = transform.position + currentCategoryPosition;
				Vector3 previousOffset = previousCategoryPosition * 0.1f;
				Vector3 currentOffset = currentCategoryPosition * 0.1f;
				
				if(neighbourCategory) {
					// A secondary segment also gets an inner band in its parent's colour.
					if(parentNeighbourCategory) {
						Gizmos.color = parentNeighbourCategory.color;
						Gizmos.DrawLine(previousPosition - previousOffset, previousPosition - previousOffset * 1.5f);
						Gizmos.DrawLine(previousPosition - previousOffset, currentPosition - currentOffset);
						Gizmos.DrawLine(previousPosition - previousOffset * 1.5f, currentPosition - currentOffset * 1.5f);
						Gizmos.DrawLine(currentPosition - currentOffset, currentPosition - currentOffset * 1.5f);
					}
					Gizmos.color = neighbourCategory.color;
				}
				else {
					Gizmos.color = Color.white;
				}
				
				

				
				// For a main segment, lines to the neighbour category are drawn once: at the first
				// scene past the middle, or at the last scene. With 5 scenes this is index 3,
				// since 3 > 5/2 = 2; with 1 scene it is index 0.
				if(!parentNeighbourCategory && neighbourCategory && !drewLine) {
					if(currentSceneIndex > categoryNeighbourSegments[currentSegmentIndex].scenes.Length / 2 || currentSceneIndex == categoryNeighbourSegments[currentSegmentIndex].scenes.Length - 1) {
						Gizmos.DrawLine(previousPosition + previousOffset, previousPosition + previousOffset * 2);
						Gizmos.DrawLine(previousPosition + previousOffset * 2, neighbourCategory.transform.position);
						Gizmos.DrawLine(currentPosition + currentOffset, currentPosition + currentOffset * 2);
						Gizmos.DrawLine(currentPosition + currentOffset * 2, neighbourCategory.transform.position);
						drewLine = true;
					}
				}
				
				// The arc itself has two radial ends plus inner and outer edges at ±10% of the
				// radius.
				Gizmos.DrawLine(previousPosition + previousOffset, previousPosition - previousOffset);
				Gizmos.DrawLine(previousPosition + previousOffset, currentPosition + currentOffset);
				Gizmos.DrawLine(previousPosition - previousOffset, currentPosition - currentOffset);
				Gizmos.DrawLine(currentPosition + currentOffset, currentPosition - currentOffset);
				
				currentSceneIndex++;
				
				// After a segment's last scene, the walk moves to the next segment and allows the
				// neighbour lines to be drawn again.
				if(currentSceneIndex >= categoryNeighbourSegments[currentSegmentIndex].scenes.Length) {
					currentSceneIndex = 0;
					currentSegmentIndex++;
					drewLine = false;
				}
			}
		}
	}

	public override void Main() {
	}

}
