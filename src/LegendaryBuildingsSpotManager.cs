[System.Serializable]
[UnityEngine.ExecuteInEditMode]
public partial class LegendaryBuildingsSpotManager : UnityEngine.MonoBehaviour {
    /// <summary>
    /// Filled from spotParent's children in Awake when it is left empty.
    /// </summary>
    public LegendaryBuildingsSpotData[] spots = new LegendaryBuildingsSpotData[0];

    /// <summary>
    /// The exact child name Awake matches when collecting spots.
    /// </summary>
    public string spotName = "jelolo_plane";

    public UnityEngine.Transform spotParent;

    public UnityEngine.Transform axisReference;

    public float radius = 1f;

    /// <summary>
    /// The number of arc points, read only in Awake.
    /// </summary>
    public int segmentCount = 24;

    public UnityEngine.Vector3[] arcPoints = new UnityEngine.Vector3[0];

    public float minimumScale = 0.15f;

    public float maximumScale = 0.4f;

    /// <summary>
    /// Maps the zoom fraction, 0 to 1, to the spotScale multiplier.
    /// </summary>
    public UnityEngine.AnimationCurve cameraZoomSpotScaleCurve = new UnityEngine.AnimationCurve();

    public float spotScale = 1f;

    public float spotScaleLerpSpeed = 10f;

    /// <summary>
    /// Positions mapped to spot indices, sorted by desiredX. Built at play start when it is empty.
    /// </summary>
    public int[] spotOrder = new int[0];

    /// <summary>
    /// Starts at 0, the same as spotIndex, so no orbit jump happens until the index changes or
    /// ResetLastSpotIndex runs.
    /// </summary>
    protected int lastSpotIndex;

    protected float minimumDistance;

    protected float currentDistance;

    protected kCameraControl currentCamera;

    protected kCameraOrbit cameraOrbit;

    protected int lastClosestSpotIndex = -1;

    protected int closestSpotIndex = -1;

    protected int lastSelectedSpotIndex = -1;

    /// <summary>
    /// Stays -1 until a click or a step selects a spot.
    /// </summary>
    protected int selectedSpotIndex = -1;

    protected int closestArcPointIndex = -1;

    protected UnityEngine.RaycastHit hit;

    protected UnityEngine.RaycastHit[] hits;

    protected UnityEngine.Vector3 surfacePoint;

    protected UnityEngine.Vector3 surfaceClickPoint;

    protected bool surfaceClick;

    public UnityEngine.Animation bookPageAnimation;

    public UnityEngine.Animation bookObjectAnimation;

    public UnityEngine.AnimationClip bookEnlarge;

    public UnityEngine.AnimationClip bookShrink;

    protected bool waitingForShrinking;

    protected bool playPageAnim;

    protected bool pageTurning;

    public float cameraOrbitEulerAnglesX;

    public float absOrbitMaximumY;

    public float absOrbitMinimumY;

    public UnityEngine.Transform zoomTarget;

    public PathCurve zoomTargetCurve;

    public float zoomTargetInterpolation;

    public UnityEngine.SkinnedMeshRenderer fromPageA;

    public UnityEngine.SkinnedMeshRenderer fromPageB;

    public UnityEngine.SkinnedMeshRenderer toPageA;

    public UnityEngine.SkinnedMeshRenderer toPageB;

    public kModifiedInput inputCamera;

    public UnityEngine.Camera modifiedInputCamera;

    public UnityEngine.Collider globeCollider;

    public bool stepBack;

    public bool stepForward;

    /// <summary>
    /// A position in spotOrder, not a spot index.
    /// </summary>
    public int spotIndex;

    /// <summary>
    /// Once true, UpdateDistance takes the closest spot from spotOrder instead of from distance.
    /// </summary>
    public bool selectSpotBySteps;

    /// <summary>
    /// Rebuilt in Awake and keyed by bookObject name.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, int> windowDataIndexTable;

    public TemplateEventSetButtonCorner setButtonCorner;

    public TemplateEventSetButtonCorner setButtonCornerHide;

    public TemplateEventSetButtonCorner setButtonCornerShow;

    public TemplateEventSetVisibility setBookColliderShow;

    public TemplateEventSetVisibility setBookColliderHide;

    public kCameraControl globeCamera;

    public kCameraControl bookCamera;

    public TemplateEvent bookCameraTemplateEventIn;

    public TemplateEvent bookCameraTemplateEventOut;

    private WindowData windowData;

    // Constructors

    public LegendaryBuildingsSpotManager() {
    }
}
