/// <summary>
/// Keeps a row of icon and language planes in step with a project's data, and turns menu choices
/// into which image objects on a wall are shown. Menu3DFilterDisplay turns its planes on or off
/// with RenderPlayerMenuProjectData, then stacks the visible ones along a pivot.
/// Menu3DFilterDisplayManager keeps a pool of these displays, attaches them to image previews, and
/// copies popup menu toggles onto every display. Menu3DFilterManager builds visible and hidden sets
/// of wall image objects from category toggles, search results or per-category entries, using array
/// set operations. It marks each object's hidden flag and then asks the rows to refresh. The
/// inspector flags evaluate and initializeFilterData each run their work once and are then cleared.
/// </summary>
[System.Serializable]
[UnityEngine.ExecuteInEditMode()]
public class Menu3DFilterDisplay : UnityEngine.MonoBehaviour {
    /// <summary>
    /// Update compares this with lastProjectData every frame, in edit mode as well, so assigning a
    /// new value is enough to refresh the planes.
    /// </summary>
    public RenderPlayerMenuProjectData projectData;
    public UnityEngine.Transform iconPivot;
    /// <summary>
    /// Each plane's GameObject name is its icon id: GetIcon and projectData.HasIcon both look icons
    /// up by that name.
    /// </summary>
    public UnityEngine.Renderer[] iconPlanes;
    public UnityEngine.Transform languagePivot;
    /// <summary>
    /// Each plane's name is a language id, matched against kGlobals.languageId through
    /// LanguageEquals.
    /// </summary>
    public UnityEngine.Renderer[] languagePlanes;
    public UnityEngine.Renderer planeBackground;
    /// <summary>
    /// Maps plane name to array index for both arrays in a single table. A name found in both
    /// arrays keeps the language plane's index, because those planes are entered second.
    /// </summary>
    public System.Collections.Hashtable indexTable;
    /// <summary>
    /// Compared by reference in Update, so assigning the same object again does not start another
    /// refresh.
    /// </summary>
    protected RenderPlayerMenuProjectData lastProjectData;
    public Menu3DFilterDisplay() {
        this.indexTable = new System.Collections.Hashtable();
    }
    public virtual void Awake() {
        if (UnityEngine.Application.isPlaying) {
        }
    }
    /// <summary>
    /// The table is built only in play mode. In edit mode it stays empty until a GetIcon miss
    /// rebuilds it.
    /// </summary>
    public virtual void Start() {
        if (UnityEngine.Application.isPlaying) {
            this.InitSearchTable();
        }
    }
    public virtual void InitSearchTable() {
        // Clearing first drops the names of planes that were removed or renamed. The
        // add-or-overwrite below lets a repeated name keep the last index, where Hashtable.Add
        // alone would throw.
        this.indexTable.Clear();
        int i = 0;
        for (; i < this.iconPlanes.Length; i++) {
            if (!this.indexTable.Contains(this.iconPlanes[i].name)) {
                this.indexTable.Add(this.iconPlanes[i].name, i);
            } else {
                this.indexTable[this.iconPlanes[i].name] = i;
            }
        }
        int i_1 = 0;
        for (; i_1 < this.languagePlanes.Length; i_1++) {
            if (!this.indexTable.Contains(this.languagePlanes[i_1].name)) {
                this.indexTable.Add(this.languagePlanes[i_1].name, i_1);
            } else {
                this.indexTable[this.languagePlanes[i_1].name] = i_1;
            }
        }
    }
    /// <summary>
    /// Tries the cached index first. On a miss or a null slot it rebuilds the table and scans
    /// iconPlanes by name, returning the first match, or null when no icon plane has that name.
    /// </summary>
    public virtual UnityEngine.Renderer GetIcon(string id) {
        UnityEngine.Renderer icon = null;
        if (this.indexTable.Contains(id)) {
            icon = this.iconPlanes[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(this.indexTable[id])];
        }
        // Planes added or renamed since the table was built are still found by this rebuild and
        // scan.
        if (icon == null) {
            this.InitSearchTable();
            int i = 0;
            for (; i < this.iconPlanes.Length; i++) {
                if (this.iconPlanes[i].name == id) {
                    icon = this.iconPlanes[i];
                    break;
                }
            }
        }
        return icon;
    }
    /// <summary>
    /// Only Renderer.enabled changes here. A plane that UseProjectData deactivated for another
    /// language stays hidden.
    /// </summary>
    public virtual void ShowLanguage() {
        int i = 0;
        for (; i < this.languagePlanes.Length; i++) {
            this.languagePlanes[i].enabled = true;
        }
    }
    /// <summary>
    /// The planes keep their GameObject active state. UpdatePlanes counts only enabled renderers,
    /// so on the next layout these planes no longer take a slot.
    /// </summary>
    public virtual void HideLanguage() {
        int i = 0;
        for (; i < this.languagePlanes.Length; i++) {
            this.languagePlanes[i].enabled = false;
        }
    }
    /// <summary>
    /// Puts every plane and the background on one layer. AttachFilterDisplay uses this to match the
    /// layer of the preview it attaches to.
    /// </summary>
    public virtual void SetLayer(int layer) {
        int i = 0;
        for (; i < this.iconPlanes.Length; i++) {
            this.iconPlanes[i].gameObject.layer = layer;
        }
        int i_1 = 0;
        for (; i_1 < this.languagePlanes.Length; i_1++) {
            this.languagePlanes[i_1].gameObject.layer = layer;
        }
        if (this.planeBackground != null) {
            this.planeBackground.gameObject.layer = layer;
        }
    }
    public virtual void Update() {
        if (UnityEngine.Application.isPlaying) {
        }
        // This also runs in edit mode, so changing projectData in the inspector lays the planes
        // out again at once.
        if (this.lastProjectData != this.projectData) {
            this.UseProjectData(this.projectData);
        }
    }
    public virtual void UseProjectData() {
        this.UseProjectData(this.projectData);
    }
    /// <summary>
    /// With data, a plane is active when the data lists its name. Without data, every plane is
    /// hidden in play mode and shown in the editor. Both arrays are then stacked from iconPivot.
    /// </summary>
    public virtual void UseProjectData(RenderPlayerMenuProjectData projectData) {
        int i = 0;
        for (; i < this.iconPlanes.Length; i++) {
            bool active = false;
            if (projectData != null) {
                active = projectData.HasIcon(this.iconPlanes[i].name);
            } else {
                if (UnityEngine.Application.isPlaying) {
                    active = false;
                } else {
                    active = true;
                }
            }
            this.iconPlanes[i].gameObject.SetActive(active);
        }
        int i_1 = 0;
        for (; i_1 < this.languagePlanes.Length; i_1++) {
            bool active_1 = false;
            if (projectData != null) {
                active_1 = projectData.HasLanguage(this.languagePlanes[i_1].name);
            } else {
                if (UnityEngine.Application.isPlaying) {
                    active_1 = false;
                } else {
                    active_1 = true;
                }
            }
            // A language plane stays active only if it passes the test above and also equals the
            // current kGlobals.languageId. Without data in the editor, this leaves only the
            // current language's plane showing.
            this.languagePlanes[i_1].gameObject.SetActive(active_1 ? this.LanguageEquals(kGlobals.languageId, this.languagePlanes[i_1].name) : active_1);
        }
        // Language planes come first in the stacking order, so they sit nearest the pivot and the
        // icon planes follow.
        UnityEngine.Renderer[] planes = new UnityEngine.Renderer[0];
        planes = (UnityEngine.Renderer[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.Renderer), planes, ((System.Array)this.languagePlanes));
        planes = (UnityEngine.Renderer[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.Renderer), planes, ((System.Array)this.iconPlanes));
        this.UpdatePlanes(planes, this.iconPivot);
        // Recorded last, so Update stops reapplying once the layout matches this data.
        this.lastProjectData = projectData;
    }
    /// <summary>
    /// Case-insensitively maps en_us to us and de_at to at, then compares the two strings exactly.
    /// For example, de_AT and at are equal, but DE and de are not. Neither argument may be null,
    /// since ToLower is called on both.
    /// </summary>
    public virtual bool LanguageEquals(string lang1, string lang2) {
        if (lang1.ToLower() == "en_us") {
            lang1 = "us";
        }
        if (lang2.ToLower() == "en_us") {
            lang2 = "us";
        }
        if (lang1.ToLower() == "de_at") {
            lang1 = "at";
        }
        if (lang2.ToLower() == "de_at") {
            lang2 = "at";
        }
        return lang1 == lang2;
    }
    /// <summary>
    /// Each non-null plane is placed at the pivot plus forward times half its own x scale times the
    /// number of counted planes before it, corrected by the display, iconPivot and parent y scales.
    /// For example, with x scale 0.2 and all y scales 1, the first counted plane sits at 0, the
    /// second at 0.1 and the third at 0.2.
    /// </summary>
    public virtual void UpdatePlanes(UnityEngine.Renderer[] planes, UnityEngine.Transform pivot) {
        int activePlanes = 0;
        int i = 0;
        for (; i < planes.Length; i++) {
            if (planes[i] != null) {
                // An uncounted plane gets the same offset as the next counted one, so hidden
                // planes leave no gap. The display must have a parent, because its localScale is
                // read here.
                planes[i].transform.position = pivot.transform.position + pivot.forward * planes[i].transform.localScale.x * 0.5F * activePlanes * this.transform.localScale.y / this.iconPivot.localScale.y * this.transform.parent.localScale.y;
                planes[i].transform.rotation = this.transform.rotation;
                // A plane takes a slot only if its own GameObject is activeSelf and its renderer
                // is enabled. activeSelf ignores whether the parents are active.
                if (planes[i].GetComponent<UnityEngine.Renderer>() != null && planes[i].gameObject.activeSelf && planes[i].GetComponent<UnityEngine.Renderer>().enabled) {
                    activePlanes++;
                }
            }
        }
        // The background shows only while at least one plane takes a slot.
        if (this.planeBackground != null) {
            if (activePlanes > 0) {
                this.planeBackground.enabled = true;
            } else {
                this.planeBackground.enabled = false;
            }
        }
    }
    public virtual void Main() {
    }
}

/// <summary>
/// A copy of one popup item's id and state, kept so the manager can notice a toggle between frames.
/// </summary>
[System.Serializable]
public class Menu3DFilterDisplayManagerPopupMenuState {
    public System.String id;
    public System.Boolean state;
    public Menu3DFilterDisplayManagerPopupMenuState(PopupMenuItemStruct item) {
        this.id = item.id;
        this.state = item.state;
    }
}

[System.Serializable]
public class Menu3DFilterDisplayManager : UnityEngine.MonoBehaviour {
    /// <summary>
    /// Template cloned by CreateNewFilterDisplay. Its parent is where new and detached displays are
    /// kept.
    /// </summary>
    public Menu3DFilterDisplay filterDisplayPrototype;
    public DataFilterPopupMenu dataFilterPopupMenu;
    public Menu3DFilterDisplayManagerPopupMenuState[] dataFilterPopupMenuStates;
    /// <summary>
    /// Pool of displays. An entry whose projectData is null counts as free.
    /// </summary>
    public Menu3DFilterDisplay[] filterDisplays;
    /// <summary>
    /// Recomputed on each UpdateDataFilterPopupMenuStates call: true when at least one popup item
    /// is checked.
    /// </summary>
    private System.Boolean hasFilterOn;
    public Menu3DFilterDisplayManager() {
        this.dataFilterPopupMenuStates = new Menu3DFilterDisplayManagerPopupMenuState[0];
        this.filterDisplays = new Menu3DFilterDisplay[0];
    }
    public virtual void Awake() {
    }
    public virtual void Start() {
    }
    public virtual void Update() {
        // The state copies are rebuilt whenever the number of items changes. When
        // dataFilterPopupMenu is null, there are no items, and neither branch runs.
        if (this.dataFilterPopupMenu != null && this.dataFilterPopupMenuStates.Length != this.dataFilterPopupMenu.items.Length) {
            this.InitDataFilterPopupMenuStates();
        } else if (this.dataFilterPopupMenu != null) {
            this.UpdateDataFilterPopupMenuStates();
        }
    }
    /// <summary>
    /// Rebuilds the copies from the current items and applies no changes on that frame. Any state
    /// an item has at rebuild time becomes the baseline and is not sent to the displays.
    /// </summary>
    public virtual void InitDataFilterPopupMenuStates() {
        this.dataFilterPopupMenuStates = new Menu3DFilterDisplayManagerPopupMenuState[0];
        int i = 0;
        for (; i < this.dataFilterPopupMenu.items.Length; i++) {
            this.dataFilterPopupMenuStates = (Menu3DFilterDisplayManagerPopupMenuState[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Menu3DFilterDisplayManagerPopupMenuState), this.dataFilterPopupMenuStates, new Menu3DFilterDisplayManagerPopupMenuState[] {new Menu3DFilterDisplayManagerPopupMenuState(this.dataFilterPopupMenu.items[i])});
        }
    }
    /// <summary>
    /// Reapplies each display's own data, so the planes are stacked again after icon renderers were
    /// turned on or off.
    /// </summary>
    public virtual void UpdateFilterDisplays() {
        int i = 0;
        for (; i < this.filterDisplays.Length; i++) {
            this.filterDisplays[i].UseProjectData();
        }
    }
    /// <summary>
    /// Icons are found by name on every display, and displays without that icon are skipped. A
    /// disabled icon gives up its slot at the next UpdateFilterDisplays.
    /// </summary>
    public virtual void SetIcon(System.String id, System.Boolean state) {
        int i = 0;
        for (; i < this.filterDisplays.Length; i++) {
            UnityEngine.Renderer icon = this.filterDisplays[i].GetIcon(id);
            if (icon != null) {
                icon.enabled = state;
            }
        }
    }
    /// <summary>
    /// Only the popup item whose id is Language touches language planes. Any other id does nothing
    /// here.
    /// </summary>
    public virtual void SetLanguage(System.String id, System.Boolean state) {
        if (id == "Language") {
            int i = 0;
            for (; i < this.filterDisplays.Length; i++) {
                if (state) {
                    this.filterDisplays[i].ShowLanguage();
                } else {
                    this.filterDisplays[i].HideLanguage();
                }
            }
        }
    }
    public virtual System.Boolean HasFilterOn() {
        return this.hasFilterOn;
    }
    /// <summary>
    /// Compares each item with its copy at the same index, which needs both arrays to be the same
    /// length; Update rebuilds the copies first when they differ. Each changed item is applied, all
    /// displays are laid out again, and its copy is updated, so every toggle is applied once. Three
    /// changes in one frame mean three layouts.
    /// </summary>
    public virtual void UpdateDataFilterPopupMenuStates() {
        this.hasFilterOn = false;
        int i = 0;
        for (; i < this.dataFilterPopupMenu.items.Length; i++) {
            if (this.dataFilterPopupMenu.items[i].state) {
                this.hasFilterOn = true;
            }
            if (this.dataFilterPopupMenu.items[i].state != this.dataFilterPopupMenuStates[i].state) {
                this.SetIcon(this.dataFilterPopupMenu.items[i].id, this.dataFilterPopupMenu.items[i].state);
                this.SetLanguage(this.dataFilterPopupMenu.items[i].id, this.dataFilterPopupMenu.items[i].state);
                this.UpdateFilterDisplays();
                this.dataFilterPopupMenuStates[i].state = this.dataFilterPopupMenu.items[i].state;
            }
        }
    }
    /// <summary>
    /// Hands out the first pooled display with no projectData, or clones a new one when none is
    /// free.
    /// </summary>
    public virtual Menu3DFilterDisplay GetFreeFilterDisplay() {
        int i = 0;
        for (; i < this.filterDisplays.Length; i++) {
            if (this.filterDisplays[i].projectData == null) {
                return this.filterDisplays[i];
            }
        }
        return this.CreateNewFilterDisplay();
    }
    public virtual Menu3DFilterDisplay CreateNewFilterDisplay() {
        // The clone takes the manager's layer and the prototype's parent. Its name is the
        // prototype's name, an underscore and the current pool size, so P becomes P_3 when three
        // displays exist.
        UnityEngine.GameObject go = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(this.filterDisplayPrototype.gameObject);
        go.layer = this.gameObject.layer;
        go.transform.parent = this.filterDisplayPrototype.transform.parent;
        go.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.filterDisplayPrototype.name, "_"), this.filterDisplays.Length);
        Menu3DFilterDisplay display = (Menu3DFilterDisplay)go.GetComponent(typeof(Menu3DFilterDisplay));
        // Added to the pool, so the clone can be handed out again after it is detached.
        this.filterDisplays = (Menu3DFilterDisplay[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Menu3DFilterDisplay), this.filterDisplays, new Menu3DFilterDisplay[] {display});
        return display;
    }
    /// <summary>
    /// Gives the display the preview's layer and parents it under the preview with an identity
    /// local transform. It then assigns the data, which is null when the preview's data is not a
    /// RenderPlayerMenuProjectData, and links the preview back to the display.
    /// </summary>
    public virtual void AttachFilterDisplay(Menu3DImagePreview imageObject, Menu3DFilterDisplay filterDisplay) {
        if (filterDisplay != null && imageObject != null) {
            filterDisplay.SetLayer(imageObject.gameObject.layer);
            filterDisplay.transform.parent = imageObject.transform;
            filterDisplay.transform.localPosition = UnityEngine.Vector3.zero;
            filterDisplay.transform.localRotation = UnityEngine.Quaternion.identity;
            filterDisplay.transform.localScale = UnityEngine.Vector3.one;
            // A non-null value marks the display as taken in the pool. Because it now differs from
            // lastProjectData, the display's own Update lays it out.
            filterDisplay.projectData = imageObject.data as RenderPlayerMenuProjectData;
            imageObject.filterDisplay = filterDisplay;
        }
    }
    /// <summary>
    /// Moves the display back under the prototype's parent and clears its data, which frees it in
    /// the pool. It applies null data at once, so in play mode all its planes are deactivated
    /// before anything else reads them.
    /// </summary>
    public virtual void DeatchFilterDisplay(Menu3DImagePreview imageObject, Menu3DFilterDisplay filterDisplay) {
        if (filterDisplay != null && imageObject != null) {
            filterDisplay.transform.parent = this.filterDisplayPrototype.transform.parent;
            filterDisplay.transform.localPosition = UnityEngine.Vector3.zero;
            filterDisplay.transform.localRotation = UnityEngine.Quaternion.identity;
            filterDisplay.transform.localScale = UnityEngine.Vector3.one;
            filterDisplay.projectData = null;
            filterDisplay.UseProjectData((RenderPlayerMenuProjectData)null);
            imageObject.filterDisplay = null;
        }
    }
    /// <summary>
    /// Only previews whose data is a RenderPlayerMenuProjectData get a display.
    /// </summary>
    public virtual void AttachFilterDisplay(Menu3DImagePreview imageObject) {
        RenderPlayerMenuProjectData projectData = imageObject.data as RenderPlayerMenuProjectData;
        if (projectData != null) {
            this.AttachFilterDisplay(imageObject, this.GetFreeFilterDisplay());
        }
    }
    /// <summary>
    /// Uses the display recorded on the preview. If that is null, the inner call does nothing.
    /// </summary>
    public virtual void DeatchFilterDisplay(Menu3DImagePreview imageObject) {
        RenderPlayerMenuProjectData projectData = imageObject.data as RenderPlayerMenuProjectData;
        if (projectData != null) {
            this.DeatchFilterDisplay(imageObject, imageObject.filterDisplay);
        }
    }
    /// <summary>
    /// Refreshes every display for the current kGlobals.languageId through the same path as a
    /// language change.
    /// </summary>
    public virtual void OnReady() {
        this.OnLanguageChanged(new object[] {kGlobals.languageId, k.data.languageId, null});
    }
    /// <summary>
    /// Reapplying each display's data checks the language planes again against the current
    /// kGlobals.languageId.
    /// </summary>
    public virtual void OnLanguageChanged(System.Object[] @params) {
        int i = 0;
        for (; i < this.filterDisplays.Length; i++) {
            this.filterDisplays[i].UseProjectData();
        }
    }
}

/// <summary>
/// Setting evaluate runs one search evaluation. This happens on the next Update, which the manager
/// calls only in play mode.
/// </summary>
[System.Serializable]
public class Menu3DFilterManagerSearch {
    public Menu3DSearch search;
    public System.Boolean evaluate;
    [UnityEngine.HideInInspector()]
    public Menu3DFilterManager manager;
    public Menu3DFilterManagerSearch() {
    }
    public virtual void Update() {
        if (this.evaluate) {
            if (this.manager != null) {
                this.manager.EvaluateSearch(this);
            }
            // The flag is cleared even when no manager is set, so the request is dropped rather
            // than kept.
            this.evaluate = false;
        }
    }
    public virtual void SetManager(Menu3DFilterManager _manager) {
        this.manager = _manager;
    }
}

/// <summary>
/// Eight category toggles and an operator. Setting evaluate asks the manager to recompute which
/// image objects are visible.
/// </summary>
[System.Serializable]
public class Menu3DFilterManagerIconCombination {
    public Menu3DFilterManagerIconCombinationOperator @operator;
    public System.Boolean narranim;
    public System.Boolean animation;
    public System.Boolean narration;
    public System.Boolean othergame;
    public System.Boolean quizgame;
    public System.Boolean walking;
    public System.Boolean dragdrop;
    public System.Boolean timeline;
    public System.Boolean evaluate;
    [UnityEngine.HideInInspector()]
    public Menu3DFilterManager manager;
    public Menu3DFilterManagerIconCombination() {
        this.@operator = Menu3DFilterManagerIconCombinationOperator.Or;
    }
    public virtual void Update() {
        if (this.evaluate) {
            if (this.manager != null) {
                this.manager.EvaluateCombination(this);
            }
            this.evaluate = false;
        }
    }
    /// <summary>
    /// Copies each popup item's state into the field whose id matches exactly, with case counting.
    /// Unknown ids are ignored, a field with no matching item keeps its value, and a repeated id
    /// takes its last state.
    /// </summary>
    public virtual void Setup(PopupMenuItemStruct[] items) {
        int i = 0;
        for (; i < items.Length; i++) {
            if (items[i].id == "Narranim") {
                this.narranim = items[i].state;
            } else {
                if (items[i].id == "Animation") {
                    this.animation = items[i].state;
                } else {
                    if (items[i].id == "Narration") {
                        this.narration = items[i].state;
                    } else {
                        if (items[i].id == "Othergame") {
                            this.othergame = items[i].state;
                        } else {
                            if (items[i].id == "Quizgame") {
                                this.quizgame = items[i].state;
                            } else {
                                if (items[i].id == "Dragdrop") {
                                    this.dragdrop = items[i].state;
                                } else {
                                    if (items[i].id == "Timeline") {
                                        this.timeline = items[i].state;
                                    } else {
                                        if (items[i].id == "Walking") {
                                            this.walking = items[i].state;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    public virtual void SetManager(Menu3DFilterManager _manager) {
        this.manager = _manager;
    }
}

/// <summary>
/// Holds one category's image objects and a state set in the inspector. The manager calls Update
/// only when state differs from lastState.
/// </summary>
[System.Serializable]
public class Menu3DFilterManagerVisibilityData {
    public System.String name;
    public Menu3DImageBase[] imageObjects;
    public Menu3DFilterManagerVisibilityState state;
    [UnityEngine.HideInInspector()]
    public Menu3DFilterManager manager;
    [UnityEngine.HideInInspector()]
    public Menu3DFilterManagerVisibilityState lastState;
    public Menu3DFilterManagerVisibilityData(Menu3DImageBase[] _imageObjects, System.String _name) {
        this.name = System.String.Empty;
        this.imageObjects = new Menu3DImageBase[0];
        this.name = _name;
        this.imageObjects = _imageObjects;
    }
    public virtual void SetManager(Menu3DFilterManager _manager) {
        this.manager = _manager;
    }
    /// <summary>
    /// Only Visible and Hidden change visibility. Any other state still refreshes the rows and is
    /// recorded, so each change runs once.
    /// </summary>
    public virtual void Update() {
        if (this.state == Menu3DFilterManagerVisibilityState.Visible) {
            this.SetVisibility(true);
        }
        if (this.state == Menu3DFilterManagerVisibilityState.Hidden) {
            this.SetVisibility(false);
        }
        this.UpdateAssociatedRows();
        this.lastState = this.state;
    }
    public virtual void UpdateAssociatedRows() {
        if (this.manager != null) {
            this.manager.UpdateAssociatedRows();
        }
    }
    public virtual void SetVisibility(System.Boolean visible) {
        if (this.manager != null) {
            this.manager.SetVisibility(this.imageObjects, visible);
        }
    }
}

/// <summary>
/// Works out which wall image objects are hidden. It uses category toggles, search results or
/// per-category entries, and applies the result by setting hidden flags and refreshing the rows.
/// </summary>
[System.Serializable]
[UnityEngine.ExecuteInEditMode()]
public class Menu3DFilterManager : UnityEngine.MonoBehaviour {
    /// <summary>
    /// Every evaluation collects the image objects from this wall's rows and does nothing while it
    /// is null.
    /// </summary>
    public Menu3DWall wall;
    public Menu3DFilterManagerIconCombination combination;
    public Menu3DFilterManagerSearch searchResult;
    /// <summary>
    /// One entry per manager icon, filled by InitializeFilterData. EvaluateCombination looks
    /// entries up by name.
    /// </summary>
    public Menu3DFilterManagerVisibilityData[] visibilityData;
    /// <summary>
    /// The outcome of the last evaluation. A search or combination run replaces both arrays.
    /// </summary>
    public Menu3DImageBase[] visibleImageObjects;
    public Menu3DImageBase[] hiddenImageObjects;
    /// <summary>
    /// Consumed in Update even in edit mode, then cleared, so each time it is set the filter data
    /// is built once.
    /// </summary>
    public System.Boolean initializeFilterData;
    [UnityEngine.HideInInspector()]
    public Menu3DManager manager;
    public Menu3DFilterManager() {
        this.combination = new Menu3DFilterManagerIconCombination();
        this.searchResult = new Menu3DFilterManagerSearch();
        this.visibilityData = new Menu3DFilterManagerVisibilityData[0];
        this.visibleImageObjects = new Menu3DImageBase[0];
        this.hiddenImageObjects = new Menu3DImageBase[0];
    }
    /// <summary>
    /// Back-references are wired before anything else. EvaluateCombination and InitializeFilterData
    /// read manager.icons, so a Menu3DManager must be found here.
    /// </summary>
    public virtual void Awake() {
        this.SetManager();
        this.manager = (Menu3DManager)UnityEngine.Object.FindObjectOfType(typeof(Menu3DManager));
        if (UnityEngine.Application.isPlaying) {
        }
    }
    public virtual void SetManager() {
        this.combination.SetManager(this);
        this.searchResult.SetManager(this);
        int i = 0;
        for (; i < this.visibilityData.Length; i++) {
            this.visibilityData[i].SetManager(this);
        }
    }
    /// <summary>
    /// Returns the first entry's own array when its name matches exactly, or an empty array, so a
    /// category with no entry adds nothing.
    /// </summary>
    public virtual Menu3DImageBase[] GetVisibilityDataImageObjects(System.String name) {
        int i = 0;
        for (; i < this.visibilityData.Length; i++) {
            if (this.visibilityData[i].name == name) {
                return this.visibilityData[i].imageObjects;
            }
        }
        return new Menu3DImageBase[0];
    }
    /// <summary>
    /// Intersection by reference that keeps set1's order and repeats. For example, [A,B,C] and
    /// [C,A] give [A,C].
    /// </summary>
    public virtual Menu3DImageBase[] GetSegment(Menu3DImageBase[] set1, Menu3DImageBase[] set2) {
        Menu3DImageBase[] result = new Menu3DImageBase[0];
        int i = 0;
        for (; i < set1.Length; i++) {
            if (this.IsImageBaseInArray(set1[i], set2)) {
                result = (Menu3DImageBase[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Menu3DImageBase), result, new Menu3DImageBase[] {set1[i]});
            }
        }
        return result;
    }
    /// <summary>
    /// set1 minus set2, in set1's order. For example, [A,B,C] minus [C] gives [A,B].
    /// </summary>
    public virtual Menu3DImageBase[] GetDivision(Menu3DImageBase[] set1, Menu3DImageBase[] set2) {
        Menu3DImageBase[] result = new Menu3DImageBase[0];
        int i = 0;
        for (; i < set1.Length; i++) {
            if (!this.IsImageBaseInArray(set1[i], set2)) {
                result = (Menu3DImageBase[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Menu3DImageBase), result, new Menu3DImageBase[] {set1[i]});
            }
        }
        return result;
    }
    /// <summary>
    /// set1, then set2, skipping anything already added, repeats inside set1 included. For example,
    /// [A,A,B] with [B,C] gives [A,B,C].
    /// </summary>
    public virtual Menu3DImageBase[] GetUnion(Menu3DImageBase[] set1, Menu3DImageBase[] set2) {
        Menu3DImageBase[] result = new Menu3DImageBase[0];
        int i = 0;
        for (; i < set1.Length; i++) {
            if (!this.IsImageBaseInArray(set1[i], result)) {
                result = (Menu3DImageBase[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Menu3DImageBase), result, new Menu3DImageBase[] {set1[i]});
            }
        }
        int i_1 = 0;
        for (; i_1 < set2.Length; i_1++) {
            if (!this.IsImageBaseInArray(set2[i_1], result)) {
                result = (Menu3DImageBase[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Menu3DImageBase), result, new Menu3DImageBase[] {set2[i_1]});
            }
        }
        return result;
    }
    /// <summary>
    /// A linear scan using ==, so each of the set operations above grows with the product of the
    /// two array sizes.
    /// </summary>
    public virtual System.Boolean IsImageBaseInArray(Menu3DImageBase imageBase, Menu3DImageBase[] array) {
        int i = 0;
        for (; i < array.Length; i++) {
            if (array[i] == imageBase) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// For an And combination, EvaluateCombination passes the first selected category with Or, so
    /// the intersection starts from that category's set, not from the empty one. An operator other
    /// than Or or And leaves the set unchanged.
    /// </summary>
    public virtual Menu3DImageBase[] CombineImageObjects(Menu3DImageBase[] combinedImageObjects, Menu3DImageBase[] correspondingImageObjects, Menu3DFilterManagerIconCombinationOperator @operator) {
        if (@operator == Menu3DFilterManagerIconCombinationOperator.Or) {
            combinedImageObjects = this.GetUnion(combinedImageObjects, correspondingImageObjects);
        } else {
            if (@operator == Menu3DFilterManagerIconCombinationOperator.And) {
                combinedImageObjects = this.GetSegment(combinedImageObjects, correspondingImageObjects);
            }
        }
        return combinedImageObjects;
    }
    /// <summary>
    /// Visible objects are the wall objects whose element's GameObject matches a search result, in
    /// result order. Results not on the wall are dropped, and every other wall object becomes
    /// hidden.
    /// </summary>
    public virtual void EvaluateSearch(Menu3DFilterManagerSearch search) {
        if (this.searchResult != null && this.searchResult.search != null && this.wall != null) {
            this.visibleImageObjects = new Menu3DImageBase[0];
            this.hiddenImageObjects = new Menu3DImageBase[0];
            Menu3DImageBase[] allImageObjects = new Menu3DImageBase[0];
            int i = 0;
            for (; i < this.wall.rows.Length; i++) {
                allImageObjects = (Menu3DImageBase[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Menu3DImageBase), allImageObjects, this.wall.rows[i].imageObjects);
            }
            Menu3DImageBase[] searchResultImageObjects = new Menu3DImageBase[0];
            int i_1 = 0;
            for (; i_1 < this.searchResult.search.searchResults.Length; i_1++) {
                int j = 0;
                for (; j < allImageObjects.Length; j++) {
                    // The break means each search result adds at most one image object.
                    if (allImageObjects[j].element.gameObject == this.searchResult.search.searchResults[i_1].gameObject) {
                        searchResultImageObjects = (Menu3DImageBase[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Menu3DImageBase), searchResultImageObjects, new Menu3DImageBase[] {allImageObjects[j]});
                        break;
                    }
                }
            }
            this.visibleImageObjects = searchResultImageObjects;
            this.hiddenImageObjects = this.GetDivision(allImageObjects, searchResultImageObjects);
            this.SetVisibility(this.visibleImageObjects, true);
            this.SetVisibility(this.hiddenImageObjects, false);
            this.UpdateAssociatedRows();
        }
    }
    public virtual void ApplyDataFilter(System.String itemId, System.Boolean itemState) {
    }
    /// <summary>
    /// Categories are combined in a fixed order. For example, under And with Narranim {A,B,C},
    /// Animation {B,C,D} and Walking {C,E} selected, the steps give [A,B,C], then [B,C], then [C].
    /// Under Or the same steps give [A,B,C,D,E].
    /// </summary>
    public virtual void EvaluateCombination(Menu3DFilterManagerIconCombination combination) {
        if (this.wall != null) {
            this.visibleImageObjects = new Menu3DImageBase[0];
            this.hiddenImageObjects = new Menu3DImageBase[0];
            Menu3DImageBase[] allImageObjects = new Menu3DImageBase[0];
            Menu3DImageBase[] correspondingImageObjects = new Menu3DImageBase[0];
            Menu3DImageBase[] combinedCorrespondingImageObjects = new Menu3DImageBase[0];
            // Each category's set is fetched whether or not it is selected; only a selected one
            // takes part in the combination.
            correspondingImageObjects = this.GetVisibilityDataImageObjects("Narranim");
            int count = 0;
            // The first selected category is taken with Or when the operator is And, so the intersection
            // starts from that category's set, not from the empty one.
            Menu3DFilterManagerIconCombinationOperator firstOperator = combination.@operator == Menu3DFilterManagerIconCombinationOperator.And ? Menu3DFilterManagerIconCombinationOperator.Or : combination.@operator;
            if (combination.narranim) {
                count++;
                combinedCorrespondingImageObjects = this.CombineImageObjects(combinedCorrespondingImageObjects, correspondingImageObjects, count == 1 ? firstOperator : combination.@operator);
            }
            correspondingImageObjects = this.GetVisibilityDataImageObjects("Animation");
            if (combination.animation) {
                count++;
                combinedCorrespondingImageObjects = this.CombineImageObjects(combinedCorrespondingImageObjects, correspondingImageObjects, count == 1 ? firstOperator : combination.@operator);
            }
            correspondingImageObjects = this.GetVisibilityDataImageObjects("Narration");
            if (combination.narration) {
                count++;
                combinedCorrespondingImageObjects = this.CombineImageObjects(combinedCorrespondingImageObjects, correspondingImageObjects, count == 1 ? firstOperator : combination.@operator);
            }
            correspondingImageObjects = this.GetVisibilityDataImageObjects("Othergame");
            if (combination.othergame) {
                count++;
                combinedCorrespondingImageObjects = this.CombineImageObjects(combinedCorrespondingImageObjects, correspondingImageObjects, count == 1 ? firstOperator : combination.@operator);
            }
            correspondingImageObjects = this.GetVisibilityDataImageObjects("Quizgame");
            if (combination.quizgame) {
                count++;
                combinedCorrespondingImageObjects = this.CombineImageObjects(combinedCorrespondingImageObjects, correspondingImageObjects, count == 1 ? firstOperator : combination.@operator);
            }
            correspondingImageObjects = this.GetVisibilityDataImageObjects("Walking");
            if (combination.walking) {
                count++;
                combinedCorrespondingImageObjects = this.CombineImageObjects(combinedCorrespondingImageObjects, correspondingImageObjects, count == 1 ? firstOperator : combination.@operator);
            }
            correspondingImageObjects = this.GetVisibilityDataImageObjects("Dragdrop");
            if (combination.dragdrop) {
                count++;
                combinedCorrespondingImageObjects = this.CombineImageObjects(combinedCorrespondingImageObjects, correspondingImageObjects, count == 1 ? firstOperator : combination.@operator);
            }
            correspondingImageObjects = this.GetVisibilityDataImageObjects("Timeline");
            if (combination.timeline) {
                count++;
                combinedCorrespondingImageObjects = this.CombineImageObjects(combinedCorrespondingImageObjects, correspondingImageObjects, count == 1 ? firstOperator : combination.@operator);
            }
            int i = 0;
            for (; i < this.wall.rows.Length; i++) {
                allImageObjects = (Menu3DImageBase[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Menu3DImageBase), allImageObjects, this.wall.rows[i].imageObjects);
            }
            // Selecting nothing, or as many categories as manager.icons has entries, shows every
            // object and leaves hidden empty. With eight icons and all eight toggled, everything
            // shows even under And.
            if (count == 0 || count == this.manager.icons.Length) {
                this.visibleImageObjects = allImageObjects;
            } else {
                this.visibleImageObjects = combinedCorrespondingImageObjects;
                this.hiddenImageObjects = this.GetDivision(allImageObjects, combinedCorrespondingImageObjects);
            }
            this.SetVisibility(this.visibleImageObjects, true);
            this.SetVisibility(this.hiddenImageObjects, false);
            this.UpdateAssociatedRows();
        }
    }
    /// <summary>
    /// This sets only the hidden flag. The rows apply it in UpdateImageObjects, so
    /// UpdateAssociatedRows has to follow.
    /// </summary>
    public virtual void SetVisibility(Menu3DImageBase[] imageObjects, System.Boolean visible) {
        int i = 0;
        for (; i < imageObjects.Length; i++) {
            imageObjects[i].hidden = !visible;
        }
    }
    /// <summary>
    /// Only entries whose state changed since their last Update are applied.
    /// </summary>
    public virtual void UpdateVisibilityData() {
        int i = 0;
        for (; i < this.visibilityData.Length; i++) {
            if (this.visibilityData[i].state != this.visibilityData[i].lastState) {
                this.visibilityData[i].Update();
            }
        }
    }
    /// <summary>
    /// For each manager icon, collects the wall objects whose element is a Menu3DScene listing that
    /// icon's id. Elements that are not scenes never join any category. Any earlier entries are
    /// replaced.
    /// </summary>
    public virtual void InitializeFilterData() {
        if (this.manager != null && this.wall != null) {
            this.visibilityData = new Menu3DFilterManagerVisibilityData[0];
            int i = 0;
            for (; i < this.manager.icons.Length; i++) {
                System.String id = System.String.Empty;
                Menu3DImageBase[] sceneImageObjects = new Menu3DImageBase[0];
                id = this.manager.icons[i].id;
                int j = 0;
                for (; j < this.wall.rows.Length; j++) {
                    int k = 0;
                    for (; k < this.wall.rows[j].imageObjects.Length; k++) {
                        System.Boolean found = false;
                        Menu3DScene scene = this.wall.rows[j].imageObjects[k].element as Menu3DScene;
                        if (scene != null) {
                            int l = 0;
                            for (; l < scene.icons.Length; l++) {
                                if (scene.icons[l].id == this.manager.icons[i].id) {
                                    found = true;
                                    break;
                                }
                            }
                            if (found) {
                                sceneImageObjects = (Menu3DImageBase[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Menu3DImageBase), sceneImageObjects, new Menu3DImageBase[] {this.wall.rows[j].imageObjects[k]});
                            }
                        }
                    }
                }
                // New entries start with no manager until SetManager runs again, and their
                // SetVisibility does nothing until then.
                Menu3DFilterManagerVisibilityData visibilityData = new Menu3DFilterManagerVisibilityData(sceneImageObjects, id);
                this.visibilityData = (Menu3DFilterManagerVisibilityData[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Menu3DFilterManagerVisibilityData), this.visibilityData, new Menu3DFilterManagerVisibilityData[] {visibilityData});
            }
        }
    }
    /// <summary>
    /// Asks each row to refresh its image objects, so the hidden flags set above take effect.
    /// </summary>
    public virtual void UpdateAssociatedRows() {
        if (this.wall != null) {
            int i = 0;
            for (; i < this.wall.rows.Length; i++) {
                this.wall.rows[i].UpdateImageObjects();
            }
        }
    }
    /// <summary>
    /// Evaluations run only in play mode, in this order: changed visibility entries, then the
    /// combination, then the search. If both evaluate flags are set in one frame, the search runs
    /// last and its result stands.
    /// </summary>
    public virtual void Update() {
        if (UnityEngine.Application.isPlaying) {
            this.UpdateVisibilityData();
            this.combination.Update();
            this.searchResult.Update();
        }
        if (this.initializeFilterData) {
            this.InitializeFilterData();
            this.initializeFilterData = false;
        }
    }
    public virtual void Main() {
    }
}
