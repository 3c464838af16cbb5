/*
 * Configures a camera fly-through for one entry of a camera manager's transitions array. Setup
 * finds the entry by transitionIndex and copies its source and destination cameras and recorded
 * poses into the linked PathCurveTransformManagerData. attachPoint and detachPoint can replace the
 * start and end poses. Every path curve then gets the same length, and the entry's fade settings
 * are copied last. Nothing happens unless Setup is called, since Start and Update are empty.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimationCrossFadeTransitionSegment : MonoBehaviour
{
    public int transitionIndex;
    public bool setup;
    public PathCurveTransformManagerData pathCurveTransformManagerData;
    public float length;
    public Camera viewFadeCamera;
    public Camera parallelCamera;
    public GUITexture fadeTexture;
    public GameObject attachPoint;
    public GameObject detachPoint;
    public bool mergeLastKeys;
    public AnimationCurve timeSmoothCurve = new AnimationCurve();

    /// <summary>
    /// The manager argument must be non-null, because its transitions array is read before any
    /// other check. An index outside 0..Length-1, or an unassigned pathCurveTransformManagerData,
    /// makes the call do nothing and leaves the data object untouched.
    /// </summary>
    public virtual void Setup(kCameraManager cameraManagerSample)
    {
        if (transitionIndex >= 0 && transitionIndex < cameraManagerSample.transitions.Length)
        {
            TransitionStruct transitionStruct = cameraManagerSample.transitions[transitionIndex];
            if (pathCurveTransformManagerData)
            {
                pathCurveTransformManagerData.fromCamera = transitionStruct.flyingStruct.fromCamera;
                pathCurveTransformManagerData.toCamera = transitionStruct.flyingStruct.toCamera;
                // These locals start as the poses stored in the transition, so each override below
                // replaces only the end that has a point assigned. With neither point set, the
                // stored poses pass through unchanged.
                var fromCameraPosition = transitionStruct.flyingStruct.fromCameraPosition;
                var fromCameraRotation = transitionStruct.flyingStruct.fromCameraRotation;
                var toCameraPosition = transitionStruct.flyingStruct.toCameraPosition;
                var toCameraRotation = transitionStruct.flyingStruct.toCameraRotation;
                var fromCameraTargetPosition = transitionStruct.flyingStruct.fromTargetPosition;
                var toCameraTargetPosition = transitionStruct.flyingStruct.toTargetPosition;
                if (attachPoint)
                {
                    fromCameraPosition = attachPoint.transform.position;
                    fromCameraRotation = attachPoint.transform.rotation;
                    // The look-at target is replaced only when the attach point carries an
                    // AnimationAvatarCameraKey. Otherwise the transition's stored target position
                    // is kept, while the camera pose still comes from the attach point.
                    var animationAvatarCameraKey = (AnimationAvatarCameraKey)attachPoint.GetComponent(typeof(AnimationAvatarCameraKey));
                    if (animationAvatarCameraKey) fromCameraTargetPosition = animationAvatarCameraKey.target.position;
                }
                if (detachPoint)
                {
                    toCameraPosition = detachPoint.transform.position;
                    toCameraRotation = detachPoint.transform.rotation;
                    var animationAvatarCameraKey = (AnimationAvatarCameraKey)detachPoint.GetComponent(typeof(AnimationAvatarCameraKey));
                    if (animationAvatarCameraKey) toCameraTargetPosition = animationAvatarCameraKey.target.position;
                }
                pathCurveTransformManagerData.SetFromCameraTransform(fromCameraPosition, fromCameraRotation);
                // Targets are points, so they get an identity rotation.
                pathCurveTransformManagerData.SetFromCameraTarget(fromCameraTargetPosition, Quaternion.identity);
                pathCurveTransformManagerData.SetToCameraTransform(toCameraPosition, toCameraRotation);
                pathCurveTransformManagerData.SetToCameraTarget(toCameraTargetPosition, Quaternion.identity);
                // All six curves share this duration, and curves that are not assigned are skipped
                // rather than failing.
                if (pathCurveTransformManagerData.fromCameraPathCurve) pathCurveTransformManagerData.fromCameraPathCurve.interpolation.length = length;
                if (pathCurveTransformManagerData.fromTargetPathCurve) pathCurveTransformManagerData.fromTargetPathCurve.interpolation.length = length;
                if (pathCurveTransformManagerData.toCameraPathCurve) pathCurveTransformManagerData.toCameraPathCurve.interpolation.length = length;
                if (pathCurveTransformManagerData.toTargetPathCurve) pathCurveTransformManagerData.toTargetPathCurve.interpolation.length = length;
                if (pathCurveTransformManagerData.singleCameraPathCurve) pathCurveTransformManagerData.singleCameraPathCurve.interpolation.length = length;
                if (pathCurveTransformManagerData.singleTargetPathCurve) pathCurveTransformManagerData.singleTargetPathCurve.interpolation.length = length;
                pathCurveTransformManagerData.fadeSettings = transitionStruct.fadeSettings;
            }
        }
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }
}
