/*
 * Changes the horizontal tiling and offset of every renderer under paths according to how far a
 * camera is from its target. Start collects those renderers and the distinct layers they sit on.
 * Update picks a camera whose culling mask covers one of those layers, then lerps tile and offset
 * between their near and far values.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;
[System.Serializable()]
public class PathThickness : MonoBehaviour
{
    // Adjusts the texture tiling and offset of path lines depending on camera distance

    public float minDistance;
    public float maxDistance;
    public float nearTile;
    public float farTile;
    public float nearOffset;
    public float farOffset;
    public GameObject paths;
    private Renderer[] renderers;
    private int[] allLayers;
    private kCameraControl camControl;
    private kCameraControl currentCamera;
    private Camera cam;
    private float camDis;
    private float lerp;
    private int rIndex;
    public PathThickness()
    {
        minDistance = 10;
        maxDistance = 190;
        nearTile = 1;
        farTile = 0.25f;
        nearOffset = -1;
        farOffset = -0.625f;
        allLayers = new int[0];
    }
    public virtual void Start()
    {
        renderers = paths.GetComponentsInChildren<Renderer>();
        int a = 0;
        // Each layer is added only once, so allLayers lists distinct layers in the order they are
        // first met.
        for (a = 0; a < renderers.Length; a++) if (renderers[a] != null && !k.cameraManager.IsIntInArray(renderers[a].gameObject.layer, allLayers)) allLayers = (int[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), allLayers, new int[] { renderers[a].gameObject.layer });
    }
    public virtual void Update()
    {
        if ((bool)k.cameraManager)
        {
            currentCamera = kService.cameraManager.GetCurrentCamera();
            // The current camera wins when it renders these layers. Otherwise camControl keeps the
            // camera chosen in an earlier frame, and the manager's cameras are searched in order
            // only while it is still null.
            if (k.cameraManager.IsLayerOnLayerMask(allLayers, currentCamera.camera.cullingMask)) camControl = currentCamera;
            if (camControl == null)
            {
                int b;
                for (b = 0; b < k.cameraManager.cameras.Length; b++) if (k.cameraManager.IsLayerOnLayerMask(allLayers, k.cameraManager.cameras[b].camera.cullingMask))
                    {
                        camControl = k.cameraManager.cameras[b];
                        break;
                    }
            }
            cam = (bool)camControl ? camControl.camera : null;
            if ((bool)camControl && (bool)cam && (bool)camControl.target)
            {
                camDis = Vector3.Distance(cam.transform.position, camControl.target.transform.position);
                // With the defaults 10 and 190, a distance of 100 gives 0.5, so the offset becomes
                // -0.8125 and the tiling 0.625. Mathf.Lerp clamps, so nearer than 10 keeps the
                // near values.
                lerp = (camDis - minDistance) / (maxDistance - minDistance);
                rIndex = 0;
                float uOffset;
                Vector2 textureOffset;
                float uScale;
                Vector2 textureScale;
                while (rIndex < renderers.Length)
                {
                    uOffset = Mathf.Lerp(nearOffset, farOffset, lerp);
                    // Only the x (u) component changes and y keeps the material's value. Reading
                    // .material gives each renderer its own material instance.
                    textureOffset = renderers[rIndex].material.mainTextureOffset;
                    textureOffset.x = uOffset;
                    renderers[rIndex].material.mainTextureOffset = textureOffset;
                    uScale = Mathf.Lerp(nearTile, farTile, lerp);
                    textureScale = renderers[rIndex].material.mainTextureScale;
                    textureScale.x = uScale;
                    renderers[rIndex].material.mainTextureScale = textureScale;
                    rIndex++;
                }
            }
        }
    }
}
