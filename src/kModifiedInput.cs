/*
 * Tracks pointer movement as the difference between an older and a newer pointer sample,
 * optionally reprojecting the pointer through a second camera. When both cameras are set,
 * GetProjectedMousePosition copies position and field of view from the input camera to the
 * modified camera. It turns the pointer into a world point at the near clip plane and back into
 * screen space in the modified camera. Axis values are |old| minus |new|: old x 100 and new x 90
 * give 10.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Base Classes/ModifiedInput")]
public class kModifiedInput : kAsset
{
    protected Vector3 newAxes;
    protected Vector3 oldAxes;
    protected Camera inputCamera;
    protected Camera modifiedInputCamera;
    protected Vector3 worldPoint;
    protected Vector3 screenPoint;

    public kModifiedInput()
    {
        this.newAxes = Vector3.zero;
        this.oldAxes = Vector3.zero;
    }

    protected override void ResetInputAxes()
    {
        this.oldAxes = Vector3.zero;
        this.newAxes = Vector3.zero;
    }

    protected override float GetInputAxisX()
    {
        return Mathf.Abs(this.oldAxes.x) - Mathf.Abs(this.newAxes.x);
    }

    protected override float GetInputAxisY()
    {
        return Mathf.Abs(this.oldAxes.y) - Mathf.Abs(this.newAxes.y);
    }

    protected override Vector2 GetInputAxes()
    {
        return new Vector2(GetInputAxisX(), GetInputAxisY());
    }

    protected override void StoreOldAxes()
    {
        if (this.modifiedInputCamera != null && this.inputCamera != null)
            this.oldAxes = GetProjectedMousePosition();
        else
            this.oldAxes = Input.mousePosition;

        // On desktop, in the frame Fire1 is pressed, the old sample becomes the last stored new
        // sample instead of the current pointer.
        if (kPlatform.IsDesktopPlatform() && Input.GetButtonDown("Fire1"))
        {
            this.oldAxes = this.newAxes;
        }
    }

    protected override void StoreNewAxes()
    {
        if (this.modifiedInputCamera != null && this.inputCamera != null)
            this.newAxes = GetProjectedMousePosition();
        else
            this.newAxes = Input.mousePosition;
    }

    protected override Vector2 GetProjectedMousePosition()
    {
        // Requires both cameras to be set; StoreOldAxes and StoreNewAxes only call this when
        // neither is null.
        this.modifiedInputCamera.transform.position = this.inputCamera.transform.position;
        this.modifiedInputCamera.fieldOfView = this.inputCamera.fieldOfView;
        this.worldPoint = this.inputCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,
                          Input.mousePosition.y, this.inputCamera.nearClipPlane));
        this.screenPoint = this.modifiedInputCamera.WorldToScreenPoint(this.worldPoint);
        return new Vector2(this.screenPoint.x, this.screenPoint.y);
    }

    public override void SetInputCameras(Camera _inputCamera, Camera _modifiedInputCamera)
    {
        this.inputCamera = _inputCamera;
        this.modifiedInputCamera = _modifiedInputCamera;
    }

    // UNITY SCRIPT METHOD
    public override void Main()
    {
    }
}
