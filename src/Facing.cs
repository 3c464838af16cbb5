/*
 * Turns each renderer under this object to face a camera every frame, like a billboard. Awake
 * collects the renderers and the distinct layers they sit on. DoFacing then picks a camera whose
 * culling mask includes one of those layers, preferring the camera manager's current camera.
 * During a camera transition it may switch to a transition camera that sees the object's own
 * layer. The chosen camera is kept in cam across frames, and each renderer's transform is rotated,
 * not this object's.
 */
using UnityEngine;
using System;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using Object = UnityEngine.Object;

[System.Serializable]
[AddComponentMenu("Accessories/Misc/Facing")]
public class Facing : MonoBehaviour
{
    /// <summary>
    /// When false, no rotation runs and the renderers keep their last rotation.
    /// </summary>
    public bool isFacing = true;
    public bool reverseOrientation;
    /// <summary>
    /// Picks which callback runs DoFacing. LateUpdate runs after every Update that frame, so it
    /// sees camera moves made in Update.
    /// </summary>
    public UpdateIn updateIn = UpdateIn.Update;
    public bool YAxisOnly;
    /// <summary>
    /// Filled once in Awake, so renderers added later are never rotated; entries are Renderer
    /// components.
    /// </summary>
    private Component[] renderers;
    /// <summary>
    /// Persists across frames, so a camera that stops seeing these layers is still faced until
    /// another qualifies.
    /// </summary>
    private kCameraControl cam;
    /// <summary>
    /// Overwritten at the start of every DoFacing call.
    /// </summary>
    private kCameraControl currentCamera;
    /// <summary>
    /// Holds each layer only once; for example, renderers on layers 0, 8 and 8 give {0, 8}.
    /// </summary>
    private int[] allLayers = new int[0];
    /// <summary>
    /// Candidate cameras for the current transition, cached until the transition changes.
    /// </summary>
    private kCameraControl[] possibleCameras = new kCameraControl[0];
    private TransitionStruct currentTransition;
    /// <summary>
    /// Compared with currentTransition to tell whether the candidate list must be rebuilt.
    /// </summary>
    private TransitionStruct lastTransition;
    public virtual void Awake()
    {
        // Inactive children are included so their layers count toward which cameras can see this
        // object.
        renderers = GetComponentsInChildren(typeof(Renderer), true);
        for (var i = 0; i < renderers.Length; i++)
        {
            // The IsIntInArray check keeps duplicate layers out of allLayers.
            if (renderers[i] != null && !k.cameraManager.IsIntInArray(renderers[i].gameObject.layer, allLayers))
            {
                allLayers = (int[]) RuntimeServices.AddArrays(typeof(int), (System.Array) allLayers, (System.Array) new int[] { renderers[i].gameObject.layer });
            }
        }
    }

    /// <summary>
    /// Only one of Update and LateUpdate calls DoFacing, depending on updateIn.
    /// </summary>
    public virtual void Update()
    {
        var _that = this;
        if (isFacing && updateIn == UpdateIn.Update)
        {
            _that.DoFacing();
        }
    }

    public virtual void LateUpdate()
    {
        var _that = this;
        if (isFacing && updateIn == UpdateIn.LateUpdate)
        {
            _that.DoFacing();
        }
    }

    private void DoFacing()
    {
        // The current camera is kept only if it renders one of the renderers' layers; otherwise
        // the last chosen camera stays.
        currentCamera = kService.cameraManager.GetCurrentCamera();
        // This test uses the layers of all renderers, while the transition test below uses only
        // this object's own layer.
        if (k.cameraManager.IsLayerOnLayerMask(allLayers, currentCamera.GetComponent<Camera>().cullingMask))
        {
            cam = currentCamera;
        }
        // With no camera yet, the first listed camera that sees any of these layers is used.
        if (cam == null)
        {
            for (var i = 0; i < k.cameraManager.cameras.Length; i++)
            {
                if (k.cameraManager.IsLayerOnLayerMask(allLayers, k.cameraManager.cameras[i].GetComponent<Camera>().cullingMask))
                {
                    cam = k.cameraManager.cameras[i];
                    break;
                }
            }
        }
        currentTransition = k.cameraManager.GetCurrentTransition();
        if (!RuntimeServices.EqualityOperator(currentTransition, null))
        {
            // The candidate list is rebuilt only when the transition changes, not every frame.
            if (!RuntimeServices.EqualityOperator(currentTransition, lastTransition))
            {
                // Cleared first so cameras from an earlier transition don't stay candidates.
                possibleCameras = new kCameraControl[0];
                if (!RuntimeServices.EqualityOperator(currentTransition.flyingStruct, null))
                {
                    if (currentTransition.flyingStruct.fromCamera != null)
                    {
                        possibleCameras = (kCameraControl[]) RuntimeServices.AddArrays(typeof(kCameraControl), (System.Array) possibleCameras, (System.Array) new kCameraControl[] { currentTransition.flyingStruct.fromCamera });
                    }
                    if (currentTransition.flyingStruct.toCamera != null)
                    {
                        possibleCameras = (kCameraControl[]) RuntimeServices.AddArrays(typeof(kCameraControl), (System.Array) possibleCameras, (System.Array) new kCameraControl[] { currentTransition.flyingStruct.toCamera });
                    }
                }
                // Only a bundle of exactly two entries is read; any other length adds no
                // candidates.
                if (currentTransition.flyingStructBundle.Length == 2)
                {
                    if (currentTransition.flyingStructBundle[0].fromCamera != null)
                    {
                        possibleCameras = (kCameraControl[]) RuntimeServices.AddArrays(typeof(kCameraControl), (System.Array) possibleCameras, (System.Array) new kCameraControl[] { currentTransition.flyingStructBundle[0].fromCamera });
                    }
                    if (currentTransition.flyingStructBundle[0].toCamera != null)
                    {
                        possibleCameras = (kCameraControl[]) RuntimeServices.AddArrays(typeof(kCameraControl), (System.Array) possibleCameras, (System.Array) new kCameraControl[] { currentTransition.flyingStructBundle[0].toCamera });
                    }
                    if (currentTransition.flyingStructBundle[1].fromCamera != null)
                    {
                        possibleCameras = (kCameraControl[]) RuntimeServices.AddArrays(typeof(kCameraControl), (System.Array) possibleCameras, (System.Array) new kCameraControl[] { currentTransition.flyingStructBundle[1].fromCamera });
                    }
                    if (currentTransition.flyingStructBundle[1].toCamera != null)
                    {
                        possibleCameras = (kCameraControl[]) RuntimeServices.AddArrays(typeof(kCameraControl), (System.Array) possibleCameras, (System.Array) new kCameraControl[] { currentTransition.flyingStructBundle[1].toCamera });
                    }
                }
                // The fader's temporary camera is added last, so it is tried after every flying
                // camera.
                if (currentTransition.fader != null)
                {
                    possibleCameras = (kCameraControl[]) RuntimeServices.AddArrays(typeof(kCameraControl), (System.Array) possibleCameras, (System.Array) new kCameraControl[] { currentTransition.fader.GetTemporaryCamera() });
                }
                // Remembered so later frames in the same transition reuse possibleCameras.
                lastTransition = currentTransition;
            }
            // Candidates are checked in the order added: flyingStruct from and to, then bundle
            // entries, then the fader camera. The first that qualifies wins.
            for (var i = 0; i < possibleCameras.Length; i++)
            {
                // During a transition the first enabled candidate whose mask includes this
                // object's own layer overrides the chosen camera.
                if (possibleCameras[i] != null && possibleCameras[i].enabled && possibleCameras[i].GetComponent<Camera>().enabled && k.cameraManager.IsLayerOnLayerMask(gameObject.layer, possibleCameras[i].GetComponent<Camera>().cullingMask))
                {
                    cam = possibleCameras[i];
                    break;
                }
            }
        }
        // If no camera has been found yet, nothing is rotated this frame.
        if (cam)
        {
            Vector3 f;
            // Back makes the front face toward the camera; reverseOrientation flips it.
            f = reverseOrientation ? Vector3.forward : Vector3.back;
            for (int i = 0, count = renderers.Length; i < count; i++)
            {
                // Y-axis mode keeps the renderer upright by looking at the camera position at the
                // renderer's own height.
                if (YAxisOnly)
                {
                    // Example: a camera at (5, 10, 2) and a renderer at (1, 3, 1) give t = (5, 3,
                    // 2), a level look direction. With reverseOrientation the target becomes 2p −
                    // t = (−3, 3, 0), the point mirrored through the renderer, so it faces away.
                    Vector3 t = new Vector3(cam.transform.position.x, (renderers[i] as Renderer).transform.position.y, cam.transform.position.z);
                    (renderers[i] as Renderer).transform.LookAt(reverseOrientation ? 2f * (renderers[i] as Renderer).transform.position - t : t);
                }
                else
                {
                    // Orthographic cameras share one view direction, so renderers align to the
                    // camera rotation instead of pointing at its position.
                    if (cam.GetComponent<Camera>().orthographic)
                    {
                        (renderers[i] as Renderer).transform.LookAt((renderers[i] as Renderer).transform.position + (cam.transform.rotation * f), (cam.transform.rotation) * Vector3.up);
                    }
                    else
                    {
                        (renderers[i] as Renderer).transform.LookAt(reverseOrientation ? 2f * (renderers[i] as Renderer).transform.position - cam.transform.position : cam.transform.position, (cam.transform.rotation) * Vector3.up);
                    }
                }
            }
        }
    }
}
