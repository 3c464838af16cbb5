using System;
using UnityEngine;

// This structure holds all the data needed to move the camera from one camera to another.
[Serializable]
public class FlyingStruct
{
    // Camera from where the transition will start.
    public kCameraControl fromCamera;
    // Camera used to end the transition
    public kCameraControl toCamera;
    // Camera used to interpolate between previous two cameras.
    public kCameraControl interpolatedCamera;

    // Index of the camera used to start the flying
    public int fromCameraIndex;
    // Index of the camera used to end the flying
    public int toCameraIndex;

    // When Flying starts from a camera with shake effect active, this field will store the original camera position
    // before the shake effect was activated.
    public Vector3 fromCameraPosition = Vector3.zero;

    // When Flying ends in a camera with shake effect active, this field will store the original camera position
    // before the shake effect was activated.
    public Vector3 toCameraPosition = Vector3.zero;

    // When Flying starts from a camera with shake effect active, this field will stre the original camera rotation before
    // the shake effect was activated.
    public Quaternion fromCameraRotation = Quaternion.identity;

    // When Flying ends in a camera with shake effect active, this field will store the original camera rotation
    // before the shake effect was activated.
    public Quaternion toCameraRotation = Quaternion.identity;

    // Position of the original camera's target transform from where Flying started.
    // This transform must exists and the orientation camera param be set to CameraOrientation.TargetedObject,
    // otherwise it will be used fromCameraPosition
    // If flyingMethod is set to LookAtTarget, this position will be use as look at point for the original camera (fromCamera).
    public Vector3 fromTargetPosition = Vector3.zero;

    // Position of the target camera's target transform from where Flying ends.
    // This transform must exists and the orientation camera param be set to CameraOrientation.TargetedObject,
    // otherwise it will be used fromCameraPosition.
    // If flyingMethod is set to LookAtTarget, this position will be use as look at point for the target camera (toCamera).
    public Vector3 toTargetPosition = Vector3.zero;

    // Rotation of the original camera's target transform from where Flying started.
    // This transform must exists and the orientation camera param be set to CameraOrientation.TargetedObject,
    // otherwise it will be used fromCameraRotation.
    public Quaternion fromTargetRotation = Quaternion.identity;

    // Rotation of the target camera's target transform from where Flying ends.
    // This transform must exists and the orientation camera param be set to CameraOrientation.TargetedObject,
    // otherwise it will be used fromCameraRotation.
    public Quaternion toTargetRotation = Quaternion.identity;

    // Field of view for the fromCamera camera in case it's a free camera (kFacingCameraControl)
    public float fromFieldOfView = 0;

    // Field of view for the toCamera camera in case it's a free camera (kFacingCameraControl).
    public float toFieldOfView = 0;

    // Orthographic size for the fromCamera camera in case it's a free camera and projecttion is set to kOrthographic.
    public float fromOrthoSize = 0;

    // Orthographic size for the toCamera camera in case it's a free camera and projection is set to kOrthographic.
    public float toOrthoSize = 0;

    // Shadow distance for the fromCamera camera.
    public float fromShadowDistance = 0;

    // Shadow distance for the toCamera camera.
    public float toShadowDistance = 0;

    // Eye distance for the original camera (fromCamera).
    public float fromEyeDistance = 0;

    // Eye distance for the target camera (toCamera).
    public float toEyeDistance = 0;

    // Focal point distance for the original camera (fromCamera).
    public float fromFocalPointDistance = 0;

    // Focal point distance for the target camera (toCamera).
    public float toFocalPointDistance = 0;

    // Time in seconds used by the whole camera flying.
    public float speed = 0;

    // How the camera will interpolate being flying using FlyingInterpolation enum.
    public FlyingInterpolation interpolation = FlyingInterpolation.Linear;

    // How the camera will move towards the destiny using FlyingMethod enum.
    public FlyingMethod method = FlyingMethod.LookAtTarget;

    // Reverse the flying being interpolating cameras from toCamera to fromCamera.
    public bool reversed = false;

    // From near clip plane config value for the original camera (fromCamera).
    public float fromNearClipPlane = 0;

    // From far clip plane config value for the orinigal camera (fromFamera).
    public float fromFarClipPlane = 0;

    // To near clip plane config value for the target camera (toCamera).
    public float toNearClipPlane = 0;

    // To far cllip plane config value for the target camera (toCamera).
    public float toFarClipPlane = 0;

    // From fog value for the original camera (fromCamera).
    public bool fromFog = false;

    // From fog color for the original camera (fromCamera).
    public Color fromFogColor = Color.clear;

    // From fog exponential density value for the original camera (fromCamera).
    public float fromFogDensity = 0;

    // From fog linear start value for the original camera (fromCamera).
    public float fromLinearFogStart = 0;

    // From fog linear end value for the original camera (fromCamera).
    public float fromLinearFogEnd = 0;

    // To fog value for the target camera (toCamera). 
    public bool toFog = false;

    // To fog color value for the target camera (toCamera).
    public Color toFogColor = Color.clear;

    // To fog exponential density value for the target camera (toCamera).
    public float toFogDensity = 0;

    // To fog linear start value for the target camera (toCamera).
    public float toLinearFogStart = 0;

    // To fog linear end value for the target camera (toCamera).
    public float toLinearFogEnd = 0;

    // Direction up value for the original camera (fromCamera).
    public Vector3 fromDirectionUp = Vector3.up;

    // Direction up value for the target camera (toCamera).
    public Vector3 toDirectionUp = Vector3.up;

    // Projection matrix for the original camera (fromCamera).
    public Matrix4x4 fromProjectionMatrix = Matrix4x4.identity;

    // Projection matrix for the target camera (toCamera).
    public Matrix4x4 toProjectionMatrix = Matrix4x4.identity;

    // Euler angle offset already interpolated towards target value.
    // Do not modify its value directly to move the camera using a FlyingStruct.
    // Use FlyingInfo component to set the angle transformation.
    private Vector3 fromCameraAngleOffsetDesiredEuler = Vector3.zero;

    // Euler angle offset already interpolated towards target value.
    // Do not modify its value directly to move the camera using a FlyingStruct.
    // Use FlyingInfo component to set the angle transformation.
    private Vector3 toCameraAngleOffsetDesiredEuler = Vector3.zero;

    // Points array used by the curve interpolation
    public Vector3[] pathPoints = new Vector3[0];

    // Target points array used by the curve interpolation
    public Vector3[] pathPointTargets = new Vector3[0];

    // View height value for the original camera (fromCamera).
    public float fromViewHeight = 0;

    // View height value for the target camera (toCamera).
    public float toViewHeight = 0;

    // Clip plane interpolation logarithm that will be use to interpolate the camera values.
    public ClipPlaneInterpolation clipPlaneInterpolation = ClipPlaneInterpolation.MinMax;

    // Initialate all Vector3 needed fields.
    // This method is called while initializing the structure.
    public FlyingStruct()
    {
        // Field initializers already set these values, so this repeats them; either place can
        // change a default, but both must agree or a new struct differs from one built by
        // initializers alone.
        fromCameraPosition = Vector3.zero;
        toCameraPosition = Vector3.zero;
        fromCameraRotation = Quaternion.identity;
        toCameraRotation = Quaternion.identity;

        fromTargetPosition = Vector3.zero;
        toTargetPosition = Vector3.zero;
        fromTargetRotation = Quaternion.identity;
        toTargetRotation = Quaternion.identity;

        interpolation = FlyingInterpolation.Linear;
        method = FlyingMethod.LookAtTarget;

        // Empty arrays rather than null, so curve code can read Length on a fresh struct without a
        // null check; a zero length means there are no path points.
        pathPoints = new Vector3[0];
        pathPointTargets = new Vector3[0];

        clipPlaneInterpolation = ClipPlaneInterpolation.MinMax;
    }

    // Reset the struct to default values.
    public virtual void Reset()
    {
        // Reset does not clear pathPoints, pathPointTargets, fromViewHeight, toViewHeight or
        // clipPlaneInterpolation, so those survive from the previous flight.
        fromCamera = null;
        toCamera = null;

        // -1 marks "no camera index"; the constructor leaves both indices at 0, so only a struct
        // that has been reset carries -1.
        fromCameraIndex = -1;
        toCameraIndex = -1;

        fromCameraPosition = Vector3.zero;
        toCameraPosition = Vector3.zero;
        fromCameraRotation = Quaternion.identity;
        toCameraRotation = Quaternion.identity;

        fromTargetPosition = Vector3.zero;
        toTargetPosition = Vector3.zero;
        fromTargetRotation = Quaternion.identity;
        toTargetRotation = Quaternion.identity;

        fromFieldOfView = 0;
        toFieldOfView = 0;

        fromOrthoSize = 0;
        toOrthoSize = 0;

        fromShadowDistance = 0;
        toShadowDistance = 0;

        fromEyeDistance = 0;
        toEyeDistance = 0;
        fromFocalPointDistance = 0;
        toFocalPointDistance = 0;

        speed = 0;

        interpolation = FlyingInterpolation.Linear;
        method = FlyingMethod.LookAtTarget;
        reversed = false;

        fromNearClipPlane = 0;
        fromFarClipPlane = 0;
        toNearClipPlane = 0;
        toFarClipPlane = 0;

        fromFog = false;
        fromFogColor = Color.clear;
        fromFogDensity = 0;
        fromLinearFogStart = 0;
        fromLinearFogEnd = 0;

        toFog = false;
        toFogColor = Color.clear;
        toFogDensity = 0;
        toLinearFogStart = 0;
        toLinearFogEnd = 0;

        fromDirectionUp = Vector3.up;
        toDirectionUp = Vector3.up;

        fromProjectionMatrix = Matrix4x4.identity;
        toProjectionMatrix = Matrix4x4.identity;

        // The private angle offsets are cleared here as well, because they are reachable from
        // outside only through their getter and setter pair.
        fromCameraAngleOffsetDesiredEuler = Vector3.zero;
        toCameraAngleOffsetDesiredEuler = Vector3.zero;
    }

    // Check if the cameras root in the struct are identicals.
    public virtual bool AreCamerasIdentical()
    {
        // Unity's overloaded == is used, so two destroyed or two null cameras also count as
        // identical.
        return (fromCamera == toCamera);
    }

    // Get the position stored for the target camera in this struct.
    public virtual Vector3 GetTargetCameraPosition()
    {
        // The from branch is tested first, so when both cameras are the same object, the from
        // value is returned and the to value is never read.
        if (GetTargetCamera() == fromCamera)
            return fromCameraPosition;
        else if (GetTargetCamera() == toCamera)
            return toCameraPosition;

        // This is reached only when the target camera matches neither field, which cannot happen
        // while GetTargetCamera returns one of them; the zero is a fallback.
        return Vector3.zero;
    }

    // Get the rotation stored for the target camera in this struct.
    public virtual Quaternion GetTargetCameraRotation()
    {
        // Same order as the position getter: when the cameras are identical, fromCameraRotation
        // wins.
        if (GetTargetCamera() == fromCamera)
            return fromCameraRotation;
        else if (GetTargetCamera() == toCamera)
            return toCameraRotation;

        // Identity is the fallback, mirroring the Vector3.zero of the position getter.
        return Quaternion.identity;
    }

    // Set a position for the target camera in this struct.
    public virtual void SetTargetCameraPosition(Vector3 position)
    {
        // When the cameras are identical, only fromCameraPosition is written, which keeps it in
        // line with the getter reading from first.
        if (GetTargetCamera() == fromCamera)
            fromCameraPosition = position;
        else if (GetTargetCamera() == toCamera)
            toCameraPosition = position;
    }

    // Set a position for the target camera's target in this struct.
    public virtual void SetTargetCameraTargetPosition(Vector3 position)
    {
        // Only the target positions are written here; fromTargetRotation and toTargetRotation have
        // no matching setter in this class.
        if (GetTargetCamera() == fromCamera)
            fromTargetPosition = position;
        else if (GetTargetCamera() == toCamera)
            toTargetPosition = position;
    }

    // Set some rotation for the target camera in this struct.
    public virtual void SetTargetCameraRotation(Quaternion rotation)
    {
        // Writes into the same slot that GetTargetCameraRotation reads, so a set followed by a get
        // returns the value that was set.
        if (GetTargetCamera() == fromCamera)
            fromCameraRotation = rotation;
        else if (GetTargetCamera() == toCamera)
            toCameraRotation = rotation;
    }

    // Get the target camera, depending on whether the flying is reversed.
    public virtual kCameraControl GetTargetCamera()
    {
        // In a reversed flight the destination is fromCamera; for example, with reversed true the
        // flight ends at fromCamera and every target getter and setter above acts on the from
        // fields.
        return reversed ? fromCamera : toCamera;
    }

    /// <summary>
    /// Accessor for the private from offset; it does not depend on reversed.
    /// </summary>
    public virtual Vector3 GetFromCameraAngleOffsetDesiredEuler()
    {
        return fromCameraAngleOffsetDesiredEuler;
    }

    /// <summary>
    /// Stores the value as given, with no clamping or normalisation of the angles.
    /// </summary>
    public virtual void SetFromCameraAngleOffsetDesiredEuler(Vector3 _value)
    {
        fromCameraAngleOffsetDesiredEuler = _value;
    }

    /// <summary>
    /// Accessor for the private to offset; it does not depend on reversed.
    /// </summary>
    public virtual Vector3 GetToCameraAngleOffsetDesiredEuler()
    {
        return toCameraAngleOffsetDesiredEuler;
    }

    /// <summary>
    /// Stores the value as given, with no clamping or normalisation of the angles.
    /// </summary>
    public virtual void SetToCameraAngleOffsetDesiredEuler(Vector3 _value)
    {
        toCameraAngleOffsetDesiredEuler = _value;
    }
}
