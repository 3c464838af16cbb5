/*
 * Describes one camera change by its source, target, method and flying or fading details;
 * IsIdentical tells whether another description is the same change.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using Object = UnityEngine.Object;

[Serializable]
public class CameraSwitchStruct {
    public kCameraControl fromCamera;
    public kCameraControl toCamera;
    public CameraChangeMethod method;
    public FlyingStruct flyingStruct;
    public FadingStruct fadingStruct;

    public virtual bool IsIdentical( kCameraControl _fromCamera, kCameraControl _toCamera, CameraChangeMethod _method, FlyingStruct _flyingStruct, FadingStruct _fadingStruct ){
        // Cameras are compared by name. For Match the flying interpolation and method must also
        // agree, and for Switch the fading method must; any other method, or a null struct on
        // either side, gives false.
        if( 
            fromCamera.name == _fromCamera.name              && 
            toCamera.name   == _toCamera.name                &&
            method          == _method 
        ){
            if( method == CameraChangeMethod.Match && flyingStruct != null && _flyingStruct != null && flyingStruct.interpolation == _flyingStruct.interpolation && flyingStruct.method == _flyingStruct.method )
                return true;
            else if( method == CameraChangeMethod.Switch && fadingStruct != null && _fadingStruct != null && fadingStruct.method == _fadingStruct.method )
                return true;
        }
        return false;
    }
}
