/*
 * Builds a loading-screen object from a Resources prefab and runs a camera transition from the
 * current view to that loader's camera, hiding the UI and fading master volume on the way.
 * DoFadeOut stores the category and project ids and starts a coroutine that creates the loader
 * when needed, picks the from and to cameras, optionally captures a still of the current view, and
 * asks the camera manager for a transition. Update then drives two pieces of shared state each
 * frame: a short countdown that swaps in a dummy camera, and a volume interpolation. The camera
 * manager's OnBeforeCameraChange and OnCameraChanged messages start and finish that volume
 * interpolation.
 */
using Boo.Lang.Runtime;
using System;
using System.Collections;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class LoaderObjectManager : MonoBehaviour
{
    /// <summary>
    /// The three ids are set by Create and DoFadeOut and passed on to the loader prefab through the
    /// SetupLogo message.
    /// </summary>
    public string mainCategoryId;

    public string subCategoryId;

    public string projectId;

    /// <summary>
    /// The name of this value is appended to the prefab path in Create, so each type can have its
    /// own prefab variant.
    /// </summary>
    public LoaderObjectType type;

    /// <summary>
    /// Inspector trigger: Update clears it and calls Create. Because the component runs in edit
    /// mode, this also works outside play mode.
    /// </summary>
    public bool create;

    public LoaderObject loaderObject;

    public GameObject loaderGameObject;

    /// <summary>
    /// Target of the fade-out transition, taken from k.loader's camera when there is one, otherwise
    /// from the loader prefab's children.
    /// </summary>
    public kCameraControl fadeOutCamera;

    /// <summary>
    /// In the perspective path, the loader camera's field of view becomes the from camera's times
    /// this value, e.g. 60 * 1.25 = 75 degrees.
    /// </summary>
    public float fieldOfViewScale = 1.25f;

    /// <summary>
    /// Overrides both the flying and fading speeds of the perspective transition.
    /// </summary>
    public float transitionSpeed = 20;

    private object loaderObj;

    private string resourcePath;

    /// <summary>
    /// -1 means idle. DoFadeOut sets it to 3 and UpdateFadeOutDummy decrements it once per frame.
    /// </summary>
    private int fadeOutDummySetCountdown = -1;

    /// <summary>
    /// Volume saved on entering the loader camera and restored on leaving it. It starts at full
    /// volume.
    /// </summary>
    private float masterVolume = 1f;

    /// <summary>
    /// Endpoints of the lerp run by UpdateMasterVolume while masterVolumeInterpolation is true.
    /// </summary>
    private float masterVolumeFrom;

    private float masterVolumeTo;

    private bool masterVolumeInterpolation;

    public Texture2D loaderScreenshotTexture;

    /// <summary>
    /// Awake and Start have empty play-mode branches and do nothing in either mode.
    /// </summary>
    public virtual void Awake ()
    {
        if (Application.isPlaying) {

        }
    }

    public virtual void Start ()
    {
        if (Application.isPlaying) {

        }
    }

    /// <summary>
    /// The component also updates in the editor, so the play-mode guard keeps transition and volume
    /// logic out of edit mode. The create flag is honoured in both modes.
    /// </summary>
    public virtual void Update ()
    {
        if (Application.isPlaying) {
            UpdateFadeOutDummy ();
            UpdateMasterVolume ();
        }
        if (create) {
            create = false;
            Create ();
        }
    }

    /// <summary>
    /// Only "Flat" and "Default" are recognised. Any other string leaves type unchanged.
    /// </summary>
    public virtual void SetType (string typeString)
    {
        string a = typeString;
        if (a == "Flat")
        {
            type = LoaderObjectType.Flat;
        }
        else
        {
            if (a == "Default")
            {
                type = LoaderObjectType.Default;
            }
        }
    }

    /// <summary>
    /// The ids must be stored before the coroutine starts, because the coroutine receives only the
    /// project id and reads the category ids from the fields when it calls Create.
    /// </summary>
    public virtual void DoFadeOut (string _mainCategoryId, string _subCategoryId, string _projectId)
    {
        mainCategoryId = _mainCategoryId;
        subCategoryId = _subCategoryId;
        projectId = _projectId;
        StartCoroutine_Auto(DoFadeOut(_projectId));
    }

    public virtual IEnumerator DoFadeOut (string _projectId)
    {
        // Screenshot mode freezes the current view as a still image instead of flying the camera.
        bool useScreenshotFade = false;
        if ((bool) k.cameraManager && k.cameraManager.GetLoaderCameraScreenshotFade ()) {
            useScreenshotFade = true;
        }
        projectId = _projectId;
        // The loader is created on demand, using the ids stored by the caller.
        if (loaderGameObject == null) {
            Create (mainCategoryId, subCategoryId, projectId);
        }
        if ((bool) k.loader && k.loader.GetCamera ()) {
            fadeOutCamera = k.loader.GetCamera ();
        } else {
            fadeOutCamera = loaderGameObject.GetComponentInChildren<kCameraControl> ();
        }
        kCameraControl fromCamera = null;
        kCameraControl toCamera = fadeOutCamera;
        TransitionFadeSettings fadeSettings = new TransitionFadeSettings ();
        // Without a current camera from the manager, the source is the world camera of
        // RenderPlayer's free-view canvas.
        if (( bool ) k.cameraManager && (bool) k.cameraManager.GetCurrentCamera ()) {
            fromCamera = k.cameraManager.GetCurrentCamera ();
        } else {
            fromCamera = (kCameraControl) ( (Canvas) RenderPlayer.renderPlayer.galvoDexFreeViewCanvas.GetComponent (typeof(Canvas)) ).worldCamera.GetComponent (typeof(kCameraControl));
        }
        // Autorotation is turned off and the joystick hidden, then the coroutine waits for the end
        // of the frame before capturing.
        if (useScreenshotFade) {
            Screen.autorotateToPortrait = false;
            Screen.autorotateToPortraitUpsideDown = false;
            Screen.autorotateToLandscapeLeft = false;
            Screen.autorotateToLandscapeRight = false;
            if ((bool) k.virtualJoystick) {
                k.virtualJoystick.SetVisible (false);
            }
            yield return new WaitForEndOfFrame();
            // The from camera renders once into a screen-sized render texture, and its pixels are
            // read into a Texture2D. The previously active render texture and the camera's null
            // target are then restored.
            RenderTexture rendText = RenderTexture.active;
            RenderTexture targetTexture = new RenderTexture (Screen.width, Screen.height, 24, RenderTextureFormat.Default);
            fromCamera.GetComponent<Camera>().targetTexture = targetTexture;
            RenderTexture.active = fromCamera.GetComponent<Camera> ().targetTexture;
            fromCamera.GetComponent<Camera>().Render();
            loaderScreenshotTexture = new Texture2D (Screen.width, Screen.height, TextureFormat.RGB24, true);
            loaderScreenshotTexture.ReadPixels (new Rect (0, 0, Screen.width, Screen.height), 0, 0, true);
            loaderScreenshotTexture.Apply();
            fromCamera.GetComponent<Camera>().targetTexture = null;
            RenderTexture.active = rendText;
            // With the still as background and depth-only clearing, the loader camera draws its
            // own content over the captured image.
            fadeOutCamera.backgroundTexture = loaderScreenshotTexture;
            fadeOutCamera.GetComponent<Camera> ().clearFlags = CameraClearFlags.Depth;
        }
        // Interface is cleared before the transition: full screen on, page hidden, every active
        // window hidden and the watermark made transparent. activeWindows starts empty, so the
        // loop is skipped when there is no window manager.
        if ((bool) k.control) {
            k.control.SetFullScreen (true);
        }
        if ((bool) k.pageManager) {
            k.pageManager.HidePage ();
        }
        kCustomWindow[] activeWindows = new kCustomWindow[] { };
        if ((bool) k.windowManager) {
            activeWindows = k.windowManager.GetActiveWindows ();
        }
        int i = default(int);
        for (i = 0; i < activeWindows.Length; i++) {
            activeWindows [i].Hide ();
        }
        if ((bool) k.watermark) {
            k.watermark.alpha = 0;
        }
        // The from camera shows the same still, so a plain switch with a view fade blends between
        // two frames that look alike.
        if (useScreenshotFade) {
            fromCamera.backgroundTexture = loaderScreenshotTexture;
            fromCamera.GetComponent<Camera> ().clearFlags = CameraClearFlags.Depth;
            if ((bool) k.cameraManager) {
                k.cameraManager.Switch (toCamera.name, FadingMethod.CameraView);
            }
        } else {
            FadingStruct fadingStruct = null;
            FlyingStruct flyingStruct = null;
            // Orthographic sources get a fade-only Switch transition. The distance matching below
            // depends on a perspective field of view.
            if (((Camera) fromCamera.GetComponent (typeof(Camera))).orthographic && (bool) k.cameraManager) {
                fadingStruct = k.cameraManager.CreateFadingStruct (fromCamera, toCamera, FadingMethod.CameraView, fromCamera.fadingSpeed, null);
                k.cameraManager.CreateTransitionStruct (fromCamera, toCamera, TransitionType.Switch, fadingStruct, null, null, fadeSettings, null);
            } else {
                float fadeOutCameraTargetDistance = Vector3.Distance (fadeOutCamera.transform.position, loaderObject.@object.transform.position);
                float fadeOutCameraViewHeight = 2f * Mathf.Tan (fadeOutCamera.GetComponent<Camera> ().fieldOfView * 0.5f * Mathf.PI / 180) * fadeOutCameraTargetDistance;
                (( Camera ) fadeOutCamera.GetComponent (typeof(Camera))).fieldOfView = fromCamera.GetComponent<Camera> ().fieldOfView * fieldOfViewScale;
                // Distance behind the from camera's target at which the loader camera frames the
                // same view height.
                float fadeOutTargetDistance = default(float);
                // A target-less camera gets a new object placed averageTargetDistance ahead of it.
                // That distance is twice a first-person controller's height (1.8 gives 3.6).
                // Otherwise it is the mean camera-to-target distance of every managed camera with
                // a target, or 1 if none has one. The new object stays assigned as the camera's
                // target.
                if (!fromCamera.target) {
                    GameObject newTargetObj = new GameObject ("newTargetObj");
                    fromCamera.target = newTargetObj.transform;
                    float averageTargetDistance = 1f;
                    kCameraFirstPerson cameraFirstPerson = (kCameraFirstPerson) fromCamera.gameObject.GetComponent (typeof(kCameraFirstPerson));
                    if ((bool) cameraFirstPerson && (bool) cameraFirstPerson.controller) {
                        averageTargetDistance = cameraFirstPerson.controller.height * 2f;
                    } else {
                        if ((bool) k.cameraManager) {
                            float distanceSum = default(float);
                            int distanceCount = default(int);
                            // This loop reuses i from the window loop.
                            for (i = 0; i < k.cameraManager.cameras.Length; i++) {
                                if ((bool) k.cameraManager.cameras [i].target) {
                                    distanceSum += Vector3.Distance (k.cameraManager.cameras [i].target.position, k.cameraManager.cameras [i].transform.position);
                                    distanceCount++;
                                }
                            }
                            if (distanceCount > 0) {
                                averageTargetDistance = distanceSum / distanceCount;
                            }
                        }
                    }
                    fromCamera.target.position = fromCamera.transform.position + fromCamera.transform.forward * averageTargetDistance;
                }
                // The view height at distance d is 2·tan(fov/2)·d, and the loader distance is that
                // height divided by 2·tan(loaderFov/2). With fov 60, d 10 and loader fov 75, the
                // height is about 11.55 and the distance about 11.55 / 1.535 ≈ 7.52.
                float menuCameraTargetDistance = Vector3.Distance (fromCamera.transform.position, fromCamera.target.position);
                float viewHeight = 2f * Mathf.Tan (fromCamera.GetComponent<Camera>().fieldOfView * 0.5f * Mathf.PI / 180) * menuCameraTargetDistance;
                fadeOutTargetDistance = viewHeight / (2f * Mathf.Tan (( ( Camera ) fadeOutCamera.GetComponent (typeof(Camera))).fieldOfView * 0.5f * Mathf.PI / 180));
                // The loader camera is placed on the from camera's view line behind the same
                // target, with the same rotation, so the target fills the same frame height at the
                // start of the transition.
                fadeOutCamera.transform.position = fromCamera.target.position - fromCamera.transform.forward * fadeOutTargetDistance;
                fadeOutCamera.transform.rotation = fromCamera.transform.rotation;
                fadeOutCamera.UpdateCameraOriginals ();
                if ((bool) k.cameraManager) {
                    // The structs are built with the from camera's settings, and both speeds are
                    // then replaced by transitionSpeed before the FadingMatch transition is
                    // queued.
                    fadingStruct = k.cameraManager.CreateFadingStruct (fromCamera, toCamera, FadingMethod.CameraView, fromCamera.fadingSpeed, null);
                    flyingStruct = k.cameraManager.CreateFlyingStruct (fromCamera, toCamera, fromCamera.flyingSpeed, fromCamera.flyingInterpolation, fromCamera.flyingMethod, true);
                    flyingStruct.speed = transitionSpeed;
                    fadingStruct.speed = transitionSpeed;
                    k.cameraManager.CreateTransitionStruct (fromCamera, toCamera, TransitionType.FadingMatch, fadingStruct, flyingStruct, null, fadeSettings, null);
                }
            }
        }
        // Update decrements 3→2→1→0, so the first dummy-camera check runs on the third Update. If
        // it fails, one more check runs at -1 on the fourth Update, and then the countdown stops.
        fadeOutDummySetCountdown = 3;
        // The loader object is reparented under RenderPlayer's transform.
        if ((bool) loaderObject) {
            loaderObject.transform.parent = RenderPlayer.renderPlayer.transform;
        }
    }

    public virtual void OnBeforeCameraChange (object[] @params)
    {
        masterVolumeInterpolation = false;
        if ((bool) k.audioListener) {
            object fromValue = @params [0];
            if (!(fromValue is kCameraControl)) {
                fromValue = RuntimeServices.Coerce (fromValue, typeof(kCameraControl));
            }
            kCameraControl fromCamera = (kCameraControl) fromValue;
            object toValue = @params [1];
            if (!(toValue is kCameraControl)) {
                toValue = RuntimeServices.Coerce (toValue, typeof(kCameraControl));
            }
            kCameraControl toCamera = (kCameraControl) toValue;
            CameraChangeMethod changeMethod = (CameraChangeMethod) @params [2];
            object flyingValue = @params [3];
            if (!(flyingValue is FlyingStruct)) {
                flyingValue = RuntimeServices.Coerce (flyingValue, typeof(FlyingStruct));
            }
            FlyingStruct flyingStruct = (FlyingStruct) flyingValue;
            object fadingValue = @params [4];
            if (!(fadingValue is FadingStruct)) {
                fadingValue = RuntimeServices.Coerce (fadingValue, typeof(FadingStruct));
            }
            FadingStruct fadingStruct = (FadingStruct) fadingValue;
            // Leaving the loader camera lerps from the current volume back to the saved one and
            // hides the draw tool loader.
            if (fromCamera.name == kConstants.LOADER_CAMERA_OBJECT) {
                masterVolumeFrom = k.audioListener.GetMasterVolume ();
                masterVolumeTo = masterVolume;
                masterVolumeInterpolation = true;
                RenderPlayer.renderPlayer.SetDrawToolLoaderVisible (false);
            }
            // Entering the loader camera saves the current volume and lerps it down to 0.
            if (toCamera.name == kConstants.LOADER_CAMERA_OBJECT) {
                masterVolume = k.audioListener.GetMasterVolume ();
                masterVolumeFrom = k.audioListener.GetMasterVolume ();
                masterVolumeTo = 0;
                masterVolumeInterpolation = true;
            }
        } else {
            RenderSharp.Debug.Log ("!k.audioListener");
        }
    }

    /// <summary>
    /// Uses the same parameter layout as OnBeforeCameraChange. When a lerp was running, the volume
    /// is snapped to its end value, so it ends exactly at the target even if the last lerp frame
    /// stopped short of 1.
    /// </summary>
    public virtual void OnCameraChanged (object[] @params)
    {
        if ((bool) k.audioListener) {
            object fromValue = @params [0];
            if (!(fromValue is kCameraControl)) {
                fromValue = RuntimeServices.Coerce (fromValue, typeof(kCameraControl));
            }
            kCameraControl fromCamera = (kCameraControl) fromValue;
            object toValue = @params [1];
            if (!(toValue is kCameraControl)) {
                toValue = RuntimeServices.Coerce (toValue, typeof(kCameraControl));
            }
            kCameraControl toCamera = (kCameraControl) toValue;
            CameraChangeMethod changeMethod = (CameraChangeMethod) @params [2];
            object flyingValue = @params [3];
            if (!(flyingValue is FlyingStruct)) {
                flyingValue = RuntimeServices.Coerce (flyingValue, typeof(FlyingStruct));
            }
            FlyingStruct flyingStruct = (FlyingStruct) flyingValue;
            object fadingValue = @params [4];
            if (!(fadingValue is FadingStruct)) {
                fadingValue = RuntimeServices.Coerce (fadingValue, typeof(FadingStruct));
            }
            FadingStruct fadingStruct = (FadingStruct) fadingValue;
            if (masterVolumeInterpolation) {
                k.audioListener.SetMasterVolume (masterVolumeTo);
                masterVolumeInterpolation = false;
            }
        }
    }

    /// <summary>
    /// The current transition's smoothTime is the lerp factor, clamped to 0..1 by Mathf.Lerp. For
    /// example, from 0.8 to 0 at smoothTime 0.25 gives 0.6.
    /// </summary>
    public virtual void UpdateMasterVolume ()
    {
        if (masterVolumeInterpolation && (bool) k.cameraManager) {
            TransitionStruct transition = k.cameraManager.GetCurrentTransition ();
            if (transition != null) {
                k.audioListener.SetMasterVolume (Mathf.Lerp (masterVolumeFrom, masterVolumeTo, transition.smoothTime));
            }
        }
    }

    /// <summary>
    /// When the running transition is flying the loader camera itself, a disabled dummy camera
    /// takes its place as both the interpolated camera and the fader target. The dummy renders no
    /// layers and clears only depth. The loader camera's field of view is then reset to 60 and its
    /// originals refreshed.
    /// </summary>
    public virtual void UpdateFadeOutDummy ()
    {
        if (fadeOutDummySetCountdown >= 0) {
            fadeOutDummySetCountdown--;
            if (fadeOutDummySetCountdown <= 0 && (bool) k.cameraManager) {
                TransitionStruct t = k.cameraManager.GetCurrentTransition ();
                if (t != null && t.flyingStruct != null && t.flyingStruct.interpolatedCamera == fadeOutCamera) {
                    GameObject dummyCamera = new GameObject ("_dummy_camera");
                    dummyCamera.AddComponent (typeof(Camera));
                    dummyCamera.GetComponent<Camera> ().enabled = false;
                    dummyCamera.GetComponent<Camera> ().cullingMask = 0;
                    dummyCamera.GetComponent<Camera> ().clearFlags = CameraClearFlags.Depth;
                    kCameraFixed kCam = (kCameraFixed) dummyCamera.AddComponent (typeof(kCameraFixed));
                    t.flyingStruct.interpolatedCamera = kCam;
                    t.fader.targetCamera = kCam;
                    fadeOutCamera.GetComponent<Camera> ().fieldOfView = 60f;
                    fadeOutCamera.UpdateCameraOriginals ();
                    if (fadeOutCamera.target) {
                        fadeOutCamera.UpdateTargetOriginals ();
                    }
                    // Countdown is set to -1 only on a successful swap. Otherwise it simply runs
                    // out.
                    fadeOutDummySetCountdown = -1;
                }
            }
        }
    }

    /// <summary>
    /// The shorter overloads reuse the stored ids and default useLogo to false.
    /// </summary>
    public virtual void Create ()
    {
        Create (mainCategoryId, subCategoryId, projectId);
    }

    public virtual void Create (bool useLogo)
    {
        Create (mainCategoryId, subCategoryId, projectId, useLogo);
    }

    public virtual void Create (string _mainCategoryId, string _subCategoryId, string _projectId)
    {
        Create (_mainCategoryId, _subCategoryId, _projectId, false);
    }

    /// <summary>
    /// The ids are always stored, but the prefab is instantiated only when no loader exists yet.
    /// </summary>
    public virtual void Create (string _mainCategoryId, string _subCategoryId, string _projectId, bool useLogo)
    {
        mainCategoryId = _mainCategoryId;
        subCategoryId = _subCategoryId;
        projectId = _projectId;
        if (!loaderGameObject) {
            if (!useLogo) {
                Screen.autorotateToPortrait = false;
                Screen.autorotateToPortraitUpsideDown = false;
                Screen.autorotateToLandscapeLeft = false;
                Screen.autorotateToLandscapeRight = false;
            }
            // Path is the base name, then the type name, then "Logo" when useLogo is set. For
            // example, Flat with a logo gives
            // "RenderPlayerLoadingScene/Prefabs/RenderPlayerLoadingProgressFlatLogo". If that
            // prefab is missing, kConstants.LOADER_PREFAB is tried. If both are missing,
            // loaderGameObject stays unset.
            resourcePath = RuntimeServices.op_Addition (RuntimeServices.op_Addition ("RenderPlayerLoadingScene/Prefabs/RenderPlayerLoadingProgress", type.ToString ()), !useLogo ? string.Empty : "Logo");
            loaderObj = (GameObject) Resources.Load (resourcePath, typeof(GameObject));
            if (!RuntimeServices.ToBool (loaderObj)) {
                resourcePath = kConstants.LOADER_PREFAB;
                loaderObj = (GameObject) Resources.Load (resourcePath, typeof(GameObject));
            }
            if (RuntimeServices.ToBool (loaderObj)) {
                LoaderObjectManager self_ = this;
                object @object = loaderObj;
                if (!(@object is UnityEngine.Object)) {
                    @object = RuntimeServices.Coerce (@object, typeof(UnityEngine.Object));
                }

                object loaderInstance = Instantiate ((UnityEngine.Object) @object);
                if (!(loaderInstance is GameObject)) {
                    loaderInstance = RuntimeServices.Coerce (loaderInstance, typeof(GameObject));
                }
                self_.loaderGameObject = (GameObject) loaderInstance;

                // Unity draws cameras in depth order, so this depth places the loader camera at
                // kConstants.MAX_FADER_RENDER_CAMERA_DEPTH among the others.
                loaderGameObject.GetComponentInChildren<Camera> ().depth = kConstants.MAX_FADER_RENDER_CAMERA_DEPTH;
                loaderGameObject.name = kConstants.LOADER_OBJECT;
                // The LoaderObject component is fetched or added. Its object is filled from the
                // child named kConstants.LOADER_OBJECT_OBJECT and its camera from the first
                // kCameraControl in the children.
                loaderObject = (LoaderObject) loaderGameObject.GetComponent (typeof(LoaderObject));
                if (loaderObject == null) {
                    loaderObject = (LoaderObject) loaderGameObject.AddComponent (typeof(LoaderObject));
                }
                if (loaderObject != null) {
                    if (loaderObject.@object == null) {
                        loaderObject.@object = loaderGameObject.transform.Find (kConstants.LOADER_OBJECT_OBJECT).gameObject;
                    }
                    if (loaderObject.cameraControl == null) {
                        loaderObject.cameraControl = (kCameraControl) loaderGameObject.transform.GetComponentInChildren (typeof(kCameraControl));
                    }
                }
            }
        }
        // Sent on every call, including when the loader already existed. The array carries the
        // three ids plus a null fourth entry, and DontRequireReceiver means no error if nothing
        // handles the message.
        loaderGameObject.SendMessage ("SetupLogo", new string[] { _mainCategoryId, _subCategoryId, _projectId, null }, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Returns null when no loader object has been set up.
    /// </summary>
    public virtual kCameraControl GetLoaderCamera ()
    {
        kCameraControl result = null;
        if ((bool) loaderObject) {
            result = loaderObject.cameraControl;
        }
        return result;
    }
}
