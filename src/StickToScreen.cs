/*
 * Pins stickyObject to a point in this camera's viewport while the camera renders, and puts back
 * its original transform when the camera is disabled. Start records that original transform.
 * OnPreCull blends from it toward the screen-locked pose by phase, read as a percentage. Update
 * restores it once each time the camera turns off.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Accessories/Misc/StickToScreen")]
public class StickToScreen : MonoBehaviour
{
    public GameObject stickyObject;

    public Vector3 screenPosition;

    public Vector3 screenScale;

    public Vector3 screenRotaion;

    public float phase;

    public bool rotationLock;

    private Vector3 lockPosition;

    private Vector3 oldPosition;

    private Vector3 oldScale;

    private Quaternion oldRotation;

    private bool isDisabled;

    public StickToScreen() => this.phase = 100;

    public virtual void Start()
    {
        this.oldPosition = stickyObject.transform.position;
        this.oldScale = stickyObject.transform.localScale;
        this.oldRotation = stickyObject.transform.rotation;
    }

    public virtual void Update()
    {
        // isDisabled makes the restore happen once. OnPreCull clears it, so the restore can run
        // again after the camera has rendered.
        if (!GetComponent<Camera>().enabled && !this.isDisabled)
        {
            this.isDisabled = true;
            stickyObject.transform.position = this.oldPosition;
            stickyObject.transform.localScale = this.oldScale;
            stickyObject.transform.rotation = this.oldRotation;
        }
    }

    public virtual void OnPreCull()
    {
        isDisabled = false;
        // Viewport x and y run from 0 to 1. The z offset is measured past the near clip plane, so
        // a z of 0 places the object right at that plane.
        var position = GetComponent<Camera>().ViewportToWorldPoint(new Vector3(this.screenPosition.x,
                                                                               this.screenPosition.y,
                                                                               this.screenPosition.z +
                                                                               GetComponent<Camera>().nearClipPlane));
        lockPosition = position;
        // With the default phase of 100, the object sits fully at the locked pose; 50 places it
        // halfway from its original position.
        this.stickyObject.transform.position = Vector3.Lerp(this.oldPosition, this.lockPosition, this.phase/100);
        stickyObject.transform.localScale = Vector3.Lerp(this.oldScale, this.screenScale, this.phase/100);
        if (rotationLock)
        {
            // The screen rotation is applied relative to the camera's rotation, so the object
            // turns with the camera.
            this.stickyObject.transform.rotation = Quaternion.Lerp(this.oldRotation,
                                                                   transform.rotation*
                                                                   Quaternion.Euler(this.screenRotaion),
                                                                   this.phase/100);
        }
        else
        {
            stickyObject.transform.rotation = this.oldRotation;
        }
    }

    public virtual void Main()
    {
    }
}
