/*
 * Keeps bloom consistent across scene cameras during camera changes. Awake finds every
 * kCameraControl, records each one's bloom intensity by index and gives cameras with no effect (or
 * zero intensity) the reference camera's settings with bloom off. OnBeforeCameraChange stores the
 * two cameras and their intensities. While a transition runs, Update blends both cameras'
 * intensity. A camera change ends the transition, and the next frame restores the recorded values.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class BloomAndLensFlaresManager : MonoBehaviour
{
    public BloomAndLensFlaresManager()
    {
    }

    public virtual void Awake()
    {
        int index;
        // The order of this array fixes the index into bloomIntensity, which is appended in the
        // same loop.
        cameras = (kCameraControl[])FindObjectsOfType(typeof(kCameraControl));
        bloomIntensity = new float[] {};
        foreach (kCameraControl kcamera in cameras)
        {
            BloomAndLensFlares tempBloomAndLensFlares =
                (BloomAndLensFlares)kcamera.gameObject.GetComponent(typeof(BloomAndLensFlares));
            float intensity = 0;
            // A camera without the effect gets one added and is recorded with intensity 0. The
            // last camera found with an existing effect becomes the reference.
            if (tempBloomAndLensFlares)
            {
                intensity = tempBloomAndLensFlares.bloomIntensity;
                referenceBloomAndLensFlares = tempBloomAndLensFlares;
            }
            else
                tempBloomAndLensFlares =
                    (BloomAndLensFlares)kcamera.gameObject.AddComponent(typeof(BloomAndLensFlares));

            bloomIntensity =
                (float[])RuntimeServices.AddArrays(typeof(float), bloomIntensity, new float[] {intensity});
        }

        if (referenceBloomAndLensFlares)
        {
            // Any camera recorded at 0 takes the reference's settings but keeps bloom at 0. This
            // covers a newly added effect as well as an existing effect set to zero. Such a camera
            // can then be blended in during a transition.
            for (index = 0; index < cameras.Length; index++)
            {
                if (bloomIntensity[index] == 0)
                {
                    BloomAndLensFlares bloomAndLensFlares =
                        (BloomAndLensFlares)cameras[index].GetComponent(typeof(BloomAndLensFlares));
                    bloomAndLensFlares.tweakMode = referenceBloomAndLensFlares.tweakMode;
                    bloomAndLensFlares.screenBlendMode = referenceBloomAndLensFlares.screenBlendMode;
                    bloomAndLensFlares.hdr = referenceBloomAndLensFlares.hdr;
                    bloomAndLensFlares.sepBlurSpread = referenceBloomAndLensFlares.sepBlurSpread;
                    bloomAndLensFlares.useSrcAlphaAsMask = referenceBloomAndLensFlares.useSrcAlphaAsMask;
                    bloomAndLensFlares.bloomThreshhold = referenceBloomAndLensFlares.bloomThreshhold;
                    bloomAndLensFlares.bloomBlurIterations = referenceBloomAndLensFlares.bloomBlurIterations;
                    bloomAndLensFlares.lensflares = referenceBloomAndLensFlares.lensflares;
                    bloomAndLensFlares.hollywoodFlareBlurIterations =
                        referenceBloomAndLensFlares.hollywoodFlareBlurIterations;
                    bloomAndLensFlares.lensflareMode = referenceBloomAndLensFlares.lensflareMode;
                    bloomAndLensFlares.hollyStretchWidth = referenceBloomAndLensFlares.hollyStretchWidth;
                    bloomAndLensFlares.lensflareIntensity = referenceBloomAndLensFlares.lensflareIntensity;
                    bloomAndLensFlares.lensflareThreshhold = referenceBloomAndLensFlares.lensflareThreshhold;
                    bloomAndLensFlares.bloomIntensity = 0;
                }
            }
        }
    }

    public virtual void Update()
    {
        UpdateCameraTransition();
    }

    /// <summary>
    /// Restores every camera's effect to the intensity recorded in Awake, matched by index.
    /// </summary>
    public virtual void ResetBloomIntensity()
    {
        int index;
        for (index = 0; index < cameras.Length; index++)
        {
            BloomAndLensFlares bloomAndLensFlares =
                (BloomAndLensFlares)cameras[index].gameObject.GetComponent(typeof(BloomAndLensFlares));
            if (bloomAndLensFlares)
                bloomAndLensFlares.bloomIntensity = bloomIntensity[index];
        }
    }

    /// <summary>
    /// Both transition cameras get the same blended value. Mathf.Lerp clamps smoothTime to 0..1, so
    /// blending from 1.2 to 0 at 0.25 gives 0.9.
    /// </summary>
    public virtual void InterpolateBloomIntensity(float smoothTime)
    {
        float intensity = Mathf.Lerp(bloomFrom, bloomTo, smoothTime);
        BloomAndLensFlares bloomAndLensFlares;
        bloomAndLensFlares = (BloomAndLensFlares)cameraFrom.gameObject.GetComponent(typeof(BloomAndLensFlares));
        bloomAndLensFlares.bloomIntensity = intensity;
        bloomAndLensFlares = (BloomAndLensFlares)cameraTo.gameObject.GetComponent(typeof(BloomAndLensFlares));
        bloomAndLensFlares.bloomIntensity = intensity;
    }

    /// <summary>
    /// During a transition the current transition is read every frame. Solid-color and texture
    /// fades snap back to the recorded intensities once smoothTime reaches 0.5 and stop tracking.
    /// Camera-view fades, and transitions without fade data, blend continuously.
    /// </summary>
    public virtual void UpdateCameraTransition()
    {
        if (cameraInTransition)
        {
            currentTransition = k.cameraManager.GetCurrentTransition();

            if (currentTransition != null)
            {
                if (currentTransition.fadingStruct != null)
                {
                    if (currentTransition.fadingStruct.method == FadingMethod.SolidColor ||
                        currentTransition.fadingStruct.method == FadingMethod.Texture)
                    {
                        if (currentTransition.smoothTime >= 0.5f)
                        {
                            ResetBloomIntensity();
                            cameraInTransition = false;
                        }
                    }
                    else if (currentTransition.fadingStruct.method == FadingMethod.CameraView)
                        InterpolateBloomIntensity(currentTransition.smoothTime);
                }
                else
                    InterpolateBloomIntensity(currentTransition.smoothTime);
            }
        }
        else if (onCameraTransitionEnd)
        {
            ResetBloomIntensity();
            onCameraTransitionEnd = false;
        }
    }

    /// <summary>
    /// Returns 0 when the camera has no effect component.
    /// </summary>
    public virtual float GetBloomIntensity(kCameraControl camera)
    {
        BloomAndLensFlares bloomAndLensFlares =
            (BloomAndLensFlares)camera.gameObject.GetComponent(typeof(BloomAndLensFlares));
        return bloomAndLensFlares ? bloomAndLensFlares.bloomIntensity : 0.0f;
    }

    /// <summary>
    /// Expects params in this order: from camera, to camera, change method, flying data, fading
    /// data. The casts fail if the order or types differ. Intensities are sampled here, before any
    /// blending, as the lerp endpoints.
    /// </summary>
    public virtual void OnBeforeCameraChange(object[] @params)
    {
        cameraFrom = (kCameraControl)@params[0];
        cameraTo = (kCameraControl)@params[1];
        changeMethod = (CameraChangeMethod)@params[2];
        flyingStruct = (FlyingStruct)@params[3];
        fadingStruct = (FadingStruct)@params[4];

        cameraInTransition = true;
        onCameraTransitionEnd = false;
        bloomFrom = GetBloomIntensity(cameraFrom);
        bloomTo = GetBloomIntensity(cameraTo);
    }

    /// <summary>
    /// Stops blending and leaves the restore to the next UpdateCameraTransition call.
    /// </summary>
    public virtual void OnCameraChanged(object[] @params)
    {
        cameraInTransition = false;
        onCameraTransitionEnd = true;
    }

    public kCameraControl[] cameras;
    public float[] bloomIntensity;
    public BloomAndLensFlares referenceBloomAndLensFlares;
    bool onCameraTransitionEnd = false;
    bool cameraInTransition = false;
    TransitionStruct currentTransition;
    kCameraControl cameraFrom;
    kCameraControl cameraTo;
    CameraChangeMethod changeMethod;
    FlyingStruct flyingStruct;
    FadingStruct fadingStruct;
    float bloomFrom;
    float bloomTo;
}
