/*
 * Keeps, for each camera known to k.cameraManager, a CameraLinkManagerData entry listing which
 * other cameras it is linked to for each kind of switch, and uses those lists to decide how a
 * camera change is carried out. In the editor, Start together with UpdateLinkData or Initialize
 * builds the data array, and UpdateCameraGroupData lets the cameras of a group share the settings
 * of their first member. At runtime currentCameraDataIndex tracks the active camera's entry;
 * OnReady, Start, SwitchCamera and the OnBeforeCameraChange/OnCameraChanged pair keep it in step.
 * SwitchCamera reads the current entry's links to the target and passes the change to
 * CameraMovementManager or k.cameraManager with a matching or fading method.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using Object = UnityEngine.Object;

[Serializable]
[ExecuteInEditMode]
public class CameraLinkManager : MonoBehaviour {
    /// <summary>
    /// One entry per camera; lookups below scan it in order and use the first entry whose camera
    /// matches.
    /// </summary>
    public CameraLinkManagerData[] data = new CameraLinkManagerData[0];
    /// <summary>
    /// Each group's first camera serves as the template for the other members, and a camera counts
    /// as belonging to the first group that lists it.
    /// </summary>
    public CameraLinkManagerGroupData[] groupData = new CameraLinkManagerGroupData[0];
    [HideInInspector]public CameraLinkManagerControl control = new CameraLinkManagerControl();
    [HideInInspector]public bool initializedInEditor = false;
    /// <summary>
    /// In edit mode this holds the current camera's name; while a change is in progress it holds
    /// the source camera's name, and OnCameraChanged empties it.
    /// </summary>
    [HideInInspector]public string cameraFlyingFrom = "";
    [HideInInspector]public string cameraFlyingTo = "";

    /// <summary>
    /// Index into data of the active camera's entry; every link lookup in SwitchCamera,
    /// IsCameraMatching and GetFlyingSpeed reads from this entry.
    /// </summary>
    int currentCameraDataIndex = 0; 
    /// <summary>
    /// Looked up on the same GameObject in Awake; used only for matched switches that also have a
    /// view fade.
    /// </summary>
    CameraMovementManager cameraMovementManager;
    /// <summary>
    /// True from OnBeforeCameraChange until OnCameraChanged.
    /// </summary>
    bool cameraFlying = false;

    public virtual string GetCameraFlyingTo(){
        return cameraFlyingTo;
    }

    public virtual void Awake () {
        cameraMovementManager = gameObject.GetComponent<CameraMovementManager>() as CameraMovementManager;
    }

    /// <summary>
    /// Brings currentCameraDataIndex in line with the camera that k.cameraManager reports as
    /// active.
    /// </summary>
    public virtual void OnReady(){
        SetCurrentCamera( k.cameraManager.GetCurrentCamera().name  );
    }

    public virtual void Start () {
        int i;

        // In play mode each entry records the position of its camera in k.cameraManager.cameras,
        // compared through the Camera component, and the entry at cameraManager.cameraIndex
        // becomes current. An entry with no matching camera keeps its previous index.
        if( Application.isPlaying ){
            for( i = 0;i < k.cameraManager.cameras.Length;i++ ){
                for( int j=0;j < data.Length; j++ ){
                    if( k.cameraManager.cameras[i] && k.cameraManager.cameras[i].GetComponent<Camera>() == data[j].camera ){
                        data[j].SetCameraIndex(i);
                        if( k.cameraManager.cameraIndex == i ){
                            SetCurrentCamera( data[j].camera.name );
                        }
                        break;
                    }
                }
            }
        }else{
            // In edit mode entries are added for new cameras, and both flying labels show the
            // current camera so the inspector has a value before any change.
            UpdateLinkData();          
            if( k.cameraManager && k.cameraManager.cameraIndex < k.cameraManager.cameras.Length  && k.cameraManager.cameras[ k.cameraManager.cameraIndex ] != null ){
                cameraFlyingFrom = k.cameraManager.cameras[ k.cameraManager.cameraIndex ].name;
                cameraFlyingTo = k.cameraManager.cameras[ k.cameraManager.cameraIndex ].name;
            }
        }
    }

    /// <summary>
    /// Runs only when a GameObject exists at the root path "/Main Control".
    /// </summary>
    public virtual void InitializeReverseMaskSwitch(){
        GameObject controlObject = GameObject.Find("/Main Control" );
        if( controlObject ){              
            kCameraManager cameraManager = k.cameraManager;
            if( cameraManager ){
                for( int i = 0;i < data.Length;i++ ){
                    // Each entry's reverse list is rebuilt from empty, so all entries end up with
                    // the same list: the Camera of every camera whose kCameraControl has
                    // flyingReversed set.
                    data[i].reverseMaskSwitch = new Camera[0];
                    for( int j = 0;j < cameraManager.cameras.Length;j++ ){
                        if( cameraManager.cameras[ j ] && cameraManager.cameras[ j ].GetComponent( typeof( kCameraControl) ) && ( cameraManager.cameras[ j ].GetComponent( typeof( kCameraControl) ) as kCameraControl).flyingReversed ){
                            data[i].reverseMaskSwitch = RuntimeServices.AddArrays( typeof(Camera), data[i].reverseMaskSwitch, new Camera[] { cameraManager.cameras[ j ].GetComponent<Camera>() } ) as Camera[];
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds entries for cameras that have none and keeps existing entries with their links; cameras
    /// that render into a targetTexture are left out. Initialize, by contrast, discards all
    /// entries.
    /// </summary>
    public virtual void UpdateLinkData(){
        int i;
        int j;

        kCameraManager cameraManager = k.cameraManager;
        if( cameraManager ){
        
            for( i = 0;i < cameraManager.cameras.Length;i++ ){
                if( cameraManager.cameras[ i ]  && cameraManager.cameras[ i ].GetComponent<Camera>().targetTexture == null ){
                    bool addCamera = false; 
                    if( cameraManager.cameras[ i ] && cameraManager.cameras[ i ].GetComponent<Camera>() ){
                        addCamera = false;
                    }
                    // addCamera ends up true when an entry for this camera already exists, so only
                    // cameras without one get a new entry with empty link lists, named after the
                    // camera.
                    for( j=0;j < data.Length; j++){
                        if( data[ j ].camera == cameraManager.cameras[ i ].GetComponent<Camera>() ){
                            addCamera = true;
                            break;
                        }
                    }
                    if( !addCamera ){
                        CameraLinkManagerData newCameraData = new CameraLinkManagerData();
                        newCameraData.camera = cameraManager.cameras[ i ].GetComponent<Camera>();
                        newCameraData.matchWidth = new Camera[0];
                        newCameraData.reverseMaskSwitch = new Camera[0];
                        newCameraData.linearMaskSwitch = new Camera[0];
                        newCameraData.name = newCameraData.camera.name;

                        data = RuntimeServices.AddArrays(typeof(CameraLinkManagerData) ,data, new CameraLinkManagerData[]{ newCameraData } ) as CameraLinkManagerData[];
                    }
                }
            }
            initializedInEditor = true;
        }
    }

    /// <summary>
    /// Replaces data with one fresh entry per non-null camera, so all existing links and settings
    /// are lost; unlike UpdateLinkData it also includes cameras with a targetTexture.
    /// </summary>
    public virtual void Initialize(){

        kCameraControl cameraControl = null;
        int i;

        kCameraManager cameraManager = k.cameraManager;
        if( cameraManager ){
            data = new CameraLinkManagerData[0];

            for( i = 0;i < cameraManager.cameras.Length;i++ ){
                cameraControl = cameraManager.cameras[ i ];
                if( cameraControl ){
                    CameraLinkManagerData newCameraData = new CameraLinkManagerData();
                    newCameraData.camera = cameraManager.cameras[ i ].GetComponent<Camera>();
                    newCameraData.matchWidth = new Camera[0];
                    newCameraData.reverseMaskSwitch = new Camera[0];
                    newCameraData.name = newCameraData.camera.name;

                    data = RuntimeServices.AddArrays(typeof(CameraLinkManagerData) ,data, new CameraLinkManagerData[]{ newCameraData } ) as CameraLinkManagerData[];
                }
            }

            initializedInEditor = true;
      }        
    }

    /// <summary>
    /// Checks the type list of the first entry for cam1; returns false when cam1 has no entry.
    /// </summary>
    public virtual bool AreCamerasLinked( Camera cam1, Camera cam2, CameraLinkManagerSwitchType type ){
        int i;

        for( i = 0;i < data.Length;i++ ){
            if( data[i].camera && cam1 == data[i].camera ){
                return data[i].IsLinkedWith( cam2, type );
            }
        }
        return false;
    }

    public virtual void AddLink( Camera cam1, Camera cam2, CameraLinkManagerSwitchType type ){
        int i;

        for( i = 0;i < data.Length;i++ ){
            if( data[i].camera && cam1 == data[i].camera ){
                // The check keeps the list free of duplicates, because the entry's AddLink appends
                // unconditionally. Nothing happens when cam1 has no entry.
                if( !AreCamerasLinked( cam1, cam2, type ) ){               
                    data[i].AddLink( cam2, type );
                }
                break;
            }
        }
    }

    public virtual void RemoveLink( Camera cam1, Camera cam2, CameraLinkManagerSwitchType type ){
        int i;

        for( i = 0;i < data.Length;i++ ){
            if( data[i].camera && cam1 == data[i].camera ){
                // RemoveLink runs only when a link exists, and it drops every occurrence of cam2.
                if( AreCamerasLinked( cam1, cam2, type ) ){
                    data[i].RemoveLink( cam2, type );
                }
                break;
            }
        }
    }

    public virtual void LinkNone( Camera cam, CameraLinkManagerSwitchType type ){
        int i;

        for( i = 0;i < data.Length;i++ ){
            if( data[i].camera && cam == data[i].camera ){
                // Replaces the list for type with an empty array, clearing all links of that kind.
                data[i].LinkCameras( new Camera[0], type );
                break;
            } 
        }
    }

    public virtual void LinkAll( Camera cam, CameraLinkManagerSwitchType type ){
        int i;
        // The list contains cam itself as well as every other camera that has an entry.
        Camera[] toLink = GetAllCameras();             
        for( i = 0;i < data.Length;i++ ){
            if( data[i].camera && cam == data[i].camera ){
                data[i].LinkCameras( toLink, type );
                break;
            } 
        }
    }

    /// <summary>
    /// Collects, in data order, the camera of each entry, skipping entries whose camera is null.
    /// </summary>
    public virtual Camera[] GetAllCameras(){
        int i;
        Camera[] returnArray = new Camera[0];
        for( i = 0;i < data.Length;i++ ){
            if( data[ i ].camera ){
                returnArray = RuntimeServices.AddArrays(typeof(Camera) ,returnArray, new Camera[]{ data[ i ].camera } ) as Camera[];
            }                    
        }
        return returnArray;
    }

    /// <summary>
    /// Returns the index of the first group whose cameras include cam, or -1 if none does.
    /// </summary>
    public virtual int GetGroupIndex( Camera cam ){
        int i;
        int j;
        for( i = 0;i < groupData.Length;i++ ){
            for( j = 0;j < groupData[i].cameras.Length;j++ ){
                if( groupData[i].cameras[j] == cam ){
                    return i;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// For each non-empty group, the entry of its first camera acts as template. Each other
    /// member's entry receives the template's link arrays by reference, so they share the same
    /// array objects until one of them is replaced. Then every entry's lists pass through
    /// AddCameraArray: lists that contain the template camera gain all group members, the rest lose
    /// them. A group whose first camera has no entry is left unchanged.
    /// </summary>
    public virtual void UpdateCameraGroupData(){
        int i;
        int j;
        CameraLinkManagerData selfLink;
        for( i = 0;i < groupData.Length;i++ ){
            if( groupData[i].cameras.Length > 0 ){
                selfLink = GetCameraData( groupData[i].cameras[ 0 ] );
                if( selfLink != null ){
                    for( j = 1;j < groupData[i].cameras.Length;j++ ){
                        // GetCameraData returns null for a camera with no entry; such cameras are
                        // skipped.
                        CameraLinkManagerData cameraData = GetCameraData( groupData[i].cameras[ j ] );
                        if( cameraData == null ){
                            continue;
                        }
                        cameraData.matchWidth = selfLink.matchWidth;
                        cameraData.reverseMaskSwitch = selfLink.reverseMaskSwitch;
                        cameraData.linearMaskSwitch = selfLink.linearMaskSwitch;
                        cameraData.switchFade = selfLink.switchFade;
                        cameraData.solidFade = selfLink.solidFade;
                        cameraData.viewFade = selfLink.viewFade;
                        cameraData.textureFade = selfLink.textureFade;
                    }
                }
                // This step is skipped when selfLink was null above.
                for( j = 0;selfLink != null && j < data.Length;j++ ){
                    data[j].matchWidth = AddCameraArray( data[j].matchWidth, selfLink.camera,  groupData[i].cameras );
                    data[j].reverseMaskSwitch = AddCameraArray( data[j].reverseMaskSwitch, selfLink.camera,  groupData[i].cameras );
                    data[j].linearMaskSwitch = AddCameraArray( data[j].linearMaskSwitch, selfLink.camera,  groupData[i].cameras );
                    data[j].switchFade = AddCameraArray( data[j].switchFade, selfLink.camera,  groupData[i].cameras );
                    data[j].solidFade = AddCameraArray( data[j].solidFade, selfLink.camera,  groupData[i].cameras );
                    data[j].viewFade = AddCameraArray( data[j].viewFade, selfLink.camera,  groupData[i].cameras );
                    data[j].textureFade = AddCameraArray( data[j].textureFade, selfLink.camera,  groupData[i].cameras );
                }
            }
        }                     
    }

    /// <summary>
    /// If returnArray contains searchFor, each camera of addArray not already present is appended;
    /// otherwise a new array is returned without any camera from addArray. With group {A,B,C} and
    /// searchFor A, {A,D} becomes {A,D,B,C}, while {B,D} becomes {D}.
    /// </summary>
    public virtual Camera[] AddCameraArray( Camera[] returnArray,  Camera searchFor, Camera[] addArray ){             
        if( IsCameraInArray( searchFor,  returnArray ) ){
            int j;
            for( j = 0;j < addArray.Length;j++ ){
                if( !IsCameraInArray( addArray[ j ], returnArray ) ){
                    returnArray = RuntimeServices.AddArrays(typeof(Camera) ,returnArray, new Camera[]{ addArray[ j ] } ) as Camera[];
                }
            }
        }else{
            Camera[] removed = new Camera[0];
            int j;
            for( j = 0;j < returnArray.Length;j++ ){
                if( !IsCameraInArray( returnArray[ j ], addArray ) ){
                    removed = RuntimeServices.AddArrays(typeof(Camera) ,removed, new Camera[]{ returnArray[ j ] } ) as Camera[];
                }
            }
            returnArray = removed;
        }                                 
        return returnArray; 
    }

    /// <summary>
    /// Linear scan using UnityEngine.Object equality.
    /// </summary>
    public virtual bool IsCameraInArray( Camera camera, Camera[] array ){
        int i;
        for( i = 0;i < array.Length;i++ ){
            if( camera == array[ i ] ){
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first entry for camera, or null when there is none.
    /// </summary>
    public virtual CameraLinkManagerData GetCameraData( Camera camera ){
        int i;
        for( i = 0;i < data.Length;i++ ){
            if( data[ i ].camera == camera ){
                return data[ i ];
            }
        }
        return null;        
    }

    /// <summary>
    /// Message-style overload that takes the target camera's name as the first element of params.
    /// </summary>
    public virtual void SwitchCamera( object[] @params ){
        SwitchCamera(((@params[0]) as string));
    }

    /// <summary>
    /// Switches to the first entry whose camera name matches; an unknown name only prints a
    /// message.
    /// </summary>
    public virtual void SwitchCamera( string toName ){
        int i;
        for( i = 0;i < data.Length;i++ ){
            if( data[i].camera && data[i].camera.name == toName  ){
                SwitchCamera(i);
                return;
            }
        }
        print( "camera not found :" + toName );
    }

    public virtual void SwitchCamera( Camera to ){
        int i;
        for( i = 0;i < data.Length;i++ ){
            if( data[i].camera && data[i].camera == to  ){
                SwitchCamera(i);
                return;
            }
        }
        print( "camera not found :" + to.name );
    }

    /// <summary>
    /// index is a position in data. The method first re-syncs currentCameraDataIndex to the active
    /// camera, then checks which of the current entry's lists contain the target.
    /// </summary>
    public virtual void SwitchCamera( int index ){
        bool matching;
        bool reverse;
        bool linear;
        bool fade;
        bool view;
        bool textureFade;
        int groupIndex;
        float flyingSpeed;

        SetCurrentCamera( k.cameraManager.GetCurrentCamera().name );

        CameraLinkManagerData d = data[ index ];
        control.switchCameraTo = d.camera.name;

        matching = data[ currentCameraDataIndex ].IsLinkedWith( d.camera, CameraLinkManagerSwitchType.Match );  
        reverse = data[ currentCameraDataIndex ].IsLinkedWith( d.camera, CameraLinkManagerSwitchType.ReverseMatch );               
        linear = data[ currentCameraDataIndex ].IsLinkedWith( d.camera, CameraLinkManagerSwitchType.LinearMatch );  
        fade = data[ currentCameraDataIndex ].IsLinkedWith( d.camera, CameraLinkManagerSwitchType.SolidColorFade );
        view = data[ currentCameraDataIndex ].IsLinkedWith( d.camera, CameraLinkManagerSwitchType.ViewFade );
        textureFade = data[ currentCameraDataIndex ].IsLinkedWith( d.camera, CameraLinkManagerSwitchType.TextureFade );

        // When a camera switches to itself and belongs to a group, the group's selfLink flags are
        // used instead; outside a group the entry's own lists still decide.
        if( data[ currentCameraDataIndex ].camera == d.camera ){
            groupIndex = GetGroupIndex( d.camera );
            if( groupIndex > -1 ){
                matching = groupData[groupIndex].selfLink.matchWidth;
                reverse = groupData[groupIndex].selfLink.reverseMaskSwitch;
                linear = groupData[groupIndex].selfLink.linearMaskSwitch;
                fade = groupData[groupIndex].selfLink.solidFade;
                view = groupData[groupIndex].selfLink.viewFade;
                textureFade = groupData[groupIndex].selfLink.textureFade;
            }
        }

        // With split-screen or VR and anaglyph active, a match or view fade becomes a solid color
        // fade.
        if( ( kGlobals.split || kGlobals.vr ) && k.anaglyph.activated  ){
            if( view || matching ){
                view = false;
                fade = true;
                matching = false;
            }        
        }

        // -1 means the current entry sets no speed for this target, so the overloads with the
        // default speed are used.
        flyingSpeed = GetFlyingSpeed( data[ index ].camera.name );

        // Matching takes precedence, with linear choosing linear over spherical interpolation and
        // reverse passed through. Without matching the order is solid fade, then view fade, then
        // texture fade, then a plain switch.
        if( matching ){
            FlyingInterpolation flyingType;
            if( linear ){
                flyingType = FlyingInterpolation.Linear;
            }else{
                flyingType = FlyingInterpolation.Spherical;
            }
            // A matched switch with a view fade goes through CameraMovementManager; otherwise
            // k.cameraManager.Match performs the flight.
            if( view  ){
                if( flyingSpeed > -1 ){
                    cameraMovementManager.SwitchCamera( data[ index ].camera.name ,flyingType, reverse, flyingSpeed );
                }else{
                    cameraMovementManager.SwitchCamera( data[ index ].camera.name ,flyingType, reverse );
                }
            }else{
                if( flyingSpeed > -1 ){
                    k.cameraManager.Match( d.camera.name, flyingSpeed, flyingType, reverse );
                }else{
                    k.cameraManager.Match( d.camera.name, flyingType, reverse );
                }
            }
        }else if( fade ){
            k.cameraManager.Switch( d.camera.name, FadingMethod.SolidColor );
        }else if( view  ){
            k.cameraManager.Switch( d.camera.name, FadingMethod.CameraView );
        }else if( textureFade ){
            k.cameraManager.Switch( d.camera.name, FadingMethod.Texture );
        }else{
            k.cameraManager.Switch( d.camera.name, FadingMethod.None );
        } 
    }

    /// <summary>
    /// As a side effect, _fromCamera's entry becomes current before its Match list is checked.
    /// </summary>
    public virtual bool IsCameraMatching( Camera _fromCamera, Camera _toCamera ){
        SetCurrentCamera(  _fromCamera.name );
        return data[currentCameraDataIndex].IsLinkedWith( _toCamera,CameraLinkManagerSwitchType.Match );
    }

    /// <summary>
    /// Reads the current entry's flyingSpeed settings, which hold one speed for a list of target
    /// cameras, and returns that speed if toCameraName is among them (compared by name), else -1.
    /// </summary>
    public virtual float GetFlyingSpeed( string toCameraName ){
        int i;
        bool found = false;

        for( i = 0;i < data[currentCameraDataIndex].flyingSpeed.cameras.Length;i++ ){
            if( data[currentCameraDataIndex].flyingSpeed.cameras[i].name == toCameraName ){
                found = true;
                break;
            }
        }
        if( !found ){
            return -1;
        }else{
            return data[currentCameraDataIndex].flyingSpeed.flyingSpeed;
        }
    }

    public virtual void Update () {
    }

    /// <summary>
    /// An unknown name leaves currentCameraDataIndex unchanged.
    /// </summary>
    public virtual void SetCurrentCamera( string cameraName ){
        int i;
        for( i = 0;i < data.Length;i++ ){
            if( data[i].camera && data[i].camera.name == cameraName ){
                currentCameraDataIndex = i;
                break;
            }
        }
    }

    /// <summary>
    /// params[0] is the source and params[1] the target kCameraControl.
    /// </summary>
    public virtual void OnBeforeCameraChange( object[] @params ){
        cameraFlying = true;
        cameraFlyingFrom = ( @params[0] as kCameraControl ).name;
        cameraFlyingTo = ( @params[1] as kCameraControl ).name;   
    }

    public virtual void OnCameraChanged( object[] @params ){
        cameraFlying = false;
        cameraFlyingFrom = "";
        cameraFlyingTo = "";  
        // Once the change finishes, the target's entry becomes current.
        SetCurrentCamera(  ( @params[1] as kCameraControl ).name  );
    }
}
