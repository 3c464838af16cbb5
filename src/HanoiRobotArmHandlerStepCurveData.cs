/*
 * Holds eight AnimationCurves, one per move stage, that reshape each stage's 0 to 1 fraction, plus
 * a stepLength defaulting to 2.
 */
using UnityEngine;

[System.Serializable]
public class HanoiRobotArmHandlerStepCurveData {
    public AnimationCurve stage1;
    public AnimationCurve stage2;
    public AnimationCurve stage3;
    public AnimationCurve stage4;
    public AnimationCurve stage5;
    public AnimationCurve stage6;
    public AnimationCurve stage7;
    public AnimationCurve stage8;
    public float stepLength;

    public HanoiRobotArmHandlerStepCurveData() {
        stepLength = 2f;
    }
}
