/*
 * Turns this object, or every transform beneath it that carries a renderer, toward a camera's
 * position. Awake records the distinct layers of those renderers, and each frame a camera whose
 * culling mask includes one of them is chosen. FaceObject aims each transform with LookAt and then
 * adds axisModifier to its local Euler angles.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;
[System.Serializable()]
[AddComponentMenu("Velletia/Pro Facing")]
public class VelletiaProFacing : MonoBehaviour
{
    // Pro-facing

    private Renderer[] renderers;
    public bool enableFacing;
    public bool faceChildren;
    public Vector3 axisModifier;
    public bool lockXAxis;
    public bool lockYAxis;
    public bool lockZAxis;
    private kCameraControl cam;
    private kCameraControl currentCamera;
    private int[] allLayers;
    public VelletiaProFacing()
    {
        enableFacing = true;
        faceChildren = true;
        axisModifier = new Vector3(90, 180, 90);
        allLayers = new int[0];
    }
    public virtual void Awake()
    {
        renderers = GetComponentsInChildren<Renderer>();
        int a = 0;
        for (a = 0; a < renderers.Length; a++) if (renderers[a] != null && !k.cameraManager.IsIntInArray(renderers[a].gameObject.layer, allLayers)) allLayers = (int[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), allLayers, new int[] { renderers[a].gameObject.layer });
    }
    public virtual void OnDrawGizmos()
    {
        VelletiaProFacing self_ = this;
        // Renderers are fetched again here, so children added in the editor are also faced.
        renderers = GetComponentsInChildren<Renderer>();
        currentCamera = kService.cameraManager.GetCurrentCamera();
        if (k.cameraManager.IsLayerOnLayerMask(allLayers, currentCamera.camera.cullingMask)) cam = currentCamera;
        if ((bool)cam && enableFacing) self_.DoFacing(cam.transform.position);
    }
    public virtual void Update()
    {
        VelletiaProFacing self_2 = this;
        int a;
        // The current camera is preferred when it renders these layers; otherwise the last
        // matching camera is kept, or the first matching one is chosen.
        currentCamera = kService.cameraManager.GetCurrentCamera();
        if ((bool)currentCamera && k.cameraManager.IsLayerOnLayerMask(allLayers, currentCamera.camera.cullingMask)) cam = currentCamera;
        if (cam == null)
        {
            for (a = 0; a < k.cameraManager.cameras.Length; a++) if (k.cameraManager.IsLayerOnLayerMask(allLayers, k.cameraManager.cameras[a].camera.cullingMask))
                {
                    cam = k.cameraManager.cameras[a];
                    break;
                }
        }
        // Facing aims at the camera matched above.
        kCameraControl target = cam;
        if ((bool)target && enableFacing) self_2.DoFacing(target.transform.position);
    }
    private void DoFacing(Vector3 lookAtTarget)
    {
        if (faceChildren)
        {
            int i = 0;
            Renderer[] renderers2 = renderers;
            // GetComponentsInChildren includes this object, so its own renderer's transform turns
            // along with the children's.
            for (int l = renderers2.Length; i < l; i++) FaceObject(lookAtTarget, renderers2[i].transform);
        }
        else FaceObject(lookAtTarget, transform);
    }
    public virtual void FaceObject(Vector3 lookAtTarget, Transform transform)
    {
        // A locked axis copies the object's own coordinate into the target, so that component of
        // the look direction becomes zero. With lockYAxis, an object at (0, 2, 0) aimed at (5, 10,
        // 0) looks at (5, 2, 0) and stays level.
        if (lockXAxis) lookAtTarget.x = transform.position.x;
        if (lockYAxis) lookAtTarget.y = transform.position.y;
        if (lockZAxis) lookAtTarget.z = transform.position.z;
        transform.LookAt(lookAtTarget);
        // The offset is added to the angles LookAt has just set, so it is applied fresh on each
        // call and does not pile up.
        transform.localEulerAngles = transform.localEulerAngles + axisModifier;
    }
}
