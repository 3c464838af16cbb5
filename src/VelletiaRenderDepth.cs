/*
 * Each frame, including in the editor, switches the camera manager's current camera to render a
 * depth texture.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;
[System.Serializable()]
[ExecuteInEditMode()]
public class VelletiaRenderDepth : MonoBehaviour
{
    // Makes the current camera render a depth texture

    public VelletiaRenderDepth()
    {
    }
    public virtual void Update()
    {
        if (typeof(k) != null && (bool)k.cameraManager)
        {
            kCameraControl rendercam = k.cameraManager.GetCurrentCamera();
            // Assigning the mode replaces any other depth texture flags on that camera.
            if ((bool)rendercam) rendercam.gameObject.camera.depthTextureMode = DepthTextureMode.Depth;
        }
    }
}
