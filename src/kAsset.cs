/*
 * Defines a Unity MonoBehaviour base class that tracks initialization with two flags and a
 * progress value, and declares a very large set of virtual methods. Those methods do nothing, or
 * return their type's default value, until a subclass overrides them. Code that holds only a
 * kAsset reference can call any of them without casting. On a subclass that lacks an override, the
 * call passes silently and getters give false, 0, null, zeroed structs or an iterator that ends at
 * once. Initialization runs in order: Initialize marks it begun, the subclass does its work and
 * may update initializationProgress, and EndInitialization marks it done for IsInitialized and
 * InitializingInProgress to read. Because Unity message names such as Update, LateUpdate,
 * FixedUpdate and OnGUI are declared here, Unity invokes them on every enabled instance even when
 * a subclass adds nothing.
 */
using UnityEngine;

/// <summary>
/// Unity serializes the public fields below into the scene or prefab that holds the component, and
/// the AddComponentMenu attribute lists the class in the editor's Add Component menu. A subclass
/// replaces a member only by an override that keeps its exact name, letter case, parameter list and
/// access level. C# rejects an override that widens protected to public. A method that differs in
/// any of these is a separate member, and calls made through a kAsset reference never reach it.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Base Classes/Asset")]
public class kAsset : MonoBehaviour
{			
	// Did the asset initialized itself succesfully?
	[HideInInspector]
	public bool initialized;
	/// <summary>
	/// Initialize sets this flag and nothing here clears it. With initialized it gives four
	/// combinations. Neither set means not begun. Started only means in progress. Both set means
	/// done. Initialized alone, which happens when EndInitialization runs without Initialize, reads
	/// as done and not in progress. HideInInspector only hides the field: being public, it is still
	/// serialized, so a value saved with a scene or prefab comes back on load.
	/// </summary>
	[HideInInspector]
	public bool initializationStarted;
	/// <summary>
	/// GetInitializationProgress reads this field back. Nothing in this class writes it, so it
	/// keeps its serialized value, 0 for a newly added component, until other code sets it. No
	/// range is enforced here, so the scale, such as 0 to 1, is whatever the writer uses.
	/// </summary>
	[HideInInspector]
	public float initializationProgress;
	
	/// <summary>
	/// Concatenating the empty string with the Type calls Type.ToString, which gives the
	/// namespace-qualified name. A subclass MyAsset in namespace Demo yields "Demo.MyAsset", one in
	/// the global namespace yields "MyAsset", and a nested type shows its enclosing type joined by
	/// '+'. The result is never null.
	/// </summary>
	public virtual string GetClassName ()
	{
		// Gives the runtime type name, including that of subclasses.
		return string.Empty + GetType();
	}

	/// <summary>
	/// Returns the GameObject's hierarchy name, which need not be unique and may be renamed at
	/// runtime. Once this component has been destroyed, Unity throws when gameObject is accessed.
	/// </summary>
	public virtual string GetGameObjectName ()
	{
		return gameObject.name;
	}

	/// <summary>
	/// Writes Behaviour.enabled. Going from true to false triggers OnDisable and stops Unity
	/// calling Update, LateUpdate, FixedUpdate and OnGUI on this component; going back triggers
	/// OnEnable. Assigning the value it already has fires neither. Coroutines this component has
	/// already started keep running while it is disabled.
	/// </summary>
	public virtual void SetEnabled (bool _enabled)
	{
		enabled = _enabled;
	}

	/// <summary>
	/// Only records that initialization has begun. It does no setup and does not clear initialized,
	/// so calling it after EndInitialization leaves IsInitialized true and InitializingInProgress
	/// false. An override that skips base.Initialize never sets initializationStarted, and
	/// InitializingInProgress then stays false for the whole of the subclass's setup.
	/// </summary>
	public virtual void Initialize ()
	{
		initializationStarted = true;
	}

	/// <summary>
	/// Reads only the flag EndInitialization sets and ignores initializationStarted, so it reports
	/// true after EndInitialization even if Initialize never ran.
	/// </summary>
	public virtual bool IsInitialized ()
	{
		return initialized;
	}
	
	/// <summary>
	/// Returns the stored value unchanged, with no clamping or scaling.
	/// </summary>
	public virtual float GetInitializationProgress ()
	{
		return initializationProgress;
	}

	/// <summary>
	/// True between Initialize and EndInitialization. Subclasses must call EndInitialization, or
	/// IsInitialized stays false.
	/// </summary>
	public virtual bool InitializingInProgress ()
	{
		// Traced through the flags: before Initialize, (started false, initialized false) gives
		// false. After Initialize, (true, false) gives true. After EndInitialization, (true, true)
		// gives false again.
		return initializationStarted && !initialized;
	}	
	
	/// <summary>
	/// Protected, so only the subclass can declare itself done, and this is the only code here that
	/// sets initialized. It leaves initializationProgress alone, so a subclass that reports
	/// progress writes the final value itself. A second call only assigns true again.
	/// </summary>
	protected virtual void EndInitialization ()
	{
		initialized = true;
	}
	
	// Methods that subclasses override (their UnityScript sources made every method virtual), empty here.
	public virtual void AcceptWarning () { }
	/// <summary>
	/// The Activate and Deactivate families come in overloads with and without a camera and a
	/// setImmediately flag. None of them forwards to another here, so a subclass that overrides one
	/// form leaves calls to the other forms doing nothing.
	/// </summary>
	public virtual void ActivateLines (kCameraControl cam) { }
	public virtual void ActivateLines () { }
	public virtual void ActivateObjects (kCameraControl cam) { }
	public virtual void ActivateObjects () { }
	public virtual void ActivateText2Ds (kCameraControl cam) { }
	public virtual void ActivateText2Ds (kCameraControl cam, bool setImmediately) { }
	public virtual void ActivateText2Ds () { }
	public virtual void ActivateText3Ds (kCameraControl cam) { }
	public virtual void ActivateText3Ds (kCameraControl cam, bool setImmediately) { }
	public virtual void ActivateText3Ds () { }
	public virtual void ActivateTexts () { }
	public virtual void ActivateTexts (kCameraControl cam) { }
	public virtual void ActivateTexts (kCameraControl cam, bool setImmediately) { }
	public virtual void ActivateVRMode () { }
	public virtual void AddAnswer (string s) { }
	public virtual void AddButton (TextGameItem textGameItem) { }
	public virtual void AddCustomGUIElement (kGUIBase _customGUIElement) { }
	public virtual void AddDbinitDataPlayerPrefsOverride () { }
	public virtual void AddDesiredDeltaDistance (float deltaDistance) { }
	public virtual void AddDesiredDeltaX (float deltaX) { }
	public virtual void AddDesiredDeltaY (float deltaY) { }
	public virtual void AddDownload (DownloadStruct _download) { }
	public virtual void AddEyeDistanceData () { }
	public virtual void AddEyeDistanceData (kCameraControl camera) { }
	/// <summary>
	/// AddFlag, ClearFlags and RemoveFlag are protected and empty, so outside code cannot change
	/// flags through them and this base records none. The public HasFlag further down therefore
	/// returns false for every CameraFlag.
	/// </summary>
	protected virtual void AddFlag (CameraFlag flag) { }
	/// <summary>
	/// Accepts any Boo.Lang.ICallable. This base neither stores nor invokes it, so the callable is
	/// dropped unless a subclass overrides this method.
	/// </summary>
	public virtual void AddFunctionQueue (Boo.Lang.ICallable func) { }
	public virtual void AddImageGroupData (XMLNode node) { }
	public virtual void AddInternalData (InternalData internalData) { }
	public virtual void AddItem (XMLNode node, int itemIndex) { }
	/// <summary>
	/// Because this is protected, an override must also be protected. Callers outside the class
	/// hierarchy cannot reach it through a kAsset reference.
	/// </summary>
	protected virtual void AddJsonDictionaryKey (LitJson.JsonData json, string key) { }
	public virtual void AddLineReference (kLine line) { }
	public virtual void AddNotationWindowData (XMLNode node) { }
	public virtual void AddPendingButtonState (string id, bool state) { }
	public virtual void AddPendingButtonVisibility (string id, bool visible) { }
	protected virtual void AddPendingIconLoad (LanguageStruct langStruct, string iconTextureName) { }
	public virtual void AddPopupMenuLanguageItem (string languageId) { }
	public virtual void AddPopupMenuLanguageItem (LanguageStruct language) { }
	public virtual void AddSettingsPageLanguageItem (string languageId) { }
	public virtual void AddSettingsPageLanguageItem (LanguageStruct language) { }
	public virtual void AddSystemInfo (string _name, string _info) { }
	protected virtual void AddText (string id) { }
	/// <summary>
	/// The AddText family mixes a protected void form taking only an id with three public forms
	/// that return TextRenderData. Outside callers see only the public forms. Each public form
	/// returns the default TextRenderData here, so a caller using the result gets an empty or null
	/// value on a subclass without an override.
	/// </summary>
	public virtual TextRenderData AddText (string id, bool multiLanguage) { return default; }
	/// <summary>
	/// The string parameters sit in different places: in this form the first string is attrName,
	/// while in the next it is id with attrName third. AddText("x", ids, true) binds to this
	/// three-argument form.
	/// </summary>
	public virtual TextRenderData AddText (string attrName, int[] indexList, bool multiLanguage) { return default; }
	public virtual TextRenderData AddText (string id, int[] indexList, string attrName, bool multiLanguage) { return default; }
	public virtual void AddText2DReference (kText2D text2D) { }
	public virtual void AddText3DReference (kText3D text3D) { }
	public virtual void AddTextData (string id, TextRenderData data) { }
	/// <summary>
	/// Iterator methods run none of their body until iterated. Calling this directly, instead of
	/// passing it to StartCoroutine or enumerating it, executes no code of an override, not even
	/// argument checks. The base yields no steps, so StartCoroutine on it finishes inside the call.
	/// The same holds for every method here that returns IEnumerator.
	/// </summary>
	public virtual System.Collections.IEnumerator AddToCameraLayerMask (kCameraControl cameraControl, int originalLayerMask, int differenceLayerMask, bool fadeIn) { yield break; }
	/// <summary>
	/// The default false for receiveAfterSceneStarted is bound at the call site from the
	/// declaration the caller compiles against. A call through a kAsset reference that omits it
	/// passes false even if an override declares a different default.
	/// </summary>
	public virtual void AddToReceivers (GameObject receiver, MessageSendingMethod sendingMethod, bool receiveAfterSceneStarted = false) { }
	/// <summary>
	/// Returns false here for any transition, so a caller that treats false as rejection sees every
	/// transition rejected on a subclass without an override.
	/// </summary>
	public virtual bool AddTransition (TransitionStruct transition) { return default; }
	/// <summary>
	/// Returns null for any path and count. Concatenating null with a string gives just that
	/// string, so null + "x" is "x", but calling a string method on the result throws
	/// NullReferenceException.
	/// </summary>
	public virtual string AddUpperDirToPath (string relativePath, int count) { return default; }
	/// <summary>
	/// Returns null rather than the array it was given. The pattern vectors = AddVectorPair(a, b,
	/// vectors) therefore replaces vectors with null on a subclass without an override.
	/// </summary>
	public virtual Vector3[] AddVectorPair (Vector3 vector1, Vector3 vector2, Vector3[] vectors) { return default; }
	public virtual void AddVersionNote (object _owner, string _name, string _version) { }
	public virtual void AddWindow (kCustomWindow window) { }
	public virtual void AlignToScreen () { }
	/// <summary>
	/// These readiness checks return false here. A loop or coroutine that waits for one of them to
	/// become true never finishes on a subclass that does not override it.
	/// </summary>
	public virtual bool AllDataLoaded () { return default; }
	public virtual bool AllDataXMLLoaded () { return default; }
	public virtual bool AllFlagsLoaded () { return default; }
	public virtual System.Collections.IEnumerator ApplicationQuitRequest (ApplicationQuitEvent @event) { yield break; }
	public virtual void ApplyCameraAngleOffset () { }
	public virtual void ApplyCameraAngleOffset (Vector3 _cameraAngleOffsetEuler) { }
	public virtual void ApplyCameraViewLandscape () { }
	public virtual void ApplyCameraViewPortrait () { }
	/// <summary>
	/// ApplyPendingSettings does not loop over ApplyPendingSetting here; each is empty on its own,
	/// and an override of the singular form is not called by the plural one.
	/// </summary>
	public virtual void ApplyPendingSetting (PendingWindowsLayoutSettingsStruct pendingSetting) { }
	public virtual void ApplyPendingSettings () { }
	public virtual void ApplyPendingSkinChanges () { }
	public virtual void ApplyZoomSpeedSettings () { }
	protected virtual bool AreExternalsCompleted () { return default; }
	/// <summary>
	/// Returns false for every pair here: two arrays with equal contents such as {"a"} and {"a"},
	/// and two nulls. Only an override compares elements.
	/// </summary>
	public virtual bool ArraysAreIdentical (string[] arrayHaystack, string[] arrayNeedle) { return default; }
	/// <summary>
	/// Overload resolution picks the form by element type, so a string[] argument binds to the form
	/// above and a bool[] to this one. Two bare nulls do not compile without a cast, because both
	/// forms fit equally.
	/// </summary>
	public virtual bool ArraysAreIdentical (bool[] arrayHaystack, bool[] arrayNeedle) { return default; }
	public virtual void AsyncScaleThumbnail (ControlButtonStruct controlButtonStruct, int targetWidth, int targetHeight) { }
	/// <summary>
	/// Attach(null) fits both the GameObject and the Transform forms equally and does not compile
	/// unless the null is cast. None of the four Attach forms forwards to another here.
	/// </summary>
	public virtual void Attach (GameObject go, string parentName) { }
	public virtual void Attach (GameObject go) { }
	public virtual void Attach (Transform t, string parentName) { }
	public virtual void Attach (Transform t) { }
	/// <summary>
	/// Returns 0 here, which is also a valid first index. A caller cannot use the value alone to
	/// tell an unoverridden base from a real attach at index 0.
	/// </summary>
	public virtual int AttachCamera (kCameraControl cam) { return default; }
	public virtual void AttachCamerasAutomatically () { }
	public virtual void AttachSelectionComponent (Texture2D texture) { }
	public virtual void AttachToCamera (kCameraControl cam) { }
	public virtual void AttachToCamera (kCameraControl cam, bool reAttach) { }
	/// <summary>
	/// Unity calls Awake once when the object is loaded or instantiated, even if this component
	/// starts disabled, as long as its GameObject is active. Because it is virtual, Unity reaches
	/// the most-derived override. The base is empty, so an override need not call it.
	/// </summary>
	public virtual void Awake () { }
	public virtual void AwakeEditor () { }
	public virtual string Base64EncodeURL () { return default; }
	/// <summary>
	/// With params, BroadcastMsg(go, "M") passes an empty object[], not null. BroadcastMsg(go, "M",
	/// null) passes a null array. BroadcastMsg(go, "M", (object)null) passes a one-element array
	/// holding null.
	/// </summary>
	public virtual void BroadcastMsg (GameObject toObject, string methodName, params object[] @params) { }
	public virtual void BroadcastMsgToService (string methodName, params object[] @params) { }
	public virtual void ButtonClick (WindowLogicColorContentData content, WindowLogicColorGroupData group, WindowLogicColorItemData clickedItem) { }
	/// <summary>
	/// Both forms return (0,0,0) here whatever lineCount is, so CalcColliderSize(3) gives
	/// Vector3.zero.
	/// </summary>
	public virtual Vector3 CalcColliderSize (int lineCount) { return default; }
	public virtual Vector3 CalcColliderSize () { return default; }
	protected virtual Vector2 CalcPivotPoint () { return default; }
	/// <summary>
	/// Returns default(Rect), with x, y, width and height all 0. Rect.Contains on it is false for
	/// every point, including (0,0), because Contains requires x to be below xMax, which is 0.
	/// </summary>
	protected virtual Rect CalcRect (Vector2 size, bool isRTL) { return default; }
	public virtual void CalculateStatusBarHeight () { }
	public virtual void CallHide () { }
	public virtual void CallShow () { }
	public virtual bool CameraOrbitControlStateIsSet (CameraOrbitControlStateData _cameraOrbitControlStateData) { return default; }
	public virtual void CancelAllLoads () { }
	public virtual bool CanPlay () { return default; }
	public virtual void Change () { }
	public virtual void CheckButtonAvailabilityByExerciseType () { }
	public virtual System.Collections.IEnumerator CheckIfForceHidden () { yield break; }
	public virtual void CheckLinks () { }
	public virtual void CheckScreenPhysicalSize () { }
	public virtual void CheckStuck () { }
	public virtual void ClampPan () { }
	public virtual void ClampPan (Transform _temporaryTarget) { }
	/// <summary>
	/// Both clamp helpers return (0,0,0) for any input. ClampVector3(new Vector3(5,5,5),
	/// Vector3.zero, Vector3.one) gives (0,0,0), and no clamping happens unless a subclass
	/// overrides them.
	/// </summary>
	protected virtual Vector3 ClampPanningField (Vector3 vector) { return default; }
	protected virtual Vector3 ClampVector3 (Vector3 vector, Vector3 minimum, Vector3 maximum) { return default; }
	public virtual void CleanUpAndEmptyUndoStack () { }
	/// <summary>
	/// The Clear methods from here on change no state in this base; clearing happens only in
	/// subclasses that override the matching method.
	/// </summary>
	public virtual void Clear () { }
	public virtual void ClearAnswers () { }
	public virtual void ClearButtons () { }
	public virtual void ClearDownloads () { }
	protected virtual void ClearFlags () { }
	public virtual void ClearInfo () { }
	public virtual void ClearItemName () { }
	public virtual void ClearQuestion () { }
	public virtual void ClearRelated () { }
	public virtual void ClearScreenshotTexture () { }
	public virtual void ClearSelected () { }
	public virtual void ClearSelections () { }
	public virtual void ClearTexts () { }
	public virtual void ClickControlButton (int index) { }
	public virtual void ClickControlButton (int index, int lastIndex) { }
	public virtual void ClickOnButton (ControlButtonStruct button) { }
	public virtual void ClickOnButton (string buttonId) { }
	public virtual void ClickOnIcon (ControlIconStruct icon) { }
	public virtual void ClickOnIcon (string iconId) { }
	public virtual void Close () { }
	/// <summary>
	/// Four Content overloads carry different access levels: three protected void forms and one
	/// public form returning Rect. Outside a subclass only the public one is reachable. Inside a
	/// subclass, Content(rect, isRTL, e) binds to the protected three-argument form. The public
	/// form returns a zero Rect here.
	/// </summary>
	protected virtual void Content (Rect rect, bool isRTL, Event _event) { }
	protected virtual void Content (bool isRTL) { }
	protected virtual void Content (bool isRTL, Event _event) { }
	public virtual Rect Content (Rect rect, bool isRTL, Event @event, bool doOverride) { return default; }
	protected virtual void ContentControl (Rect rect, bool isRTL, Event @event) { }
	protected virtual void ContentData (Rect rect, bool isRTL, Event @event) { }
	protected virtual void ContentEvaluate (Rect rect, bool isRTL, Event @event) { }
	public virtual void ContentImage (Rect rect, bool isRTL, Event @event) { }
	protected virtual void ContentIndexChanged () { }
	protected virtual void ContentInit (Rect rect, bool isRTL, Event @event) { }
	protected virtual void ContentLabelButtons (Rect rect, bool isRTL, Event _event) { }
	protected virtual void ContentMain (Rect rect, bool isRTL, Event @event) { }
	protected virtual void ContentQuiz (Rect rect, bool isRTL, Event @event) { }
	protected virtual void ContentStepButtons (Rect rect, bool isRTL, Event _event) { }
	protected virtual void ContentWindowResize (Rect rect, bool isRTL, Event @event) { }
	public virtual string ConvertDecimalPoint (float number) { return default; }
	/// <summary>
	/// Returns 0 for any skin id and size, so ("x", 1.5f) gives 0, and a caller that scales by the
	/// result gets 0.
	/// </summary>
	public virtual float ConvertToAvailableSkinSize (string _skinId, float _skinSize) { return default; }
	public virtual void Create () { }
	public virtual System.Collections.IEnumerator CreateAndSendScreenshot () { yield break; }
	public virtual System.Collections.IEnumerator CreateAndSendScreenshot (Rect _rect) { yield break; }
	public virtual CameraFader CreateCameraFader () { return default; }
	public virtual CameraFader CreateCameraFader (int index) { return default; }
	public virtual void CreateCameras (kCameraControl cam) { }
	/// <summary>
	/// The eight CreateDownload overloads differ only in trailing arguments, and none forwards to
	/// another here. CreateDownload(url, true) binds to the (string, bool) form, while
	/// CreateDownload(url, 1, 0) binds to the (string, int, int) version and crc form. Each returns
	/// the default DownloadStruct.
	/// </summary>
	public virtual DownloadStruct CreateDownload (string _url) { return default; }
	public virtual DownloadStruct CreateDownload (string _url, string[] _downloadsToWait) { return default; }
	public virtual DownloadStruct CreateDownload (string _url, bool _useExisting) { return default; }
	public virtual DownloadStruct CreateDownload (string _url, bool _useExisting, string[] _downloadsToWait) { return default; }
	public virtual DownloadStruct CreateDownload (string _url, bool _useExisting, DownloadMethod _method) { return default; }
	public virtual DownloadStruct CreateDownload (string _url, bool _useExisting, string[] _downloadsToWait, DownloadMethod _method) { return default; }
	public virtual DownloadStruct CreateDownload (string _url, int _version, int _crc) { return default; }
	public virtual DownloadStruct CreateDownload (string _url, int _version, int _crc, string[] _downloadsToWait) { return default; }
	public virtual void CreateExerciseExportItems () { }
	public virtual FadingStruct CreateFadingStruct (kCameraControl fromCamera, kCameraControl toCamera, FadingMethod method, float speed, Texture2D texture) { return default; }
	public virtual FlyingStruct CreateFlyingStruct (kCameraControl fromCamera, kCameraControl toCamera, float speed, FlyingInterpolation interpolation, FlyingMethod method, bool reversed) { return default; }
	public virtual void CreateInitializationProcessData () { }
	/// <summary>
	/// The void and iterator forms share a name. A call to the parameterless form runs its override
	/// at once. This delayed form runs nothing until it is iterated, for example by StartCoroutine.
	/// </summary>
	public virtual System.Collections.IEnumerator CreateInitializationProcessData (float delay) { yield break; }
	protected virtual void CreateLanguagesGroup () { }
	protected virtual void CreateLanguagesMenu () { }
	public virtual void CreateLanguageStruct (string id) { }
	public virtual void CreateLanguageStruct (string id, SupportedLanguageStruct supported) { }
	public virtual void CreateLanguageStruct (string id, SupportedLanguageStruct supported, XMLNode xmlNode) { }
	protected virtual void CreateLeadAnimation () { }
	public virtual void CreateMaterial () { }
	public virtual void CreateQuickReferences () { }
	public virtual void CreateRenderTextures () { }
	public virtual void CreateRotationTargetAxis () { }
	public virtual System.Collections.IEnumerator CreateScreenshotTexture (int width, int height) { yield break; }
	public virtual System.Collections.IEnumerator CreateScriptReferences () { yield break; }
	protected virtual void CreateTemporaryTarget () { }
	/// <summary>
	/// In the six CreateTransitionStruct overloads, the FlyingStruct-style forms take speed before
	/// interpolation. The FadingMethod form takes speed after the method. Each returns the default
	/// TransitionStruct here.
	/// </summary>
	public virtual TransitionStruct CreateTransitionStruct (kCameraControl fromCamera, kCameraControl toCamera, TransitionType transitionType, float speed, FlyingInterpolation interpolation, FlyingMethod method, bool reversed) { return default; }
	public virtual TransitionStruct CreateTransitionStruct (kCameraControl fromCamera, kCameraControl toCamera, TransitionType transitionType, float speed, FlyingInterpolation interpolation, FlyingMethod method, bool reversed, TransitionFadeSettings fadeSettings) { return default; }
	public virtual TransitionStruct CreateTransitionStruct (kCameraControl fromCamera, kCameraControl toCamera, TransitionType transitionType, FadingMethod method, float speed) { return default; }
	public virtual TransitionStruct CreateTransitionStruct (kCameraControl fromCamera, kCameraControl toCamera, TransitionType transitionType, FadingStruct fadingStruct, FlyingStruct flyingStruct) { return default; }
	public virtual TransitionStruct CreateTransitionStruct (kCameraControl fromCamera, kCameraControl toCamera, TransitionType transitionType, FadingStruct fadingStruct, FlyingStruct flyingStruct, FlyingStruct[] flyingStructBundle, TransitionFadeSettings fadeSettings) { return default; }
	public virtual TransitionStruct CreateTransitionStruct (kCameraControl fromCamera, kCameraControl toCamera, TransitionType transitionType, FadingStruct fadingStruct, FlyingStruct flyingStruct, FlyingStruct[] flyingStructBundle, TransitionFadeSettings fadeSettings, AnimationCurve smoothCurve) { return default; }
	/// <summary>
	/// Each Deactivate form mirrors an Activate form with the same optional setImmediately flag.
	/// Nothing here tracks whether the matching Activate ran, so calling Deactivate first is
	/// accepted and does nothing.
	/// </summary>
	public virtual void DeactivateLines () { }
	public virtual void DeactivateMenuItemByLinkId (string _linkId) { }
	public virtual void DeactivateObjects () { }
	public virtual void DeactivateRelatedButtons () { }
	public virtual void DeactivateRelatedButtons (ControlButtonStruct _exception) { }
	public virtual void DeactivateText2Ds () { }
	public virtual void DeactivateText2Ds (bool setImmediately) { }
	public virtual void DeactivateText3Ds () { }
	public virtual void DeactivateText3Ds (bool setImmediately) { }
	public virtual void DeactivateTexts () { }
	public virtual void DeactivateTexts (bool setImmediately) { }
	public virtual void DeactivateVRMode () { }
	/// <summary>
	/// Protected and empty: messages passed here are discarded unless a subclass overrides it, and
	/// nothing reaches Unity's console from this base.
	/// </summary>
	protected virtual void DebugLog (string debugLog) { }
	public virtual object DefaultLanguageDataLoaded () { return default; }
	public virtual void DelayedSetup () { }
	public virtual void DeleteAll (bool p) { }
	public virtual void DeleteDownloadedFiles () { }
	public virtual void DestroyObjects () { }
	public virtual void DestroyTargetTexture (kCameraControl cam) { }
	public virtual void DetachCamera (kCameraControl cam) { }
	public virtual void DetachFromCamera () { }
	public virtual void DetachFromCamera (bool reAttach) { }
	public virtual void DetachSelectionComponent () { }
	public virtual void DisableFullscreenMode () { }
	public virtual void DoAction (int index) { }
	/// <summary>
	/// From here most Do methods come in pairs, one taking a target GameObject toObject and one
	/// without it. In this base neither form of a pair calls the other. A subclass decides how they
	/// relate, and overriding one form leaves the other empty.
	/// </summary>
	public virtual void DoAnimationPlayerPause (GameObject toObject, AnimationListItem item) { }
	public virtual void DoAnimationPlayerPause (AnimationListItem item) { }
	public virtual void DoAnimationPlayerPlay (GameObject toObject, AnimationListItem item) { }
	public virtual void DoAnimationPlayerPlay (AnimationListItem item) { }
	protected virtual void DoAnswerClick (int index) { }
	public virtual void DoApplicationQuit () { }
	public virtual void DoBeforeCameraChange (GameObject toObject, kCameraControl fromCamera, kCameraControl toCamera, CameraChangeMethod method, FlyingStruct flyingStruct, FadingStruct fadingStruct) { }
	public virtual void DoBeforeCameraChange (kCameraControl fromCamera, kCameraControl toCamera, CameraChangeMethod method, FlyingStruct flyingStruct, FadingStruct fadingStruct) { }
	protected virtual void DoButtonClick () { }
	public virtual void DoCameraChange (GameObject toObject, kCameraControl fromCamera, kCameraControl toCamera, CameraChangeMethod method, FlyingStruct flyingStruct, FadingStruct fadingStruct) { }
	public virtual void DoCameraChange (kCameraControl fromCamera, kCameraControl toCamera, CameraChangeMethod method, FlyingStruct flyingStruct, FadingStruct fadingStruct) { }
	public virtual void DoCameraChanged (GameObject toObject, kCameraControl fromCamera, kCameraControl toCamera, CameraChangeMethod method, FlyingStruct flyingStruct, FadingStruct fadingStruct) { }
	public virtual void DoCameraChanged (kCameraControl fromCamera, kCameraControl toCamera, CameraChangeMethod method, FlyingStruct flyingStruct, FadingStruct fadingStruct) { }
	public virtual void DoCameraFaded (GameObject toObject, kCameraControl fromCamera, kCameraControl toCamera, FadingStruct fadingStruct) { }
	public virtual void DoCameraFaded (kCameraControl fromCamera, kCameraControl toCamera, FadingStruct fadingStruct) { }
	public virtual void DoCameraFadedOut (GameObject toObject, kCameraControl fromCamera, kCameraControl toCamera, FadingStruct fadingStruct) { }
	public virtual void DoCameraFadedOut (kCameraControl fromCamera, kCameraControl toCamera, FadingStruct fadingStruct) { }
	public virtual void DoCameraFadingIn (GameObject toObject, kCameraControl fromCamera, kCameraControl toCamera, FadingStruct fadingStruct) { }
	public virtual void DoCameraFadingIn (kCameraControl fromCamera, kCameraControl toCamera, FadingStruct fadingStruct) { }
	public virtual void DoCameraZoom (GameObject toObject, float distance, float relativeZoom) { }
	public virtual void DoCameraZoom (float distance, float relativeZoom) { }
	public virtual void DoCheck () { }
	public virtual bool DoCheckButtonWithItem () { return default; }
	public virtual bool DoCheckItemWithButton () { return default; }
	public virtual void DoClick (Vector3 position) { }
	public virtual void DoClickedAnywhere (GameObject toObject, ClickPosition position, ClickedButton button) { }
	public virtual void DoClickedAnywhere (ClickPosition position, ClickedButton button) { }
	public virtual void DoContrastChanged (GameObject toObject, float contrast) { }
	public virtual void DoContrastChanged (float contrast) { }
	public virtual void DoControlBarHide (GameObject toObject) { }
	public virtual void DoControlBarHide () { }
	public virtual void DoControlBarShow (GameObject toObject) { }
	public virtual void DoControlBarShow () { }
	public virtual void DoControlButtonClick (GameObject toObject, ControlButtonStruct button, ControlButtonStruct lastButton) { }
	public virtual void DoControlButtonClick (ControlButtonStruct button, ControlButtonStruct lastButton) { }
	public virtual void DoControlIconClick (GameObject toObject, ControlIconStruct icon) { }
	public virtual void DoControlIconClick (ControlIconStruct icon) { }
	public virtual void DoCorrect () { }
	public virtual void DoCreateTemplateEventAction (GameObject toObject, TemplateEventActionData templateEventActionData) { }
	public virtual void DoCustomEvent (GameObject toObject, string methodName, object[] @params) { }
	public virtual void DoCustomEvent (string methodName, object[] @params) { }
	public virtual void DoDataLoaded (GameObject toObject) { }
	public virtual void DoDataLoaded () { }
	/// <summary>
	/// DoDataLoadError(null, "x") does not compile without a cast. The null fits both the
	/// (GameObject, string) and the (string, string) forms, and neither is better.
	/// </summary>
	public virtual void DoDataLoadError (GameObject toObject, string url, string errorMessage) { }
	public virtual void DoDataLoadError (GameObject toObject, string url) { }
	public virtual void DoDataLoadError (string url, string errorMessage) { }
	public virtual void DoDataLoadError (string url) { }
	public virtual void DoDataLoadTimeout (GameObject toObject) { }
	public virtual void DoDataLoadTimeout () { }
	public virtual void DoDoubleClicked (GameObject toObject, ClickPosition position) { }
	public virtual void DoDoubleClicked (ClickPosition position) { }
	public virtual void DoDrawToolPencilClick (GameObject toObject, bool state) { }
	public virtual void DoDrawToolPencilClick (bool state) { }
	public virtual void DoExecuteMenu3D (GameObject toObject) { }
	public virtual void DoExecuteMenu3D () { }
	public virtual void DoExecuteRelated (GameObject toObject, RelatedStruct related, string startButton) { }
	public virtual void DoExecuteRelated (GameObject toObject, RelatedStruct related) { }
	public virtual void DoExecuteRelated (RelatedStruct related, string startButton) { }
	public virtual void DoExecuteRelated (RelatedStruct related) { }
	public virtual void DoExecuteWebMenu (GameObject toObject) { }
	public virtual void DoExecuteWebMenu () { }
	public virtual System.Collections.IEnumerator DoExerciseShot () { yield break; }
	public virtual void DoExerciseShotTaken (GameObject toObject) { }
	public virtual void DoExerciseShotTaken () { }
	public virtual void DoExternalApplicationQuit (ApplicationQuitEvent @event) { }
	public virtual void DoExternalExecuteMenu3D () { }
	public virtual void DoExternalLoaded (GameObject toObject, string id, string url, FileType fileType, ExternalFileStruct file, bool alreadyLoaded) { }
	public virtual void DoExternalLoaded (string id, string url, FileType fileType, ExternalFileStruct file, bool alreadyLoaded) { }
	public virtual void DoExternalLoadError (GameObject toObject, string id, string url, FileType fileType, string errorMessage) { }
	public virtual void DoExternalLoadError (string id, string url, FileType fileType, string errorMessage) { }
	public virtual void DoExternalLoadTimeout (GameObject toObject, string id, string url, FileType fileType) { }
	public virtual void DoExternalLoadTimeout (string id, string url, FileType fileType) { }
	public virtual void DoFatalError (GameObject toObject, kAsset script) { }
	public virtual void DoFatalError (kAsset script) { }
	/// <summary>
	/// DoFullScreen(true) binds to the one-bool form and DoFullScreen(true, false) to the (bool,
	/// bool) form. No form here reads sendCallback or forwards to another.
	/// </summary>
	public virtual void DoFullScreen (GameObject toObject, bool fullScreen, bool sendCallback) { }
	public virtual void DoFullScreen (GameObject toObject, bool fullScreen) { }
	public virtual void DoFullScreen (bool fullScreen, bool sendCallback) { }
	public virtual void DoFullScreen (bool fullScreen) { }
	public virtual void DoGUIScale (GameObject toObject, float scale) { }
	public virtual void DoGUIScale (float scale) { }
	public virtual void DoHintHide (GameObject toObject, HintStruct hint) { }
	public virtual void DoHintHide (HintStruct hint) { }
	public virtual void DoHintShow (GameObject toObject, HintStruct hint) { }
	public virtual void DoHintShow (HintStruct hint) { }
	/// <summary>
	/// Unlike the other pairs, the two DoInfoSet forms take different page types: the targeted form
	/// takes kInfoPage and the untargeted form takes kPage.
	/// </summary>
	public virtual void DoInfoSet (GameObject toObject, kInfoPage page) { }
	public virtual void DoInfoSet (kPage page) { }
	public virtual void DoInitialize () { }
	public virtual void DoInitStart (GameObject toObject) { }
	public virtual void DoInitStart () { }
	public virtual void DoJoystickMoveTurn (GameObject toObject, float move, float turn) { }
	public virtual void DoJoystickMoveTurn (float move, float turn) { }
	public virtual void DoLanguageChanged (GameObject toObject, string fromLanguageId, string toLanguageId) { }
	public virtual void DoLanguageChanged (string fromLanguageId, string toLanguageId) { }
	public virtual void DoLoadLanguage (string langId, bool primaryLanguage) { }
	public virtual void DoLogChanged (GameObject toObject, string logString, string stackTraceString) { }
	public virtual void DoLogChanged (string logString, string stackTraceString) { }
	public virtual void DoLogoClick (GameObject toObject, bool fullScreen) { }
	public virtual void DoLogoClick (bool fullScreen) { }
	public virtual void DoLongClicked (GameObject toObject, ClickPosition position) { }
	public virtual void DoLongClicked (ClickPosition position) { }
	public virtual void DoNext () { }
	protected virtual void DoNextClick () { }
	public virtual void DoOpen3DMessage (string id) { }
	public virtual void DoOpenLink (LinkStruct _link) { }
	public virtual void DoOpenRelatedDialogClosed (GameObject toObject, string _relatedId) { }
	public virtual void DoOpenRelatedDialogClosed (string _relatedId) { }
	/// <summary>
	/// DoOrbit is protected while DoPan and DoZoom are public with the same axis-and-multiplier
	/// shape. Outside code can call pan and zoom through kAsset but not orbit.
	/// </summary>
	protected virtual void DoOrbit (float xAxis, float yAxis, float multiplier) { }
	public virtual void DoPageHide (GameObject toObject, kPage page) { }
	public virtual void DoPageHide (kPage page) { }
	public virtual void DoPageShow (GameObject toObject, kPage page) { }
	public virtual void DoPageShow (kPage page) { }
	public virtual void DoPan (float xAxis, float yAxis, float multiplier) { }
	public virtual void DoPerformanceLevelChanged (GameObject toObject, PerformanceLevel level) { }
	public virtual void DoPerformanceLevelChanged (PerformanceLevel level) { }
	public virtual void DoPointerMoved (GameObject toObject) { }
	public virtual void DoPointerMoved () { }
	public virtual void DoPopupMenuHide (GameObject toObject) { }
	public virtual void DoPopupMenuHide () { }
	public virtual void DoPopupMenuItemChange (GameObject toObject, PopupMenuItemStruct item, float value) { }
	public virtual void DoPopupMenuItemChange (PopupMenuItemStruct item, float value) { }
	public virtual void DoPopupMenuItemClick (GameObject toObject, PopupMenuItemStruct item, PopupMenuItemRegion region) { }
	public virtual void DoPopupMenuItemClick (PopupMenuItemStruct item, PopupMenuItemRegion region) { }
	public virtual void DoPopupMenuShow (GameObject toObject) { }
	public virtual void DoPopupMenuShow () { }
	/// <summary>
	/// The parameterless DoReady is protected while the GameObject form is public, so outside code
	/// can reach only the targeted form.
	/// </summary>
	protected virtual void DoReady () { }
	public virtual void DoReady (GameObject toObject) { }
	public virtual void DoRedo () { }
	public virtual void DoRelatedUpdated (GameObject toObject, bool hasRelated) { }
	public virtual void DoRelatedUpdated (bool hasRelated) { }
	public virtual void DoRelativeFontSizeChanged (GameObject toObject, float relativeFontSize) { }
	public virtual void DoRelativeFontSizeChanged (float relativeFontSize) { }
	public virtual void DoRequestForExternalInit () { }
	protected virtual void DoRestartClick () { }
	public virtual void DoRightClicked (GameObject toObject, ClickPosition position) { }
	public virtual void DoRightClicked (ClickPosition position) { }
	protected virtual void DoRotationGesture () { }
	public virtual void DoRunsWithoutExternalData (GameObject toObject) { }
	public virtual void DoRunsWithoutExternalData () { }
	public virtual void DoSceneChanged (GameObject toObject, int fromSceneIndex, int toSceneIndex) { }
	public virtual void DoSceneChanged (int fromSceneIndex, int toSceneIndex) { }
	public virtual void DoScreenOrientationChanged (GameObject toObject, ScreenOrientation fromOrientation, ScreenOrientation toOrientation) { }
	public virtual void DoScreenOrientationChanged (ScreenOrientation fromOrientation, ScreenOrientation toOrientation) { }
	public virtual void DoScreenResize (GameObject toObject, VirtualScreenRect rect, float width, float height, bool physicalScreenChanged) { }
	public virtual void DoScreenResize (VirtualScreenRect rect, float width, float height, bool physicalScreenChanged) { }
	public virtual System.Collections.IEnumerator DoScreenshot () { yield break; }
	public virtual System.Collections.IEnumerator DoScreenshot (Rect _frameRect) { yield break; }
	public virtual System.Collections.IEnumerator DoScreenshot (Rect _frameRect, Rect _cropRect, bool _isExercise) { yield break; }
	/// <summary>
	/// DoScreenShot with a capital S is a separate method from the DoScreenshot overloads around
	/// it. C# names are case-sensitive, so overriding one spelling does not change calls made to
	/// the other.
	/// </summary>
	public virtual System.Collections.IEnumerator DoScreenShot () { yield break; }
	/// <summary>
	/// The DoScreenshot family mixes iterator forms with these Texture2D forms, which return void
	/// and run at once. DoScreenshot() called without StartCoroutine runs none of an override's
	/// body.
	/// </summary>
	public virtual void DoScreenshot (GameObject toObject, Texture2D texture) { }
	public virtual void DoScreenshot (Texture2D texture) { }
	public virtual System.Collections.IEnumerator DoScreenshotExercise () { yield break; }
	public virtual void DoScreenshotTaken (GameObject toObject) { }
	public virtual void DoScreenshotTaken () { }
	public virtual void DoSecondaryLanguageChanged (GameObject toObject, string fromLanguageId, string toLanguageId) { }
	public virtual void DoSecondaryLanguageChanged (string fromLanguageId, string toLanguageId) { }
	public virtual void DoSendJsonMsgToTelriLia (string json) { }
	public virtual void DoSetActive (bool _active) { }
	public virtual void DoSetAnaglyph (GameObject toObject, bool activated) { }
	public virtual void DoSetAnaglyph (bool activated) { }
	public virtual void DoSetDemo (GameObject toObject, bool activated) { }
	public virtual void DoSetDemo (bool activated) { }
	public virtual void DoSettingChange (GameObject toObject, SettingsGroupStruct group, SettingStruct setting, float value) { }
	public virtual void DoSettingChange (SettingsGroupStruct group, SettingStruct setting, float value) { }
	public virtual void DoSettingClick (GameObject toObject, SettingsGroupStruct group, SettingStruct setting) { }
	public virtual void DoSettingClick (SettingsGroupStruct group, SettingStruct setting) { }
	public virtual void DoSettingDrawMode (bool _state) { }
	public virtual void DoSettingDrawMode (bool _state, bool _freeze) { }
	public virtual void DoShow () { }
	public virtual void DoSkinChanged (GameObject toObject, SkinStruct skin) { }
	public virtual void DoSkinChanged (SkinStruct skin) { }
	public virtual void DoSkinLoaded (GameObject toObject, string id, string url, SkinStruct skin) { }
	public virtual void DoSkinLoaded (string id, string url, SkinStruct skin) { }
	public virtual void DoSkinLoadError (GameObject toObject, string id, string url, string errorMessage) { }
	public virtual void DoSkinLoadError (string id, string url, string errorMessage) { }
	public virtual void DoSkinReady (GameObject toObject, SkinStruct skin) { }
	public virtual void DoSkinReady (SkinStruct skin) { }
	public virtual void DoSoundPlayerPause (GameObject toObject, SoundListItem item) { }
	public virtual void DoSoundPlayerPause (SoundListItem item) { }
	public virtual void DoSoundPlayerPlay (GameObject toObject, SoundListItem item) { }
	public virtual void DoSoundPlayerPlay (SoundListItem item) { }
	public virtual void DoSpecialCameraMatch (GameObject toObject, kCameraControl fromCamera, kCameraControl toCamera) { }
	public virtual void DoSpecialCameraMatch (kCameraControl fromCamera, kCameraControl toCamera) { }
	public virtual void DoSpecialCameraSwitch (GameObject toObject, kCameraControl fromCamera, kCameraControl toCamera) { }
	public virtual void DoSpecialCameraSwitch (kCameraControl fromCamera, kCameraControl toCamera) { }
	public virtual void DoSubmenuHide (GameObject toObject, PopupMenuItemStruct parentItem) { }
	public virtual void DoSubmenuHide (PopupMenuItemStruct parentItem) { }
	public virtual void DoSubmenuItemClick (GameObject toObject, PopupMenuItemStruct parentItem, SubmenuItemStruct submenuItem, SubmenuItemRegion region) { }
	public virtual void DoSubmenuItemClick (PopupMenuItemStruct parentItem, SubmenuItemStruct submenuItem, SubmenuItemRegion region) { }
	public virtual void DoSubmenuShow (GameObject toObject, PopupMenuItemStruct parentItem) { }
	public virtual void DoSubmenuShow (PopupMenuItemStruct parentItem) { }
	public virtual void DoText2DClick (GameObject toObject, kText2D text2D, TextRegion region) { }
	public virtual void DoText2DClick (kText2D text2D, TextRegion region) { }
	public virtual void DoText2DDoubleClick (GameObject toObject, kText2D text2D, TextRegion region) { }
	public virtual void DoText2DDoubleClick (kText2D text2D, TextRegion region) { }
	public virtual void DoText3DClick (GameObject toObject, kText3D text3D, TextRegion region) { }
	public virtual void DoText3DClick (kText3D text3D, TextRegion region) { }
	public virtual void DoText3DDoubleClick (GameObject toObject, kText3D text3D, TextRegion region) { }
	public virtual void DoText3DDoubleClick (kText3D text3D, TextRegion region) { }
	public virtual void DoTextModeChanged (GameObject toObject, TextMode textMode) { }
	public virtual void DoTextModeChanged (TextMode textMode) { }
	public virtual void DoThumbnailHide (GameObject toObject, ThumbnailStruct thumbnail) { }
	public virtual void DoThumbnailHide (ThumbnailStruct thumbnail) { }
	public virtual void DoThumbnailShow (GameObject toObject, ThumbnailStruct thumbnail) { }
	public virtual void DoThumbnailShow (ThumbnailStruct thumbnail) { }
	public virtual void DoTitleChanged (GameObject toObject, string title) { }
	public virtual void DoTitleChanged (string title) { }
	public virtual void DoToolBarHide (GameObject toObject) { }
	public virtual void DoToolBarHide () { }
	public virtual void DoToolBarShow (GameObject toObject) { }
	public virtual void DoToolBarShow () { }
	public virtual void DoToolButtonChange (GameObject toObject, ToolButtonStruct button, float value) { }
	public virtual void DoToolButtonChange (ToolButtonStruct button, float value) { }
	public virtual void DoToolButtonClick (GameObject toObject, ToolButtonStruct button) { }
	public virtual void DoToolButtonClick (ToolButtonStruct button) { }
	public virtual void DoUndo () { }
	/// <summary>
	/// The four overloads split by value type: DoUpdateDbinitData(s, k, 5) binds to the int form,
	/// 5f to float, "5" to string and true to bool. A double such as 5.0 matches none of them and
	/// does not compile.
	/// </summary>
	public virtual void DoUpdateDbinitData (string section, string key, string value) { }
	public virtual void DoUpdateDbinitData (string section, string key, int value) { }
	public virtual void DoUpdateDbinitData (string section, string key, float value) { }
	public virtual void DoUpdateDbinitData (string section, string key, bool value) { }
	public virtual void DoWindowDialogClosed (GameObject toObject, string _wDialogId) { }
	public virtual void DoWindowDialogClosed (string _wDialogId) { }
	public virtual void DoWindowHide (GameObject toObject, kCustomWindow window, bool closedWithButton) { }
	public virtual void DoWindowHide (kCustomWindow window, bool closedWithButton) { }
	public virtual void DoWindowShow (GameObject toObject, kCustomWindow window) { }
	public virtual void DoWindowShow (kCustomWindow window) { }
	public virtual void DoWrong () { }
	public virtual void DoZoom (float yAxis, float multiplier) { }
	public virtual void DrawCloseIcon () { }
	public virtual void DrawColorIcon () { }
	public virtual void DrawColorIcons () { }
	protected virtual void DrawContent (Rect rect, bool isRTL, Event @event, WindowInfoContentData contentData) { }
	/// <summary>
	/// The arrow form without a Color does not supply a default color to the Color form here; each
	/// must be overridden separately.
	/// </summary>
	public virtual void DrawDebugArrow (Vector3 from, Vector3 to) { }
	public virtual void DrawDebugArrow (Vector3 from, Vector3 to, Color color) { }
	public virtual void DrawDebugCross (Vector3 from, Vector3 to, Color color) { }
	public virtual void DrawDebugLines (Vector3[] points, Color color) { }
	public virtual void DrawDebugLines () { }
	public virtual void DrawDeleteIcon () { }
	/// <summary>
	/// Returns null here, so a caller that parents, moves or stores the returned dot receives
	/// nothing to act on.
	/// </summary>
	public virtual GameObject DrawDot (Vector3 p) { return default; }
	public virtual void DrawLineWidthIcon () { }
	public virtual void DrawLineWidthIcons () { }
	public virtual Vector2 DrawMenuContent (int m, Rect rect, Rect callWindowRect) { return default; }
	protected virtual void DrawPanel () { }
	public virtual void DrawPencilIcon () { }
	public virtual void DrawRedoIcon () { }
	public virtual System.Collections.IEnumerator DrawScreenshotIcon () { yield break; }
	public virtual void DrawSection () { }
	public virtual void DrawSeparator () { }
	public virtual void DrawUndoIcon () { }
	public virtual void EnableAnimations () { }
	public virtual void ExecuteQueuedSceneStartRequest () { }
	public virtual bool Exists () { return default; }
	public virtual void ExportDatas () { }
	public virtual void ExternalAudioPlayAfterLoad () { }
	public virtual void ExternalEval (string param) { }
	public virtual void ExternalInitialize (string jsonString) { }
	public virtual void FadeOutLoaderCamera () { }
	public virtual System.Collections.IEnumerator FadeOutLoaderCamera (float delay) { yield break; }
	/// <summary>
	/// Returns 0 for any name, which looks the same as a match at the first index. This base
	/// produces no separate not-found value.
	/// </summary>
	public virtual int FindInternalImageIndex (string name) { return default; }
	/// <summary>
	/// Unity calls FixedUpdate on its fixed timestep, independent of frame rate. With a 0.02 s
	/// step, a 0.05 s frame gets two or three calls and a 0.01 s frame gets zero or one. Because it
	/// is declared here, every enabled instance receives these calls.
	/// </summary>
	public virtual void FixedUpdate () { }
	public virtual Vector2 FlipVector2 (Vector2 vector2) { return default; }
	public virtual int Foo (int arg1, int arg2) { return default; }
	protected virtual void Footer (Rect rect, bool isRTL, Event _event) { }
	public virtual string FormatLanguage (string lang) { return default; }
	public virtual string[] FormatText (string text) { return default; }
	protected virtual string FormatTime (float _time) { return default; }
	public virtual System.Collections.IEnumerator FPSPerformance () { yield break; }
	public virtual void GenerateRandomFrameRate () { }
	/// <summary>
	/// The four orbit limits all return 0 here, so a range built from a minimum and a maximum
	/// collapses to a point. For example, Mathf.Clamp(v, min, max) gives 0 for any v.
	/// </summary>
	public virtual float GetAbsOrbitMaximumX () { return default; }
	public virtual float GetAbsOrbitMaximumY () { return default; }
	public virtual float GetAbsOrbitMinimumX () { return default; }
	public virtual float GetAbsOrbitMinimumY () { return default; }
	public virtual float GetActiveChangeDelay () { return default; }
	/// <summary>
	/// Array getters such as this return null, not an empty array. Reading Length on the result, or
	/// running foreach over it, throws NullReferenceException on a subclass without an override.
	/// </summary>
	public virtual kCustomWindow[] GetActiveWindows () { return default; }
	public virtual kHint[] GetAllEnabledHints () { return default; }
	public virtual void GetAllExternalAudio () { }
	public virtual string GetAllText () { return default; }
	public virtual string GetAllText (TextRenderData textData) { return default; }
	public virtual string GetAlternateLanguageText (string _text) { return default; }
	public virtual string GetAlternateLanguageText (string _langId, string _text) { return default; }
	public virtual string GetAlternativeProtocolURL (string url) { return default; }
	public virtual string[] GetAnswers () { return default; }
	/// <summary>
	/// Returns 0, so an index wrapped as i % GetAnswersCount() throws DivideByZeroException on a
	/// subclass without an override. GetButtonsCount below behaves the same way.
	/// </summary>
	public virtual int GetAnswersCount () { return default; }
	public virtual string[] GetAnswersIds () { return default; }
	public virtual TextGameItem[] GetAvailableItems () { return default; }
	public virtual string[] GetAvailableSkins () { return default; }
	public virtual int[] GetAvailableSkinSizes () { return default; }
	public virtual int[] GetAvailableSkinSizes (string _skinId) { return default; }
	public virtual float GetAverageFPS () { return default; }
	public virtual string GetAverageFPSText () { return default; }
	public virtual GUITexture GetBackground () { return default; }
	public virtual float GetBarHeight () { return default; }
	public virtual string GetBaseRelatedUrl () { return default; }
	public virtual QuizItem[] GetBoardGameQuizItems () { return default; }
	public virtual string GetBundleExternalDataUrl (string relativePath) { return default; }
	public virtual string GetBundleExternalDataUrl (string relativePath, bool useOnlineUrl) { return default; }
	public virtual string GetBundlePath () { return default; }
	public virtual string GetBundleUrlPostFix () { return default; }
	public virtual ControlButtonStruct GetButton (string id) { return default; }
	public virtual LitJson.JsonData GetButtonData (LitJson.JsonData jsonData, string id) { return default; }
	public virtual string GetButtonInfo (LitJson.JsonData jsonData, string id) { return default; }
	public virtual int GetButtonsCount () { return default; }
	public virtual bool GetButtonsEnabled () { return default; }
	public virtual QuizButtonState GetButtonState () { return default; }
	protected virtual Texture2D GetButtonTexture (QuizButtonState state) { return default; }
	public virtual ControlButtonStruct GetButtonUnder () { return default; }
	public virtual float GetCalculatedControlInterpolation () { return default; }
	/// <summary>
	/// All three GetCamera forms return null here. GetCamera(null) binds to the string form, since
	/// null cannot convert to int, and GetCamera(0) binds to the int form.
	/// </summary>
	public virtual kCameraControl GetCamera (int index) { return default; }
	public virtual kCameraControl GetCamera (string name) { return default; }
	public virtual kCameraControl GetCamera () { return default; }
	public virtual Vector3 GetCameraAngleOffsetDesiredEuler () { return default; }
	public virtual Vector3 GetCameraAngleOffsetEuler () { return default; }
	public virtual System.Type GetCameraClass (kCameraControl cameraControl) { return default; }
	public virtual string GetCameraClassName (kCameraControl cameraControl) { return default; }
	/// <summary>
	/// GetCameraIndex(null) does not compile: the null fits both the string and the kCameraControl
	/// forms and neither is better, so cast it. Each form returns 0 here, which cannot be told
	/// apart from the first camera.
	/// </summary>
	public virtual int GetCameraIndex (string name) { return default; }
	public virtual int GetCameraIndex (kCameraControl cam) { return default; }
	public virtual int GetCameraIndex () { return default; }
	public virtual Transform GetCameraInputTransform () { return default; }
	public virtual string GetCameraName (int index) { return default; }
	public virtual CameraViewStruct GetCameraViewStruct (kCameraControl cameraControl, CameraViewStructType type) { return default; }
	public virtual float GetCenterRailSegmentIndex () { return default; }
	public virtual int GetClickedAnswer () { return default; }
	public virtual int GetContentMaxWidth () { return default; }
	public virtual string GetContentRawTexts () { return default; }
	public virtual Rect GetContentRect () { return default; }
	protected virtual Vector2 GetContentSizeOffset () { return default; }
	public virtual GUIStyle GetControlButtonIconStyle () { return default; }
	public virtual int[] GetCorrectAnswers () { return default; }
	public virtual float GetCurrentAlpha () { return default; }
	public virtual ControlButtonStruct GetCurrentButton () { return default; }
	protected virtual GUIStyle GetCurrentButtonStyle (bool isRTL) { return default; }
	public virtual kCameraControl GetCurrentCamera () { return default; }
	public virtual int GetCurrentCameraIndex () { return default; }
	public virtual string GetCurrentCameraName () { return default; }
	protected virtual GUIStyle GetCurrentContentStyle () { return default; }
	public virtual string GetCurrentDate (int dayCount) { return default; }
	public virtual int GetCurrentDayCount (Animation anim) { return default; }
	protected virtual GUIStyle GetCurrentFooterStyle () { return default; }
	public virtual GUISkin GetCurrentGUISkin () { return default; }
	protected virtual GUIStyle GetCurrentIconStyle (bool isRTL) { return default; }
	public virtual int GetCurrentLanguagePositionInLanguages () { return default; }
	public virtual kPage GetCurrentPage () { return default; }
	public virtual Vector3 GetCurrentPosition () { return default; }
	public virtual string GetCurrentProjectId () { return default; }
	public virtual string GetCurrentQuizItemTranslationId () { return default; }
	/// <summary>
	/// Returns default(Quaternion), with x, y, z and w all 0. That is not Quaternion.identity,
	/// whose w is 1, so it does not stand for "no rotation". GetOriginalRotation and the other
	/// Quaternion getters return the same value.
	/// </summary>
	public virtual Quaternion GetCurrentRotation () { return default; }
	public virtual int GetCurrentSceneIndex () { return default; }
	public virtual string GetCurrentSceneName () { return default; }
	public virtual string GetCurrentSkinBaseId () { return default; }
	public virtual int GetCurrentSkinSize () { return default; }
	public virtual TextToSpeechData GetCurrentSpeechData () { return default; }
	/// <summary>
	/// default(Color) is (0,0,0,0), black with zero alpha. That differs from Color.black, whose
	/// alpha is 1, so a color taken from here is fully transparent.
	/// </summary>
	public virtual Color GetCurrentTextColor () { return default; }
	public virtual TransitionStruct GetCurrentTransition () { return default; }
	protected virtual GUIStyle GetCurrentWindowStyle () { return default; }
	public virtual void GetCurrentZoomValues () { }
	public virtual System.Collections.IEnumerator GetDatas () { yield break; }
	public virtual int GetDayCount (int monthIndex, int dayIndex) { return default; }
	public virtual LitJson.JsonData GetDbinit (string dataString) { return default; }
	public virtual Vector3[] GetDebugArrowPoints (Vector3 from, Vector3 to) { return default; }
	public virtual Vector3[] GetDebugCrossPoints (Vector3 from, Vector3 to) { return default; }
	public virtual string GetDecimalPoint () { return default; }
	public virtual string GetDefaultTitleText (bool isRaw) { return default; }
	public virtual Vector3 GetDepthPosition (Vector2 mousePosition) { return default; }
	public virtual Vector3 GetDepthPosition (Vector2 mousePosition, bool useTravelState) { return default; }
	public virtual float GetDesiredDistance () { return default; }
	public virtual float GetDesiredFieldOfView () { return default; }
	public virtual float GetDesiredOrthographicSize () { return default; }
	public virtual Vector3 GetDesiredPosition () { return default; }
	public virtual Vector2 GetDesiredRotation () { return default; }
	public virtual float GetDesiredValue () { return default; }
	public virtual float GetDesiredX () { return default; }
	/// <summary>
	/// Spelled with a lower-case y, unlike SetDesiredY. An override must use this exact spelling to
	/// replace it.
	/// </summary>
	public virtual float GetDesiredy () { return default; }
	public virtual string GetDialogMsg () { return default; }
	protected virtual string GetDictionaryId (string attrName, int[] indexList) { return default; }
	public virtual string GetDownloadDirectory () { return default; }
	/// <summary>
	/// Returns 0, so a float conversion such as 1920f / GetDPI() gives +Infinity rather than
	/// throwing. An int division by (int)GetDPI() throws DivideByZeroException.
	/// </summary>
	public virtual float GetDPI () { return default; }
	public virtual void GetDragDropAvailable () { }
	public virtual void GetDragDropAvailableOnCamera (kCameraControl camControl) { }
	public virtual void GetDragDropAvailableOnCamera (Camera cam) { }
	public virtual void GetDragDropInformation () { }
	public virtual bool GetDrawMode () { return default; }
	public virtual string GetEvaluationText (int scorePercent) { return default; }
	public virtual GameObject GetExportManagerObject () { return default; }
	public virtual GameObject GetExportObject () { return default; }
	public virtual Camera GetFaderRenderCamera () { return default; }
	public virtual GUIFadingState GetFadingState () { return default; }
	public virtual FadingStruct GetFadingStruct () { return default; }
	/// <summary>
	/// The fallback getters return null and 0 rather than echoing their argument, so
	/// GetFallbackSkinSize(2) gives 0.
	/// </summary>
	public virtual string GetFallbackSkinId (string skinId) { return default; }
	public virtual int GetFallbackSkinSize (int skinSize) { return default; }
	/// <summary>
	/// Three separate GetFieldOfView entry points: the parameterless form does not call the bool
	/// form here, and the FlyingStruct form ignores its arguments. All three return 0.
	/// </summary>
	public virtual float GetFieldOfView (FlyingStruct flyingStruct, float movementSmoothTime) { return default; }
	public virtual float GetFieldOfView () { return default; }
	public virtual float GetFieldOfView (bool desired) { return default; }
	public virtual float GetFieldOfViewByViewHeight (float desiredViewHeight, float distance) { return default; }
	public virtual float GetFieldOfViewNormalized (bool desired) { return default; }
	/// <summary>
	/// GetFileUrl("a", "en") binds to the (string, string) form and GetFileUrl("a", true) to the
	/// (string, bool) form. GetFileUrl("a", null) binds to the langId form because null cannot be a
	/// bool.
	/// </summary>
	public virtual string GetFileUrl (string relativePath, string langId) { return default; }
	public virtual string GetFileUrl (string relativePath, string langId, bool useOnlineUrl) { return default; }
	public virtual string GetFileUrl (string relativePath) { return default; }
	public virtual string GetFileUrl (string relativePath, bool useOnlineUrl) { return default; }
	public virtual Texture2D GetFilterIconById (string id, bool _enabled) { return default; }
	/// <summary>
	/// Returns 0, which is Unity's Default layer index, so a caller that uses the result as a layer
	/// gets Default rather than an error.
	/// </summary>
	public virtual int GetFirstCullingLayer () { return default; }
	public virtual int GetFirstUnrenderedLayer () { return default; }
	public virtual GameObject GetFlagObject () { return default; }
	public virtual FlyingStruct GetFlyingStruct () { return default; }
	public virtual float GetFPS () { return default; }
	public virtual string GetFPSText () { return default; }
	public virtual int GetFrame (string objectName) { return default; }
	public virtual SettingsGroupStruct GetGroup (string groupId) { return default; }
	public virtual LitJson.JsonData GetGroupData (LitJson.JsonData jsonData, string id) { return default; }
	public virtual bool GetGroupVisible (string id) { return default; }
	public virtual GUITexture GetGUIBackgroundComponent () { return default; }
	public virtual GUITexture GetGUIFlagComponent () { return default; }
	public virtual GUITexture GetGUIHintComponent () { return default; }
	public virtual GUITexture GetGUILinkComponent () { return default; }
	public virtual GUITexture GetGUISelectionComponent () { return default; }
	public virtual GUIText GetGUITextComponent () { return default; }
	public virtual TextHiddenState GetHiddenState () { return default; }
	public virtual string GetHint () { return default; }
	public virtual GameObject GetHintObject () { return default; }
	public virtual Vector3 GetHitPosition (Vector2 mousePosition) { return default; }
	public virtual ControlIconStruct GetIcon (string id) { return default; }
	public virtual Rect GetIconsRect () { return default; }
	public virtual bool GetIconState () { return default; }
	public virtual bool GetIconVisible () { return default; }
	public virtual string GetId () { return default; }
	public virtual Vector2 GetImageIndexByFilePath (string _filePath) { return default; }
	/// <summary>
	/// GetInfo() returns a string while GetInfo(id) returns an InfoStruct; the two share only the
	/// name.
	/// </summary>
	public virtual string GetInfo () { return default; }
	public virtual InfoStruct GetInfo (string id) { return default; }
	public virtual LitJson.JsonData GetInfoData (LitJson.JsonData jsonData, string id) { return default; }
	public virtual string[] GetInfoTexts () { return default; }
	/// <summary>
	/// InitState is separate from the initialized and initializationStarted fields. This getter
	/// does not read them and returns the enum value numbered 0.
	/// </summary>
	public virtual InitState GetInitState () { return default; }
	protected virtual Vector2 GetInputAxes () { return default; }
	protected virtual float GetInputAxisX () { return default; }
	protected virtual float GetInputAxisY () { return default; }
	public virtual TextAsset GetInternalConfigFile (string filename) { return default; }
	public virtual InternalFileLanguageStruct GetInternalLanguageFiles (string langId) { return default; }
	public virtual InternalFileSkinStruct GetInternalSkin (string skinId) { return default; }
	/// <summary>
	/// Item accessors come in (id) and (parentId, id) forms. GetItem also changes its return type:
	/// PopupMenuItemStruct for one id and SubmenuItemStruct for two.
	/// </summary>
	public virtual PopupMenuItemStruct GetItem (string id) { return default; }
	public virtual SubmenuItemStruct GetItem (string parentId, string id) { return default; }
	public virtual string GetItemAltText (string id) { return default; }
	public virtual string GetItemAltText (string parentId, string id) { return default; }
	public virtual LitJson.JsonData GetItemData (LitJson.JsonData jsonData, string id) { return default; }
	public virtual LitJson.JsonData GetItemData (LitJson.JsonData jsonData, string parentId, string id) { return default; }
	public virtual Texture2D GetItemIcon (string id, bool _state) { return default; }
	public virtual float GetItemSliderValue (string id) { return default; }
	public virtual bool GetItemState (string itemId) { return default; }
	public virtual bool GetItemState (string parentId, string id) { return default; }
	public virtual string GetItemText (string id) { return default; }
	public virtual string GetItemText (string parentId, string id) { return default; }
	public virtual PopupMenuItemStruct GetItemUnder () { return default; }
	public virtual bool GetItemVisible (string id) { return default; }
	public virtual bool GetItemVisible (string parentId, string id) { return default; }
	public virtual TextLanguageMode GetLanguageMode () { return default; }
	public virtual string GetLanguagePath () { return default; }
	public virtual SettingsGroupStruct GetLanguagesGroup () { return default; }
	public virtual PopupMenuItemStruct GetLanguagesMenu () { return default; }
	public virtual LanguageStruct GetLanguageStruct (string id) { return default; }
	public virtual Camera GetLeftCamera () { return default; }
	public virtual Rect GetLeftRect () { return default; }
	public virtual Rect GetLeftTextureRect () { return default; }
	public virtual float GetLength () { return default; }
	public virtual PerformanceLevel GetLevel () { return default; }
	public virtual string GetLexikonId () { return default; }
	public virtual void GetLightMaps () { }
	public virtual bool GetLineVisible (string objectName) { return default; }
	public virtual string GetLinkIdBySceneId (string _sceneId) { return default; }
	public virtual GameObject GetLinkObject () { return default; }
	public virtual AudioListener GetListener () { return default; }
	public virtual ExternalFileStruct GetLoadById (string id) { return default; }
	public virtual bool GetLoaderCameraScreenshotFade () { return default; }
	public virtual LoaderObject GetLoaderObject () { return default; }
	public virtual DataLoadingState GetLoadingState () { return default; }
	/// <summary>
	/// Returns 0, which in Unity's audio API means silence for any listener or source volume set
	/// from it.
	/// </summary>
	public virtual float GetMasterVolume () { return default; }
	public virtual Material GetMaterial () { return default; }
	public virtual GUIStyle GetMenuItemButtonStyle (GUIStyle buttonStyle, EventGUIMenuItemSettingsData settings) { return default; }
	public virtual TextMode GetMode () { return default; }
	public virtual string GetName () { return default; }
	public virtual int GetNextControlButtonIndex (int index) { return default; }
	public virtual string GetNodeAttribute (XMLNode node, string attributeName) { return default; }
	public virtual string GetNodeAttribute (XMLNode node, string attributeName, bool RTLize) { return default; }
	public virtual GameObject GetObject () { return default; }
	public virtual string GetOnlineBundlePath () { return default; }
	public virtual float GetOptimalSkinSize () { return default; }
	public virtual bool GetOriginalBackground () { return default; }
	public virtual Color GetOriginalBackgroundColor () { return default; }
	public virtual kCameraControl GetOriginalCamera () { return default; }
	public virtual float GetOriginalEyeDistance (kCameraControl camera) { return default; }
	public virtual float GetOriginalFieldOfView () { return default; }
	/// <summary>
	/// In a Unity GUIStyle, a fontSize of 0 means the font's own default size. This base returns 0
	/// whatever size was recorded.
	/// </summary>
	public virtual int GetOriginalFontSize () { return default; }
	public virtual float GetOriginalOrthographicSize () { return default; }
	public virtual Vector3 GetOriginalPosition () { return default; }
	public virtual Quaternion GetOriginalRotation () { return default; }
	public virtual CameraOriginalsStruct GetOriginals () { return default; }
	public virtual Vector3 GetOriginalTargetPosition () { return default; }
	public virtual Color GetOriginalTextColor () { return default; }
	public virtual float GetOriginalVolume () { return default; }
	public virtual Vector2 GetOriginalWindowSize () { return default; }
	/// <summary>
	/// GetOrthographicSize(null) binds to the kCameraControl form, since null cannot convert to
	/// bool. Every form returns 0 here.
	/// </summary>
	public virtual float GetOrthographicSize (kCameraControl cameraControl) { return default; }
	public virtual float GetOrthographicSize () { return default; }
	public virtual float GetOrthographicSize (bool desired) { return default; }
	public virtual float GetOrthographicSizeNormalized (bool desired) { return default; }
	/// <summary>
	/// GetPage(0) binds to the PageType form, because the constant 0 converts implicitly to any
	/// enum, while GetPage(null) binds to the string form.
	/// </summary>
	public virtual kPage GetPage (PageType pageType) { return default; }
	public virtual kPage GetPage (string id) { return default; }
	public virtual int GetPageFixedWidth () { return default; }
	public virtual PageState GetPageState () { return default; }
	public virtual GUIStyle GetPageStyle () { return default; }
	protected virtual string GetPageStylePrefix (string styleName) { return default; }
	protected virtual string GetPageStylePrefix () { return default; }
	protected virtual string GetPageTitle () { return default; }
	public virtual PopupMenuItemStruct GetParent () { return default; }
	public virtual Vector3 GetPathPoistion (Vector3[] pathPoints, float smoothTime) { return default; }
	public virtual Vector3 GetPathPoistion (Vector3[] pathPoints, Vector3[] pathPointsReference, float smoothTime) { return default; }
	public virtual CameraOriginalsStruct GetPermanentOriginals () { return default; }
	public virtual float GetPointerDrag () { return default; }
	public virtual Vector2 GetPosition () { return default; }
	public virtual Vector2 GetPosition (bool desired) { return default; }
	public virtual string GetPreferableLanguage () { return default; }
	/// <summary>
	/// This getter and GetNextControlButtonIndex return 0 for any index, so stepping back or
	/// forward from index 3 lands on 0 here.
	/// </summary>
	public virtual int GetPreviousControlButtonIndex (int index) { return default; }
	protected virtual Vector2 GetProjectedMousePosition () { return default; }
	public virtual string GetProjectRelativeFileUrl (string relativePath, string langId, bool useOnlineUrl) { return default; }
	public virtual string GetProjectRelativeFileUrl (string relativePath, string langId) { return default; }
	public virtual string GetProjectRelativeFileUrl (string relativePath) { return default; }
	public virtual string GetProjectRelativePath (string relativePath) { return default; }
	public virtual string GetProjectWebUrl () { return default; }
	public virtual System.Net.IWebProxy GetProxy () { return default; }
	public virtual string GetQuestion () { return default; }
	public virtual string GetQuestionTranslationId () { return default; }
	public virtual bool GetQueuedDrawMode () { return default; }
	public virtual QuizItem[] GetQuizItems () { return default; }
	public virtual float GetRailSegmentIndex (Vector3 vector) { return default; }
	public virtual float GetRailSegmentIndex () { return default; }
	public virtual float GetRailSegmentIndexRange () { return default; }
	protected virtual Texture2D GetRandomTexture (Texture2D[] fromArray) { return default; }
	public virtual string[] GetRawAnswers () { return default; }
	public virtual string GetRawEvaluationText (int scorePercent) { return default; }
	public virtual string GetRawQuestion () { return default; }
	public virtual string GetRawText () { return default; }
	public virtual string GetRawXMLText (XMLNode node, string attributeName) { return default; }
	/// <summary>
	/// Returns 0 for any receiver, including one never added, so its value says nothing about
	/// membership. IsObjectReceiver returns false in the same base.
	/// </summary>
	public virtual int GetReceiverIndex (GameObject receiver) { return default; }
	public virtual Rect GetRect () { return default; }
	public virtual kCameraControl GetReferenceCamera () { return default; }
	public virtual float GetRelativeTime () { return default; }
	public virtual float GetRelativeVolume (string objectName) { return default; }
	public virtual Camera GetRenderCamera () { return default; }
	public virtual kCameraControl GetRenderingCamera () { return default; }
	public virtual GameObject GetRenderPlayerObject () { return default; }
	public virtual Camera GetRightCamera () { return default; }
	public virtual Rect GetRightRect () { return default; }
	public virtual Rect GetRightTextureRect () { return default; }
	public virtual string GetSceneId () { return default; }
	/// <summary>
	/// Returns 0 for any score pair; 3 correct and 1 wrong gives 0 here. No percentage is computed
	/// unless a subclass overrides it.
	/// </summary>
	protected virtual int GetScorePercent (int _scoreCorrect, int _scoreWrong) { return default; }
	public virtual float GetScreenPhysicalSize () { return default; }
	public virtual Vector3 GetScreenPosition () { return default; }
	public virtual Rect GetScreenRect () { return default; }
	/// <summary>
	/// The GameObject-and-type form returns void, while the other two return a Texture2D, which is
	/// null here.
	/// </summary>
	public virtual void GetScreenshot (GameObject _gameObject, ExerciseExportType _type) { }
	public virtual Texture2D GetScreenshot () { return default; }
	public virtual Texture2D GetScreenshot (Rect _rect) { return default; }
	public virtual Texture2D GetScreenshotTexture () { return default; }
	public virtual Vector2 GetScrollPosition () { return default; }
	public virtual TextGameButton GetSelectedButton () { return default; }
	public virtual TextGameItem GetSelectedItem () { return default; }
	public virtual TextSelectedState GetSelectedState () { return default; }
	public virtual string GetSelectedText () { return default; }
	public virtual kText2D GetSelectedText2D () { return default; }
	public virtual kText3D GetSelectedText3D () { return default; }
	public virtual int[] GetSelectedTextParagraphIds () { return default; }
	public virtual kText2D GetSelectedTextRight () { return default; }
	public virtual kText2D[] GetSelectedTextWrong () { return default; }
	public virtual ExerciseExportType GetSelectedType () { return default; }
	public virtual SettingStruct GetSetting (string groupId, string id) { return default; }
	public virtual LitJson.JsonData GetSettingData (LitJson.JsonData jsonData, string groupId, string id) { return default; }
	public virtual float GetSettingSliderValue (string groupId, string id) { return default; }
	public virtual bool GetSettingState (string groupId, string id) { return default; }
	public virtual SettingStruct GetSettingUnder () { return default; }
	public virtual bool GetSettingVisible (string groupId, string id) { return default; }
	protected virtual Vector2 GetSize (string id) { return default; }
	public virtual SkinStruct GetSkin (string skinId) { return default; }
	public virtual string GetSkinBaseId (string skinId) { return default; }
	public virtual string GetSkinIdBySize (string skinId, float skinSize) { return default; }
	public virtual float GetSliderValue (string id) { return default; }
	public virtual Vector3 GetSmoothMousePos () { return default; }
	/// <summary>
	/// Both forms return 0 for any input, so GetSmoothTime(0.5f) gives 0, and the curve form does
	/// not evaluate the AnimationCurve.
	/// </summary>
	public virtual float GetSmoothTime (float smoothTime) { return default; }
	public virtual float GetSmoothTime (float smoothTime, AnimationCurve smoothCurve) { return default; }
	public virtual float GetSoftZoomFOVMaximum () { return default; }
	public virtual float GetSoftZoomFOVMinimum () { return default; }
	public virtual AudioSource GetSpeaker () { return default; }
	public virtual void GetSpeech () { }
	public virtual void GetSpeech (TextRenderData textData) { }
	public virtual void GetSpeechByType (string _text, string _type) { }
	public virtual string GetSpeechType () { return default; }
	/// <summary>
	/// GetState(id) returns a bool while GetState() returns a PlayerState; they share only the
	/// name.
	/// </summary>
	public virtual bool GetState (string id) { return default; }
	public virtual PlayerState GetState () { return default; }
	public virtual bool[] GetStates (object[] @params) { return default; }
	public virtual GUITexture GetStick () { return default; }
	public virtual bool GetStoredVisible () { return default; }
	public virtual string GetString (bool withStackTrace) { return default; }
	public virtual string GetString (LogType[] filter, bool withStackTrace) { return default; }
	public virtual float GetStuckOverRunAlpha () { return default; }
	public virtual Vector3 GetStuckPosition () { return default; }
	public virtual int GetSubMenuDepth () { return default; }
	public virtual SupportedLanguageStruct GetSupportedLanguageStruct (string id) { return default; }
	public virtual float GetTargetDistance (bool desired) { return default; }
	public virtual float GetTargetDistanceNormalized (bool desired) { return default; }
	public virtual Vector3 GetTargetOffsetPosition (Vector2 mousePosition) { return default; }
	/// <summary>
	/// Of the three GetText forms only the parameterless one is public. The id and width-style
	/// forms are protected, so outside callers cannot pass an id.
	/// </summary>
	public virtual string GetText () { return default; }
	protected virtual string GetText (string id) { return default; }
	protected virtual string GetText (string id, int width, GUIStyle style) { return default; }
	public virtual kText2D GetText2DByGUIElement (GUIElement guiElement) { return default; }
	public virtual kText2D GetText2DByTranslationId (string _translationId) { return default; }
	public virtual float GetText2DDistanceFromCamera (kText2D t) { return default; }
	public virtual kText2D[] GetText2DOrderForOverlapFade () { return default; }
	public virtual kText2D[] GetText2DsByCamera (Camera _camera) { return default; }
	public virtual kText2D[] GetText2DsByCurrentCamera () { return default; }
	public virtual kText2D GetText2DUnderMouse () { return default; }
	public virtual kText2D GetText2DUnderTouch () { return default; }
	public virtual bool GetText2DVisible (string objectName) { return default; }
	public virtual kText3D GetText3DByCollider (Collider _collider) { return default; }
	public virtual kText3D GetText3DByTranslationId (string _translationId) { return default; }
	public virtual bool GetText3DVisible (string objectName) { return default; }
	/// <summary>
	/// Among the JsonData forms, GetTextData(json, "g", 2) binds to (JsonData, string, int) and
	/// GetTextData(json, "g", "id") to (JsonData, string, string). Only the last overload takes an
	/// XMLNode. Each returns the default TextData here.
	/// </summary>
	public virtual TextData GetTextData (LitJson.JsonData jsonData, string dataGroupId, string dataId) { return default; }
	public virtual TextData GetTextData (LitJson.JsonData jsonData, string dataGroupId, int dataIndex) { return default; }
	public virtual TextData GetTextData (LitJson.JsonData jsonData, string dataId) { return default; }
	public virtual TextData GetTextData (LitJson.JsonData jsonData, int dataIndex) { return default; }
	public virtual TextData GetTextData (LitJson.JsonData jsonData, string dataGroupId, string dataId, int dataIndex) { return default; }
	public virtual TextData GetTextData (XMLNode xmlNode, int parentIndex, int childIndex) { return default; }
	public virtual TextMesh GetTextMesh () { return default; }
	public virtual string GetTextToSpeechType () { return default; }
	public virtual bool GetTexturesVisible () { return default; }
	public virtual ThumbnailStruct GetThumbnail () { return default; }
	public virtual float GetTime () { return default; }
	public virtual string GetTitleRawText () { return default; }
	public virtual Vector2 GetTitleSize () { return default; }
	public virtual float GetTitleSizeMinimum (float maxWidth) { return default; }
	public virtual string GetTitleText () { return default; }
	public virtual Vector2 GetTouchDeltaPosition (Touch touch, bool weightPosition) { return default; }
	public virtual Vector2 GetTouchRotation (Touch touch, bool weightPosition) { return default; }
	public virtual TransitionStruct GetTransition (CameraFader fader) { return default; }
	public virtual TransitionStruct GetTransition (kCameraControl fromCamera, kCameraControl toCamera) { return default; }
	public virtual string GetTranslationId () { return default; }
	public virtual string GetTranslationId (int parentIndex, int childIndex) { return default; }
	public virtual Transform GetUnconstrainedTransform () { return default; }
	public virtual int[] GetUnrenderedLayers () { return default; }
	public virtual Vector3 GetUpdatedOriginalPosition () { return default; }
	public virtual Quaternion GetUpdatedOriginalRotation () { return default; }
	public virtual Vector3 GetUpdatedPosition () { return default; }
	public virtual Quaternion GetUpdatedRotation () { return default; }
	public virtual float GetValue () { return default; }
	/// <summary>
	/// Returns (0,0,0) for any array and index. An index of 1.5 over three points gives zero, with
	/// no interpolation and no range check.
	/// </summary>
	public virtual Vector3 GetVectorByFloatIndex (Vector3[] vectors, float index) { return default; }
	public virtual VersionInfoStruct GetVersionInfo () { return default; }
	public virtual float GetViewHeight (float fieldOfView, float distance) { return default; }
	public virtual float GetViewSize () { return default; }
	public virtual bool GetVisible (string objectName) { return default; }
	public virtual bool GetVisible () { return default; }
	/// <summary>
	/// The visible height is typed int while the visible width below is float, so mixing them in
	/// arithmetic promotes the height to float.
	/// </summary>
	public virtual int GetVisibleHeight () { return default; }
	public virtual int GetVisibleItemsCount () { return default; }
	public virtual float GetVisibleWidth () { return default; }
	public virtual float GetVolume (string objectName) { return default; }
	public virtual float GetVolume () { return default; }
	public virtual kCustomWindow GetWindow (string id) { return default; }
	public virtual kWindowDialog GetWindowDialog (string _windowId) { return default; }
	public virtual WindowQuiz[] GetWindowQuiz () { return default; }
	public virtual Rect GetWindowRect () { return default; }
	public virtual Rect[] GetWindowRects () { return default; }
	protected virtual void GetWindowTexts () { }
	protected virtual void GetWindowTitle () { }
	public virtual void GetXMLData () { }
	public virtual string GetXMLText (XMLNode node, string attributeName) { return default; }
	public virtual float GetYProgress () { return default; }
	public virtual float GetZoom () { return default; }
	public virtual float GetZoomProgress () { return default; }
	/// <summary>
	/// The protected GUIDraw methods draw nothing here. Unity's immediate-mode GUI calls placed in
	/// an override only work while OnGUI is running.
	/// </summary>
	protected virtual void GUIDrawContent (bool isRTL, Event _event) { }
	protected virtual void GUIDrawFooter (bool isRTL, Event _event) { }
	protected virtual void GUIDrawHeader (bool isRTL, Event _event) { }
	protected virtual void GUIDrawItem (string title, int value, string measure, string styleName, bool isRTL, Event e) { }
	protected virtual void GUIDrawItem (EventPopupMenuItemData item, bool isRTL, Event @event) { }
	protected virtual void GUIDrawItems (bool isRTL, Event @event) { }
	protected virtual void GUIDrawPage (bool isRTL, Event _event) { }
	protected virtual void GUIDrawScrollBar (bool isRTL, Event _event) { }
	protected virtual void GUIDrawScrollView (bool isRTL, Event _event) { }
	public virtual bool Has2DBehavior () { return default; }
	/// <summary>
	/// HasArabNumbers(null) binds to the string form, and HasArabNumbers(0) binds to the
	/// TextLanguageMode form because constant 0 converts to any enum. IsLatin and IsRightToLeft
	/// follow the same three-form pattern.
	/// </summary>
	public virtual bool HasArabNumbers (string id) { return default; }
	public virtual bool HasArabNumbers () { return default; }
	public virtual bool HasArabNumbers (TextLanguageMode languageMode) { return default; }
	public virtual bool HasBigScreen () { return default; }
	public virtual bool HasBoldTagInSelected () { return default; }
	public virtual bool HasClickedAnswer () { return default; }
	public virtual bool HasCorrectAnswer () { return default; }
	public virtual bool HasCreated () { return default; }
	public virtual bool HasDefaultQuiz () { return default; }
	public virtual bool HasEnoughItemForBoardGame () { return default; }
	public virtual bool HasExerciseForTexts () { return default; }
	public virtual bool HasExplanation () { return default; }
	public virtual bool HasExternalsBeenSet () { return default; }
	/// <summary>
	/// This is kAsset's own method, distinct from Enum.HasFlag, and returns false for every flag.
	/// </summary>
	public virtual bool HasFlag (CameraFlag flag) { return default; }
	public virtual bool HasFPS () { return default; }
	public virtual bool HasGalvodexConnection () { return default; }
	public virtual bool HasHint () { return default; }
	public virtual bool HasInfo () { return default; }
	public virtual bool HasInternetConnection () { return default; }
	public virtual bool HasItems () { return default; }
	public virtual bool HasLanguageTTS (string langId) { return default; }
	public virtual bool HasLink (string _translationId) { return default; }
	public virtual bool HasNarration (string id) { return default; }
	public virtual bool HasRelated () { return default; }
	public virtual bool HasRenderPlayer () { return default; }
	public virtual bool HasSelectedButton () { return default; }
	public virtual bool HasSelectedInfoPageBlock () { return default; }
	public virtual bool HasSelectedItem () { return default; }
	public virtual bool HasText () { return default; }
	public virtual bool HasText2DWithHint () { return default; }
	public virtual bool HasTextForExercise () { return default; }
	protected virtual void Header (bool isRTL, Event _event) { }
	protected virtual void Header (Rect rect, bool isRTL, Event _event) { }
	/// <summary>
	/// Hide(true) binds to Hide(bool withFading) and Hide(true, false) to the two-flag form. The
	/// forms are independent here, and HideImmediate has its own separate pair.
	/// </summary>
	public virtual void Hide () { }
	public virtual void Hide (bool withFading) { }
	public virtual void Hide (bool _disableAfterHide, bool _closedWithButton) { }
	public virtual kCustomWindow[] HideActiveWindows () { return default; }
	public virtual kCustomWindow[] HideActiveWindowsForDrawing () { return default; }
	public virtual void HideAllDialogs () { }
	public virtual void HideAndDisable () { }
	public virtual void HideAndKeepEnabled () { }
	public virtual void HideHelp () { }
	public virtual void HideImmediate () { }
	public virtual void HideImmediate (bool _disableAfterHide) { }
	public virtual void HideInfoPage () { }
	public virtual void HideLastSeparator () { }
	public virtual void HideMenuItem (object[] _params) { }
	public virtual void HideOpenRelatedDialog () { }
	public virtual void HidePage () { }
	public virtual void HidePageImmediate () { }
	public virtual void HidePanel (int menuIndex, int depth) { }
	public virtual void HideThumbnail () { }
	public virtual void HideWarning () { }
	public virtual void HideWarning (bool _showHelp) { }
	/// <summary>
	/// These converters return null and the 0-valued JoystickHorizontalAlign here. A round trip
	/// from any enum value through the string and back ends at the 0 value.
	/// </summary>
	public virtual string HorizontalAlignEnumToString (JoystickHorizontalAlign alignEnum) { return default; }
	public virtual JoystickHorizontalAlign HorizontalAlignStringToEnum (string alignString) { return default; }
	public virtual void InitAnimationData () { }
	public virtual void InitGroupStateEvents () { }
	public virtual void Initialize3DTexts () { }
	public virtual void InitializeExternalPages () { }
	/// <summary>
	/// A separate virtual that returns false; it does not read the fields that
	/// InitializingInProgress uses, so the two can disagree on a subclass.
	/// </summary>
	public virtual bool InitInProgress () { return default; }
	public virtual void InitPanels (int panelCount) { }
	public virtual bool InspectorHasNextQuestion () { return default; }
	public virtual bool InspectorHasPreviousQuestion () { return default; }
	public virtual void InterpolateCamera (FlyingStruct flyingStruct, TransitionStruct transition) { }
	public virtual void InterpolateCamera (FlyingStruct flyingStruct, TransitionStruct transition, bool interpolateFog) { }
	public virtual void InterpolateFog (FlyingStruct flyingStruct, TransitionStruct transition) { }
	public virtual bool Intersecting (Rect rect1, Rect rect2) { return default; }
	public virtual bool IsActivated () { return default; }
	public virtual bool IsAttached () { return default; }
	public virtual bool IsBackgroundColored (Color bgColor) { return default; }
	public virtual bool IsBackgroundVisible () { return default; }
	public virtual bool IsBundleScene () { return default; }
	public virtual bool IsCameraAttached (kCameraControl cam) { return default; }
	public virtual bool IsCameraValid (int index) { return default; }
	public virtual bool IsClearAlpha () { return default; }
	public virtual bool IsClosing () { return default; }
	public virtual bool IsDefaultLogic () { return default; }
	public virtual bool IsDeviceTablet () { return default; }
	public virtual bool IsDownloading () { return default; }
	public virtual bool IsDrawingInsideScreenRect () { return default; }
	public virtual bool IsDrawingOutsideToolbarRect () { return default; }
	public virtual bool IsEnabled () { return default; }
	public virtual bool IsFading () { return default; }
	public virtual bool IsFlying () { return default; }
	protected virtual bool IsForceHidden () { return default; }
	public virtual bool IsFPSTweakNeeded () { return default; }
	public virtual bool IsGUIChanged () { return default; }
	public virtual bool IsHintLocked () { return default; }
	/// <summary>
	/// The four IsInArray forms are keyed on element type. Each returns false here even when item
	/// is in the array. IsInArray(null, null) does not compile, since the null fits every array
	/// type.
	/// </summary>
	public virtual bool IsInArray (Texture2D[] array, Texture2D item) { return default; }
	public virtual bool IsInArray (AudioClip[] array, AudioClip item) { return default; }
	public virtual bool IsInArray (InternalFileSkinStruct[] array, InternalFileSkinStruct item) { return default; }
	public virtual bool IsInArray (TextAsset[] array, TextAsset item) { return default; }
	public virtual bool IsIndexValid (int index) { return default; }
	public virtual bool IsInputFree () { return default; }
	public virtual bool IsInteractive () { return default; }
	public virtual bool IsIntInArray (int _int, UnityScript.Lang.Array _array) { return default; }
	public virtual bool IsIntInArray (int num, int[] array) { return default; }
	public virtual bool IsLanguageAllowed (string _langId) { return default; }
	public virtual bool IsLanguageAvailable (string id) { return default; }
	public virtual bool IsLanguageDefined (string id) { return default; }
	public virtual bool IsLanguageSupported (string id) { return default; }
	public virtual bool IsLastWordNumber (string text) { return default; }
	public virtual bool IsLatin (string id) { return default; }
	public virtual bool IsLatin () { return default; }
	public virtual bool IsLatin (TextLanguageMode languageMode) { return default; }
	/// <summary>
	/// IsLayerOnLayerMask(3, 8) binds to (int, int) by exact match, even though LayerMask converts
	/// from int; a LayerMask variable binds to the third form. All forms return false here,
	/// including layer 3 against mask 8, which is 1 &lt;&lt; 3, the mask holding exactly layer 3.
	/// </summary>
	public virtual bool IsLayerOnLayerMask (int[] layers, int layerMaskInt) { return default; }
	public virtual bool IsLayerOnLayerMask (int layer, int layerMaskInt) { return default; }
	public virtual bool IsLayerOnLayerMask (int layer, LayerMask layerMask) { return default; }
	public virtual bool IsLineInArray (kLine line, kLine[] array) { return default; }
	public virtual bool IsLoaded (string id) { return default; }
	/// <summary>
	/// IsMouseFree() binds to the parameterless form, which C# prefers over the params form
	/// expanded with no arguments. IsMouseFree(x) with one FreeExclude uses the params form. Both
	/// return false, so a check gating on them treats the mouse as not free.
	/// </summary>
	public virtual bool IsMouseFree (params FreeExclude[] exclude) { return default; }
	public virtual bool IsMouseFree () { return default; }
	public virtual bool IsMouseOnScreen () { return default; }
	public virtual bool IsMouseOver () { return default; }
	public virtual bool IsMouseOverAnyGUI () { return default; }
	public virtual bool IsMouseOverAnyPage () { return default; }
	public virtual bool IsMouseOverAnyPlayer () { return default; }
	public virtual bool IsMouseOverAnyWindow () { return default; }
	public virtual bool IsMouseOverBar () { return default; }
	public virtual bool IsMouseOverButton () { return default; }
	public virtual bool IsMouseOverGUI () { return default; }
	public virtual bool IsMouseOverGUIElement () { return default; }
	public virtual bool IsMouseOverIcon (string _id) { return default; }
	public virtual bool IsMouseOverIcons () { return default; }
	public virtual bool IsMouseOverJoystick () { return default; }
	public virtual bool IsMouseOverMenu () { return default; }
	public virtual bool IsMouseOverPage () { return default; }
	public virtual bool IsMouseOverText2D () { return default; }
	public virtual bool IsMouseOverText3D () { return default; }
	public virtual bool IsMouseOverTextHint () { return default; }
	public virtual bool IsMouseOverTitle () { return default; }
	public virtual bool IsMouseOverWatermark () { return default; }
	public virtual bool IsMouseOverWindow () { return default; }
	public virtual bool IsMute () { return default; }
	public virtual bool IsObjectReceiver (GameObject @object) { return default; }
	public virtual bool IsOpaque () { return default; }
	public virtual bool IsPaused () { return default; }
	public virtual bool IsPlaying (string objectName) { return default; }
	public virtual bool IsPlaying () { return default; }
	public virtual bool IsPopupMenuItemOverridden (string id) { return default; }
	protected virtual bool IsPositionOverPage (Vector2 _position) { return default; }
	protected virtual bool IsPositionOverScroll (Vector2 _position) { return default; }
	public virtual bool IsQuizAvailable () { return default; }
	public virtual bool IsResolutionDivisorChanged () { return default; }
	public virtual bool IsRightToLeft (string id) { return default; }
	public virtual bool IsRightToLeft () { return default; }
	public virtual bool IsRightToLeft (TextLanguageMode languageMode) { return default; }
	public virtual bool IsScreenshotInProgress () { return default; }
	public virtual bool IsScrollable () { return default; }
	public virtual bool IsSettingOverridden (string id) { return default; }
	protected virtual bool IsSizeValid (Vector2 textSize) { return default; }
	public virtual bool IsSkinAvailable (string skinId) { return default; }
	public virtual bool IsSkinLoaded (string id) { return default; }
	public virtual bool IsStringInArray (string s, string[] array) { return default; }
	public virtual bool IsStuck () { return default; }
	public virtual bool IsSubmenuItemOverridden (string id) { return default; }
	public virtual bool IsTakingScreenshot () { return default; }
	public virtual bool IsText2D (Component component) { return default; }
	public virtual bool IsText2DInArray (kText2D text, kText2D[] array) { return default; }
	public virtual bool IsText2DSelected (kText2D _text) { return default; }
	public virtual bool IsText2DVisible (kText2D _text) { return default; }
	public virtual bool IsText3D (Component component) { return default; }
	public virtual bool IsText3DInArray (kText3D text, kText3D[] array) { return default; }
	protected virtual bool IsTextureInExceptions (Texture2D texture) { return default; }
	protected virtual bool IsTextureInInternalExceptions (Texture2D texture) { return default; }
	public virtual bool IsToolButtonOverridden (string id) { return default; }
	/// <summary>
	/// Unlike IsMouseFree, this array parameter is not params. IsTouchFree(x) with a single
	/// FreeExclude does not compile; pass new[] { x }.
	/// </summary>
	public virtual bool IsTouchFree (FreeExclude[] exclude) { return default; }
	public virtual bool IsTouchFree () { return default; }
	public virtual bool IsTouchOver () { return default; }
	public virtual bool IsTouchOverAnyGUI () { return default; }
	public virtual bool IsTouchOverAnyPage () { return default; }
	public virtual bool IsTouchOverAnyPlayer () { return default; }
	public virtual bool IsTouchOverAnyWindow () { return default; }
	public virtual bool IsTouchOverBar () { return default; }
	public virtual bool IsTouchOverButton () { return default; }
	public virtual bool IsTouchOverGUI () { return default; }
	public virtual bool IsTouchOverGUIElement () { return default; }
	public virtual bool IsTouchOverIcon (string _id) { return default; }
	public virtual bool IsTouchOverIcons () { return default; }
	public virtual bool IsTouchOverJoystick () { return default; }
	public virtual bool IsTouchOverMenu () { return default; }
	public virtual bool IsTouchOverPage () { return default; }
	public virtual bool IsTouchOverText2D () { return default; }
	public virtual bool IsTouchOverText3D () { return default; }
	public virtual bool IsTouchOverTextHint () { return default; }
	public virtual bool IsTouchOverWatermark () { return default; }
	public virtual bool IsTouchOverWindow () { return default; }
	public virtual bool IsTranslatable () { return default; }
	public virtual bool IsVisible () { return default; }
	public virtual bool IsWalking () { return default; }
	public virtual bool IsWordNegativeNumber (string word) { return default; }
	public virtual bool IsWordNumber (string word) { return default; }
	public virtual void KeepCameraViewSize () { }
	public virtual void KeepCameraViewSize (kCameraControl cameraControl) { }
	protected virtual void KeepOnScreen () { }
	/// <summary>
	/// Unity calls LateUpdate once per frame after every Update of that frame has run, on each
	/// enabled instance, since it is declared here.
	/// </summary>
	public virtual void LateUpdate () { }
	/// <summary>
	/// The source is chosen by the first argument's type. Every form returns null here, so a cast
	/// such as (Texture2D)LoadAsset("n", typeof(Texture2D)) also yields null.
	/// </summary>
	public virtual object LoadAsset (DownloadStruct www, string _name, System.Type t) { return default; }
	public virtual object LoadAsset (string _name, System.Type t) { return default; }
	public virtual object LoadAsset (SkinStruct _skin, string _name, System.Type t) { return default; }
	public virtual object LoadAsset (AssetBundle bundle, string _name, System.Type t) { return default; }
	public virtual System.Collections.IEnumerator LoadAudio (string id, string relativePath, string langId, bool errorIfExists, bool threeD, bool getAudioClipImmediately, ExternalAudioType audioType) { yield break; }
	protected virtual void LoadButtonTextures () { }
	public virtual void LoadCategoryMusic (string _categoryId) { }
	public virtual System.Collections.IEnumerator LoadCurrentAudios (int selectedIndex) { yield break; }
	public virtual void LoadCurrentQuestionImage (string word) { }
	public virtual void LoadDatas () { }
	public virtual System.Collections.IEnumerator LoadDataXML () { yield break; }
	public virtual System.Collections.IEnumerator LoadEditorXML () { yield break; }
	public virtual void LoadExternalAudio () { }
	protected virtual void LoadExternals () { }
	public virtual void LoadkXMLData () { }
	public virtual void LoadLanguage (string langId) { }
	public virtual void LoadLinks () { }
	/// <summary>
	/// Only the four-argument LoadRaw is an iterator, and the shorter void forms do not forward to
	/// it here. An override's body for LoadRaw(id, path, lang, false) runs only when started as a
	/// coroutine. LoadRaw(id, path, null) binds to the langId form rather than the bool one.
	/// </summary>
	public virtual System.Collections.IEnumerator LoadRaw (string id, string relativePath, string langId, bool errorIfExists) { yield break; }
	public virtual void LoadRaw (string id, string relativePath, bool errorIfExists) { }
	public virtual void LoadRaw (string id, string relativePath, string langId) { }
	public virtual void LoadRaw (string id, string relativePath) { }
	public virtual void LoadScene (int index) { }
	public virtual void LoadScene (string name) { }
	public virtual void LoadSecondaryLanguage (string langId) { }
	public virtual System.Collections.IEnumerator LoadService () { yield break; }
	/// <summary>
	/// Same split as LoadRaw: the four-argument form is an iterator and the shorter forms are void
	/// and run at once. LoadTexture below follows the same pattern.
	/// </summary>
	public virtual System.Collections.IEnumerator LoadText (string id, string relativePath, string langId, bool errorIfExists) { yield break; }
	public virtual void LoadText (string id, string relativePath, bool errorIfExists) { }
	public virtual void LoadText (string id, string relativePath, string langId) { }
	public virtual void LoadText (string id, string relativePath) { }
	protected virtual void LoadTexts () { }
	protected virtual void LoadTexts (XMLNode _rootNode) { }
	protected virtual void LoadTextsFromXML () { }
	public virtual System.Collections.IEnumerator LoadTexture (string id, string relativePath, string langId, bool errorIfExists) { yield break; }
	public virtual void LoadTexture (string id, string relativePath, bool errorIfExists) { }
	public virtual void LoadTexture (string id, string relativePath, string langId) { }
	public virtual void LoadTexture (string id, string relativePath) { }
	public virtual Texture2D LoadTextureFromSkin (string _name) { return default; }
	protected virtual void LoadTitle () { }
	public virtual void LoadXMLData () { }
	public virtual void LockButtons (object[] _params) { }
	public virtual System.Collections.IEnumerator LockScreenOrientation () { yield break; }
	protected virtual void LookAtTarget () { }
	public virtual void Main () { }
	public virtual void MaintainDesiredDistancePercentage () { }
	public virtual void MaintainDesiredYPercentage () { }
	public virtual void MarkButtonAsWrong (TextGameButton button) { }
	/// <summary>
	/// Thirty Match overloads cover an index or a camera name with optional speed, interpolation,
	/// method and reversed, always in that order; none forwards to another here. Match(0, 1) binds
	/// to (int, float) with speed 1. Match(0, 0) does not compile, because the constant 0 fits
	/// float and both enum types equally.
	/// </summary>
	public virtual void Match (int index, float speed, FlyingInterpolation interpolation, FlyingMethod method, bool reversed) { }
	public virtual void Match (string cameraName, float speed, FlyingInterpolation interpolation, FlyingMethod method, bool reversed) { }
	public virtual void Match (int index, float speed, FlyingInterpolation interpolation, FlyingMethod method) { }
	public virtual void Match (string cameraName, float speed, FlyingInterpolation interpolation, FlyingMethod method) { }
	public virtual void Match (int index, float speed, FlyingInterpolation interpolation, bool reversed) { }
	public virtual void Match (string cameraName, float speed, FlyingInterpolation interpolation, bool reversed) { }
	public virtual void Match (int index, FlyingInterpolation interpolation, FlyingMethod method, bool reversed) { }
	public virtual void Match (string cameraName, FlyingInterpolation interpolation, FlyingMethod method, bool reversed) { }
	public virtual void Match (int index, float speed, FlyingInterpolation interpolation) { }
	public virtual void Match (string cameraName, float speed, FlyingInterpolation interpolation) { }
	public virtual void Match (int index, float speed, FlyingMethod method) { }
	public virtual void Match (string cameraName, float speed, FlyingMethod method) { }
	public virtual void Match (int index, float speed, bool reversed) { }
	public virtual void Match (string cameraName, float speed, bool reversed) { }
	public virtual void Match (int index, FlyingInterpolation interpolation, FlyingMethod method) { }
	public virtual void Match (string cameraName, FlyingInterpolation interpolation, FlyingMethod method) { }
	public virtual void Match (int index, FlyingInterpolation interpolation, bool reversed) { }
	public virtual void Match (string cameraName, FlyingInterpolation interpolation, bool reversed) { }
	public virtual void Match (int index, FlyingMethod method, bool reversed) { }
	public virtual void Match (string cameraName, FlyingMethod method, bool reversed) { }
	public virtual void Match (int index, float speed) { }
	public virtual void Match (string cameraName, float speed) { }
	public virtual void Match (int index, FlyingInterpolation interpolation) { }
	public virtual void Match (string cameraName, FlyingInterpolation interpolation) { }
	public virtual void Match (int index, FlyingMethod method) { }
	public virtual void Match (string cameraName, FlyingMethod method) { }
	public virtual void Match (int index, bool reversed) { }
	public virtual void Match (string cameraName, bool reversed) { }
	public virtual void Match (int index) { }
	public virtual void Match (string cameraName) { }
	/// <summary>
	/// Returns default(Matrix4x4), all sixteen entries 0, for any inputs. Lerping identity to
	/// identity at 0.5 therefore gives the zero matrix rather than either endpoint.
	/// </summary>
	public virtual Matrix4x4 Matrix4x4Lerp (Matrix4x4 from, Matrix4x4 to, float time, bool transitionToOrtho) { return default; }
	/// <summary>
	/// Both merges return null instead of the JsonData they were given, so dbinit =
	/// MergeDbinit(dbinit) discards the input on a subclass without an override.
	/// </summary>
	protected virtual LitJson.JsonData MergeAdditiveDbInit (LitJson.JsonData dbinit) { return default; }
	protected virtual LitJson.JsonData MergeDbinit (LitJson.JsonData dbinit) { return default; }
	protected virtual Texture2D MirrorTexture (Texture2D texture) { return default; }
	public virtual void MoveCurrentButton () { }
	public virtual void MoveTo (Vector3 position) { }
	public virtual void Mute () { }
	public virtual void MuteMusic (bool mute) { }
	/// <summary>
	/// Unity sends true when the application gains focus and false when it loses it. An IEnumerator
	/// return makes Unity run it as a coroutine, and this empty body finishes at once.
	/// </summary>
	public virtual System.Collections.IEnumerator OnApplicationFocus (bool focusStatus) { yield break; }
	/// <summary>
	/// Unity calls this before the application quits, and in the editor when play mode stops. It
	/// comes before the OnDisable and OnDestroy calls of that shutdown.
	/// </summary>
	public virtual void OnApplicationQuit () { }
	/// <summary>
	/// OnBeforeCameraChange() binds to the parameterless form. The params form is used only when
	/// arguments are given, and OnBeforeCameraChange(a, b) packs them into a two-element array.
	/// </summary>
	public virtual void OnBeforeCameraChange () { }
	public virtual void OnBeforeCameraChange (params object[] _params) { }
	public virtual void OnCameraArrival () { }
	public virtual void OnCameraChanged (params object[] _params) { }
	/// <summary>
	/// Most On handlers from here take their values packed in one object[]. Nothing here checks its
	/// length or element types, so an override reads elements by position and casts them. A wrong
	/// count or type surfaces as an IndexOutOfRangeException or InvalidCastException inside that
	/// override.
	/// </summary>
	public virtual void OnCameraFadedOut (object[] @params) { }
	public virtual void OnCameraFadingIn (object[] _params) { }
	public virtual void OnClickedAnywhere (object[] @params) { }
	/// <summary>
	/// The object[] form here is not params, so calling it needs an explicit array.
	/// OnControlBarHide() with no arguments binds to the parameterless form.
	/// </summary>
	public virtual void OnControlBarHide () { }
	public virtual void OnControlBarHide (object[] _params) { }
	public virtual void OnControlBarShow (object[] _params) { }
	public virtual void OnControlButtonClick (object[] _params) { }
	public virtual void OnControlIconClick (object[] _params) { }
	public virtual void OnDataLoaded (object[] @params) { }
	public virtual void OnDataLoaded () { }
	public virtual void OnDataLoadError (object[] @params) { }
	public virtual void OnDataLoadTimeout (object[] @params) { }
	/// <summary>
	/// Unity calls OnDestroy when the component or its GameObject is destroyed, scene unloads
	/// included, but only for objects that were active at some point. Cleanup placed in an override
	/// never runs for an object that was never activated.
	/// </summary>
	public virtual void OnDestroy () { }
	/// <summary>
	/// Unity calls OnDisable when the component is disabled, when its GameObject becomes inactive,
	/// and before OnDestroy; SetEnabled(false) triggers it.
	/// </summary>
	public virtual void OnDisable () { }
	public virtual void OnDoubleClicked (object[] _params) { }
	public virtual void OnDragDropAvailableOnCamera (object[] _params) { }
	/// <summary>
	/// Editor-only Scene view callbacks: OnDrawGizmos runs for each instance on every Scene view
	/// repaint, and OnDrawGizmosSelected runs only for selected objects. Neither runs in a built
	/// player.
	/// </summary>
	public virtual void OnDrawGizmos () { }
	public virtual void OnDrawGizmosSelected () { }
	public virtual void OnDrawToolPencilClick (object[] _params) { }
	/// <summary>
	/// Called each time the component becomes enabled while its GameObject is active. On first
	/// activation it runs right after Awake and before Start.
	/// </summary>
	public virtual void OnEnable () { }
	public virtual void OnExecuteMenu3D () { }
	public virtual void OnExecuteRelated () { }
	public virtual void OnExternalLoaded (object[] _params) { }
	public virtual void OnExternalLoadError (object[] _params) { }
	public virtual void OnFadedIn (CameraFader fader) { }
	public virtual void OnFadedOut (CameraFader fader) { }
	public virtual void OnFullScreen (object[] @params) { }
	/// <summary>
	/// Unity calls OnGUI one or more times per frame, once per GUI event such as Layout, Repaint
	/// and input. Because it is declared here, every enabled instance takes part in these passes.
	/// </summary>
	public virtual void OnGUI () { }
	public virtual void OnGUIMenuChange () { }
	public virtual void OnGUIStart () { }
	public virtual void OnHintHide (object[] _params) { }
	public virtual void OnHintShow (object[] _params) { }
	/// <summary>
	/// OnJoystickMoveTurn(move, turn) with two Vector2 arguments binds to the typed form, which
	/// wins because it applies without params expansion. Other argument types fall to the params
	/// form.
	/// </summary>
	public virtual void OnJoystickMoveTurn (params object[] _params) { }
	public virtual void OnJoystickMoveTurn (Vector2 _move, Vector2 _turn) { }
	public virtual void OnLanguageChanged (object[] @params) { }
	public virtual void OnLanguageChanged () { }
	public virtual void OnLogChanged (object[] @params) { }
	public virtual void OnLogoClick (object[] _params) { }
	public virtual void OnLongClicked (object[] @params) { }
	public virtual void OnNarrationLanguagesChecked (object[] @params) { }
	public virtual void OnOpenRelatedDialogClosed (object[] _params) { }
	public virtual void OnPageHide (object[] @params) { }
	public virtual void OnPageShow (object[] _params) { }
	public virtual void OnPerformanceLevelChanged (object[] @params) { }
	public virtual void OnPointerMoved (object[] @params) { }
	public virtual void OnPopupMenuItemDrawingClick (object[] _params) { }
	public virtual void OnPopupMenuItemHelpClick (object[] _params) { }
	public virtual void OnPopupMenuItemInfoClick (object[] _params) { }
	public virtual void OnPopupMenuItemLanguagesClick (object[] _params) { }
	public virtual void OnPopupMenuItemMenu3DClick (object[] _params) { }
	public virtual void OnPopupMenuItemPanningClick (object[] _params) { }
	public virtual void OnPopupMenuItemRelatedClick (object[] _params) { }
	public virtual void OnPopupMenuItemRotatingClick (object[] _params) { }
	public virtual void OnPopupMenuItemSettingsClick (object[] _params) { }
	public virtual void OnPopupMenuItemTextGameClick (object[] _params) { }
	public virtual void OnPopupMenuItemTextModeClick (object[] _params) { }
	public virtual void OnPopupMenuItemTextsClick (object[] _params) { }
	public virtual void OnPopupMenuItemTextToSpeechClick (object[] _params) { }
	public virtual void OnPopupMenuItemVolumeChange (object[] _params) { }
	public virtual void OnPopupMenuItemVolumeClick (object[] _params) { }
	/// <summary>
	/// Unity sends OnPreCull, OnPreRender and OnPostRender only to scripts on the same GameObject
	/// as an enabled Camera under the built-in render pipeline. On other objects they are never
	/// called.
	/// </summary>
	public virtual void OnPostRender () { }
	public virtual void OnPreCull () { }
	public virtual void OnPreRender () { }
	public virtual void OnReady () { }
	public virtual void OnReady (object[] _params) { }
	public virtual void OnRelatedUpdated (object[] _params) { }
	public virtual void OnRequestForFullScreen (int state) { }
	public virtual void OnRequestForSkinResize (float skinSize) { }
	public virtual void OnRightClicked (object[] @params) { }
	public virtual void OnScreenOrientationChanged (params object[] @params) { }
	public virtual void OnScreenResize (params object[] @params) { }
	public virtual void OnScreenshotModeDisabled () { }
	public virtual void OnScreenshotModeEnabled (object[] @params) { }
	public virtual void OnScreenshotTaken (object[] _params) { }
	protected virtual void OnScrollableChanged (bool _scrollable) { }
	public virtual void OnSecondaryLanguageChanged (object[] @params) { }
	public virtual void OnSelectedTypeChanged (object[] _params) { }
	public virtual void OnSetAnaglyph (object[] @params) { }
	public virtual void OnSetCameraZoomByAxes (object[] @params) { }
	public virtual void OnSettingAnaglyphClick (object[] _params) { }
	public virtual void OnSettingClick (object[] @params) { }
	public virtual void OnSettingContrastChange (object[] _params) { }
	public virtual void OnSettingDemoClick (object[] _params) { }
	public virtual void OnSettingJoystickCenterClick (object[] _params) { }
	public virtual void OnSettingJoystickLeftClick (object[] _params) { }
	public virtual void OnSettingJoystickRightClick (object[] _params) { }
	public virtual void OnSettingNoStereoscopyClick (object[] _params) { }
	public virtual void OnSettingPerformanceHighClick (object[] _params) { }
	public virtual void OnSettingPerformanceLowClick (object[] _params) { }
	public virtual void OnSettingPerformanceMediumClick (object[] _params) { }
	public virtual void OnSettingSplitClick (object[] _params) { }
	public virtual void OnSkinChanged (params object[] @params) { }
	public virtual void OnSkinChanged () { }
	public virtual void OnSkinLoadError (object[] @params) { }
	public virtual void OnSkinReady (object[] _params) { }
	public virtual void OnSubmenuItemClick (object[] _params) { }
	public virtual void OnSubmenuItemTextModeCommonClick (object[] _params) { }
	public virtual void OnSubmenuItemTextModeExtraClick (object[] _params) { }
	public virtual void OnText2DClick (object[] @params) { }
	public virtual void OnText3DClick (object[] @params) { }
	public virtual void OnThumbnailShow (object[] @params) { }
	public virtual void OnToolButtonDragDropClick (object[] _params) { }
	public virtual void OnToolButtonHelpClick (object[] _params) { }
	public virtual void OnToolButtonInfoClick (object[] _params) { }
	public virtual void OnToolButtonMenu3DClick (object[] _params) { }
	public virtual void OnToolButtonMusicClick (object[] _params) { }
	public virtual void OnToolButtonPanningClick (object[] _params) { }
	public virtual void OnToolButtonRelatedClick (object[] _params) { }
	public virtual void OnToolButtonRotatingClick (object[] _params) { }
	/// <summary>
	/// Unlike the other OnToolButton handlers, this one is an iterator. A plain call runs none of
	/// an override's body; only iterating it, for example through StartCoroutine, does.
	/// </summary>
	public virtual System.Collections.IEnumerator OnToolButtonScreenshotClick (object[] _params) { yield break; }
	public virtual void OnToolButtonSettingsClick (object[] _params) { }
	public virtual void OnToolButtonTextsClick (object[] _params) { }
	public virtual void OnToolButtonVolumeChange (object[] _params) { }
	public virtual void OnToolButtonVolumeClick (object[] _params) { }
	public virtual void OnToolButtonWebMenuClick (object[] _params) { }
	public virtual void OnVRHelpHidden () { }
	public virtual void OnWindowDialogClosed (object[] _params) { }
	public virtual void OnWindowHide (object[] @params) { }
	public virtual void OnWindowShow (object[] @params) { }
	/// <summary>
	/// OpenLink(string) takes a translation id. An argument built as new object[] { ... } binds to
	/// the array form instead.
	/// </summary>
	public virtual void OpenLink (string _translationId) { }
	public virtual void OpenLink (ControlButtonStruct _button) { }
	public virtual void OpenLink (object[] _params) { }
	public virtual void OverrideFixedPositioning (HorizontalAlign _fixedHorzAlign, VerticalAlign _fixedVertAlign) { }
	public virtual void OverrideOriginalCamera (int newIndex) { }
	public virtual bool PageExists (string id) { return default; }
	public virtual PageType PageIdToEnum (string id) { return default; }
	/// <summary>
	/// Each Parse method returns false here for any text, including well-formed input. A caller
	/// that stops on false therefore treats every string as unparsed.
	/// </summary>
	public virtual bool ParseDataXML (string dataString) { return default; }
	public virtual bool ParseDataXMLLang (string id, string dataString) { return default; }
	public virtual bool ParseDbinit (string dataString) { return default; }
	public virtual bool ParseDbinitLang (string id, string dataString) { return default; }
	public virtual HorizontalAlign ParseHorizontalAlign (string align) { return default; }
	public virtual bool ParseService (string dataString) { return default; }
	public virtual bool ParseServiceLang (string id, string dataString) { return default; }
	public virtual VerticalAlign ParseVerticalAlign (string align) { return default; }
	/// <summary>
	/// Play("a", 0, 10, 2) binds to the int-speed form. A float speed exists only in the
	/// five-argument form that also takes loop, so Play("a", 0, 10, 2.5f) does not compile. None of
	/// the forms forwards to another here.
	/// </summary>
	public virtual void Pause (string objectName) { }
	public virtual void Pause () { }
	public virtual void Play (string objectName, int startFrame, int endFrame, bool loop, float speed) { }
	public virtual void Play (string objectName, int startFrame, int endFrame, bool loop) { }
	public virtual void Play (string objectName, int startFrame, int endFrame, int speed) { }
	public virtual void Play (string objectName, int startFrame, int endFrame) { }
	public virtual void Play (string objectName) { }
	public virtual void Play (string objectName, bool loop) { }
	public virtual void Play () { }
	public virtual System.Collections.IEnumerator PlayAudio (GameObject characterSound) { yield break; }
	public virtual void PlayNext () { }
	public virtual void PlayNext (bool ignoreHandler) { }
	public virtual void PlayWithoutNarration () { }
	public virtual void PostSetupPlatforms () { }
	/// <summary>
	/// Both URL preparers return null for any input, so a result handed on to a request or string
	/// method carries no URL.
	/// </summary>
	public virtual string PrepareFileUrl (string url) { return default; }
	public virtual void PreparePanels () { }
	public virtual string PrepareWebUrl (string url) { return default; }
	public virtual void PreSetupPlatforms () { }
	public virtual void ProcessButtonPress (kWindowDialog dialog, string button) { }
	public virtual CameraOriginalsStruct ReadCameraOriginals () { return default; }
	public virtual void ReadContent () { }
	public virtual void RecordMousePos (Vector3 mousePos) { }
	public virtual void RefreshButtons () { }
	public virtual void RegisterLogCallback () { }
	public virtual void RegisterUndo (GameObject[] o, DrawToolDrawingEventType e) { }
	public virtual void ReloadImages () { }
	protected virtual void ReloadScene () { }
	public virtual void RemoveButton (TextGameButton button) { }
	public virtual void RemoveDownload (DownloadStruct _download) { }
	protected virtual void RemoveFlag (CameraFlag flag) { }
	public virtual void RemoveFog () { }
	public virtual void RemoveLineReference (kLine line) { }
	public virtual void RemoveText2DReference (kText2D text2D) { }
	public virtual void RemoveText3DReference (kText3D text3D) { }
	/// <summary>
	/// Four RemoveTextReference overloads split by element type and by single item or array. A bare
	/// null fits all four and does not compile without a cast.
	/// </summary>
	public virtual void RemoveTextReference (kText2D textToRemove) { }
	public virtual void RemoveTextReference (kText2D[] textsToRemove) { }
	public virtual void RemoveTextReference (kText3D textToRemove) { }
	public virtual void RemoveTextReference (kText3D[] textsToRemove) { }
	public virtual void RemoveUnnecessaryUndoItems () { }
	/// <summary>
	/// Unity's editor calls a component's Reset when it is first added and when Reset is chosen in
	/// the Inspector. An override therefore runs in edit mode as well as when called from code.
	/// </summary>
	public virtual void Reset () { }
	public virtual void ResetAverageFPS () { }
	public virtual void ResetBackgroundTexture () { }
	public virtual void ResetButton (bool _buttonVisible) { }
	public virtual void ResetCamera () { }
	public virtual void ResetCameraAngleOffset () { }
	public virtual void ResetCorrectAnswer () { }
	public virtual void ResetHelp () { }
	public virtual void ResetIconLeftStates (string parentId) { }
	public virtual void ResetIconRightStates (string parentId) { }
	protected virtual void ResetInputAxes () { }
	public virtual void ResetItemStates (string parentId) { }
	public virtual void ResetJoystick () { }
	public virtual void ResetLanguages () { }
	protected virtual void ResetLeadAnimation () { }
	protected virtual void ResetListItems () { }
	protected virtual void ResetListItemSounds () { }
	public virtual void ResetLookPosition () { }
	public virtual void ResetPlayer () { }
	public virtual void ResetPointerDrag () { }
	public virtual void ResetPopupMenu () { }
	public virtual void ResetRailSegmentIndex () { }
	public virtual void ResetRects () { }
	public virtual System.Collections.IEnumerator ResetResolution () { yield break; }
	public virtual void ResetScene () { }
	public virtual void ResetScores () { }
	public virtual void ResetScrollPosition () { }
	public virtual void ResetSettingStates (string groupId) { }
	public virtual void ResetSlideFriction () { }
	public virtual void ResetSmoothMousePos () { }
	public virtual void ResetStates () { }
	public virtual void ResetStyle () { }
	public virtual void ResetUptimeTimer () { }
	public virtual void ResetVisibility () { }
	public virtual void ResetWindow () { }
	public virtual void ResetWindow (bool _resetWindow) { }
	public virtual void ResetZoomOverflow () { }
	public virtual void ResizeSkin (float skinSize) { }
	public virtual void ResizeTextures (int width, int height) { }
	protected virtual void ResizeToContentSize (int newContentWidth, int newContentHeight) { }
	public virtual void RestoreAttachedCamera () { }
	/// <summary>
	/// The Store and Restore pairs for camera and target originals are protected and empty. Nothing
	/// is saved, so a Restore after a Store changes nothing unless both halves are overridden.
	/// </summary>
	protected virtual void RestoreCameraOriginals (CameraOriginalsStruct @struct) { }
	public virtual void RestoreFog () { }
	protected virtual void RestoreTargetOriginals (CameraOriginalsStruct @struct) { }
	public virtual void Resume (string objectName) { }
	public virtual void Rewind (string objectName) { }
	public virtual void Rewind () { }
	/// <summary>
	/// Both forms return null rather than a texture of the requested size, so (source, 64, 64)
	/// gives null. The three-argument form does not forward to the four-argument one.
	/// </summary>
	public virtual Texture2D ScaleTexture (Texture2D source, int targetWidth, int targetHeight) { return default; }
	public virtual Texture2D ScaleTexture (Texture2D source, int targetWidth, int targetHeight, bool isScreenshot) { return default; }
	public virtual void SelectButton (TextGameButton button) { }
	public virtual void SelectInfoPageBlockText (int _index) { }
	public virtual void SelectInfoPageBlockTextWithBoldTag () { }
	public virtual void SelectLabel (params object[] _params) { }
	public virtual void SelectRandomTexts () { }
	public virtual void SendBoardGameDatas () { }
	public virtual void SendDataMsgToTelriLia (object[] datas) { }
	public virtual void SendJsonMsgToTelriLia (string json) { }
	public virtual void SendMail (string _address, string _subject) { }
	public virtual void SendMessageToRenderPlayer (string functionName, object[] functionParams) { }
	public virtual void SendMessageToRenderPlayer (string functionName) { }
	/// <summary>
	/// Unlike BroadcastMsg, the object[] here is not params, so SendMsg(go, "M") does not compile;
	/// pass null or an array explicitly.
	/// </summary>
	public virtual void SendMsg (GameObject toObject, string methodName, object[] @params) { }
	public virtual void SendMsgToAttachedObjects (string methodName, object[] @params) { }
	public virtual void SendMsgToReceivers (string methodName, object[] @params) { }
	public virtual void SendMsgToTelriLia () { }
	public virtual void SendPNG (Texture2D sshot) { }
	protected virtual void SendProxySettings () { }
	public virtual void SendServiceStateToTelriLia (LitJson.JsonData dbinit) { }
	public virtual void SendShowMessage () { }
	/// <summary>
	/// This is kAsset's own SetActive, not GameObject.SetActive. Calling it changes nothing in this
	/// base and does not deactivate the GameObject.
	/// </summary>
	public virtual void SetActivated (bool _activated) { }
	public virtual void SetActive (bool _active) { }
	public virtual void SetActive (bool _active, bool setImmediately) { }
	public virtual void SetActiveChangeDelay (float _activeChangeDelay) { }
	public virtual void SetAlign (HorizontalAlign newHorzAlign, VerticalAlign newVertAlign) { }
	public virtual void SetAlignOffset (Vector2 offset) { }
	/// <summary>
	/// SetAlpha(bool) is protected while SetAlpha() and SetAlpha(float) are public. SetAlpha(1)
	/// binds to the float form by int-to-float conversion, since an int never converts to bool.
	/// </summary>
	protected virtual void SetAlpha (bool fullAlpha) { }
	public virtual void SetAlpha () { }
	public virtual void SetAlpha (float alpha) { }
	/// <summary>
	/// Many setters from here on come as (value, SenderType) and (value) pairs. The one-argument
	/// form does not call the SenderType form or pick a default sender here, so each must be
	/// overridden on its own.
	/// </summary>
	public virtual void SetAnaglyph (bool anaglyph, SenderType senderType) { }
	public virtual void SetAnaglyph (bool anaglyph) { }
	public virtual void SetAnaglyphVisible (bool anaglyphVisible, SenderType senderType) { }
	public virtual void SetAnaglyphVisible (bool anaglyphVisible) { }
	public virtual void SetAnimationIndex (object[] _params) { }
	public virtual void SetAnimationsSpeed (float speed) { }
	protected virtual void SetAnimationsTime () { }
	public virtual void SetAnswer (string _answer) { }
	public virtual void SetAnswers (string[] s) { }
	public virtual void SetArrayGame124 (int[] _CUBE_1, string _gameType, UnityScript.Lang.Array _RESULT) { }
	public virtual void SetArrayGame3 (int[] _CUBE_1, int[] _CUBE_2, string _gameType, int[] _RESULT, int[] _YELLOWCUBE, UnityScript.Lang.Array _GREENCUBE) { }
	public virtual void SetArrayGame5 (int[] _CUBE_1, int[] _CUBE_2, int[] _CUBE_3, string _gameType, int[] _RESULT, int[] _BLUECUBE, int[] _GREENCUBE, UnityScript.Lang.Array _YELLOWCUBE) { }
	/// <summary>
	/// Returns null instead of the array and writes no element. array = SetArrayValue(array, 2, 7)
	/// therefore sets array to null here.
	/// </summary>
	public virtual int[] SetArrayValue (int[] array, int index, int value) { return default; }
	public virtual void SetArrowOnRight (bool _arrowOnRight) { }
	public virtual void SetBackgroundAlphaModifier (bool _state) { }
	public virtual void SetBackgroundColor (Color color) { }
	public virtual void SetBackgroundTexture (Texture2D _texture) { }
	public virtual void SetBoardGame (bool boardGame, SenderType senderType) { }
	public virtual void SetBoardGame (bool boardGame) { }
	public virtual void SetBoardGameQuizItems (QuizItem[] _quizItems, bool updateButtonVisible) { }
	public virtual void SetBoardGameQuizItems (QuizItem[] _quizItems) { }
	public virtual void SetBoardGameVisible (bool boardGamesVisible) { }
	public virtual void SetBrowser (string _browser) { }
	public virtual void SetBrushColor (Color _color) { }
	public virtual void SetBrushColorByColorIndex (int _id) { }
	public virtual void SetBrushSize (float size) { }
	public virtual void SetBrushSizeByLineWidthIndex (int _id) { }
	public virtual void SetBundleHistory (int _bundleHistoryLength, int _bundleHistoryId) { }
	public virtual void SetBundlePath (string _bundleUrl) { }
	public virtual void SetBundleUrlPostFix (string postFix) { }
	public virtual void SetButtonLabel (string _buttonLabel) { }
	public virtual void SetButtonsEnabled (bool _enabled) { }
	public virtual void SetButtonsEnabled (object[] @params) { }
	/// <summary>
	/// SetButtonState(false) binds to the bool form, and SetButtonState(0) binds to the
	/// QuizButtonState form through the constant-0 enum conversion.
	/// </summary>
	public virtual void SetButtonState (QuizButtonState state) { }
	public virtual void SetButtonState (bool _helpButtonState) { }
	public virtual void SetButtonVisibility (bool _showButton) { }
	public virtual void SetCacheMaintanceNeeded (bool b) { }
	public virtual void SetCameraAngleOffsetWindow (kCustomWindow _cameraAngleOffsetWindow) { }
	public virtual void SetCameraInputTransform (Transform _cameraInputTransform) { }
	/// <summary>
	/// These plain setters return void and act at once when overridden. The Add and Subtract
	/// layer-mask methods with a fadeIn flag are iterators instead.
	/// </summary>
	public virtual void SetCameraLayerMask (kCameraControl cameraControl, int layerMask) { }
	public virtual void SetCameraLayerMask (kCameraControl cameraControl, int layerMask, bool fadeIn) { }
	public virtual void SetCameraUpdate (bool _updateCamera) { }
	public virtual void SetCameraViewLandscape (CameraViewStruct cameraViewStruct) { }
	public virtual void SetCameraViewPortrait (CameraViewStruct cameraViewStruct) { }
	public virtual void SetCharacterControllerEnabled (bool _enabled) { }
	public virtual void SetClearAlpha (bool clear) { }
	public virtual void SetClip (string objectName, string clipName) { }
	public virtual void SetClipWithFade (string objectName, string clipName, float fadeLength) { }
	public virtual void SetClosable (object[] _params) { }
	public virtual void SetClosable (bool _closable) { }
	public virtual void SetCollapseMode (TextGameWindowMode _mode) { }
	public virtual void SetCollapseModeVisible (object[] _params) { }
	public virtual void SetCollapseModeVisible (bool _modeVisible) { }
	public virtual void SetContentIndex (object[] @params) { }
	public virtual void SetContentIndex (int _contentIndex) { }
	/// <summary>
	/// SetContrast(0.5f) and SetContrast(0.5f, true) bind to the one-float and float-bool forms.
	/// Three floats select the min/max form, and a fourth SenderType argument selects the last. No
	/// range is enforced here.
	/// </summary>
	public virtual void SetContrast (float contrast, float contrastMin, float contrastMax, SenderType senderType) { }
	public virtual void SetContrast (float contrast, float contrastMin, float contrastMax) { }
	public virtual void SetContrast (float value, bool showContrastBar) { }
	public virtual void SetContrast (float value) { }
	public virtual void SetContrastVisible (bool contrastVisible, SenderType senderType) { }
	public virtual void SetContrastVisible (bool contrastVisible) { }
	public virtual void SetControlButtonIconStyle (GUIStyle _iconStyle) { }
	/// <summary>
	/// Nothing is stored, so after SetCorrectAnswer(2) HasCorrectAnswer still returns false and
	/// GetCorrectAnswers still returns null in this base.
	/// </summary>
	public virtual void SetCorrectAnswer (int index) { }
	public virtual void SetCurrentButton (ControlButtonStruct button) { }
	protected virtual void SetCurrentItem (int itemIndex) { }
	public virtual void SetCurrentQuestionNum (int _currentQuestionNum) { }
	public virtual void SetDebugString (string s) { }
	public virtual void SetDefaultLogic (bool _isDefaultLogic) { }
	public virtual void SetDefaultWidth (object[] @params) { }
	public virtual void SetDefaultWidth (int _defaultWidth) { }
	public virtual void SetDemo (bool demo, SenderType senderType) { }
	public virtual void SetDemo (bool demo) { }
	public virtual void SetDemoVisible (bool demoVisible, SenderType senderType) { }
	public virtual void SetDemoVisible (bool demoVisible) { }
	public virtual void SetDesiredRotation (Vector2 _desiredRotation) { }
	public virtual void SetDesiredValue (float _value) { }
	public virtual void SetDesiredX (float x) { }
	public virtual void SetDesiredY (float y) { }
	public virtual void SetDialogMsg (string _dialogMsg) { }
	public virtual void SetDoubleClick (bool doubleClick, SenderType senderType) { }
	public virtual void SetDoubleClick (bool doubleClick) { }
	public virtual void SetDoZoomCallbackObject (GameObject doZoomCallbackObject) { }
	public virtual void SetDragDrop (bool dragDrop, SenderType senderType) { }
	public virtual void SetDragDrop (bool dragDrop) { }
	public virtual void SetDragDropEnabled (bool _enabled, bool immediate) { }
	public virtual void SetDragDropEnabled (bool _enabled) { }
	public virtual void SetDragDropVisible (bool dragDropVisible, SenderType senderType) { }
	public virtual void SetDragDropVisible (bool dragDropVisible) { }
	public virtual void SetDrawing (bool drawing, SenderType senderType) { }
	public virtual void SetDrawing (bool panning) { }
	public virtual void SetDrawingVisible (bool drawingVisible, SenderType senderType) { }
	public virtual void SetDrawingVisible (bool drawingVisible) { }
	public virtual void SetDrawMode (bool _state) { }
	public virtual void SetEvaluation (bool _enabled) { }
	public virtual void SetEvaluationIndex (int index) { }
	public virtual void SetExercise (bool exercise, SenderType senderType) { }
	public virtual void SetExercise (bool exercise) { }
	public virtual void SetExerciseVisible (bool exerciseVisible) { }
	public virtual void SetExitIconVisible (bool _exitIconVisible) { }
	public virtual void SetExplanation (string explanation) { }
	public virtual void SetExternalStuckHandling (bool _externalStuckHandling) { }
	/// <summary>
	/// SetFading and SetFlying store nothing here, so IsFading and IsFlying stay false after either
	/// call.
	/// </summary>
	public virtual void SetFading (bool fading) { }
	public virtual void SetFenyero (object[] @params) { }
	public virtual void SetFieldOfViewNormalized (float _zoom) { }
	public virtual void SetFlying (bool flying) { }
	public virtual void SetFocalPointDistance (kCameraControl cameraToAttach) { }
	/// <summary>
	/// SetFog(255, 128, 0, 0.5f) binds to the int channel form and SetFog("#ff8000", 0.5f) to the
	/// string form. None of the three converts or forwards to another here, and no channel range is
	/// checked.
	/// </summary>
	public virtual void SetFog (FogStruct fogSettings) { }
	public virtual void SetFog (string hexColor, float density) { }
	public virtual void SetFog (int r, int g, int b, float density) { }
	/// <summary>
	/// Forwards to the float overload through a virtual call, so a subclass that overrides only
	/// SetFontSize(float) also receives int calls; SetFontSize(14) reaches it as 14f. The cast is
	/// exact up to 16777216, while 16777217 becomes 16777216f. An override of this int form that
	/// skips base stops the forwarding.
	/// </summary>
	public virtual void SetFontSize (int _fontSize) { SetFontSize((float)_fontSize); }
	public virtual void SetFontSize (float fontSize, SenderType senderType) { }
	public virtual void SetFontSize (float fontSize) { }
	public virtual void SetFontSizeVisible (bool fontSizeVisible, SenderType senderType) { }
	public virtual void SetFontSizeVisible (bool fontSizeVisible) { }
	public virtual void SetFontStyle (FontStyle _fontStyle) { }
	public virtual void SetForceUsingCameraInputTransform (bool _forceUsingCameraInputTransform) { }
	public virtual void SetFpsClickArrowEnabled (bool _enabled) { }
	public virtual void SetFrame (string objectName, float frameNum) { }
	public virtual void SetFrameRate (int frameRate) { }
	public virtual void SetFrameRate (int frameRate, SenderType senderType) { }
	public virtual void SetFullScreen (bool fullScreen, SenderType senderType) { }
	public virtual void SetFullScreen (bool fullScreen) { }
	public virtual void SetGalvodex (bool galvodex, SenderType senderType) { }
	public virtual void SetGalvodex (bool galvodex) { }
	public virtual void SetGroup (string itemId, bool[] states) { }
	public virtual void SetGroupVisible (string id, bool visible) { }
	public virtual void SetGUIDragging (bool dragging) { }
	public virtual void SetHasVisiblePlayer (bool _visible) { }
	public virtual void SetHelpVisible (bool helpVisible, SenderType senderType) { }
	public virtual void SetHelpVisible (bool helpVisible) { }
	public virtual void SetHiddenState (TextHiddenState state) { }
	/// <summary>
	/// From outside, SetHint(x) can bind only to the public string form. A HintStruct argument
	/// reaches the protected form only from inside a subclass.
	/// </summary>
	public virtual void SetHint (string _hint) { }
	protected virtual void SetHint (HintStruct _hint) { }
	public virtual void SetHorizontalAlign (object[] _params) { }
	public virtual void SetHorizontalAlign (JoystickHorizontalAlign align) { }
	public virtual void SetIconState (bool state) { }
	public virtual void SetIconVisible (bool visible) { }
	public virtual void SetIgnoreLayer (LayerMask _ignoreLayer) { }
	/// <summary>
	/// A Texture2D[] argument binds to the Texture2D[] form, which beats object[] because
	/// Texture2D[] converts to object[]. SetImage(null) does not compile, since the
	/// single-Texture2D form fits just as well.
	/// </summary>
	public virtual void SetImage (Texture2D _image) { }
	public virtual void SetImage (Texture2D[] tex) { }
	public virtual void SetImage (object[] @params) { }
	public virtual void SetImageGroupIndex (object[] _params) { }
	public virtual void SetImageIndex (object[] _params) { }
	public virtual void SetImages (Texture2D[] _images) { }
	public virtual void SetImageSceneProgress (float imageSceneProgress) { }
	public virtual void SetImageSilouette (Texture2D _image) { }
	public virtual void SetIndex (object[] _params) { }
	public virtual void SetInfo (InfoStruct info) { }
	public virtual void SetInfo (string htmlString) { }
	public virtual void SetInfoVisible (bool infoVisible, SenderType senderType) { }
	public virtual void SetInfoVisible (bool infoVisible) { }
	public virtual void SetInputCameras (Camera _inputCamera, Camera _modifiedInputCamera) { }
	public virtual void SetInspectorWindow (bool _isInspectorWindow) { }
	public virtual void SetInteractive (object[] @params) { }
	public virtual void SetInteractive (bool _interactive) { }
	public virtual void SetItemAltText (string id, string altText) { }
	public virtual void SetItemAltText (string parentId, string id, string altText) { }
	public virtual void SetItemClosable (int _contentIndex, int _itemIndex, bool _closable, bool _closed) { }
	public virtual void SetItemIcon (string id, Texture2D texture, bool _state) { }
	public virtual void SetItemName (string s) { }
	public virtual void SetItemOrder (int _contentIndex, int[] _itemOrder) { }
	public virtual void SetItemSliderValue (string id, float value) { }
	public virtual void SetItemState (string itemId, bool itemState) { }
	public virtual void SetItemState (string parentId, string id, bool state) { }
	public virtual void SetItemText (string id, string text) { }
	public virtual void SetItemText (string parentId, string id, string text) { }
	public virtual void SetItemVisible (string id, bool visible) { }
	public virtual void SetItemVisible (string parentId, string id, bool visible) { }
	public virtual void SetJoystickAlign (JoystickHorizontalAlign joystickAlign, SenderType senderType) { }
	public virtual void SetJoystickAlign (JoystickHorizontalAlign joystickAlign) { }
	public virtual void SetJoystickAlignVisible (bool joystickAlignVisible, SenderType senderType) { }
	public virtual void SetJoystickAlignVisible (bool joystickAlignVisible) { }
	public virtual void SetLabel (string _label) { }
	public virtual void SetLabels (string[] _labels) { }
	public virtual void SetLabels (string _labelElol, string _labelOldal, string _labelFelul) { }
	/// <summary>
	/// SetLanguage("en", true) binds to the (string, bool) form. SetLanguage("en", 0) binds to the
	/// SenderType form, because constant 0 converts to an enum but never to bool.
	/// </summary>
	public virtual void SetLanguage (string id, bool forceSecondaryChange, bool updateDbInit) { }
	public virtual void SetLanguage (string id, bool forceSecondaryChange) { }
	public virtual void SetLanguage (string id) { }
	public virtual void SetLanguage (string id, SenderType senderType, bool updateDbInit) { }
	public virtual void SetLanguage (string id, SenderType senderType) { }
	public virtual void SetLanguageMode (TextLanguageMode _languageMode) { }
	public virtual void SetLanguagesVisible (bool languagesVisible, SenderType senderType) { }
	public virtual void SetLanguagesVisible (bool languagesVisible) { }
	public virtual void SetLayer (int layer) { }
	protected virtual void SetLeadAnimationTime () { }
	public virtual void SetLeftBarActive (bool _leftBarActive) { }
	protected virtual void SetLength (float _length) { }
	public virtual void SetLevel (PerformanceLevel _level) { }
	public virtual void SetLexikonId (string lexikonId) { }
	public virtual void SetLineAlpha (float alpha) { }
	public virtual void SetLinearTangents (Keyframe[] keys) { }
	public virtual void SetLineVisible (string objectName, bool visible) { }
	public virtual void SetLinksVisible (bool linksVisible, SenderType senderType) { }
	public virtual void SetLinksVisible (bool linksVisible) { }
	public virtual void SetLoaderFadeOutDelay (float _delay) { }
	/// <summary>
	/// Nothing is stored, so GetLoadingState keeps returning the enum value numbered 0 whatever is
	/// set here.
	/// </summary>
	public virtual void SetLoadingState (DataLoadingState _loadingState) { }
	public virtual void SetLogicQuizObject (GameObject _logicQuizObject) { }
	public virtual void SetMapIndex (params object[] parms) { }
	public virtual void SetMasterVolume (float _masterVolume) { }
	public virtual void SetMenu3DVisible (bool menu3DVisible, SenderType senderType) { }
	public virtual void SetMenu3DVisible (bool menu3DVisible) { }
	public virtual void SetMenu3DVisible (bool menu3DVisible, bool forced) { }
	public virtual void SetMenuButtonVisible (bool menuButtonVisible, SenderType senderType) { }
	public virtual void SetMenuButtonVisible (bool menuButtonVisible) { }
	public virtual void SetMenuIndex (object[] _params) { }
	public virtual void SetMinWidth (int _width) { }
	/// <summary>
	/// SetMode(0) does not compile: the constant 0 converts to both enum types and neither is
	/// better, so pass a named member.
	/// </summary>
	public virtual void SetMode (TextMode _mode) { }
	public virtual void SetMode (TextGameWindowMode _mode) { }
	protected virtual void SetMoved (bool moved) { }
	public virtual void SetMusic (bool music, SenderType senderType) { }
	public virtual void SetMusic (bool music) { }
	public virtual void SetMusicVisible (bool musicVisible, SenderType senderType) { }
	public virtual void SetMusicVisible (bool musicVisible) { }
	public virtual void SetMute (bool isMute, SenderType senderType) { }
	public virtual void SetMute (bool isMute) { }
	public virtual void SetNongameItemsVisible (bool _state) { }
	public virtual void SetNonTextComponentsVisible (bool _state) { }
	public virtual void SetNormalizedZoomSpeed (float _normalizedZoomSpeed) { }
	public virtual void SetNoStereoscopy () { }
	public virtual void SetOffset (int newHorzOffset, int newVertOffset) { }
	public virtual void SetOnlineBundlePath (string _onlineBundleUrl) { }
	public virtual void SetOptimalSkinSize () { }
	public virtual void SetOriginalColors (ExerciseExportType type) { }
	public virtual void SetOriginalColors (ImageDropType type) { }
	public virtual void SetOriginals (CameraOriginalsStruct _originals) { }
	public virtual void SetOriginalZoomTargetPosition (Vector3 _originalZoomTargetPosition) { }
	public virtual void SetOrthographicSizeNormalized (float _zoom) { }
	public virtual void SetOverflowMaxEvent (GameObject _overflowMaxEvent) { }
	public virtual void SetOverflowMinEvent (GameObject _overflowMinEvent) { }
	public virtual void SetPage (string pageId, bool show, SenderType senderType) { }
	public virtual void SetPage (string pageId, bool show) { }
	/// <summary>
	/// SetPanning(true, true) binds to the notifyControl form and SetPanning(true, 0) to the
	/// SenderType form; the one-bool form calls neither here. SetRotating below has the same three
	/// forms.
	/// </summary>
	public virtual void SetPanning (bool _panning, bool notifyControl) { }
	public virtual void SetPanning (bool _panning) { }
	public virtual void SetPanning (bool panning, SenderType senderType) { }
	public virtual void SetPanningVisible (bool panningVisible, SenderType senderType) { }
	public virtual void SetPanningVisible (bool panningVisible) { }
	public virtual void SetPassedDbinitString (string jsonString) { }
	public virtual void SetPerformanceLevel (PerformanceLevel performanceLevel, SenderType senderType) { }
	public virtual void SetPerformanceLevel (PerformanceLevel performanceLevel) { }
	public virtual void SetPerformanceVisible (bool performanceVisible, SenderType senderType) { }
	public virtual void SetPerformanceVisible (bool performanceVisible) { }
	public virtual void SetPermanentOriginals (CameraOriginalsStruct _originals) { }
	public virtual void SetPlayNextHandler (GameObject _playNextHandler) { }
	public virtual void SetPopupMenuUptime (float popupMenuUptime, SenderType senderType) { }
	public virtual void SetPopupMenuUptime (float popupMenuUptime) { }
	public virtual void SetPopupMenuVisible (bool popupMenuVisible, SenderType senderType) { }
	public virtual void SetPopupMenuVisible (bool popupMenuVisible) { }
	public virtual void SetPopupOnShow (object[] @params) { }
	public virtual void SetPopupOnShow (bool _popupOnShow) { }
	/// <summary>
	/// SetPosition(10, 20) binds to the two-int form, not the one with _arrowOnRight. The Vector3
	/// form is a separate overload that moves nothing here.
	/// </summary>
	public virtual void SetPosition (Vector3 position) { }
	public virtual void SetPosition (int newLeft, int newTop, bool _arrowOnRight) { }
	public virtual void SetPosition (int newLeft, int newTop) { }
	public virtual void SetProxySettings (string _server, string _username, string _password) { }
	public virtual void SetQuestion (string s) { }
	public virtual void SetQuestionCount (int _questionCount) { }
	public virtual void SetQuestionEvent (string header, string text) { }
	public virtual void SetQuestionYear (string header, string text) { }
	public virtual void SetQuizAvailability (bool _state) { }
	public virtual void SetQuizItems (QuizItem[] _quizItems) { }
	public virtual void SetRailSegmentIndex (float _railSegmentIndex) { }
	public virtual void SetRailSegmentIndex (float _railSegmentIndex, float timeInterval) { }
	public virtual void SetReady (bool _state) { }
	public virtual void SetRelatedVisible (bool relatedVisible, SenderType senderType) { }
	public virtual void SetRelatedVisible (bool relatedVisible) { }
	public virtual void SetRelatedVisible (bool relatedVisible, bool forced) { }
	/// <summary>
	/// Unlike SetFontSize(int), this int form does not forward to the float form, so
	/// SetRelativeFontSize(2) reaches only an override of the int form.
	/// </summary>
	public virtual void SetRelativeFontSize (int relativeFontSize) { }
	public virtual void SetRelativeFontSize (float relativeFontSize) { }
	public virtual void SetRelativeVolume (string objectName, float relativeVolume) { }
	public virtual void SetRenderTextureDivisors () { }
	public virtual void SetResetPlayerOnDisable (object[] _params) { }
	/// <summary>
	/// SetResolution() returns void while SetResolution(bool) is an iterator. Only the latter needs
	/// StartCoroutine, and neither calls the other here.
	/// </summary>
	public virtual void SetResolution () { }
	public virtual System.Collections.IEnumerator SetResolution (bool _reset) { yield break; }
	public virtual void SetResult (LogicScaleGameResult _result) { }
	public virtual void SetRightBarActive (bool _rightBarActive) { }
	public virtual void SetRootNode (object[] @params) { }
	public virtual void SetRotating (bool _rotating, bool notifyControl) { }
	public virtual void SetRotating (bool _rotating) { }
	public virtual void SetRotating (bool rotating, SenderType senderType) { }
	public virtual void SetRotatingVisible (bool rotatingVisible, SenderType senderType) { }
	public virtual void SetRotatingVisible (bool rotatingVisible) { }
	public virtual void SetRotationGesture (bool rotationGesture, SenderType senderType) { }
	public virtual void SetRotationGesture (bool rotationGesture) { }
	public virtual void SetRotationTarget (Transform _rotationTarget) { }
	public virtual void SetRotationTargetAxisReference (Transform _rotationTargetAxisReference) { }
	public virtual void SetRotationY (float _speed, float _yMinNorm, float _yMaxNorm) { }
	public virtual void SetScale (float _scale) { }
	public virtual void SetSceneId (string _sceneId) { }
	/// <summary>
	/// The four-argument form does not supply a showTextures value to the five-argument form here;
	/// the two are separate overrides.
	/// </summary>
	public virtual void SetScores (int _scoreCorrect, int _scoreWrong, int _currentQuestion, int _maxQuestion) { }
	public virtual void SetScores (int _scoreCorrect, int _scoreWrong, int _currentQuestion, int _maxQuestion, bool showTextures) { }
	public virtual void SetScreenshot (bool _screenshot) { }
	public virtual void SetScreenshotColors (ExerciseExportType type) { }
	public virtual void SetScreenshotColors (ImageDropType type) { }
	public virtual void SetScreenshotLineColor (Color color, SenderType senderType) { }
	public virtual void SetScreenshotLineColor (Color color) { }
	public virtual void SetScreenshotMode (bool _enabled) { }
	public virtual void SetScreenshotTextColor (Color color, SenderType senderType) { }
	public virtual void SetScreenshotTextColor (Color color) { }
	public virtual void SetScreenshotVisible (bool screenshotVisible, SenderType senderType) { }
	public virtual void SetScreenshotVisible (bool screenshotVisible) { }
	public virtual void SetSecondaryLanguage (string id) { }
	public virtual void SetSecondaryLanguage (string id, SenderType senderType) { }
	public virtual void SetSecondaryLanguageVisible (bool secondaryLanguageVisible, SenderType senderType) { }
	public virtual void SetSecondaryLanguageVisible (bool secondaryLanguageVisible) { }
	public virtual void SetSecureProtocolForcing (bool _state) { }
	public virtual void SetSelectedItem (TextGameItem item) { }
	public virtual void SetSelectedState (TextSelectedState state) { }
	public virtual void SetServicePath (string servicePath) { }
	/// <summary>
	/// A float passed to the three-value form is boxed into object, while five arguments with
	/// minimum and maximum select the float form. Neither checks here that the value lies between
	/// minimum and maximum.
	/// </summary>
	public virtual void SetSettingSliderValue (string groupId, string id, float value, float minimum, float maximum) { }
	public virtual void SetSettingSliderValue (string groupId, string id, object value) { }
	public virtual void SetSettingState (string groupId, string id, bool state) { }
	public virtual void SetSettingsVisible (bool settingsVisible, SenderType senderType) { }
	public virtual void SetSettingsVisible (bool settingsVisible) { }
	public virtual void SetSettingVisible (string groupId, string id, bool visible) { }
	protected virtual void SetShadowDistance (float shadowDistance) { }
	protected virtual void SetSize (string id, Vector2 textSize) { }
	public virtual void SetSize (int newWidth, int newHeight) { }
	/// <summary>
	/// SetSkin(id, 1.5f) binds to the skinSize form. SetSkin(id, 0) does not compile, because the
	/// constant 0 fits both float and SenderType, so write 0f for a size.
	/// </summary>
	public virtual void SetSkin (string skinId) { }
	public virtual void SetSkin (string skinId, float skinSize) { }
	public virtual void SetSkin (string id, SenderType senderType) { }
	public virtual void SetSkinBasedScale (bool _state) { }
	public virtual void SetSkinSize (float size, SenderType senderType) { }
	public virtual void SetSkinSize (float size) { }
	public virtual void SetSkinSizeVisible (bool skinSizeVisible, SenderType senderType) { }
	public virtual void SetSkinSizeVisible (bool skinSizeVisible) { }
	public virtual void SetSkinsVisible (bool skinsVisible, SenderType senderType) { }
	public virtual void SetSkinsVisible (bool skinsVisible) { }
	public virtual void SetSkyboxVisible (bool visible) { }
	public virtual void SetSliderValue (string id, float value) { }
	public virtual void SetSoftZoomDamping (float _softZoomDamping) { }
	public virtual void SetSoftZoomFOVMaximum (float _softZoomFOVMaximum) { }
	public virtual void SetSoftZoomFOVMinimum (float _softZoomFOVMinimum) { }
	public virtual void SetSoftZoomPositionMaximum (float _softZoomPositionMaximum) { }
	public virtual void SetSoftZoomPositionMinimum (float _softZoomPositionMinimum) { }
	public virtual void SetSolutionLabel (string _solutionLabel) { }
	public virtual void SetSoundIndex (object[] _params) { }
	public virtual void SetSoundName (string _soundName) { }
	protected virtual void SetSoundsTime (bool immediate) { }
	protected virtual void SetSoundsTime () { }
	protected virtual void SetSoundsTimeImmediate () { }
	protected virtual void SetSoundsTimeInvoked () { }
	public virtual void SetSpeed (string objectName, float speed) { }
	public virtual void SetSplit (bool split, SenderType senderType) { }
	public virtual void SetSplit (bool split) { }
	public virtual void SetState (string id, bool state) { }
	public virtual void SetState (PlayerState _state) { }
	public virtual void SetStuckPosition (Vector3 _stuckPosition, bool _isStruck) { }
	public virtual void SetSymbolsAlpha (float alpha) { }
	public virtual void SetSymbolsColor (Color _peakColor, Color _baseColor) { }
	public virtual void SetSzin (object[] @params) { }
	public virtual void SetSzinTevesztes (object[] @params) { }
	/// <summary>
	/// Returns null, not the keys it was given, so keys = SetTangents(keys) drops the array here.
	/// SmoothTangents behaves the same way.
	/// </summary>
	public virtual Keyframe[] SetTangents (Keyframe[] keys) { return default; }
	public virtual void SetTargetDistanceNormalized (float _zoom) { }
	public virtual void SetTelrilia (bool telrilia, SenderType senderType) { }
	public virtual void SetTelrilia (bool telrilia) { }
	/// <summary>
	/// SetText("a", "b") binds to the (string id, string text) form, whose id comes first, while
	/// SetText("a", true) binds to the RTL-cache form. A single string uses the text-only form.
	/// </summary>
	public virtual void SetText (string _text) { }
	public virtual void SetText (string _text, bool _useRTLCache) { }
	public virtual void SetText (string id, string text) { }
	public virtual void SetText2DVisible (string objectName, bool visible) { }
	public virtual void SetText3DVisible (string objectName, bool visible) { }
	public virtual void SetTextColor (Color color) { }
	public virtual void SetTextGameVisible (bool textGameVisible, SenderType senderType) { }
	public virtual void SetTextGameVisible (bool textGameVisible) { }
	public virtual void SetTextMode (TextMode textMode, SenderType senderType) { }
	public virtual void SetTextMode (TextMode textMode) { }
	/// <summary>
	/// SetTextMode(m, false) binds to the resetTextGame form and SetTextMode(m, 0) to the
	/// SenderType form.
	/// </summary>
	public virtual void SetTextMode (TextMode _textMode, bool resetTextGame) { }
	public virtual void SetTextModesVisible (bool textModesVisible, SenderType senderType) { }
	public virtual void SetTextModesVisible (bool textModesVisible) { }
	public virtual void SetTexts () { }
	public virtual void SetTexts (bool texts, SenderType senderType) { }
	public virtual void SetTexts (bool texts) { }
	public virtual void SetTextsVisible (bool textsVisible, SenderType senderType) { }
	public virtual void SetTextsVisible (bool textsVisible) { }
	public virtual void SetTextToSpeech (bool textToSpeech, SenderType senderType) { }
	public virtual void SetTextToSpeech (bool textToSpeech) { }
	/// <summary>
	/// Unlike the other Set...Visible pairs, the two-argument form is an iterator and the
	/// one-argument form is void. SetTextToSpeechVisible(true, sender) called without
	/// StartCoroutine runs none of an override's body.
	/// </summary>
	public virtual System.Collections.IEnumerator SetTextToSpeechVisible (bool textToSpeechVisible, SenderType senderType) { yield break; }
	public virtual void SetTextToSpeechVisible (bool textToSpeechVisible) { }
	protected virtual void SetTexture (Texture2D texture) { }
	protected virtual void SetTextures (Texture2D texture) { }
	protected virtual void SetTextures (Texture2D left, Texture2D right) { }
	public virtual void SetTexturesVisible (bool visible) { }
	public virtual void SetTime (float _gameTime) { }
	public virtual void SetTitle (string _title) { }
	public virtual void SetTitleText (string _text, string _rawText) { }
	public virtual void SetTranslationId (string _text) { }
	public virtual void SetupCameras (kCameraControl cam) { }
	public virtual void SetupDefaultLanguage () { }
	public virtual void SetupFromDbinit () { }
	public virtual void SetupFromGlobals () { }
	public virtual void SetupFromService () { }
	protected virtual void SetupLeadAnimation (float _length) { }
	protected virtual void SetupLength () { }
	public virtual void SetupMisc () { }
	protected virtual void SetupOrbitMinMaxVariables () { }
	protected virtual void SetupOrbitMinMaxVariables (bool clampVariables) { }
	public virtual void SetupStartButton () { }
	public virtual void SetupSupportedLanguages () { }
	public virtual void SetUseCameraRotaionX (bool _useCameraRotaionX) { }
	public virtual void SetUseCameraRotaionY (bool _useCameraRotaionY) { }
	public virtual void SetUseDynamicMinimumY (object[] @params) { }
	public virtual void SetUseDynamicMinimumY (bool _useDynamicMinimumY) { }
	/// <summary>
	/// Nothing is stored here, so UsingOnGUI keeps returning false whatever state is passed.
	/// </summary>
	public virtual void SetUsingOnGUI (bool _state) { }
	public virtual void SetValue (float _value) { }
	public virtual void SetVerticalAlign (object[] _params) { }
	public virtual void SetVerticalAlign (JoystickVerticalAlign align) { }
	public virtual void SetViewSize (float _viewSize) { }
	public virtual void SetVirtualJoystickEnabled (bool _enabled) { }
	/// <summary>
	/// SetVisible(true, false) binds to the (_visible, _keepEnabled) form and SetVisible("n", true)
	/// to the objectName form. None touches renderers or the GameObject in this base.
	/// </summary>
	public virtual void SetVisible (string objectName, bool visible) { }
	public virtual void SetVisible (bool _visible, bool _keepEnabled) { }
	public virtual void SetVisible (bool _visible) { }
	public virtual void SetVolume (string objectName, float volume) { }
	public virtual void SetVolume (float volume, SenderType senderType) { }
	public virtual void SetVolume (float volume) { }
	public virtual void SetVolumeVisible (bool volumeVisible, SenderType senderType) { }
	public virtual void SetVolumeVisible (bool volumeVisible) { }
	public virtual void SetVR (bool vr) { }
	public virtual void SetVRVisible (bool _state) { }
	public virtual void SetVRWalkIconLayer () { }
	public virtual void SetWebMenuAddress (string webMenuAddress, SenderType senderType) { }
	public virtual void SetWebMenuAddress (string webMenuAddress) { }
	public virtual void SetWebMenuVisible (bool webMenuVisible, SenderType senderType) { }
	public virtual void SetWebMenuVisible (bool webMenuVisible) { }
	public virtual void SetWidth (int _width) { }
	public virtual void SetWindowRect (GameObject go, Rect rect) { }
	public virtual void SetWindowSize (int newWidth, int newHeight) { }
	public virtual void SetWindowTitle (string _title) { }
	public virtual void SetXmlChildIndex (object[] @params) { }
	public virtual void SetZoom (float _zoom) { }
	public virtual void SetZoomSpeedModifierType (CameraOrbitZoomSpeedModifierType modifierType) { }
	public virtual void SetZoomVisible (bool zoomVisible, SenderType senderType) { }
	public virtual void SetZoomVisible (bool zoomVisible) { }
	/// <summary>
	/// Show() and its typed forms are independent; Show(new Vector2(10, 20)) binds to the position
	/// form.
	/// </summary>
	public virtual void Show () { }
	public virtual void Show (Vector2 _position) { }
	public virtual void Show (HintStruct _hint) { }
	public virtual void Show (ThumbnailStruct _thumbnail) { }
	public virtual void Show (PopupMenuItemStruct _parent) { }
	public virtual void ShowAccessForbiddenDialog () { }
	public virtual void ShowBackToMenu3DWindowDialog () { }
	public virtual void ShowBigScreenBookLicenceDialog () { }
	public virtual void ShowBigScreenDialog () { }
	public virtual void ShowBigScreenFreeUserDialog () { }
	public virtual void ShowBigScreenStudentDialog () { }
	public virtual void ShowColorIconsPanel () { }
	public virtual void ShowContactDialog () { }
	public virtual void ShowDialog () { }
	public virtual void ShowGalvodexFreeLimitReachedDialog (string _limitResetDate, string _premiumUrl) { }
	public virtual void ShowGalvodexFreeLimitReachedDialog (string _limitResetDate, string _premiumUrl, string lexikonId) { }
	public virtual void ShowGalvodexOpenPremiumContentDialog (object[] _params, int _remaining, string _premiumUrl, SceneOpenMode _openMode) { }
	public virtual void ShowGalvodexOpenPremiumContentDialog (object[] _params, int _remaining, string _premiumUrl, SceneOpenMode _openMode, string lexikonId) { }
	public virtual void ShowGalvodexRegisterNewAccountDialog (object[] _params, SceneOpenMode _openMode) { }
	public virtual void ShowGalvodexRegisterNewAccountDialog (object[] _params, SceneOpenMode _openMode, string lexikonId) { }
	public virtual void ShowHelp () { }
	public virtual void ShowImmediate () { }
	public virtual void ShowLineWidthIconsPanel () { }
	public virtual void ShowLoadFailedDialog () { }
	public virtual void ShowNarrationLoadingDialog (kAnimationPlayer _narrAnimPlayer) { }
	public virtual void ShowNavigateToMenu3DDialog () { }
	public virtual void ShowOpenRelatedDialog (RelatedStruct _related) { }
	public virtual void ShowOpenRelatedDialog (RelatedStruct _related, string _startButton) { }
	public virtual void ShowPage (kPage page) { }
	public virtual void ShowPage (PageType pageType) { }
	public virtual void ShowPage (string pageId) { }
	public virtual void ShowPanel (Rect parentRect, int height, int menuIndex, int menuItemIndex, int _depth) { }
	public virtual System.Collections.IEnumerator ShowQuestion () { yield break; }
	public virtual void ShowQuitWindowDialog () { }
	public virtual void ShowRandomHint () { }
	public virtual void ShowUnknownErrorContactDialog () { }
	public virtual void ShowWarning () { }
	public virtual void ShuffleAnswers (int count) { }
	public virtual void SiteCheck () { }
	public virtual void SkinSizeMultiply () { }
	public virtual Keyframe[] SmoothTangents (Keyframe[] keys) { return default; }
	protected virtual Texture2D SmoothTexture (Texture2D texture) { return default; }
	public virtual void SortLanguages () { }
	public virtual void SortSupportedLanguages () { }
	/// <summary>
	/// Unity calls Start once, just before the first Update in which the component is enabled. On
	/// scene load that comes after the Awake calls of the objects loaded with it. A component that
	/// never becomes enabled never gets Start.
	/// </summary>
	public virtual void Start () { }
	public virtual void StartEvent (int m, int i) { }
	public virtual void StartOnDisableEvents (EventPopupMenuItemData _item) { }
	public virtual void StartOnEnableEvents (EventPopupMenuItemData _item) { }
	protected virtual void StickToScreen () { }
	/// <summary>
	/// Stop() and Stop(true) are separate forms, and a string argument binds to the objectName
	/// form. StopAll is an independent fourth method.
	/// </summary>
	public virtual void Stop (string objectName) { }
	public virtual void Stop () { }
	public virtual void Stop (bool hideImmediate) { }
	public virtual void StopAll () { }
	public virtual void StopAudio () { }
	public virtual void StopAudio (string _type) { }
	public virtual void StopWalking (bool hideArrowWithFading) { }
	public virtual void StopWalking () { }
	protected virtual void StoreCameraOriginals (CameraOriginalsStruct @struct) { }
	protected virtual void StoreNewAxes () { }
	protected virtual void StoreOldAxes () { }
	protected virtual void StoreTargetOriginals (CameraOriginalsStruct @struct) { }
	public virtual void StoreVisible () { }
	/// <summary>
	/// Counterpart to AddToCameraLayerMask with the same parameters. As an iterator it runs nothing
	/// until iterated, and this base yields no steps.
	/// </summary>
	public virtual System.Collections.IEnumerator SubtractFromCameraLayerMask (kCameraControl cameraControl, int originalLayerMask, int differenceLayerMask, bool fadeIn) { yield break; }
	/// <summary>
	/// Ten Switch overloads take an index or a camera name, with optional fading method, speed and
	/// texture in that order. Switch(0, 0) binds to (int, FadingMethod), since constant 0 converts
	/// to the enum. A speed can only be given after a method.
	/// </summary>
	public virtual void Switch (int index, FadingMethod method, float speed, Texture2D texture) { }
	public virtual void Switch (string cameraName, FadingMethod method, float speed, Texture2D texture) { }
	public virtual void Switch (int index, FadingMethod method, float speed) { }
	public virtual void Switch (string cameraName, FadingMethod method, float speed) { }
	public virtual void Switch (int index, FadingMethod method, Texture2D texture) { }
	public virtual void Switch (string cameraName, FadingMethod method, Texture2D texture) { }
	public virtual void Switch (int index, FadingMethod method) { }
	public virtual void Switch (string cameraName, FadingMethod method) { }
	public virtual void Switch (int index) { }
	public virtual void Switch (string cameraName) { }
	protected virtual System.Collections.IEnumerator SwitchInspectorWindow () { yield break; }
	public virtual void SwitchRotationDirection () { }
	public virtual void SwitchToFullScreen (bool _state) { }
	public virtual void SwitchToNextButton () { }
	public virtual void SwitchToPreviousButton () { }
	/// <summary>
	/// The parameterless form does not pass a default size to the width-and-height form here.
	/// </summary>
	public virtual void TakeScreenshot (int width, int height) { }
	public virtual void TakeScreenshot () { }
	public virtual void TestGalvodexConnection () { }
	/// <summary>
	/// As with the alignment converters, these return null and the 0-valued TextMode. A round trip
	/// from any mode ends at that value.
	/// </summary>
	public virtual string TextModeEnumToString (TextMode modeEnum) { return default; }
	public virtual TextMode TextModeStringToEnum (string modeString) { return default; }
	/// <summary>
	/// Flips nothing here, and GetVisible still returns false afterwards.
	/// </summary>
	public virtual void ToggleVisible () { }
	public virtual void Unload (string id) { }
	public virtual System.Collections.IEnumerator UnlockScreenOrientation () { yield break; }
	public virtual void Unmute () { }
	protected virtual void UnmuteSound () { }
	public virtual void UnselectButton (TextGameButton button) { }
	public virtual void UnselectButton () { }
	/// <summary>
	/// Unity calls Update once per frame while the component is enabled and its GameObject active.
	/// Because the method exists on this base, each instance receives the call even when no
	/// subclass overrides it.
	/// </summary>
	public virtual void Update () { }
	/// <summary>
	/// The Update-prefixed methods from here on are ordinary virtuals, not Unity messages. Unity
	/// calls only Update itself, so each of these runs only when some code calls it.
	/// </summary>
	public virtual void UpdateActiveLines () { }
	public virtual void UpdateAnim () { }
	public virtual void UpdateAnswers () { }
	public virtual void UpdateAsyncThumbnailScale () { }
	public virtual void UpdateAutoAnim () { }
	public virtual void UpdateButtonVisibilities (string _id) { }
	public virtual void UpdateCameraAngleOffset () { }
	public virtual void UpdateCameraAngleOffset (bool interpolate) { }
	public virtual void UpdateCameraInputTransform () { }
	public virtual void UpdateCameraOriginals () { }
	public virtual void UpdateCameraPermanentOriginals () { }
	public virtual void UpdateCameras () { }
	public virtual void UpdateCollider () { }
	public virtual void UpdateContentImage (WindowLayoutDataItemStruct contentNode) { }
	public virtual void UpdateContentImage (WindowInfoItemData contentNode) { }
	public virtual void UpdateContentMaximumWidth (float contentWidth) { }
	public virtual void UpdateDebug () { }
	public virtual void UpdateDeprecated () { }
	public virtual void UpdateDesiredDistancePercentage () { }
	public virtual void UpdateDesiredVariables () { }
	public virtual void UpdateDesiredYPercentage () { }
	public virtual void UpdateDialogSize () { }
	public virtual void UpdateEvents (WindowLogicColorItemData clickedItem) { }
	public virtual void UpdateExerciseReady () { }
	public virtual void UpdateFallbackButton () { }
	public virtual void UpdateFieldOfView () { }
	public virtual void UpdateFogOriginals () { }
	public virtual void UpdateFogSettings () { }
	public virtual void UpdateFont () { }
	protected virtual void UpdateFunctionQueue () { }
	public virtual void UpdateGroupEvent (WindowLogicColorGroupData parentGroup) { }
	public virtual void UpdateGUI () { }
	public virtual void UpdateHeight () { }
	public virtual void UpdateHints () { }
	public virtual void UpdateIcons () { }
	public virtual void UpdateIcons (SettingStruct setting) { }
	public virtual void UpdateIconsAndStyles () { }
	public virtual void UpdateImages () { }
	public virtual void UpdateImageSceneTravelDummy () { }
	public virtual void UpdateItemName () { }
	public virtual void UpdateLanguageDataLoad () { }
	public virtual void UpdateLanguageIcon (string id) { }
	public virtual void UpdateLanguageIcons () { }
	public virtual void UpdateLineOffsets () { }
	public virtual void UpdateLocalEulerAngles () { }
	protected virtual void UpdateMinimumHeaderWidth (Rect rect, bool isRTL, Event _event) { }
	public virtual void UpdateNumericalSettings () { }
	public virtual void UpdateOrderForOverlapFade () { }
	public virtual void UpdateOriginalVolumes () { }
	/// <summary>
	/// The pending-update steps are protected while UpdatePendingSettings is public. Outside code
	/// can trigger only the combined one, and here it does not call the protected steps.
	/// </summary>
	protected virtual void UpdatePendingButtonSettings () { }
	protected virtual void UpdatePendingButtonStateSettings () { }
	protected virtual void UpdatePendingButtonVisibilitySettings () { }
	protected virtual void UpdatePendingIconLoad () { }
	public virtual void UpdatePendingSettings () { }
	public virtual void UpdatePendingShow () { }
	public virtual void UpdatePopupMenuTextMode (TextMode textMode) { }
	protected virtual void UpdateProperties () { }
	public virtual void UpdateQuestion () { }
	public virtual void UpdateQuestionEvent () { }
	public virtual void UpdateQuestionYear () { }
	public virtual void UpdateRailSegmentIndexes () { }
	public virtual void UpdateRects () { }
	public virtual void UpdateRelated () { }
	public virtual void UpdateRelated (bool _showWindow) { }
	public virtual void UpdateSlideFriction (Vector2 anchorPosition, Vector2 pointerPosition) { }
	public virtual void UpdateSoftZoomLimits () { }
	public virtual void UpdateTargetOriginals () { }
	/// <summary>
	/// The cancel label is typed object rather than string, so any value, null or a number
	/// included, is accepted there while the other labels must be strings.
	/// </summary>
	public virtual void UpdateText (string titleMsg, string dialog, string yes, string no, object cancel) { }
	public virtual void UpdateTextManager () { }
	public virtual void UpdateTexts () { }
	public virtual void UpdateTexts (SettingsGroupStruct group) { }
	public virtual void UpdateTexts (SettingStruct setting) { }
	public virtual void UpdateTextures () { }
	public virtual void UpdateTransform () { }
	public virtual void UpdateTransitions () { }
	public virtual void UpdateVirtualScreenRect () { }
	public virtual void UpdateWatermark () { }
	public virtual void UpdateWindowDepths () { }
	protected virtual void UpdateWindowRect () { }
	/// <summary>
	/// The six-float form returns 0 for any inputs: a desired overflow of 2 with limits 1 to 10
	/// still gives 0. The parameterless form is separate and calls nothing.
	/// </summary>
	public virtual float UpdateZoomOverflow (float desiredOverflow, float desiredDistance, float zoomMaximum, float zoomMinimum, float originalZoomMaximum, float originalZoomMinimum) { return default; }
	public virtual void UpdateZoomOverflow () { }
	public virtual void URLCheck (string _url) { }
	public virtual void UseCameraOrbitControlStateData (CameraOrbitControlStateData _cameraOrbitControlStateData) { }
	public virtual void UseCameraOrbitControlStateData (CameraOrbitControlStateData _cameraOrbitControlStateData, bool useRotation, bool useZoom) { }
	public virtual void UseFogSettings () { }
	public virtual bool UseHijackedMaterial () { return default; }
	/// <summary>
	/// Both forms return false for any URL, and GetProxy returns null in the same base.
	/// </summary>
	public virtual bool UseProxy () { return default; }
	public virtual bool UseProxy (string _url) { return default; }
	public virtual void UseScreenshot () { }
	public virtual bool UsingCalculatedControl () { return default; }
	public virtual bool UsingCameraInputTransform () { return default; }
	public virtual bool UsingOnGUI () { return default; }
	/// <summary>
	/// These iterators yield nothing, so yield return StartCoroutine(WaitForAnimW(2f)) resumes
	/// without the requested two-second wait.
	/// </summary>
	public virtual System.Collections.IEnumerator VideoMode () { yield break; }
	public virtual System.Collections.IEnumerator WaitForAnimW (float waitTime) { yield break; }
	public virtual System.Collections.IEnumerator WaitForScreenResolutionChange () { yield break; }
	public virtual void WalkTo (Vector3 position) { }
	/// <summary>
	/// Its void (int id) shape fits Unity's GUI.WindowFunction delegate. Empty here, it draws no
	/// window content.
	/// </summary>
	protected virtual void WindowFunc (int windowID) { }
	/// <summary>
	/// Both forms return false here, so ("end.", ".") gives false. The one-argument form does not
	/// supply a default mark to the other.
	/// </summary>
	public virtual bool WordEndsWithMark (string word) { return default; }
	public virtual bool WordEndsWithMark (string word, string mark) { return default; }
}
