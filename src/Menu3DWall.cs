/*
 * Builds and runs a 3D menu wall of image rows laid out along a rail curve. CreateWall resets the
 * rows and deals sceneData.dataRow items across them column by column. It then instantiates a
 * preview, category or dummy object for each item, each under its own base-position GameObject,
 * and moves the whole hierarchy onto the wall's layer. Each frame in play mode it finds the
 * category image nearest the camera's center rail segment and parents the transform field to it.
 * It also switches on queued base positions a few at a time after SetReady and offsets the rows by
 * a drag-driven depth and a staggered layout. The createWall, emptyReferences and create flags on
 * sceneData act as one-shot triggers polled in Update, which also runs in edit mode.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
[ExecuteInEditMode]
public class Menu3DWall : MonoBehaviour
{
    /// <summary>
    /// UpdateRows does nothing while this is false; SetActive sets it and enables or disables the
    /// rows to match.
    /// </summary>
    public bool isActive;
    public Menu3DWallSceneData sceneData = new Menu3DWallSceneData();
    private Menu3DWallDataStruct data = new Menu3DWallDataStruct();

    /// <summary>
    /// Row order matters: AddData addresses rows by index, and UpdateRows stacks them top to bottom
    /// in this order.
    /// </summary>
    public Menu3DRow[] rows = new Menu3DRow[0];
    public bool useViewDepthModifier = true;
    /// <summary>
    /// Multiplies the normalised pointer drag in UpdateRows. In play mode Awake stores it and sets
    /// it to 0, and Update eases it back, so the depth effect fades in.
    /// </summary>
    public float viewDepthModifierScale = 5;
    /// <summary>
    /// Multiplies Time.deltaTime in the Lerp factor, so smaller values make the depth modifier
    /// follow the drag more slowly.
    /// </summary>
    public float viewDepthModifierDamping = 0.25f;
    /// <summary>
    /// Only x is read, scaled by the preview prototype's x scale to give the gap between images. A
    /// negative value overlaps them, e.g. -0.1 × scale 2 = -0.2.
    /// </summary>
    public Vector2 imageGapScale = new Vector2(-0.1f, -0.035f);

    public Menu3DCamera menu3DCamera;
    public PathCurve curve;
    public Transform curveHead;
    public bool updateCurveSize;
    public Transform curveParent;
    public float curveSize;
    public Menu3DCameraTransformField transformField;
    public Menu3DManager manager;
    public Menu3DImageCategory[] categoryImageObjects = new Menu3DImageCategory[0];

    protected float currentViewDepthModifier;
    protected float desiredViewDepthModifier;
    protected Vector3 curveHeadPosition;
    protected kCameraControl activeCamera;
    protected Menu3DCamera activeMenu3DCamera;
    protected int dummyImageIndex;
    protected Menu3DImageCategory closestCategoryImage;
    protected float originalViewDepthModifierScale;
    /// <summary>
    /// Filled by SetReady and drained by UpdateImageObjectBasePositionsReadyQueue. The index stays
    /// -1 until SetReady sets it to 0, and the step is how many entries are switched on per frame.
    /// </summary>
    private Menu3DImageBasePosition[] imageObjectBasePositionsReadyQueue = new Menu3DImageBasePosition[]{};
    private int imageObjectBasePositionsIndex = -1;
    private int imageObjectBasePositionsIndexStep = 1;
    private bool titlesInitialized;

    private float minimumDistance;
    private int minimumDistanceIndex;
    /// <summary>
    /// Indexed in step with categoryImageObjects by GetClosestCategoryId, so it must be resized
    /// whenever that list is rebuilt, as GetCategoryImageObjects does.
    /// </summary>
    private float[] categoryElementsIndexDistances;

    private RenderPlayerMenuSyntheticCategoryData syntheticCategory;

    private Menu3DWallProjectExceptionSettings projectExceptionSettings;

    public virtual void Awake()
    {
        // Collects category images from rows that already exist, so lookups and closest-category
        // tracking work before any rebuild.
        GetCategoryImageObjects();
        if (Application.isPlaying) 
        {
            // Keeps the configured scale, then zeroes it so Update can ease it back up from 0.
            originalViewDepthModifierScale = viewDepthModifierScale;
            viewDepthModifierScale = 0;
        }
        // Falls back to an exception-settings component on the same GameObject when none is
        // assigned.
        if (!projectExceptionSettings) projectExceptionSettings = (Menu3DWallProjectExceptionSettings)gameObject.GetComponent(typeof(Menu3DWallProjectExceptionSettings));
    }

    public virtual void Start()
    {
        sceneData.SetWall(this);
        // Searches the scene for a manager only when none is assigned; the layout and creation
        // code below dereference it.
        if (!manager) manager = (Menu3DManager)FindObjectOfType(typeof(Menu3DManager));
        if (menu3DCamera && curve) menu3DCamera.railCurve = curve;
    }
    
    public virtual void Update()
    {
        if (Application.isPlaying)
        {
            UpdateClosestCategoryImage();
            UpdateImageObjectBasePositionsReadyQueue();
            // Moves a deltaTime fraction of the remaining gap each frame, e.g. from 0 towards 5 at
            // deltaTime 0.02 it reaches 0.1. It stops once the rounded value reaches the original,
            // e.g. 4.6 rounds to 5.
            if (!(Mathf.Round(viewDepthModifierScale) >= originalViewDepthModifierScale)) viewDepthModifierScale = Mathf.Lerp(viewDepthModifierScale, originalViewDepthModifierScale, Time.deltaTime);
        }
        // Each flag is cleared right after its action, so setting one runs that action exactly
        // once.
        if (sceneData.createWall)
        {
            CreateWall(sceneData);
            sceneData.createWall = false;
        }
        if (sceneData.emptyReferences)
        {
            EmptyReferences();
            sceneData.emptyReferences = false;
        }
        if (sceneData.create)
        {
            sceneData.Create();
            sceneData.create = false;
        }
        // The curve is resized before the rows are laid out in the same frame.
        if (updateCurveSize) UpdateCurveSize();
        UpdateRows();
        UpdateCamera();
    }

    public virtual Menu3DWallProjectExceptionSettings GetProjectExceptionSettings()
    {
        return projectExceptionSettings;
    }

    public virtual void EmptyReferences()
    {
        sceneData.categoryPriorityData = new Menu3DWallCategoryPriorityData[0];
        sceneData.dataRow = new RenderPlayerMenuData[0];
    }

    public virtual void SetReady()
    {
        enabled = true;
        // Appends every row's base positions into a single queue, in row order.
        for (int i = 0; i < rows.Length; i++) imageObjectBasePositionsReadyQueue = (Menu3DImageBasePosition[])RuntimeServices.AddArrays(typeof(Menu3DImageBasePosition), imageObjectBasePositionsReadyQueue, rows[i].imageObjectBasePositions);
            
        // Starting at 0 lets the per-frame activation begin with the first queued entry.
        imageObjectBasePositionsIndex = 0;
    }

    public virtual void InitTitles()
    {
        // Runs at most once, and only after the skin manager reports that it is initialized;
        // titlesInitialized latches.
        if (!titlesInitialized && !!k.skinManager && ((kAsset) k.skinManager).IsInitialized())
        {
            for (int i = 0; i < categoryImageObjects.Length; i++) 
            if (categoryImageObjects[i].data)
            {
                RenderPlayerMenuSyntheticCategoryData rPMSCD = categoryImageObjects[i].data as RenderPlayerMenuSyntheticCategoryData;
                // Only synthetic categories that have 3D text get titles.
                if (rPMSCD && categoryImageObjects[i].text3D) categoryImageObjects[i].InitTitles();
            }
            titlesInitialized = true;
        }
    }

    public virtual void UpdateTitles(string toLanguageId)
    {
        for (int i = 0; i < categoryImageObjects.Length; i++)
        {
            RenderPlayerMenuSyntheticCategoryData rPMSCD = categoryImageObjects[i].data as RenderPlayerMenuSyntheticCategoryData;
            if (rPMSCD && categoryImageObjects[i].text3D) 
            {
                // The language is switched on the data first, so GetText returns the title in the
                // new language.
                rPMSCD.SetTitle(toLanguageId);
                categoryImageObjects[i].SetText(rPMSCD.title.GetText());
            }
        }
    }

    public virtual void UpdateImageObjectBasePositionsReadyQueue() 
    {
        // Example with step 1 and three entries: frames one to three switch on entries 0, 1 and 2.
        // On frame four the index is 3, past the end, so the queue is replaced by an empty array
        // and further calls do nothing.
        if (imageObjectBasePositionsReadyQueue.Length > 0)
        {
            if (imageObjectBasePositionsIndex > -1)
            {
                for (int i = 0; i < imageObjectBasePositionsIndexStep; i++)
                {
                    int index = imageObjectBasePositionsIndex + i;
                    if (index < imageObjectBasePositionsReadyQueue.Length) imageObjectBasePositionsReadyQueue[index].gameObject.SetActive(true);
                    else imageObjectBasePositionsReadyQueue = new Menu3DImageBasePosition[0];
                }
                
            }
            imageObjectBasePositionsIndex += imageObjectBasePositionsIndexStep;
        }
    }

    public virtual void UpdateClosestCategoryImage()
    {
        // Linear scan for the smallest absolute rail-segment difference; on ties the first image
        // found wins. Example: center 10.4 with images at 8 and 12 gives distances 2.4 and 1.6, so
        // the second image is chosen.
        minimumDistance = float.PositiveInfinity;
        minimumDistanceIndex = -1;
        float distance;
        if (menu3DCamera)
        {
            float centerSegmentIndex = menu3DCamera.GetCenterRailSegmentIndex();
            for (int i = 0; i < categoryImageObjects.Length; i++)
            {
                float imageSegmentIndex = categoryImageObjects[i].imageBasePosition.GetRailSegmentIndex();
                distance = Mathf.Abs(imageSegmentIndex - centerSegmentIndex);
                if (distance < minimumDistance)
                {
                    minimumDistance = distance;
                    minimumDistanceIndex = i;
                }
            }
            if (minimumDistanceIndex > -1) 
            {
                // The transform field is reparented only when the nearest image changes, not every
                // frame.
                if (closestCategoryImage != categoryImageObjects[minimumDistanceIndex])
                {
                    closestCategoryImage = categoryImageObjects[minimumDistanceIndex];
                    PlaceTransformField(closestCategoryImage);
                }
            }
            else UnityEngine.Debug.Log("minimumDistanceIndex == -1");
        }
        else  UnityEngine.Debug.Log("!menu3DCamera");
    }

    public virtual void PlaceTransformField(Menu3DImageCategory categoryImageObject)
    {
        if (transformField)
        if (transformField.category || transformField.syntheticCategory)
        {
        if (categoryImageObject)
        {
            // Resetting the local pose makes the field sit exactly at the image's origin,
            // orientation and unit scale.
            transformField.transform.parent = categoryImageObject.transform;
            transformField.transform.localPosition = Vector3.zero;
            transformField.transform.localRotation = Quaternion.identity;
            transformField.transform.localScale = Vector3.one;
        }
        }
    }

    public virtual void UpdateCurveSize()
    {
        // A curveSize of 0 is first read from the parent's scale magnitude. Otherwise the parent
        // is scaled uniformly to curveSize and the curve data is refreshed.
        if (curveParent) if (curveSize == 0) curveSize = curveParent.localScale.magnitude; else {curveParent.localScale = Vector3.one * curveSize; curve.UpdateCurveData();}
        float allSegmentDistance = 0;
        float segmentDistance = 0;
        int nextSegment;
        for (int i = 0; i < curve.data.curveSegmentPoints.Length; i++)
        {
            nextSegment = i + 1;
            // Wraps the last point back to the first, so the total includes the closing segment.
            if (nextSegment >= curve.data.curveSegmentPoints.Length) nextSegment = nextSegment - curve.data.curveSegmentPoints.Length;
            segmentDistance = Vector3.Distance(curve.data.curveSegmentPoints[i], curve.data.curveSegmentPoints[nextSegment]);
            allSegmentDistance += segmentDistance;
        }
        Vector3 imageObjectPreviewScale = manager.data.settings.imagePreviewPrototype.transform.localScale;
        float imageObjectGapScale = imageGapScale.x * imageObjectPreviewScale.x;
        Vector2 imageObjectScale = Vector2.zero;
        imageObjectScale.x = imageObjectPreviewScale.x * manager.data.settings.imagePreviewPrototype.imagePlane.transform.localScale.x * manager.data.settings.imagePreviewPrototype.imagePlane.transform.parent.localScale.x;
        imageObjectScale.y = imageObjectPreviewScale.y * manager.data.settings.imagePreviewPrototype.imagePlane.transform.localScale.y * manager.data.settings.imagePreviewPrototype.imagePlane.transform.parent.localScale.y;
        // Length the wall needs, e.g. 10 columns × (width 1 + gap -0.1) = 9.
        float equalWallLength = sceneData.fullColumnCount * (imageObjectScale.x + imageObjectGapScale);
        Color wallLengthRenderColor;
        float wallLengthDifference = equalWallLength - allSegmentDistance;
        if (wallLengthDifference > 0) wallLengthRenderColor = Color.red; else wallLengthRenderColor = Color.green;
        // The debug line is drawn centered on the wall, at twice the preview's y scale above it.
        float z = imageObjectPreviewScale.y * 2;
        Vector3 equalWallLengthLeft = transform.position + Vector3.up*z - Vector3.right * wallLengthDifference * 0.5f;
        Vector3 equalWallLengthRight = transform.position + Vector3.up*z + Vector3.right * wallLengthDifference * 0.5f;
        UnityEngine.Debug.DrawLine(equalWallLengthLeft, equalWallLengthRight, wallLengthRenderColor);
    }

    public virtual void UpdateCamera()
    {
    }

    public virtual void CalculateCameraPosition()
    {
        for (int i = 0; i < rows.Length; i++) 
        rows[i].CalculateCameraPosition();
    }

    public virtual void SetActive(bool _isActive)
    {
        isActive = _isActive;

	    for (int i = 0; i < rows.Length; i++) rows[i].SetEnabled(isActive);
	    // Category images are reset whenever the wall is switched, in either direction.
	    for (int i = 0; i < categoryImageObjects.Length; i++) categoryImageObjects[i].ResetCategory();

	    // The GameObject is toggled only in play mode, so in the editor an inactive wall stays
	    // visible.
	    if (Application.isPlaying) gameObject.SetActive(_isActive);
    }

    public virtual void SetManager()
    {
        // Pushes the currently assigned manager down to every row again.
        SetManager(manager);
    }

    public virtual void SetManager(Menu3DManager _manager)
    {
        manager = _manager;
        for (int i = 0; i < rows.Length; i++)
        rows[i].SetManager(manager);
    }

    public virtual Menu3DManager GetManager()
	{
        return manager;
	}

    public virtual void CreateWall(Menu3DWallSceneData sceneData)
    {
        // Rows get their wall and manager before they are reset and refilled.
        ResetRows();
        // Cleared here; GetCategoryImageObjectById rebuilds it from the rows whenever it finds it
        // empty.
        categoryImageObjects = new Menu3DImageCategory[0];
        categoryElementsIndexDistances = new float[0];
        int index = 0;
        // Items are dealt column by column, one per row. With 2 rows and 3 columns, dataRow[0]
        // goes to row 0, [1] to row 1, [2] to row 0, and so on. A non-empty dataRow must hold at
        // least fullColumnCount × rows.Length items.
        if (sceneData.dataRow.Length > 0) 
        for (int i = 0; i < sceneData.fullColumnCount; i++) 
        for (int j = 0; j < rows.Length; j++) 
        {
            AddData(sceneData.dataRow[index], j);
            index++;
        }
        for (int i = 0; i < rows.Length; i++) rows[i].UpdateImageObjects();
        CreateWallObjects();
        SetWallObjectsLayer();
    }

    public virtual void CreateWallObjects(Menu3DRow row)
    {
        string prefix = null;
        dummyImageIndex = 0;
        for (int i = 0; i < row.datas.Length; i++)
        {
            RenderPlayerMenuProjectData project  = row.datas[i]as RenderPlayerMenuProjectData;
            // Writes the shared syntheticCategory field, which GetClosestCategoryId also
            // overwrites.
            syntheticCategory  = row.datas[i] as RenderPlayerMenuSyntheticCategoryData;
            RenderPlayerMenuData imageObjectData = row.datas[i];
            prefix = i + "_";
            // Pads single-digit indexes to three characters, e.g. 3 gives "03_" and 12 gives
            // "12_". SetBase then names the base "03_base".
            if (prefix.Length == 2) prefix = "0" + prefix;
            // Project data becomes a preview and synthetic categories become category tiles. Any
            // other non-null data becomes a dummy showing the missing-image texture.
            if (project) row.AddImageObject(CreatePreview(project, 
            row.gameObject, prefix));
            else if (syntheticCategory) row.AddImageObject(CreateCategory(syntheticCategory, 
            row.gameObject, prefix));
            else if (imageObjectData) row.AddImageObject(CreateDummy(imageObjectData, 
            row.gameObject, prefix));
        }
        row.UpdateImageObjects();
    }

    public virtual void SetWallObjectsLayer()
    {   
        // The results include the wall's own transform. Newly instantiated objects need this pass
        // to take the wall's layer throughout their hierarchy.
        Component[] spawns = gameObject.GetComponentsInChildren( typeof( Transform ) );
        foreach( Transform spawn in spawns )
        {
            spawn.gameObject.layer = gameObject.layer;
        }
    }

    public virtual Menu3DImagePreview CreatePreview(RenderPlayerMenuProjectData scene, GameObject parent, string prefix)
    {
        // Returns null when the manager has no preview prototype.
        if (manager.data.settings.imagePreviewPrototype)
        {
            GameObject instance = (GameObject)Instantiate(manager.data.settings.imagePreviewPrototype.gameObject);
            instance.layer = gameObject.layer;
            Menu3DImagePreview newImageObject = (Menu3DImagePreview) instance.GetComponent( typeof( Menu3DImagePreview ) );
            newImageObject.createTextureInstance = true;
            newImageObject.data = scene;
            // Named from the project id with a "_preview" suffix.
            instance.name = scene.id+"_preview";
            SetBase(newImageObject, parent, prefix);
            return newImageObject;
        }
        else return null;
    }

    public virtual Menu3DImageCategory CreateCategory(RenderPlayerMenuSyntheticCategoryData category, GameObject parent, string prefix)
    {
        if (manager.data.settings.imageCategoryPrototype)
        {
            GameObject instance = (GameObject)Instantiate(
                manager.data.settings.imageCategoryPrototype.gameObject
            );
            instance.layer = gameObject.layer;
            Menu3DImageCategory newImageObject = (Menu3DImageCategory) instance.GetComponent( typeof( Menu3DImageCategory ) );

            // Uses the main background when this wall has more than one synthetic category, and
            // the sub background when it has 0 or 1.
            if (sceneData.syntheticCategories.Length > 1) newImageObject.backgroundPlane.sharedMaterial = manager.data.settings.mainCategoryBackground;
            else newImageObject.backgroundPlane.sharedMaterial = manager.data.settings.subCategoryBackground;

            newImageObject.createTextureInstance = true;
            newImageObject.data = category;
            instance.name = category.type.ToString()+"_category";
            SetBase(newImageObject, parent, prefix);
            return newImageObject;
        }
        else return null;
    }

    public virtual Menu3DImagePreview CreateDummy(RenderPlayerMenuData scene, GameObject parent, string prefix)
    {
        if (manager.data.settings.imagePreviewPrototype)
        {
            GameObject instance = (GameObject)Instantiate(manager.data.settings.imagePreviewPrototype.gameObject);
            instance.layer = gameObject.layer;
            Menu3DImagePreview newImageObject = (Menu3DImagePreview) instance.GetComponent( typeof( Menu3DImagePreview ) );
            newImageObject.createTextureInstance = true;
            newImageObject.data = scene;
            instance.name = "dummy";
            SetBase(newImageObject, parent, prefix);
            // Runs after SetBase so the plane is updated under its final parent, before the
            // missing-image texture is applied.
            newImageObject.UpdateImagePlane();
            newImageObject.SetTexture(manager.data.settings.missingImage);
            return newImageObject;
        }
        else return null;
    }

    public virtual void SetBase(Menu3DImageBase newImageObject, GameObject parent, string name)
    {
        // Inserts a named base object between the row and the image. The image keeps a reference
        // to it, which rail-segment lookups and the ready queue use. Local position and rotation
        // are zeroed, but scale is left as instantiated.
        GameObject imageObjectBasePositionOffset = new GameObject(name+"base");
        Menu3DImageBasePosition imageObjectBasePosition = (Menu3DImageBasePosition) imageObjectBasePositionOffset.AddComponent( typeof( Menu3DImageBasePosition ) );
        newImageObject.imageBasePosition = imageObjectBasePosition;
        imageObjectBasePositionOffset.transform.parent = parent.transform;
        newImageObject.transform.parent = imageObjectBasePositionOffset.transform;
        newImageObject.transform.localPosition = Vector3.zero;
        newImageObject.transform.localRotation = Quaternion.identity;
    }

    public virtual void CreateWallObjects()
    {
        // Old objects are destroyed before every row is rebuilt.
        DestroyWallObjects();
        for (int i = 0; i < rows.Length; i++) CreateWallObjects(rows[i]);
        // Only the main wall links the other walls. Each other wall with exactly one synthetic
        // category is matched to the main wall through its transform field. The main wall itself
        // falls through to the ":(" log.
        if (this == manager.mainWall)
        {
            for (int i = 0; i < manager.walls.Length; i++)
                //if not the main wall,
                if (manager.walls[i] != manager.mainWall && manager.walls[i].sceneData.syntheticCategories.Length == 1)
                {
                    manager.SetupFieldMatchData(manager.walls[i], manager.mainWall, manager.walls[i].sceneData.syntheticCategories[0], manager.walls[i].transformField);
                    UnityEngine.Debug.Log(manager.walls[i].name+" ok");
                }
                else UnityEngine.Debug.Log(manager.walls[i].name+" :(");
        }
    }

    public virtual void DestroyWallObjects()
    {
        for (int i = 0; i < rows.Length; i++)
        {
            // The row's array is emptied before its children are destroyed, so it holds no
            // destroyed objects.
            rows[i].imageObjects = new Menu3DImageBase[0];
            manager.DestroyChildren(rows[i].gameObject);
        }
    }

    public virtual void AddElement(Menu3DElement element, int rowIndex)
    {
        // Indexes at or past rows.Length are ignored, as are empty row slots.
        if (rowIndex < rows.Length)
        if (rows[rowIndex]) rows[rowIndex].AddElement(element);
    }

    public virtual void AddData(RenderPlayerMenuData data, int rowIndex)
    {
        if (rowIndex < rows.Length)
        if (rows[rowIndex]) rows[rowIndex].AddData(data);
    }

    public virtual void UpdateRows()
    {
        if (isActive) {
        if (Application.isPlaying) 
        {
        if (useViewDepthModifier) 
        {
            activeCamera = k.cameraManager.GetCurrentCamera();
            if (activeCamera) activeMenu3DCamera = (Menu3DCamera)activeCamera.GetComponent(typeof(Menu3DCamera));
            if (activeMenu3DCamera) {
            for (int i = 0; i < rows.Length; i++)
            {
                // Dividing the drag by the curve's segment count makes it independent of rail
                // length.
                float mouseDragDelta = activeMenu3DCamera.GetPointerDrag() / activeMenu3DCamera.railCurve.segmentCount;
                desiredViewDepthModifier = mouseDragDelta * viewDepthModifierScale;
                // The Lerp runs once per row per frame, each time from the previous result, so
                // each row receives the value after its own step.
                currentViewDepthModifier = Mathf.Lerp (currentViewDepthModifier, desiredViewDepthModifier, Time.deltaTime * viewDepthModifierDamping);
                rows[i].SetViewDepthModifier(currentViewDepthModifier);
            }
            }
        }}
        if (manager)
        {
            Vector3 imageObjectPreviewScale = manager.data.settings.imagePreviewPrototype.transform.localScale;
            float imageObjectGapScale = GetGapUnitSize();
            Vector2 imageObjectScale = Vector2.zero;
            imageObjectScale.x = imageObjectPreviewScale.x * manager.data.settings.imagePreviewPrototype.imagePlane.transform.localScale.x * manager.data.settings.imagePreviewPrototype.imagePlane.transform.parent.localScale.x;
            imageObjectScale.y = imageObjectPreviewScale.y * manager.data.settings.imagePreviewPrototype.imagePlane.transform.localScale.y * manager.data.settings.imagePreviewPrototype.imagePlane.transform.parent.localScale.y;
            // offsetZ starts at half the total stack height and drops by one image height plus gap
            // per row, centering the rows. Example: 3 rows, height 1, gap -0.1 gives a start of
            // 0.9, so the rows get 0.9, 0 and -0.9.
            float offsetY = (rows.Length - 1) * imageObjectScale.y;
            float offsetX = (rows.Length - 1) * imageObjectGapScale;
            float offsetZ = (offsetY + offsetX) * 0.5f;
            float offsetYOffset;
            for (int i = 0; i < rows.Length; i++)
            {
                // Odd rows are shifted by half an image width plus half a gap, giving a brick
                // stagger, e.g. 0.5 + (-0.05) = 0.45.
                if (i % 2 == 0) offsetYOffset = 0;
                else offsetYOffset = imageObjectScale.x*0.5f + imageObjectGapScale * 0.5f;
                rows[i].SetPositionOffset(new Vector2(offsetYOffset, offsetZ));
                offsetZ -= (imageObjectScale.y + imageObjectGapScale);
            }
        }
        }
    }

    public virtual float GetGapUnitSize() {

	    // Returns 0 without a manager; otherwise it uses the same gap formula as UpdateCurveSize.
	    float imageObjectGapScale = 0;

	    if (manager) {
		    Vector3 imageObjectPreviewScale = manager.data.settings.imagePreviewPrototype.transform.localScale;
            imageObjectGapScale = imageGapScale.x * imageObjectPreviewScale.x;
	    }

	    return imageObjectGapScale;
    }

    public virtual void ResetRows()
    {
        for (int i = 0; i < rows.Length; i++)
        {
            rows[i].SetWall(this);
            rows[i].SetManager(manager);
            rows[i].Reset();
        }
    }

    public virtual void GetCategoryImageObjects()
    {
        // Rebuilt from scratch in row-then-column order, keeping only image objects that are
        // category tiles.
        categoryImageObjects = new Menu3DImageCategory[0];
        for (int i = 0; i < rows.Length; i++) 
        for (int j = 0; j < rows[i].imageObjects.Length; j++) 
        {
            Menu3DImageCategory objectIcon = rows[i].imageObjects[j] as Menu3DImageCategory;
            if (objectIcon) categoryImageObjects = (Menu3DImageCategory[])RuntimeServices.AddArrays(typeof(Menu3DImageCategory), categoryImageObjects, new Menu3DImageCategory[] { objectIcon });
        }
        categoryElementsIndexDistances = new float[categoryImageObjects.Length];
    }

    public virtual RenderPlayerMenuData GetCategoryById(string id)
    {
        RenderPlayerMenuData imageObjectData = null;
        Menu3DImageCategory imageObject = GetCategoryImageObjectById(id);
        if (imageObject) imageObjectData = (MonoBehaviour)imageObject.element as RenderPlayerMenuData;
        return imageObjectData;
    }

    public virtual Menu3DImageCategory GetCategoryImageObjectById(string id)
    {
        // Rebuilds the list from the rows when it is empty. An element match is checked before the
        // synthetic category's type name; the first entry in list order wins, and null means no
        // match.
        if (categoryImageObjects.Length == 0) GetCategoryImageObjects();
        for (int i = 0; i < categoryImageObjects.Length; i++)
        {
            RenderPlayerMenuData imageObjectData = (MonoBehaviour)categoryImageObjects[i].element as RenderPlayerMenuData;
            if (imageObjectData && ((System.Type)(object)imageObjectData.GetComponent(typeof(System.Type))).ToString() == id)
            return categoryImageObjects[i];
            RenderPlayerMenuSyntheticCategoryData syntheticCategory = categoryImageObjects[i].data as RenderPlayerMenuSyntheticCategoryData;
            if (syntheticCategory && syntheticCategory.type.ToString() == id)
            return categoryImageObjects[i];
        }
        return null;
    }

    public virtual RenderPlayerMenuSyntheticCategoryData GetSyntheticCategoryById(string id)
    {
        RenderPlayerMenuSyntheticCategoryData imageObjectData = null;
        Menu3DImageCategory imageObject = GetCategoryImageObjectById(id);
        if (imageObject) imageObjectData = imageObject.data as RenderPlayerMenuSyntheticCategoryData;
        return imageObjectData;
    }

    public virtual Menu3DImageCategory GetSyntheticCategoryImageObjectById(string id)
    {
        // Unlike GetCategoryImageObjectById, this does not refill an empty list and checks only
        // the data, not the synthetic type name.
        for (int i = 0; i < categoryImageObjects.Length; i++)
        {
            RenderPlayerMenuData imageObjectData = categoryImageObjects[i].data as RenderPlayerMenuData;
            if (imageObjectData && ((System.Type)(object)imageObjectData.GetComponent(typeof(System.Type))).ToString() == id)
                return categoryImageObjects[i];
        }
        return null;
    }

    public virtual string GetClosestCategoryId()
    {
        // Refreshes the camera when a camera manager exists; otherwise the last cached
        // Menu3DCamera is used.
        if (k.cameraManager)
        {
            activeCamera = k.cameraManager.GetCurrentCamera();
            if (activeCamera) activeMenu3DCamera = (Menu3DCamera)activeCamera.GetComponent(typeof(Menu3DCamera));
        }
        if (activeMenu3DCamera)
        {
            // Measures from the camera's own rail-segment index, not the center index that
            // UpdateClosestCategoryImage uses.
            for (int i = 0; i < categoryImageObjects.Length; i++)
            categoryElementsIndexDistances[i] = Mathf.Abs(activeMenu3DCamera.GetRailSegmentIndex() - categoryImageObjects[i].GetRailSegmentIndex());
            minimumDistance = float.PositiveInfinity;
            minimumDistanceIndex = -1;
            for (int i = 0; i < categoryElementsIndexDistances.Length; i++)
            if (categoryElementsIndexDistances[i] < minimumDistance)
            {
                minimumDistance = categoryElementsIndexDistances[i];
                minimumDistanceIndex = i;
            }
            if (minimumDistanceIndex > -1 && categoryImageObjects[minimumDistanceIndex].data)
            {
            syntheticCategory = categoryImageObjects[minimumDistanceIndex].data as RenderPlayerMenuSyntheticCategoryData;
            if (syntheticCategory) return syntheticCategory.id;
            }
        }
        // An empty string means there is no camera or no category images, or the nearest image is
        // not a synthetic category.
        return string.Empty;
    }

    public virtual void Main()
    {
    }
    
}
