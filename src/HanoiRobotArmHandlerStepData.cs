/*
 * Models one disk move of the arm, split into eight stages spread over a progress value from 0 to
 * 8. Setup turns the starting, source and destination rods into turn positions 0, 1 or 2 and
 * derives pickup and drop heights from the rods' disk counts. While active, each Update finds the
 * current stage and its fraction from progress, reshapes that fraction with the handler's curves,
 * and writes turn, height and grabber values to the handler. It also moves the disk between rods
 * and head, and these transfers reverse when progress runs backwards.
 */
using UnityEngine;

[System.Serializable]
public class HanoiRobotArmHandlerStepData {
    public string name;
    public bool active;
    public HanoiRobotArmHandlerRod rodFrom;
    public HanoiRobotArmHandlerRod rodTo;
    public HanoiRobotArmHandlerDisk attachedDisk;
    public bool attached;
    public int diskCountFrom;
    public int diskCountTo;
    /// <summary>
    /// Turn positions on the animation control's scale: 0 faces the handler's rodFrom, 1 its
    /// rodTemp, 2 its rodTo.
    /// </summary>
    public float turnStateOrigin;
    public float turnStateFrom;
    public float turnStateTo;
    /// <summary>
    /// Height fractions set by Setup, one fifteenth per disk below the top one.
    /// </summary>
    public float heightStateFrom;
    public float heightStateTo;
    /// <summary>
    /// Whole numbers are stage borders: 0 to 1 is stage 1 and 7 to 8 is stage 8.
    /// </summary>
    [Range(0.0f, 8f)]
    public float progress;
    /// <summary>
    /// Each flag is set when its stage's branch runs while the step is active, and cleared when
    /// active changes.
    /// </summary>
    public bool stage1Done;
    public bool stage2Done;
    public bool stage3Done;
    public bool stage4Done;
    public bool stage5Done;
    public bool stage6Done;
    public bool stage7Done;
    public bool stage8Done;
    /// <summary>
    /// Per-stage fractions rebuilt from progress each Update and then reshaped by the curves.
    /// Stages before the current one read 1, and later ones read 0.
    /// </summary>
    [Range(0.0f, 1f)]
    private float stage1;
    [Range(0.0f, 1f)]
    private float stage2;
    [Range(0.0f, 1f)]
    private float stage3;
    [Range(0.0f, 1f)]
    private float stage4;
    [Range(0.0f, 1f)]
    private float stage5;
    [Range(0.0f, 1f)]
    private float stage6;
    [Range(0.0f, 1f)]
    private float stage7;
    [Range(0.0f, 1f)]
    private float stage8;
    private float minimumProgress;
    private float lastStage;
    /// <summary>
    /// 1 to 8 while progress lies within 0 to 8. It is 0 when progress is outside that range, and
    /// -1 after an activation change until the next Update.
    /// </summary>
    private int currentStage;
    private float progressDirection;

    public virtual void SetProgress( float _progress ) {
        progress = _progress;
    }

    /// <summary>
    /// True only once every stage's branch has run since the last activation change. A stage that
    /// progress jumps over in a single frame leaves its flag false.
    /// </summary>
    public virtual bool IsFinished() {
        return stage1Done && stage2Done && stage3Done && stage4Done && stage5Done && stage6Done && stage7Done && stage8Done;
    }

    /// <summary>
    /// Clears the done flags and stage markers whenever active actually changes, in either
    /// direction. Setting the same value again keeps them.
    /// </summary>
    public virtual void SetStepActive( bool _active ) {
        if (_active && !(active)) {
            stage1Done = false;
            stage2Done = false;
            stage3Done = false;
            stage4Done = false;
            stage5Done = false;
            stage6Done = false;
            stage7Done = false;
            stage8Done = false;
            lastStage = -1;
            currentStage = -1;
        }
        if (active && !(_active)) {
            stage1Done = false;
            stage2Done = false;
            stage3Done = false;
            stage4Done = false;
            stage5Done = false;
            stage6Done = false;
            stage7Done = false;
            stage8Done = false;
            lastStage = -1;
            currentStage = -1;
        }
        active = _active;
    }

    public virtual bool IsStepActive() {
        return active;
    }

    public virtual void SetReferences( HanoiRobotArmHandlerRod _rodFrom, HanoiRobotArmHandlerRod _rodTo ) {
        rodFrom = _rodFrom;
        rodTo = _rodTo;
    }

    public virtual void Setup( HanoiRobotArmHandler handler, HanoiRobotArmHandlerRod _rodFrom, HanoiRobotArmHandlerRod _rodTo ) {
        Setup(handler, _rodFrom, _rodTo, null);
    }

    /// <summary>
    /// A rod that matches none of the handler's three rods leaves the matching turn value as it
    /// was. The three-argument overload passes null as the origin.
    /// </summary>
    public virtual void Setup( HanoiRobotArmHandler handler, HanoiRobotArmHandlerRod _rodFrom, HanoiRobotArmHandlerRod _rodTo, HanoiRobotArmHandlerRod _rodOrigin ) {
        SetReferences(_rodFrom, _rodTo);
        if (_rodOrigin == handler.rodFrom) {
            turnStateOrigin = 0;
        } else if (_rodOrigin == handler.rodTemp) {
            turnStateOrigin = 1;
        } else if (_rodOrigin == handler.rodTo) {
            turnStateOrigin = 2;
        }
        if (_rodFrom == handler.rodFrom) {
            turnStateFrom = 0;
        } else if (_rodFrom == handler.rodTemp) {
            turnStateFrom = 1;
        } else if (_rodFrom == handler.rodTo) {
            turnStateFrom = 2;
        }
        if (_rodTo == handler.rodFrom) {
            turnStateTo = 0;
        } else if (_rodTo == handler.rodTemp) {
            turnStateTo = 1;
        } else if (_rodTo == handler.rodTo) {
            turnStateTo = 2;
        }
        // The disk to move is the last entry of the source rod's array. With an empty rod, the
        // previous attachedDisk stays.
        if (_rodFrom.disks.Length > 0) {
            attachedDisk = _rodFrom.disks[_rodFrom.disks.Length - 1];
        }
        diskCountFrom = _rodFrom.disks.Length;
        // For example, a source rod with 3 disks gives (3 - 1) / 15 ≈ 0.133, and an empty rod
        // gives 0.
        heightStateFrom = Mathf.Max(0, (diskCountFrom - 1)) / 15f;
        // Counts the disk about to arrive, so a destination holding 2 disks gives diskCountTo 3
        // and a drop height of 2/15.
        diskCountTo = (_rodTo.disks.Length + 1);
        heightStateTo = (Mathf.Max(0, (diskCountTo - 1)) / 15f);
    }

    /// <summary>
    /// Checks each band from k to k+1 in turn, and later bands overwrite earlier ones, so a border
    /// belongs to the higher stage: progress 2 gives stage 3 at fraction 0. Progress 3.4 gives
    /// stages 1 to 3 at 1, stage 4 at 0.4, the rest at 0, and currentStage 4. Outside 0 to 8 no
    /// band matches, so currentStage stays 0 and the fractions keep their previous values.
    /// </summary>
    public virtual void UpdateCurrentStage( HanoiRobotArmHandler handler ) {
        currentStage = 0;
        minimumProgress = 0;
        if ((progress >= minimumProgress && progress <= (minimumProgress + 1f))) {
            stage1 = progress;
            stage2 = 0;
            stage3 = 0;
            stage4 = 0;
            stage5 = 0;
            stage6 = 0;
            stage7 = 0;
            stage8 = 0;
            currentStage = (int)(minimumProgress + 1f);
        }
        minimumProgress = 1;
        if ((progress >= minimumProgress && progress <= (minimumProgress + 1f))) {
            stage1 = 1;
            stage2 = progress - minimumProgress;
            stage3 = 0;
            stage4 = 0;
            stage5 = 0;
            stage6 = 0;
            stage7 = 0;
            stage8 = 0;
            currentStage = (int)(minimumProgress + 1f);
        }
        minimumProgress = 2;
        if ((progress >= minimumProgress && progress <= (minimumProgress + 1f))) {
            stage1 = 1;
            stage2 = 1;
            stage3 = progress - minimumProgress;
            stage4 = 0;
            stage5 = 0;
            stage6 = 0;
            stage7 = 0;
            stage8 = 0;
            currentStage = (int)(minimumProgress + 1f);
        }
        minimumProgress = 3;
        if ((progress >= minimumProgress && progress <= (minimumProgress + 1f))) {
            stage1 = 1;
            stage2 = 1;
            stage3 = 1;
            stage4 = progress - minimumProgress;
            stage5 = 0;
            stage6 = 0;
            stage7 = 0;
            stage8 = 0;
            currentStage = (int)(minimumProgress + 1f);
        }
        minimumProgress = 4;
        if ((progress >= minimumProgress && progress <= (minimumProgress + 1f))) {
            stage1 = 1;
            stage2 = 1;
            stage3 = 1;
            stage4 = 1;
            stage5 = progress - minimumProgress;
            stage6 = 0;
            stage7 = 0;
            stage8 = 0;
            currentStage = (int)(minimumProgress + 1f);
        }
        minimumProgress = 5;
        if ((progress >= minimumProgress && progress <= (minimumProgress + 1f))) {
            stage1 = 1;
            stage2 = 1;
            stage3 = 1;
            stage4 = 1;
            stage5 = 1;
            stage6 = progress - minimumProgress;
            stage7 = 0;
            stage8 = 0;
            currentStage = (int)(minimumProgress + 1f);
        }
        minimumProgress = 6;
        if ((progress >= minimumProgress && progress <= (minimumProgress + 1f))) {
            stage1 = 1;
            stage2 = 1;
            stage3 = 1;
            stage4 = 1;
            stage5 = 1;
            stage6 = 1;
            stage7 = progress - minimumProgress;
            stage8 = 0;
            currentStage = (int)(minimumProgress + 1f);
        }
        minimumProgress = 7;
        if ((progress >= minimumProgress && progress <= (minimumProgress + 1f))) {
            stage1 = 1;
            stage2 = 1;
            stage3 = 1;
            stage4 = 1;
            stage5 = 1;
            stage6 = 1;
            stage7 = 1;
            stage8 = progress - minimumProgress;
            currentStage = (int)(minimumProgress + 1f);
        }
    }

    /// <summary>
    /// A curve is applied only when it has at least two keys; otherwise that stage's fraction stays
    /// linear. Each execution branch reads only its own stage's fraction.
    /// </summary>
    public virtual void UpdateStageEvaluation( HanoiRobotArmHandler handler ) {
        if (!object.ReferenceEquals((handler.stepCurveData.stage1), null) && handler.stepCurveData.stage1.keys.Length > 1) {
            stage1 = handler.stepCurveData.stage1.Evaluate(stage1);
        }
        if (!object.ReferenceEquals((handler.stepCurveData.stage2), null) && handler.stepCurveData.stage2.keys.Length > 1) {
            stage2 = handler.stepCurveData.stage2.Evaluate(stage2);
        }
        if (!object.ReferenceEquals((handler.stepCurveData.stage3), null) && handler.stepCurveData.stage3.keys.Length > 1) {
            stage3 = handler.stepCurveData.stage3.Evaluate(stage3);
        }
        if (!object.ReferenceEquals((handler.stepCurveData.stage4), null) && handler.stepCurveData.stage4.keys.Length > 1) {
            stage4 = handler.stepCurveData.stage4.Evaluate(stage4);
        }
        if (!object.ReferenceEquals((handler.stepCurveData.stage5), null) && handler.stepCurveData.stage5.keys.Length > 1) {
            stage5 = handler.stepCurveData.stage5.Evaluate(stage5);
        }
        if (!object.ReferenceEquals((handler.stepCurveData.stage6), null) && handler.stepCurveData.stage6.keys.Length > 1) {
            stage6 = handler.stepCurveData.stage6.Evaluate(stage6);
        }
        if (!object.ReferenceEquals((handler.stepCurveData.stage7), null) && handler.stepCurveData.stage7.keys.Length > 1) {
            stage7 = handler.stepCurveData.stage7.Evaluate(stage7);
        }
        if (!object.ReferenceEquals((handler.stepCurveData.stage8), null) && handler.stepCurveData.stage8.keys.Length > 1) {
            stage8 = handler.stepCurveData.stage8.Evaluate(stage8);
        }
    }

    public virtual void UpdateStageExecution( HanoiRobotArmHandler handler ) {
        // grabberProgress value for open jaws; 0 puts the jaws at their minimum offset.
        var grabberOpen = 0.2f;
        if ((handler != null && active)) {
            // Stage 1: at full height with the jaws open, turn from the starting rod to the source
            // rod.
            if (currentStage == 1) {
                attached = false;
                handler.animationControl.heightState = 1;
                handler.grabberControl.grabberProgress = grabberOpen;
                handler.animationControl.SetTurnState(Mathf.Lerp(turnStateOrigin, turnStateFrom, stage1));
                stage1Done = true;
            }
            // Stage 2: lower from full height to the source disk's height.
            if (currentStage == 2) {
                attached = false;
                handler.animationControl.heightState = (Mathf.Lerp(1, heightStateFrom, stage2));
                handler.grabberControl.grabberProgress = grabberOpen;
                handler.animationControl.SetTurnState(turnStateFrom);
                stage2Done = true;
            }
            // Stage 3: close the jaws. attached is still true only when progress has moved back
            // from a stage that holds the disk, so the disk is first returned to the source rod.
            if (currentStage == 3) {
                if (attached) {
                    handler.AddDisk(attachedDisk, rodFrom);
                }
                attached = false;
                handler.animationControl.heightState = heightStateFrom;
                handler.grabberControl.grabberProgress = Mathf.Lerp(grabberOpen, 0, stage3);
                handler.animationControl.SetTurnState(turnStateFrom);
                stage3Done = true;
            }
            // Stage 4: while attached is false, as on arrival from stage 3, the disk leaves the
            // source rod for the head. attached then becomes true, so this transfer happens once,
            // and the arm rises to full height.
            if (currentStage == 4) {
                if (!(attached)) {
                    handler.RemoveDisk(attachedDisk, rodFrom);
                    handler.AttachToHead(attachedDisk);
                }
                attached = true;
                handler.animationControl.heightState = (Mathf.Lerp(heightStateFrom, 1f, stage4));
                handler.grabberControl.grabberProgress = 0;
                handler.animationControl.SetTurnState(turnStateFrom);
                stage4Done = true;
            }
            // Stage 5: carry the disk at full height from the source turn position to the
            // destination.
            if (currentStage == 5) {
                attached = true;
                handler.animationControl.heightState = 1;
                handler.grabberControl.grabberProgress = 0;
                handler.animationControl.SetTurnState((Mathf.Lerp(turnStateFrom, turnStateTo, stage5)));
                stage5Done = true;
            }
            // Stage 6: lower to the drop height. attached is false only when progress has moved
            // back from stage 7 or 8, so the disk is first taken off the destination rod again.
            if (currentStage == 6) {
                if (!(attached)) {
                    handler.RemoveDisk(attachedDisk, rodTo);
                    handler.AttachToHead(attachedDisk);
                }
                attached = true;
                handler.animationControl.heightState = (Mathf.Lerp(1, heightStateTo, stage6));
                handler.grabberControl.grabberProgress = 0;
                handler.animationControl.SetTurnState(turnStateTo);
                stage6Done = true;
            }
            // Stage 7: on arrival from stage 6, the disk is added to the destination rod once,
            // then the jaws open.
            if (currentStage == 7) {
                if (attached) {
                    handler.AddDisk(attachedDisk, rodTo);
                }
                attached = false;
                handler.animationControl.heightState = heightStateTo;
                handler.grabberControl.grabberProgress = (Mathf.Lerp(0, grabberOpen, stage7));
                handler.animationControl.SetTurnState(turnStateTo);
                stage7Done = true;
            }
            // Stage 8: raise the open jaws back to full height over the destination rod.
            if (currentStage == 8) {
                attached = false;
                handler.animationControl.heightState = (Mathf.Lerp(heightStateTo, 1f, stage8));
                handler.grabberControl.grabberProgress = grabberOpen;
                handler.animationControl.SetTurnState(turnStateTo);
                stage8Done = true;
            }
        }
    }

    public virtual void SetDirection( float _progressDirection ) {
        progressDirection = _progressDirection;
    }

    /// <summary>
    /// The name becomes a label built from the previous frame's done flags, for example " *
    /// 123_____" after stages 1 to 3. The marker is always " * " because this branch runs only when
    /// active. Stage finding, curve reshaping and execution must run in this order, since each
    /// reads what the previous one wrote.
    /// </summary>
    public virtual void Update( HanoiRobotArmHandler handler ) {
        if (active) {
            name = string.Empty;
            name = name + (!(active) ? "[] " : " * ");
            name = name + (!(stage1Done) ? "_" : "1");
            name = name + (!(stage2Done) ? "_" : "2");
            name = name + (!(stage3Done) ? "_" : "3");
            name = name + (!(stage4Done) ? "_" : "4");
            name = name + (!(stage5Done) ? "_" : "5");
            name = name + (!(stage6Done) ? "_" : "6");
            name = name + (!(stage7Done) ? "_" : "7");
            name = name + (!(stage8Done) ? "_" : "8");
            lastStage = currentStage;
            UpdateCurrentStage(handler);
            UpdateStageEvaluation(handler);
            UpdateStageExecution(handler);
        }
    }
}
