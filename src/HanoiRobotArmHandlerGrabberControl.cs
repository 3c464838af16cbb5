/*
 * Places the two grabber jaws each Update from grabberProgress. Each side's offset is interpolated
 * from its own minimum up to a shared maximum and written to the jaw's local z, mirrored for the
 * right jaw. While the arm is at full height and holds no disk, the minimums are blended from the
 * rods' values by the animation control's turnState.
 */
using UnityEngine;

[System.Serializable]
public class HanoiRobotArmHandlerGrabberControl {
    public Transform scannerLeft;
    public float grabberLeftScanOffset;
    public Transform scannerRight;
    public float grabberRightScanOffset;
    public Transform grabberRaycastOriginLeft;
    public Transform grabberLeft;
    public Transform grabberRaycastOriginRight;
    public Transform grabberRight;

    [Range(0.0f, 1f)]
    public float grabberProgress;
    public float grabberOffsetMax;
    public float grabberOffsetLeft;
    public float grabberOffsetRight;
    public float grabberOffsetMinLeft;
    public float grabberOffsetMinRight;
    private Ray ray = new Ray();
    private RaycastHit hit = new RaycastHit();
    public float turnStateInterpolation;

    public HanoiRobotArmHandlerGrabberControl() {
        grabberLeftScanOffset = 2f;
        grabberRightScanOffset = 2f;
        grabberOffsetMax = 0.4f;
        grabberOffsetLeft = 0.23f;
        grabberOffsetRight = 0.23f;
        grabberOffsetMinLeft = 0.23f;
        grabberOffsetMinRight = 0.23f;
    }

    public virtual void Update( HanoiRobotArmHandler handler ) {
        // Progress 0 gives the minimum and 1 the maximum. With the defaults 0.23 and 0.4, progress
        // 0.2 gives 0.23 + 0.17 × 0.2 = 0.264.
        grabberOffsetLeft = grabberOffsetMinLeft + (grabberOffsetMax - grabberOffsetMinLeft) * grabberProgress;
        grabberOffsetRight = grabberOffsetMinRight + (grabberOffsetMax - grabberOffsetMinRight) * grabberProgress;

        // The minimums change after the offsets above were computed, so new values show only on
        // the next Update. The check needs heightState to be exactly 1.
        if ((handler.animationControl.heightState == 1 && !handler.DiskAttached())) {
            if ((handler.animationControl.turnState >= 0 && handler.animationControl.turnState < 1)) {
                turnStateInterpolation = handler.animationControl.turnState;
                grabberOffsetMinLeft = Mathf.Lerp(handler.rodFrom.grabberOffsetMinLeft, handler.rodTemp.grabberOffsetMinLeft, turnStateInterpolation);
                grabberOffsetMinRight = Mathf.Lerp(handler.rodFrom.grabberOffsetMinRight, handler.rodTemp.grabberOffsetMinRight, turnStateInterpolation);
            } else {
                // turnState 1.5 gives 0.5, halfway between rodTemp and rodTo. Mathf.Lerp clamps
                // its factor, so values of 2 or more settle on rodTo.
                turnStateInterpolation = handler.animationControl.turnState - 1;
                grabberOffsetMinLeft = Mathf.Lerp(handler.rodTemp.grabberOffsetMinLeft, handler.rodTo.grabberOffsetMinLeft, turnStateInterpolation);
                grabberOffsetMinRight = Mathf.Lerp(handler.rodTemp.grabberOffsetMinRight, handler.rodTo.grabberOffsetMinRight, turnStateInterpolation);
            }
        }

        if (grabberLeft != null) {
            var t2 = grabberOffsetLeft;
            var t3 = grabberLeft.localPosition;
            t3.z = t2;
            grabberLeft.localPosition = t3;
        }

        if (grabberRight != null) {
            // Negated so the right jaw sits the same distance from the head on the opposite side.
            var t2 = (grabberOffsetRight * -1);
            var t3 = grabberRight.localPosition;
            t3.z = t2;
            grabberRight.localPosition = t3;
        }
    }
}
