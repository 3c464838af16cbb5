/*
 * Each frame, rotates this object to mirror the direction toward the viewing camera: in play mode
 * that is the camera k.cameraManager reports as current, in edit mode Camera.current. OnDrawGizmos
 * calls Update while not playing, so the mirroring also follows the scene view.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using Object = UnityEngine.Object;

[Serializable]
[ExecuteInEditMode]
public class CameraMirror : MonoBehaviour {
    public virtual void OnDrawGizmos () {
        if( !Application.isPlaying ){
            Update();
        }
    }

    public virtual void Update () {

        kCameraControl currentCameraControl = null;

        Camera cam = null;

        if( Application.isPlaying ){
            currentCameraControl = k.cameraManager.GetCurrentCamera();
            cam = currentCameraControl.GetComponent<Camera>();
        }else{
            cam = Camera.current;
        }

        if( cam ){
            Vector3 p1 = cam.gameObject.transform.position;
            Vector3 p2 = p1 - transform.position;
            // LookRotation faces from this object toward the camera; negating pitch and yaw while
            // keeping roll mirrors that rotation, which is then set as the local rotation.
            Quaternion q = Quaternion.LookRotation(p2);
            transform.localRotation = Quaternion.Euler( -q.eulerAngles.x, -q.eulerAngles.y, q.eulerAngles.z );
        }

    }
}
