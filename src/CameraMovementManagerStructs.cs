/*
 * Serializable inspector records used by CameraMovementManager's arrays. The hidden name fields
 * are filled by the manager's edit-mode Update as labels.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class  CameraMovementManagerFieldCameraStruct 
    : System.Object {
    
    [UnityEngine.HideInInspector] public  string  name ;
    public  UnityEngine.Transform  fieldTransform ;
    public  kCameraControl []  cameras  = new kCameraControl [ 0 ];
    private  kCameraControl  virtualCamera ;
    /// <summary>
    /// Gives names like "virtual_camera_FieldA_CamB" and "virtual_camera_FieldA_target_CamB". It
    /// does nothing until SetVirtualCamera has stored a camera, and it needs that camera's target
    /// to be set.
    /// </summary>
    public  virtual  void  SetVirtualCameraPosfix ( string  VIRTUAL_CAMERA_NAME  ,   string  VIRTUAL_CAMERA_TARGET_NAME  ,   string  postfix  )  {
        if ( virtualCamera )   {
            virtualCamera .name = VIRTUAL_CAMERA_NAME  +  ( "_" + (fieldTransform.name + ( "_" + ( postfix ) ) ) );
            virtualCamera .target .name = VIRTUAL_CAMERA_NAME  +  ( "_" + ( fieldTransform.name + ( "_" + ( VIRTUAL_CAMERA_TARGET_NAME +  ( "_" + (postfix) ) ) ) ) );
        }
    }
    /// <summary>
    /// A direct cast, so a stored camera of another kCameraControl type throws instead of returning
    /// null.
    /// </summary>
    public  virtual  kCameraFixed  GetVirtualCamera ( )  {
        return (( kCameraFixed) (virtualCamera));
    }
    public  virtual  void  SetVirtualCamera ( kCameraControl  _virtualCamera )  {
        virtualCamera = _virtualCamera;
    }
    public CameraMovementManagerFieldCameraStruct ( )  {
    }
}
[System.Serializable]
public class  CameraMovementManagerParallelAnimationStruct  : System.Object {
    [UnityEngine.HideInInspector]
    public  string  name ;
    public  kCameraControl  camera ;
    public  CameraMovementManagerParallelAnimationDataStruct []  animationData = new CameraMovementManagerParallelAnimationDataStruct [ 0 ];
    public CameraMovementManagerParallelAnimationStruct ( )  {
    }
}
[System.Serializable]
public class  CameraMovementManagerParallelAnimationDataStruct  : System.Object {
    [UnityEngine.HideInInspector]
    public  string  name ;
    public  UnityEngine.Animation  anim ;
    public  UnityEngine.AnimationClip  clip ;
    /// <summary>
    /// Written into the AnimationState's time, which is in seconds, while the state's speed is held
    /// at 0.
    /// </summary>
    public  float  time ;
    public CameraMovementManagerParallelAnimationDataStruct ( )  {
    }
}
[System.Serializable]
public class  CameraMovementManagerFieldCameraGroupStruct  : System.Object {
    public  string  name ;
    /// <summary>
    /// Cameras merged together into any field entry that lists one of them.
    /// </summary>
    public  kCameraControl []  cameras  = new kCameraControl [ 0 ];
    public CameraMovementManagerFieldCameraGroupStruct ( )  {
    }
}
[System.Serializable]
public class  CameraMovementManagerDebugLine  : System.Object {
    public  Vector3  from ;
    public  Vector3  to ;
    public  Color  color ;
    public  CameraMovementManagerDebugLine ( Vector3  from  ,  Vector3  to  ,  Color  color )  {
        this.  from  =  from;
        this.  to  =  to;
        this.  color  =  color;
    }
}
