/// <summary>
/// Declares the shared enumerations that other components use to pick modes, states, styles and
/// categories. Every member has an explicit integer value, numbered from 0 upward with no gaps, and
/// none of the enums carries the Flags attribute. A C# enum's default value is the member equal to
/// 0, so a new field or array element of any of these types starts at its first listed member,
/// which is not always a None or neutral choice. Any integer can be cast to one of these types, so
/// code that reads them cannot assume the value is one of the declared members.
/// </summary>
[System.Serializable()]
public enum AccessType
{
    /// <summary>
    /// gift is the 0 member, so an AccessType that was never assigned reads as gift, not forbidden.
    /// </summary>
    gift = 0,
    limited = 1,
    premium = 2,
    forbidden = 3,
}

[System.Serializable()]
public enum ActionType
{
    /// <summary>
    /// None is 3 here, not 0, so a default ActionType is In; code that needs no action must assign
    /// None explicitly.
    /// </summary>
    In = 0,
    Out = 1,
    Toggle = 2,
    None = 3,
}

[System.Serializable()]
public enum AdvertisementType
{
    none = 0,
    guest = 1,
    user = 2,
    premium = 3,
}

[System.Serializable()]
public enum AnimDirection
{
    /// <summary>
    /// The four directions take 0 to 3 and None comes last at 4, so a default AnimDirection points
    /// Left.
    /// </summary>
    Left = 0,
    Right = 1,
    Up = 2,
    Down = 3,
    None = 4,
}

[System.Serializable()]
public enum AnimType
{
    /// <summary>
    /// None is 2, the last member, so a default AnimType is Float rather than None.
    /// </summary>
    Float = 0,
    Fade = 1,
    None = 2,
}

[System.Serializable()]
public enum AnimateAnimatorParameterType
{
    Float = 0,
    Int = 1,
    Bool = 2,
    Trigger = 3,
}

[System.Serializable()]
public enum AnimatedCameraFollowMethod
{
    Update = 0,
    Animation = 1,
}

[System.Serializable()]
public enum AnimationDummyConversionMode
{
    Default = 0,
    RendererToAlpha = 1,
}

[System.Serializable()]
public enum AnimationFreezeMode
{
    None = 0,
    Hint = 1,
}

[System.Serializable()]
public enum AnimationType
{
    /// <summary>
    /// The @ prefix lets the C# keyword float serve as a member name; the member is still named
    /// float, for example in its ToString result.
    /// </summary>
    @float = 0,
    fade = 1,
}

[System.Serializable()]
public enum ApplicationQuitEvent
{
    ToolBarExitButton = 0,
    EscapeKeyCode = 1,
    QuitDialogWindowYes = 2,
}

[System.Serializable()]
public enum AssetBundleType
{
    None = 0,
    ProjectBundleMain = 1,
    ProjectBundleText = 2,
    ProjectBundleNarr = 3,
    ProjectAsset = 4,
    CustomSetup = 5,
}

[System.Serializable()]
public enum BaseObjectType
{
    Text = 0,
    Image = 1,
    Object = 2,
}

[System.Serializable()]
public enum BattleTitleFadeState
{
    /// <summary>
    /// This has the same layout as FadingState, GUIFadingState and CornerCameraFadeState (None 0,
    /// FadingIn 1, FadingOut 2). They are still distinct types, so passing one where another is
    /// expected needs an explicit cast, which keeps the integer value.
    /// </summary>
    None = 0,
    FadingIn = 1,
    FadingOut = 2,
}

[System.Serializable()]
public enum BezierCurveStructRotationType
{
    None = 0,
    RotateAnchors = 1,
    RotateNormals = 2,
}

[System.Serializable()]
public enum BlueprintDifficulty
{
    Konnyu = 0,
    Kozepes = 1,
    Nehez = 2,
}

[System.Serializable()]
public enum BlueprintGameType
{
    None = 0,
    Game = 1,
}

[System.Serializable()]
public enum ButtonNextAlign
{
    Bottom = 0,
    Side = 1,
}

[System.Serializable()]
public enum ButtonValue
{
    positive = 0,
    negative = 1,
    neutral = 2,
    custom = 3,
}

[System.Serializable()]
public enum CameraChangeMethod
{
    Switch = 0,
    Match = 1,
    Other = 2,
}

[System.Serializable()]
public enum CameraFaderRenderMode
{
    Undefined = 0,
    Passive = 1,
    Active = 2,
}

[System.Serializable()]
public enum CameraFlag
{
    /// <summary>
    /// The values run 0 to 6 rather than powers of two, so they cannot be combined with bitwise OR:
    /// ContinuousUpdate | SwitchOnly gives 3, which is PositionZoomable.
    /// </summary>
    Animated = 0,
    ContinuousUpdate = 1,
    SwitchOnly = 2,
    PositionZoomable = 3,
    FieldOfViewZoomable = 4,
    OrthographicZoomable = 5,
    JoystickNavigated = 6,
}

[System.Serializable()]
public enum CameraLinkManagerSwitchType
{
    Match = 0,
    LinearMatch = 1,
    ReverseMatch = 2,
    SolidColorFade = 3,
    ViewFade = 4,
    TextureFade = 5,
}

[System.Serializable()]
public enum CameraModes
{
    Controllable = 0,
    Fixed = 1,
    Freeview = 2,
    Animated = 3,
    Walking = 4,
    ThirdPerson = 5,
    Surface = 6,
}

[System.Serializable()]
public enum CameraOrbitZoomSpeedModifierType
{
    None = 0,
    ZoomingIn = 1,
    ZoomingOut = 2,
    /// <summary>
    /// Both is 3, which equals ZoomingIn | ZoomingOut (1 | 2), so a bitwise test such as (value
    /// &amp; ZoomingIn) != 0 is true for ZoomingIn and for Both.
    /// </summary>
    Both = 3,
}

[System.Serializable()]
public enum CameraViewChangeTargetActivationType
{
    /// <summary>
    /// ZoomingIn is 0 here but 1 in CameraOrbitZoomSpeedModifierType, so an integer cast between
    /// the two types does not keep the meaning.
    /// </summary>
    ZoomingIn = 0,
    ZoomingOut = 1,
}

[System.Serializable()]
public enum CameraViewScreenType
{
    Minimum = 0,
    Current = 1,
    Maximum = 2,
}

[System.Serializable()]
public enum CameraViewStructType
{
    Landscape = 0,
    Portrait = 1,
}

[System.Serializable()]
public enum CarState
{
    /// <summary>
    /// Zero is the default CarState.
    /// </summary>
    Zero = 0,
    Down = 1,
    Up = 2,
    Ready = 3,
    Go = 4,
}

[System.Serializable()]
public enum CatType
{
    /// <summary>
    /// There are nineteen members numbered 0 to 18, and None is the default.
    /// </summary>
    None = 0,
    NEW = 1,
    FOL = 2,
    KEM = 3,
    BIO = 4,
    MAT = 5,
    FIZ = 6,
    TCH = 7,
    TOR = 8,
    VIZ = 9,
    FAV = 10,
    ALL = 11,
    MOZ = 12,
    TER = 13,
    ENK = 14,
    ANY = 15,
    REC = 16,
    SUG = 17,
    OFF = 18,
}

[System.Serializable()]
public enum ClickHandlerButtonState
{
    None = 0,
    Click = 1,
    Drag = 2,
}

[System.Serializable()]
public enum ClickedButton
{
    Left = 0,
    Right = 1,
    Middle = 2,
    Touch = 3,
}

[System.Serializable()]
public enum ClipPlaneInterpolation
{
    MinMax = 0,
    Lerp = 1,
}

[System.Serializable()]
public enum ColliderGridManagerLightMode
{
    Directonal = 0,
    Point = 1,
}

[System.Serializable()]
public enum ColliderPlace
{
    Transforms = 0,
    Renderers = 1,
}

[System.Serializable()]
public enum ColliderType
{
    Sphere = 0,
    Box = 1,
}

[System.Serializable()]
public enum CollisionEventType
{
    Enter = 0,
    Exit = 1,
    /// <summary>
    /// Both is 2 and Enter is 0, so Both is not a bitwise union here: Enter | Exit is 1, which is
    /// Exit.
    /// </summary>
    Both = 2,
}

[System.Serializable()]
public enum ConfigType
{
    /// <summary>
    /// This is the only member, so every default ConfigType holds it.
    /// </summary>
    NarrationPhaseManager = 0,
}

[System.Serializable()]
public enum ControlBarState
{
    /// <summary>
    /// None (0) and Closed (4) are separate values, so a bar that was never set is not reported as
    /// Closed.
    /// </summary>
    None = 0,
    Opening = 1,
    Opened = 2,
    Closing = 3,
    Closed = 4,
    Changing = 5,
}

[System.Serializable()]
public enum ControlButtonImageStyle
{
    None = 0,
    Normal = 1,
    Separated = 2,
}

[System.Serializable()]
public enum ControlButtonStyle
{
    None = 0,
    NarrAnim = 1,
    Narration = 2,
    Animation = 3,
    QuizGame = 4,
    OtherGame = 5,
    Timeline = 6,
    Walking = 7,
    Globe = 8,
    Related = 9,
    Custom = 10,
}

[System.Serializable()]
public enum ControlButtonType
{
    None = 0,
    Button = 1,
    ButtonFixed = 2,
    ButtonStretched = 3,
    Separator = 4,
    Image = 5,
}

[System.Serializable()]
public enum ControlIconStyle
{
    None = 0,
    Image = 1,
    Info = 2,
    Map = 3,
    Table = 4,
    Layer = 5,
    Cut = 6,
    DataFilter = 7,
    Search = 8,
    AddTask = 9,
    GiveTask = 10,
    VR = 11,
    Custom = 12,
}

[System.Serializable()]
public enum ControlSeparatorStyle
{
    None = 0,
    Space = 1,
    Line = 2,
}

[System.Serializable()]
public enum CornerCameraFade
{
    None = 0,
    In = 1,
    Out = 2,
    InAndOut = 3,
}

[System.Serializable()]
public enum CornerCameraFadeState
{
    None = 0,
    FadingIn = 1,
    FadingOut = 2,
}

[System.Serializable()]
public enum CornerCameraTextureLayerUsage
{
    FirstSeenLayer = 0,
    SpecificLayer = 1,
}

[System.Serializable()]
public enum DataAccessMode
{
    /// <summary>
    /// NoData is 0, so a default DataAccessMode selects neither Internal nor External.
    /// </summary>
    NoData = 0,
    Internal = 1,
    External = 2,
}

[System.Serializable()]
public enum DataLoadingState
{
    /// <summary>
    /// The members are numbered 0 to 11 in the listed order, with Timeout and Error placed after
    /// Done. A comparison such as state &gt;= Done would therefore also be true for Timeout and
    /// Error.
    /// </summary>
    None = 0,
    Service = 1,
    Dbinit = 2,
    DataXML = 3,
    DbinitLang = 4,
    ServiceLang = 5,
    DataXMLLang = 6,
    Flags = 7,
    Testing = 8,
    Done = 9,
    Timeout = 10,
    Error = 11,
}

[System.Serializable()]
public enum DataType
{
    Json = 0,
    XML = 1,
}

[System.Serializable()]
public enum DialogStyle
{
    elnono = 0,
    android = 1,
    custom = 2,
    mozaik = 3,
}

[System.Serializable()]
public enum DirectionType
{
    left = 0,
    right = 1,
}

[System.Serializable()]
public enum DownloadMethod
{
    UnityWWW = 0,
    UnityWebClient = 1,
    WebRequest = 2,
}

[System.Serializable()]
public enum DownloadType
{
    Text = 0,
    Image = 1,
    Movie = 2,
    Audio = 3,
    Raw = 4,
    Bundle = 5,
}

[System.Serializable()]
public enum DragAndDropClickHighlightState
{
    None = 0,
    Highlight = 1,
    Normal = 2,
}

[System.Serializable()]
public enum DragAndDropClickPositionState
{
    Correct = 0,
    Wrong = 1,
}

[System.Serializable()]
public enum DragAndDropClickSelectionState
{
    None = 0,
    Progress = 1,
}

[System.Serializable()]
public enum DragAndDropGameType
{
    None = 0,
    Puzzle1D = 1,
    Betuk = 2,
}

[System.Serializable()]
public enum DragAndDropInventoryAlignment
{
    Left = 0,
    Right = 1,
}

[System.Serializable()]
public enum DragDropState
{
    disabled = 0,
    enabled = 1,
    hidden = 2,
}

[System.Serializable()]
public enum DrawToolDrawingEventType
{
    strokeCreated = 0,
    allDeleted = 1,
}

[System.Serializable()]
public enum DrawToolSubPanelType
{
    None = 0,
    Color = 1,
    LineWidth = 2,
}

[System.Serializable()]
public enum DummyAxis
{
    /// <summary>
    /// x, y and z are 0, 1 and 2, the same order the Vector3 indexer uses, so (int)axis can select
    /// a vector component.
    /// </summary>
    x = 0,
    y = 1,
    z = 2,
}

[System.Serializable()]
public enum ExerciseExportType
{
    None = 0,
    Choice = 1,
    Place = 2,
    YesNo = 3,
    Complete = 4,
    Pair = 5,
    Related = 6,
    Quiz = 7,
}

[System.Serializable()]
public enum ExerciseLockType
{
    Text = 0,
    Quiz = 1,
    Info = 2,
}

[System.Serializable()]
public enum ExportPageItemType
{
    Button = 0,
    Text = 1,
    Info = 2,
    Quiz = 3,
    None = 4,
}

[System.Serializable()]
public enum ExternalAudioType
{
    Audio = 0,
    Music = 1,
}

[System.Serializable()]
public enum ExternalTextureLoadingState
{
    /// <summary>
    /// AllDone (4) follows Error (3), so it is the highest value, and ordering comparisons do not
    /// treat Error as the last step.
    /// </summary>
    None = 0,
    Started = 1,
    Done = 2,
    Error = 3,
    AllDone = 4,
}

[System.Serializable()]
public enum FacingCollectBy
{
    Prefixes = 0,
    Tags = 1,
    Layers = 2,
}

[System.Serializable()]
public enum FacingScope
{
    Global = 0,
    ChildrenOnly = 1,
}

[System.Serializable()]
public enum FadingMethod
{
    None = 0,
    SolidColor = 1,
    CameraView = 2,
    Texture = 3,
}

[System.Serializable()]
public enum FadingState
{
    None = 0,
    FadingIn = 1,
    FadingOut = 2,
}

[System.Serializable()]
public enum FeedbackOrder
{
    Loop = 0,
    PingPong = 1,
    Random = 2,
}

[System.Serializable()]
public enum FileType
{
    None = 0,
    Raw = 1,
    Text = 2,
    Texture = 3,
    Audio = 4,
}

[System.Serializable()]
public enum FittingMode
{
    All = 0,
    Vertical = 1,
    Horizontal = 2,
}

[System.Serializable()]
public enum FixedAlignTo
{
    PhysicalScreen = 0,
    VirtualScreen = 1,
}

[System.Serializable()]
public enum FlyingInterpolation
{
    Linear = 0,
    Spherical = 1,
}

[System.Serializable()]
public enum FlyingMethod
{
    Simple = 0,
    LookAtTarget = 1,
}

[System.Serializable()]
public enum FlyingState
{
    None = 0,
    FlyToNewCamera = 1,
    FlyToOriginalPosition = 2,
}

[System.Serializable()]
public enum FreeExclude
{
    /// <summary>
    /// The nine members are sequential, not bit flags, so one FreeExclude value names exactly one
    /// item.
    /// </summary>
    Screen = 0,
    GUI = 1,
    GUIElement = 2,
    Text2D = 3,
    Text3D = 4,
    Joystick = 5,
    ContrastBar = 6,
    ZoomBar = 7,
    MenuButton = 8,
}

[System.Serializable()]
public enum GUIElementAlignment
{
    /// <summary>
    /// Vertical (0 to 2) and horizontal (3 to 5) choices share one enum, so a single value holds
    /// only one of the two axes.
    /// </summary>
    Upper = 0,
    Middle = 1,
    Lower = 2,
    Left = 3,
    Center = 4,
    Right = 5,
}

[System.Serializable()]
public enum GUIFadingState
{
    None = 0,
    FadingIn = 1,
    FadingOut = 2,
}

[System.Serializable()]
public enum GUIHierarchyTableElementType
{
    None = 0,
    Table = 1,
    Row = 2,
    Cell = 3,
}

[System.Serializable()]
public enum GUITextDataState
{
    None = 0,
    Updated = 1,
}

[System.Serializable()]
public enum GameDifficulty
{
    /// <summary>
    /// GameDifficulty numbers its three levels 0 to 2 like BlueprintDifficulty, so a cast between
    /// the two maps Easy to Konnyu, Medium to Kozepes and Hard to Nehez.
    /// </summary>
    Easy = 0,
    Medium = 1,
    Hard = 2,
}

[System.Serializable()]
public enum GameType
{
    None = 0,
    Clocks = 1,
}

[System.Serializable()]
public enum GameTypeShape
{
    None = 0,
    Haz = 1,
    Kastely = 2,
    Kocka = 3,
    Kocka2 = 4,
    Piramis = 5,
    Piramis2 = 6,
    Torony = 7,
}

[System.Serializable()]
public enum GameTypeUrgevar
{
    None = 0,
    Urge = 1,
}

[System.Serializable()]
public enum GroupRenderSwitchMode
{
    SwitchByTransition = 0,
    SwitchByObjectVisibility = 1,
}

[System.Serializable()]
public enum GuiTextureEvent
{
    /// <summary>
    /// This is the only member, so a default GuiTextureEvent is always OnMouseUpAsButton.
    /// </summary>
    OnMouseUpAsButton = 0,
}

[System.Serializable()]
public enum HTMLTextType
{
    Paragraph = 0,
    ParagraphBegin = 1,
    ParagraphMiddle = 2,
    ParagraphEnd = 3,
}

[System.Serializable()]
public enum HanoiRobotArmCounterPanelHandlerType
{
    Counter = 0,
    Length = 1,
}

[System.Serializable()]
public enum HanoiRobotArmCounterPanelHubMode
{
    Progress = 0,
    StandBy = 1,
}

[System.Serializable()]
public enum HanoiRobotArmDemoTransition
{
    None = 0,
    DemoIn = 1,
    DemoOut = 2,
}

[System.Serializable()]
public enum HanoiRobotArmHandlerAnimationControlSetSource
{
    InAndOut = 0,
    Queue = 1,
}

[System.Serializable()]
public enum HanoiRobotArmHandlerMode
{
    Manual = 0,
    Queue = 1,
    Demo = 2,
}

[System.Serializable()]
public enum HanoiRobotArmHandlerState
{
    In = 0,
    Out = 1,
    StandBy = 2,
}

[System.Serializable()]
public enum HeaderRequiredState
{
    None = 0,
    Visible = 1,
    Hidden = 2,
}

[System.Serializable()]
public enum HintSizeType
{
    UpperNormal = 0,
    LowerNormal = 1,
    UpperMinimized = 2,
    LowerMinimized = 3,
}

[System.Serializable()]
public enum HorizontalAlign
{
    /// <summary>
    /// Center is 1 and None is 3 here. HorizontalCornerButtonAlign puts Center at 2, and
    /// HorizontalStick puts None at 0.
    /// </summary>
    Left = 0,
    Center = 1,
    Right = 2,
    None = 3,
}

[System.Serializable()]
public enum HorizontalCornerButtonAlign
{
    /// <summary>
    /// Right is 1 and Center is 2, the reverse of HorizontalAlign, so an integer cast between the
    /// two swaps Center and Right.
    /// </summary>
    Left = 0,
    Right = 1,
    Center = 2,
}

[System.Serializable()]
public enum HorizontalStick
{
    /// <summary>
    /// None is 0, so a default HorizontalStick sticks to neither side.
    /// </summary>
    None = 0,
    Left = 1,
    Right = 2,
}
