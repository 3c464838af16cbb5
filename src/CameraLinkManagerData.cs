/*
 * Holds one camera's link lists, one Camera array per kind of switch, along with its flying speed
 * settings and its position in the camera manager's list. GetCameraListOfType and
 * SetCameraListOfType map a CameraLinkManagerSwitchType to the matching field, and the link
 * methods work through that pair by building a new array and storing it back.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using Object = UnityEngine.Object;

[Serializable]
public class CameraLinkManagerData {

    public string name;
    public Camera camera;
    /// <summary>
    /// Match uses matchWidth, ReverseMatch uses reverseMaskSwitch and LinearMatch uses
    /// linearMaskSwitch.
    /// </summary>
    public Camera[] matchWidth = new Camera[0];
    public Camera[] reverseMaskSwitch = new Camera[0];
    public Camera[] linearMaskSwitch = new Camera[0];
    /// <summary>
    /// Has no CameraLinkManagerSwitchType mapping in this class; CameraLinkManager copies and
    /// merges it along with the other lists.
    /// </summary>
    public Camera[] switchFade = new Camera[0];
    public Camera[] solidFade = new Camera[0];
    public Camera[] viewFade = new Camera[0]; 
    public Camera[] textureFade = new Camera[0];    
    public CameraLinkManagerFlyingSpeedData flyingSpeed = new CameraLinkManagerFlyingSpeedData();
    /// <summary>
    /// Set by CameraLinkManager.Start in play mode.
    /// </summary>
    [HideInInspector]public int cameraIndex;

    public virtual void SetCameraIndex( int index ){
        cameraIndex = index;
    }

    public virtual int GetCameraIndex(){
        return cameraIndex;
    }

    /// <summary>
    /// Returns null for any type not listed here.
    /// </summary>
    public virtual Camera[] GetCameraListOfType( CameraLinkManagerSwitchType type ){
        if( type == CameraLinkManagerSwitchType.Match ){
            return matchWidth;
        }else if( type == CameraLinkManagerSwitchType.LinearMatch ){
            return linearMaskSwitch;
        }else if( type == CameraLinkManagerSwitchType.ReverseMatch ){
            return reverseMaskSwitch;
        }else if( type == CameraLinkManagerSwitchType.SolidColorFade ){
            return solidFade;
        }else if( type == CameraLinkManagerSwitchType.ViewFade ){
            return viewFade;
        }else if( type == CameraLinkManagerSwitchType.TextureFade ){
            return textureFade;
        }
        return null;
    }

    public virtual void SetCameraListOfType( Camera[] cameraList,  CameraLinkManagerSwitchType type ){
        if( type == CameraLinkManagerSwitchType.Match ){
            matchWidth = cameraList;
        }else if( type == CameraLinkManagerSwitchType.LinearMatch ){
            linearMaskSwitch = cameraList;
        }else if( type == CameraLinkManagerSwitchType.ReverseMatch ){
            reverseMaskSwitch = cameraList;
        }else if( type == CameraLinkManagerSwitchType.SolidColorFade ){
            solidFade = cameraList;
        }else if( type == CameraLinkManagerSwitchType.ViewFade ){
            viewFade = cameraList;
        }else if( type == CameraLinkManagerSwitchType.TextureFade ){
            textureFade = cameraList;
        }
    }

    public virtual bool IsLinkedWith( Camera _camera, CameraLinkManagerSwitchType type ){
        int i;
        Camera[] cameraList = GetCameraListOfType( type );

        for( i = 0;i < cameraList.Length;i++ ){
            if( cameraList[i] == _camera ){
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Appends without checking for duplicates; CameraLinkManager.AddLink does that check first.
    /// </summary>
    public virtual void AddLink( Camera _camera, CameraLinkManagerSwitchType type ){     
        Camera[] cameraList = GetCameraListOfType( type );
        cameraList = RuntimeServices.AddArrays( typeof(Camera) ,cameraList, new Camera[]{ _camera} ) as Camera[];
        SetCameraListOfType( cameraList, type );
    }

    /// <summary>
    /// Builds a new array without any occurrence of _camera and keeps the order of the rest.
    /// </summary>
    public virtual void RemoveLink( Camera _camera, CameraLinkManagerSwitchType type ){      
        int i;
        Camera[] cameraList = GetCameraListOfType( type );
        Camera[] removed = new Camera[0];
        for( i = 0;i < cameraList.Length;i++ ){
            if( cameraList[ i ] != _camera  ){
                removed = RuntimeServices.AddArrays( typeof(Camera) ,removed, new Camera[]{ cameraList[ i ]  } ) as Camera[];
            }                               
        }
        cameraList = removed;
        SetCameraListOfType( cameraList, type );
    }

    /// <summary>
    /// Stores the given array itself as the list for type.
    /// </summary>
    public virtual void LinkCameras( Camera[] _cameras, CameraLinkManagerSwitchType type ){
        SetCameraListOfType( _cameras, type );
    }

}
