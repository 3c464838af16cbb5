/*
 * Serializable snapshot of an orbit camera's desired angles, distance, field of view and
 * orthographic size, copied from a kCameraOrbit by Set and tested by IsSet.
 */
using System;

[Serializable]
public class CameraOrbitControlStateData
{
    public float desiredX;
    public float desiredY;
    public float desiredDistance;
    public float desiredFieldOfView;
    public float desiredOrthographicSize;

    public CameraOrbitControlStateData()
    {
    }

    /// <summary>
    /// Returns true only when desiredX and desiredY are both nonzero and at least one of distance,
    /// field of view or orthographic size is nonzero. For example, X=10 and Y=0 give false whatever
    /// the rest hold, so an angle of exactly zero reads as unset.
    /// </summary>
    public virtual bool IsSet()
    {
        bool _set = (this.desiredX != 0 && this.desiredY != 0);
        if (_set)
        {
            _set = this.desiredDistance != 0;

            if (!_set)
            {
                _set = this.desiredFieldOfView != 0;
            }

            if (!_set)
            {
                _set = this.desiredOrthographicSize != 0;
            }
        }

        return _set;
    }

    public virtual void Set(kCameraOrbit cameraOrbit)
    {
        this.desiredX = cameraOrbit.GetDesiredX();
        this.desiredY = cameraOrbit.GetDesiredy();
        this.desiredDistance = cameraOrbit.GetDesiredDistance();
        this.desiredFieldOfView = cameraOrbit.GetDesiredFieldOfView();
        this.desiredOrthographicSize = cameraOrbit.GetDesiredOrthographicSize();
    }
}
