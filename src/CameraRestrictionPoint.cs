/*
 * Holds one marker's pitch and distance limits for CameraRestrictionManager. In the editor outside
 * play mode, it keeps the marker on a level circle around the camera target and keeps its limits
 * ordered. The manager supplies the camera and itself through SetCamera and SetManager; until a
 * camera is set, Update does nothing.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class CameraRestrictionPoint : MonoBehaviour
{
    /// <summary>
    /// Absolute pitch limits in degrees; the manager subtracts the camera's starting pitch before
    /// applying them.
    /// </summary>
    public float yMinLimit;
    public float yMaxLimit;
    public float minDistance;
    public float maxDistance;
    /// <summary>
    /// Last values seen by Update; a limit is reordered only on the frame it changes.
    /// </summary>
    Vector3 lastPosition;
    float lastMinDistance;
    float lastMaxDistance;
    float lastYMinLimit;
    float lastYMaxLimit;
    kCameraOrbit cam;
    CameraRestrictionManager manager;
    CameraRestrictionPointAltitudeExtension cameraRestrictionPointAltitudeExtension;

    /// <summary>
    /// Looks up the optional extension on this object on first use and caches it. While none
    /// exists, the lookup repeats and null is returned.
    /// </summary>
    public virtual CameraRestrictionPointAltitudeExtension GetCameraRestrictionPointAltitudeExtension()
    {
        if (cameraRestrictionPointAltitudeExtension == null)
            cameraRestrictionPointAltitudeExtension = ((CameraRestrictionPointAltitudeExtension)gameObject.GetComponent(typeof(CameraRestrictionPointAltitudeExtension)));
        return cameraRestrictionPointAltitudeExtension;
    }

    public virtual void SetCamera(kCameraOrbit _cam)
    {
        cam = _cam;
    }

    public virtual kCameraOrbit GetCamera()
    {
        return cam;
    }

    public virtual void Update()
    {
        // Runs only in the editor, and is skipped while the marker sits exactly on the target,
        // where no look direction exists.
        if (!Application.isPlaying && cam && cam.target && transform.position != cam.target.transform.position)
        {
            // When moved, yaw the marker to face away from the target with pitch and roll zeroed.
            // Then place it on that level ray at the camera's current distance from the target.
            if (lastPosition != transform.position)
            {
                transform.rotation = Quaternion.LookRotation(transform.position - cam.target.transform.position);
                transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, transform.eulerAngles.z);
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0);
                transform.position = cam.target.transform.position + (transform.rotation * Vector3.forward * Vector3.Distance(cam.transform.position, cam.target.transform.position));
                lastPosition = transform.position;
            }
            // A limit of 0 counts as unset and is seeded from the camera. Pitch limits become
            // absolute by adding the camera's current pitch.
            if (minDistance == 0)
                minDistance = cam.zoomPositionMinimum;
            if (maxDistance == 0)
                maxDistance = cam.zoomPositionMaximum;
            if (yMinLimit == 0)
                yMinLimit = cam.orbitMinimumY + cam.transform.eulerAngles.x;
            if (yMaxLimit == 0)
                yMaxLimit = cam.orbitMaximumY + cam.transform.eulerAngles.x;
            if (minDistance < 0)
                minDistance = 0;
            // Whichever limit changed is pushed just past the other by 0.00001, so an edited
            // minimum never reaches its maximum and the reverse. Example: with maxDistance 10, an
            // edited minimum of 12 becomes 9.99999.
            if (lastMinDistance != minDistance)
            {
                if (minDistance >= maxDistance)
                    minDistance = maxDistance - 0.00001f;
                lastMinDistance = minDistance;
            }
            if (lastMaxDistance != maxDistance)
            {
                if (maxDistance <= minDistance)
                    maxDistance = minDistance + 0.00001f;
                lastMaxDistance = maxDistance;
            }
            if (lastYMinLimit != yMinLimit)
            {
                if (yMinLimit >= yMaxLimit)
                    yMinLimit = yMaxLimit - 0.00001f;
                lastYMinLimit = yMinLimit;
            }
            if (lastYMaxLimit != yMaxLimit)
            {
                if (yMaxLimit <= yMinLimit)
                    yMaxLimit = yMinLimit + 0.00001f;
                lastYMaxLimit = maxDistance;
            }
        }
    }

    public virtual void SetManager(CameraRestrictionManager _manager)
    {
        manager = _manager;
    }

    /// <summary>
    /// Shows an icon at the marker while its manager reports a selection.
    /// </summary>
    public virtual void OnDrawGizmos()
    {
        if (manager && manager.InSelection())
            Gizmos.DrawIcon(transform.position, "" + "Gizmo Line Base Object");
    }

    public virtual void Main()
    {
    }
}
