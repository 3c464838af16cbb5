/*
 * Drives a robot arm that solves the Towers of Hanoi over three rods, either through player moves
 * or by playing a precomputed move queue. Solutions are stored per disk count at index diskCount
 * minus one, and GetQueueItem and GetQueueLength read the one for the current diskCount. Each
 * frame Update ends finished manual games, runs deferred intros or outros once no disk hangs on
 * the grabber, handles inspector one-shot flags, advances queue progress and demo blending, then
 * updates disks, rods, grabber and joint transforms. Intro and outro are timed through
 * animationControl.inAndOut, and leaving Demo blends the pose back before the new mode applies.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class HanoiRobotArmHandler : MonoBehaviour
{
	/// <summary>
	/// During a Demo blend-out this stays Demo until UpdateDemo applies desiredHandlerMode.
	/// </summary>
	public HanoiRobotArmHandlerMode handlerMode;

	/// <summary>
	/// SetState compares this with the requested state before overwriting it, and the result
	/// decides whether an intro or outro starts.
	/// </summary>
	public HanoiRobotArmHandlerState handlerState;

	public UnityEngine.Animation robotAnimation;

	public HanoiRobotArmHandlerAnimationControl animationControl;

	public HanoiRobotArmHandlerGrabberControl grabberControl;

	public HanoiRobotArmHandlerMoveData move;

	public HanoiRobotArmHandlerRod rodFrom;

	public HanoiRobotArmHandlerRod rodTemp;

	public HanoiRobotArmHandlerRod rodTo;

	public AnimationClip offAnimationClip;

	public HanoiRobotArmHandlerDisk[] diskPool;

	public HanoiRobotArmHandlerStateData[] stateData;

	/// <summary>
	/// Index into stateData whose pose UpdateStateData applies each frame; -1 or any out-of-range
	/// value leaves the pose alone.
	/// </summary>
	public int stateIndex;

	/// <summary>
	/// Selects solutions[diskCount - 1]; a change is noticed by UpdateMove, which resets the rods.
	/// </summary>
	public int diskCount;

	public float diskSizeMax;

	public float diskSizeMin;

	/// <summary>
	/// Scale per size unit, recomputed in UpdateDiskPool as (diskSizeMax - diskSizeMin) divided by
	/// the pool length.
	/// </summary>
	public float diskSize;

	public float diskHeight;

	public Transform hand;

	public Transform elbow;

	public Transform shoulder;

	public Transform hip;

	public float handRotation;

	public float elbowRotation;

	public float shoulderRotation;

	public float hipRotation;

	public Transform grabberHead;

	/// <summary>
	/// Distance from the hand along its negative up axis to the grab point where grabberHead is
	/// placed.
	/// </summary>
	public float grabDistance;

	public Transform heightControlTransform;

	public Transform depthControlTransform;

	public Transform rotationControlTransform;

	public Transform targetOffsetTransform;

	public Transform targetTransform;

	public bool applyRotation;

	public bool hipFollowsTarget;

	public AnimationAssembler animationAssembler;

	public bool createClip;

	public HanoiRobotArmHandlerStepData stepData;

	public HanoiRobotArmHandlerStepData[] stepQueue;

	/// <summary>
	/// Entry k - 1 is read as the k-disk solution, since lookups go by position and do not check
	/// each entry's diskCount.
	/// </summary>
	public HanoiRobotArmHandlerStepQueueData[] solutions;

	/// <summary>
	/// Position in the queue from 0 to 1; with N steps, step i covers [i/N, (i+1)/N).
	/// </summary>
	[Range(0f, 1f)]
	public float stepQueueProgress;

	public bool updateStepQueueProgress;

	/// <summary>
	/// Progress over N + 2 equal slots: the first raises the arm ready value, the last lowers it,
	/// and the middle maps onto stepQueueProgress.
	/// </summary>
	[Range(0f, 1f)]
	public float overallProgress;

	public bool updateOverallProgress;

	/// <summary>
	/// 0 stops automatic playback; a finished intro sets it to 1 and an outro start sets it back to
	/// 0.
	/// </summary>
	public int playQueueSpeed;

	public kAnimationPlayer playQueuePlayer;

	public UnityEngine.Animation playQueuePlayerDummy;

	public int playQueuePlayerIndex;

	public HanoiRobotArmHandlerStepCurveData stepCurveData;

	public int stepIndex;

	public bool generateMoves;

	public int generateMovesCount;

	public string generateMovesDebug;

	public HanoiRobotArmCounterPanelHub counterPanelHub;

	public HanoiRobotArmDemoTransition demoTransition;

	public HanoiRobotArmDemo demo;

	public float demoLerpSpeed;

	/// <summary>
	/// Demo blend factor: 0 is the pose saved on entering Demo, 1 is the demo pose.
	/// </summary>
	private float demoInterpolation;

	/// <summary>
	/// Last speed pushed to playQueuePlayer; the player is only touched when playQueueSpeed differs
	/// from it.
	/// </summary>
	private int lastPlayQueueSpeed;

	/// <summary>
	/// Starts equal to diskCount so the first UpdateMove does not see a change and reset.
	/// </summary>
	private int lastDiskCount;

	private Vector3 grabEndPoint;

	private float controlDistance;

	private float targetDistance;

	private bool introActive;

	private bool outroActive;

	/// <summary>
	/// Mode applied once a demo blend finishes.
	/// </summary>
	private HanoiRobotArmHandlerMode desiredHandlerMode;

	private float lastHipRotation;

	private float lastHandRotation;

	private float lastElbowRotation;

	private float lastShoulderRotation;

	private float lastGrabberControl;

	public bool endGame;

	public WindowQuiz windowQuiz;

	public int stepCount;

	public HanoiRobotArmStartPanelHandler startPanelHandler;

	private bool evaulationShown;

	/// <summary>
	/// EndGame will not open the evaluation before this time, which is set 5 s ahead on each step
	/// count reset.
	/// </summary>
	private float endGameCounter;

	private HanoiRobotArmHandlerStepData currentStepData;

	/// <summary>
	/// Set when an intro or outro is requested while a disk hangs on the grabber; Update runs it
	/// once the disk is released.
	/// </summary>
	private bool doStartIntro;

	private bool doStartOutro;

	private float stepProgressIndexFloorRaw;

	private float stepProgressIndexFloor;

	private float stepProgressIndexCeil;

	private float stepProgressIndexMod;

	private float lastStepQueueProgress;

	private float minimumProgressDelta;

	private float currentProgressDelta;

	private int progressLerpIterationCount;

	private float progressDirection;

	/// <summary>
	/// Progress from the previous SetProgressOnStep call, shared across all steps, used to pick the
	/// direction.
	/// </summary>
	private float lastProgress;

	/// <summary>
	/// Default values for a new component; saved serialized values replace the public ones when
	/// Unity loads it.
	/// </summary>
	public HanoiRobotArmHandler()
	{
		animationControl = new HanoiRobotArmHandlerAnimationControl();
		grabberControl = new HanoiRobotArmHandlerGrabberControl();
		move = new HanoiRobotArmHandlerMoveData();
		rodFrom = new HanoiRobotArmHandlerRod();
		rodTemp = new HanoiRobotArmHandlerRod();
		rodTo = new HanoiRobotArmHandlerRod();
		diskPool = new HanoiRobotArmHandlerDisk[0];
		stateData = new HanoiRobotArmHandlerStateData[0];
		stateIndex = -1;
		diskCount = 13;
		diskSizeMax = 1f;
		diskSizeMin = 1f;
		diskSize = 1f;
		diskHeight = 0.7f;
		grabDistance = 13.58406f;
		stepQueue = new HanoiRobotArmHandlerStepData[0];
		solutions = new HanoiRobotArmHandlerStepQueueData[0];
		stepCurveData = new HanoiRobotArmHandlerStepCurveData();
		generateMovesCount = 3;
		generateMovesDebug = string.Empty;
		demoLerpSpeed = 1f;
		lastDiskCount = 13;
	}

	public virtual void Start()
	{
		if (Application.isPlaying)
		{
		}
	}

	/// <summary>
	/// Going In from StandBy plays the intro; going In from any other state, or to Out or StandBy
	/// from a different state, plays the outro. The step count is reset on every call, even when
	/// the state stays the same.
	/// </summary>
	public virtual void SetState(HanoiRobotArmHandlerState _handlerState)
	{
		Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(gameObject.name, " - SetState"), " "), _handlerState.ToString()));
		switch (_handlerState)
		{
		case HanoiRobotArmHandlerState.In:
			if (counterPanelHub != null)
			{
				counterPanelHub.mode = HanoiRobotArmCounterPanelHubMode.Progress;
			}
			if (handlerState != _handlerState)
			{
				if (handlerState == HanoiRobotArmHandlerState.StandBy)
				{
					StartIntro();
				}
				else
				{
					StartOutro();
				}
			}
			break;
		case HanoiRobotArmHandlerState.Out:
			if (counterPanelHub != null)
			{
				counterPanelHub.mode = HanoiRobotArmCounterPanelHubMode.Progress;
			}
			if (handlerState != _handlerState)
			{
				StartOutro();
			}
			break;
		case HanoiRobotArmHandlerState.StandBy:
			if (counterPanelHub != null)
			{
				counterPanelHub.mode = HanoiRobotArmCounterPanelHubMode.StandBy;
			}
			if (handlerState != _handlerState)
			{
				StartOutro();
			}
			break;
		}
		ResetStepCount();
		// Assigned last because the branches above compare against the previous state.
		handlerState = _handlerState;
	}

	/// <summary>
	/// Clears the move count, hides an open evaluation and moves the evaluation time 5 s ahead, so
	/// a game cannot end within that grace period.
	/// </summary>
	public virtual void ResetStepCount()
	{
		stepCount = 0;
		if (evaulationShown)
		{
			if (windowQuiz != null)
			{
				windowQuiz.Hide();
			}
		}
		endGameCounter = Time.time + 5f;
		evaulationShown = false;
	}

	public virtual void SetMode(HanoiRobotArmHandlerMode _handlerMode)
	{
		handlerMode = _handlerMode;
		ResetStepCount();
	}

	/// <summary>
	/// Switches to Demo at once and saves the current pose in the last* fields; UpdateDemo then
	/// blends from that pose to the demo pose as demoInterpolation rises from 0 to 1.
	/// </summary>
	public virtual void SetDemo()
	{
		handlerMode = HanoiRobotArmHandlerMode.Demo;
		desiredHandlerMode = HanoiRobotArmHandlerMode.Demo;
		demoTransition = HanoiRobotArmDemoTransition.DemoIn;
		demoInterpolation = 0f;
		lastHipRotation = hipRotation;
		lastHandRotation = handRotation;
		lastElbowRotation = elbowRotation;
		lastShoulderRotation = shoulderRotation;
		lastGrabberControl = grabberControl.grabberProgress;
	}

	/// <summary>
	/// From Demo the switch waits for demoInterpolation to run from 1 back to 0, blending toward
	/// the pose saved in SetDemo; only then does UpdateDemo set Manual. From other modes it
	/// switches at once.
	/// </summary>
	public virtual void SetManual()
	{
		ResetStepCount();
		animationControl.heightState = 1f;
		if (handlerMode == HanoiRobotArmHandlerMode.Demo)
		{
			demoTransition = HanoiRobotArmDemoTransition.DemoOut;
			demoInterpolation = 1f;
			desiredHandlerMode = HanoiRobotArmHandlerMode.Manual;
		}
		else
		{
			handlerMode = HanoiRobotArmHandlerMode.Manual;
		}
	}

	/// <summary>
	/// Same delayed switch as SetManual, ending in Queue mode, but the step count and height state
	/// are left alone.
	/// </summary>
	public virtual void SetAutomatic()
	{
		if (handlerMode == HanoiRobotArmHandlerMode.Demo)
		{
			demoTransition = HanoiRobotArmDemoTransition.DemoOut;
			demoInterpolation = 1f;
			desiredHandlerMode = HanoiRobotArmHandlerMode.Queue;
		}
		else
		{
			handlerMode = HanoiRobotArmHandlerMode.Queue;
		}
	}

	/// <summary>
	/// A move is legal when the target is empty and the source is not, or when both have disks and
	/// the source's top (last entry) is smaller than the target's top. Example: top size 2 onto 5
	/// is legal, 5 onto 2 is not, and two empty rods give false.
	/// </summary>
	public virtual bool CanMove(HanoiRobotArmHandlerRod _rodFrom, HanoiRobotArmHandlerRod _rodTo)
	{
		bool canMove = _rodTo.disks.Length == 0;
		if (canMove)
		{
			canMove = _rodFrom.disks.Length > 0;
		}
		if (!canMove)
		{
			canMove = _rodFrom.disks.Length > 0;
			if (canMove)
			{
				canMove = _rodTo.disks.Length > 0;
			}
			if (canMove)
			{
				canMove = _rodFrom.disks[_rodFrom.disks.Length - 1].size < _rodTo.disks[_rodTo.disks.Length - 1].size;
			}
		}
		return canMove;
	}

	public virtual void DoMove(HanoiRobotArmHandlerRod _rodFrom, HanoiRobotArmHandlerRod _rodTo)
	{
		DoMove(_rodFrom, _rodTo, false);
	}

	public virtual void DoMove(HanoiRobotArmHandlerRod _rodFrom, HanoiRobotArmHandlerRod _rodTo, bool animateStep)
	{
		// Counts every call, including animated requests ignored because a step is already running
		// and instant moves rejected below.
		stepCount++;
		// An animated move creates a new step only when none is active, with its turn origin taken
		// from the previous step's turnStateTo so the arm turns from where it stopped; the rod
		// arrays are not changed here.
		if (animateStep)
		{
			if (RuntimeServices.EqualityOperator(currentStepData, null) || !currentStepData.active)
			{
				float turnStateOrigin = 0f;
				if (!RuntimeServices.EqualityOperator(currentStepData, null))
				{
					turnStateOrigin = currentStepData.turnStateTo;
				}
				currentStepData = new HanoiRobotArmHandlerStepData();
				currentStepData.Setup(this, _rodFrom, _rodTo);
				currentStepData.turnStateOrigin = turnStateOrigin;
				currentStepData.active = true;
			}
			return;
		}
		// Instant path: for a legal move every disk but the top stays on the source and the top is
		// appended to the target, each append building a new array.
		if (_rodFrom.disks.Length <= 0)
		{
			return;
		}
		HanoiRobotArmHandlerDisk[] remainingDisks = new HanoiRobotArmHandlerDisk[0];
		if (!CanMove(_rodFrom, _rodTo))
		{
			return;
		}
		for (int i = 0; i < _rodFrom.disks.Length; i++)
		{
			if (i < _rodFrom.disks.Length - 1)
			{
				remainingDisks = (HanoiRobotArmHandlerDisk[])RuntimeServices.AddArrays(typeof(HanoiRobotArmHandlerDisk), remainingDisks, new HanoiRobotArmHandlerDisk[1] { _rodFrom.disks[i] });
			}
			else
			{
				_rodTo.disks = (HanoiRobotArmHandlerDisk[])RuntimeServices.AddArrays(typeof(HanoiRobotArmHandlerDisk), _rodTo.disks, new HanoiRobotArmHandlerDisk[1] { _rodFrom.disks[i] });
			}
		}
		_rodFrom.disks = remainingDisks;
	}

	/// <summary>
	/// Removes the disk from the rods it is not being added to, then appends it unless already
	/// present, so it ends up on one of the three rods exactly once.
	/// </summary>
	public virtual void AddDisk(HanoiRobotArmHandlerDisk disk, HanoiRobotArmHandlerRod rod)
	{
		if (rod != rodFrom)
		{
			RemoveDisk(disk, rodFrom);
		}
		if (rod != rodTemp)
		{
			RemoveDisk(disk, rodTemp);
		}
		if (rod != rodTo)
		{
			RemoveDisk(disk, rodTo);
		}
		bool contains = false;
		for (int i = 0; i < rod.disks.Length; i++)
		{
			if (rod.disks[i] == disk)
			{
				contains = true;
				break;
			}
		}
		if (!contains)
		{
			rod.disks = (HanoiRobotArmHandlerDisk[])RuntimeServices.AddArrays(typeof(HanoiRobotArmHandlerDisk), rod.disks, new HanoiRobotArmHandlerDisk[1] { disk });
		}
	}

	/// <summary>
	/// A disk counts as carried when it is parented to grabberHead; intros and outros wait while
	/// this is true.
	/// </summary>
	public virtual bool DiskAttached()
	{
		for (int i = 0; i < diskPool.Length; i++)
		{
			if (diskPool[i].transform.parent == grabberHead)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Zeroes the local position and rotation so the disk sits exactly at the grab point.
	/// </summary>
	public virtual void AttachToHead(HanoiRobotArmHandlerDisk disk)
	{
		if (grabberHead != null)
		{
			disk.transform.parent = grabberHead;
			disk.transform.localPosition = Vector3.zero;
			disk.transform.localEulerAngles = Vector3.zero;
		}
	}

	/// <summary>
	/// Rebuilds the array without the disk, dropping every copy; an absent disk leaves the contents
	/// unchanged.
	/// </summary>
	public virtual void RemoveDisk(HanoiRobotArmHandlerDisk disk, HanoiRobotArmHandlerRod rod)
	{
		HanoiRobotArmHandlerDisk[] keptDisks = new HanoiRobotArmHandlerDisk[0];
		for (int i = 0; i < rod.disks.Length; i++)
		{
			if (rod.disks[i] != disk)
			{
				keptDisks = (HanoiRobotArmHandlerDisk[])RuntimeServices.AddArrays(typeof(HanoiRobotArmHandlerDisk), keptDisks, new HanoiRobotArmHandlerDisk[1] { rod.disks[i] });
			}
		}
		rod.disks = keptDisks;
	}

	public virtual void AddStep(HanoiRobotArmHandlerStepData stepData)
	{
		stepQueue = (HanoiRobotArmHandlerStepData[])RuntimeServices.AddArrays(typeof(HanoiRobotArmHandlerStepData), stepQueue, new HanoiRobotArmHandlerStepData[1] { stepData });
	}

	/// <summary>
	/// Records a step set up from the current rods, even when the source is empty, then applies it
	/// instantly so the next recorded step sees the updated stacks.
	/// </summary>
	public virtual void Move(HanoiRobotArmHandlerRod _rodFrom, HanoiRobotArmHandlerRod _rodTo)
	{
		stepData = new HanoiRobotArmHandlerStepData();
		stepData.Setup(this, _rodFrom, _rodTo);
		AddStep(stepData);
		if (_rodFrom.disks.Length <= 0)
		{
			return;
		}
		DoMove(_rodFrom, _rodTo);
		string debugString = string.Empty;
		debugString = RuntimeServices.op_Addition(debugString, "turnState: ");
		debugString = RuntimeServices.op_Addition(debugString, stepData.turnStateFrom);
		debugString = RuntimeServices.op_Addition(debugString, " -> ");
		debugString = RuntimeServices.op_Addition(debugString, stepData.turnStateFrom);
		debugString = RuntimeServices.op_Addition(debugString, "\n");
		debugString = RuntimeServices.op_Addition(debugString, "heightState: ");
		debugString = RuntimeServices.op_Addition(debugString, stepData.heightStateFrom);
		debugString = RuntimeServices.op_Addition(debugString, " -> ");
		debugString = RuntimeServices.op_Addition(debugString, stepData.heightStateTo);
		debugString = RuntimeServices.op_Addition(debugString, "\n");
	}

	/// <summary>
	/// With the arm fully in (inAndOut &gt;= 1) this plays the outro, whose end calls ResetRods
	/// again with inAndOut at 0, which then plays the intro that restacks the rods. In StandBy only
	/// the step count is reset.
	/// </summary>
	public virtual void ResetRods()
	{
		Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(gameObject.name, " - ResetRods"), string.Empty), string.Empty));
		if (handlerState != HanoiRobotArmHandlerState.StandBy)
		{
			bool termResult;
			if (!(animationControl.inAndOut >= 1f))
			{
				termResult = false;
			}
			else
			{
				termResult = true;
			}
			if (termResult)
			{
				StartOutro();
			}
			else
			{
				StartIntro();
			}
		}
		ResetStepCount();
	}

	/// <summary>
	/// Runs at once unless a disk is carried; otherwise Update runs it after release.
	/// </summary>
	public virtual void StartIntro()
	{
		Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(gameObject.name, " - StartIntro"), string.Empty), string.Empty));
		if (!DiskAttached())
		{
			DoStartIntro();
		}
		else
		{
			doStartIntro = true;
		}
	}

	public virtual void DoStartIntro()
	{
		// Restacks the rods before the arm comes in; UpdateAnimationControl then raises inAndOut
		// from 0 to 1.
		DoResetRods();
		animationControl.inAndOut = 0f;
		introActive = true;
		outroActive = false;
	}

	/// <summary>
	/// Like StartIntro, but a deferred outro also waits in Update for heightState to be 1.
	/// </summary>
	public virtual void StartOutro()
	{
		Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(gameObject.name, " - StartOutro"), string.Empty), string.Empty));
		if (!DiskAttached())
		{
			DoStartOutro();
		}
		else
		{
			doStartOutro = true;
		}
	}

	public virtual void DoStartOutro()
	{
		// Stops queue playback; UpdateAnimationControl then raises inAndOut from 1 to 2.5 to end
		// the outro.
		playQueueSpeed = 0;
		animationControl.inAndOut = 1f;
		introActive = false;
		outroActive = true;
	}

	/// <summary>
	/// True while an intro or outro is requested or running; the control panel ignores presses
	/// meanwhile.
	/// </summary>
	public virtual bool TransitionInPorgress()
	{
		bool inProgress = doStartIntro;
		if (!inProgress)
		{
			inProgress = doStartOutro;
		}
		if (!inProgress)
		{
			inProgress = introActive;
		}
		if (!inProgress)
		{
			inProgress = outroActive;
		}
		return inProgress;
	}

	public virtual void DoResetRods()
	{
		// Rewinds both players so the queue restarts from its first step.
		if ((bool)playQueuePlayer)
		{
			playQueuePlayer.Rewind();
		}
		if ((bool)playQueuePlayerDummy)
		{
			playQueuePlayerDummy[playQueuePlayerDummy.clip.name].time = 0f;
		}
		rodFrom.disks = new HanoiRobotArmHandlerDisk[0];
		rodTemp.disks = new HanoiRobotArmHandlerDisk[0];
		rodTo.disks = new HanoiRobotArmHandlerDisk[0];
		// Stacks disks from the end of diskPool onto rodFrom, so the last pool entry is the bottom
		// disk. Example with 5 pooled disks and diskCount 3: entries 4, 3, 2 are enabled and
		// stacked in that order, and entries 1 and 0 are disabled.
		for (int i = 0; i < diskPool.Length; i++)
		{
			int diskIndex = diskPool.Length - i - 1;
			if (i < diskCount)
			{
				diskPool[diskIndex].gameObject.SetActive(true);
				rodFrom.disks = (HanoiRobotArmHandlerDisk[])RuntimeServices.AddArrays(typeof(HanoiRobotArmHandlerDisk), rodFrom.disks, new HanoiRobotArmHandlerDisk[1] { diskPool[diskIndex] });
			}
			else
			{
				diskPool[diskIndex].gameObject.SetActive(false);
			}
		}
		animationControl.heightState = 1f;
		animationControl.SetTurnState(0f, HanoiRobotArmHandlerAnimationControlSetSource.InAndOut);
		// Solutions are only generated in play mode.
		if (Application.isPlaying)
		{
			GetSolution(diskCount);
		}
		// Only one progress value is reset, matching the one UpdateStepQueueProgress advances.
		if (updateOverallProgress)
		{
			overallProgress = 0f;
		}
		else if (updateStepQueueProgress)
		{
			stepQueueProgress = 0f;
		}
		currentStepData = null;
	}

	/// <summary>
	/// Generates moves only when no stored solution has this disk count. GenerateMoves passes every
	/// move through Move, so it appends to stepQueue and shifts the rod arrays, but adds nothing to
	/// solutions.
	/// </summary>
	public virtual void GetSolution(int _diskCount)
	{
		bool contains = false;
		for (int i = 0; i < solutions.Length; i++)
		{
			if (solutions[i].diskCount == _diskCount)
			{
				contains = true;
				break;
			}
		}
		if (!contains)
		{
			generateMovesCount = _diskCount;
			GenerateMoves(generateMovesCount - 1, rodFrom, rodTo, rodTemp);
		}
	}

	/// <summary>
	/// Handles two things: an animated manual step if one is active, and the automatic queue, which
	/// runs when In and in Queue mode or while an outro is waiting.
	/// </summary>
	public virtual void UpdateStepQueueProgress()
	{
		if (!Application.isPlaying)
		{
			return;
		}
		if (!RuntimeServices.EqualityOperator(currentStepData, null) && currentStepData.active)
		{
			// A step's progress runs from 0 to 8 in stepLength seconds. The arm ready value is
			// raised first at the same rate, holding the step at 0 until it reaches 1, and the
			// step ends once progress passes 8.
			float multi = Time.deltaTime / stepCurveData.stepLength * 8f;
			if (!(animationControl.GetArmReady() >= 1f))
			{
				animationControl.SetArmReady(animationControl.GetArmReady() + multi, HanoiRobotArmHandlerAnimationControlSetSource.Queue);
				currentStepData.progress = 0f;
			}
			else
			{
				currentStepData.progress += multi;
			}
			currentStepData.Update(this);
			if (!(currentStepData.progress <= 8f))
			{
				currentStepData.active = false;
			}
		}
		bool isIn = handlerState == HanoiRobotArmHandlerState.In;
		bool isQueue = handlerMode == HanoiRobotArmHandlerMode.Queue;
		if ((isIn && isQueue) || doStartOutro)
		{
			// Example with 7 steps: each slot is 1/9; overall 0.05 sets arm ready to 0.45 and
			// queue progress to 0, and overall 0.5 gives queue progress (0.5 - 1/9) / (1 - 2/9) =
			// 0.5.
			float singleStepSize = 1f / ((float)GetQueueLength() + 2f);
			if (updateOverallProgress)
			{
				if (!(overallProgress > singleStepSize))
				{
					animationControl.SetArmReady(overallProgress / singleStepSize, HanoiRobotArmHandlerAnimationControlSetSource.Queue);
					if (GetQueueLength() > 0 && !(stepQueueProgress <= 0f) && !(stepQueueProgress >= 1f))
					{
						animationControl.SetTurnState(GetQueueItem(0).turnStateFrom, HanoiRobotArmHandlerAnimationControlSetSource.InAndOut);
					}
					animationControl.heightState = 1f;
					stepQueueProgress = 0f;
				}
				else if (!(overallProgress < 1f - singleStepSize))
				{
					animationControl.SetArmReady(1f - (overallProgress - (1f - singleStepSize)) / singleStepSize, HanoiRobotArmHandlerAnimationControlSetSource.Queue);
					if (GetQueueLength() > 0 && !(stepQueueProgress <= 0f) && !(stepQueueProgress >= 1f))
					{
						animationControl.SetTurnState(GetQueueItem(GetQueueLength() - 1).turnStateTo, HanoiRobotArmHandlerAnimationControlSetSource.InAndOut);
					}
					animationControl.heightState = 1f;
					stepQueueProgress = 1f;
				}
				else
				{
					animationControl.SetArmReady(1f, HanoiRobotArmHandlerAnimationControlSetSource.Queue);
					stepQueueProgress = (overallProgress - singleStepSize) / (1f - singleStepSize * 2f);
				}
			}
			// With a dummy animation, its clip time is read directly as progress; otherwise
			// progress advances by speed * deltaTime / (N * stepLength), so at speed 1 the full
			// range takes N * stepLength seconds.
			if (playQueueSpeed != 0)
			{
				if (playQueuePlayerDummy != null)
				{
					if (updateOverallProgress)
					{
						overallProgress = playQueuePlayerDummy[playQueuePlayerDummy.clip.name].time;
					}
					else if (updateStepQueueProgress)
					{
						stepQueueProgress = playQueuePlayerDummy[playQueuePlayerDummy.clip.name].time;
					}
				}
				else
				{
					float transitionTime = (float)GetQueueLength() * stepCurveData.stepLength;
					float multi = Time.deltaTime / transitionTime;
					if (updateOverallProgress)
					{
						overallProgress += (float)playQueueSpeed * multi;
						overallProgress = Mathf.Clamp(overallProgress, 0f, 1f);
					}
					else if (updateStepQueueProgress)
					{
						stepQueueProgress += (float)playQueueSpeed * multi;
						stepQueueProgress = Mathf.Clamp(stepQueueProgress, 0f, 1f);
					}
				}
			}
			// Large jumps are replayed in slices of a sixteenth of one step, so every step passed
			// over is driven through ExecuteProgressStep. Example with 4 steps: the slice is 1/64,
			// and a jump from 0.25 to 0.5 runs 16 samples from 0.25 up to, but not including, 0.5.
			minimumProgressDelta = 1f / (16f * (float)GetQueueLength());
			currentProgressDelta = stepQueueProgress - lastStepQueueProgress;
			if (!(Mathf.Abs(currentProgressDelta) <= minimumProgressDelta))
			{
				progressLerpIterationCount = (int)Mathf.Floor(Mathf.Abs(currentProgressDelta) / minimumProgressDelta);
				for (int i = 0; i < progressLerpIterationCount; i++)
				{
					ExecuteProgressStep(Mathf.Lerp(lastStepQueueProgress, stepQueueProgress, ((float)i + 0f) / (float)progressLerpIterationCount));
				}
			}
			else
			{
				ExecuteProgressStep(stepQueueProgress);
			}
			lastStepQueueProgress = stepQueueProgress;
			// Each step's turn origin is chained from the previous step's target, and the first
			// step starts from its own turnStateFrom.
			for (int i = 0; i < GetQueueLength(); i++)
			{
				if (i == 0)
				{
					GetQueueItem(i).turnStateOrigin = GetQueueItem(i).turnStateFrom;
				}
				else
				{
					GetQueueItem(i).turnStateOrigin = GetQueueItem(i - 1).turnStateTo;
				}
				GetQueueItem(i).Update(this);
			}
			UpdateStepIndex();
		}
	}

	/// <summary>
	/// Picks the first active step; if none is active, stepIndex keeps its last value.
	/// </summary>
	public virtual void UpdateStepIndex()
	{
		for (int i = 0; i < GetQueueLength(); i++)
		{
			if (GetQueueItem(i).active)
			{
				stepIndex = i;
				break;
			}
		}
	}

	/// <summary>
	/// Step floor(p * N) gets the fractional part times 8, earlier steps get 8 and later steps 0,
	/// within 10 steps on either side. Example with 7 steps and p 0.5: raw 3.5, so step 3 gets 4,
	/// steps 0 to 2 get 8 and steps 4 to 6 get 0. At p 1 the floor equals N, so the last step gets
	/// 8 and no step is active.
	/// </summary>
	public virtual void ExecuteProgressStep(float _stepQueueProgress)
	{
		stepProgressIndexFloorRaw = _stepQueueProgress * (float)GetQueueLength();
		stepProgressIndexFloor = Mathf.Floor(stepProgressIndexFloorRaw);
		stepProgressIndexCeil = stepProgressIndexFloor + 1f;
		stepProgressIndexMod = _stepQueueProgress * (float)GetQueueLength() - stepProgressIndexFloor;
		for (int i = -10; i < 10; i++)
		{
			int stepIndex = (int)(stepProgressIndexFloor + (float)i);
			if (stepIndex >= 0 && stepIndex < GetQueueLength())
			{
				if (stepIndex == stepProgressIndexFloor)
				{
					// The current step is active only when p is strictly between 0 and 1.
					GetQueueItem(stepIndex).SetStepActive(_stepQueueProgress > 0f && _stepQueueProgress < 1f);
					SetProgressOnStep(stepIndex, stepProgressIndexMod * 8f);
				}
				else
				{
					GetQueueItem(stepIndex).SetStepActive(false);
					if (!(stepIndex >= stepProgressIndexFloor))
					{
						SetProgressOnStep(stepIndex, 8f);
					}
					else
					{
						SetProgressOnStep(stepIndex, 0f);
					}
				}
			}
		}
	}

	/// <summary>
	/// Direction is +1 when progress exceeds the previous call's value for any step, and -1
	/// otherwise, including equal values; lastProgress is updated even for out-of-range indices.
	/// </summary>
	public virtual void SetProgressOnStep(int stepIndex, float progress)
	{
		if (stepIndex < GetQueueLength() && stepIndex >= 0)
		{
			if (!(lastProgress >= progress))
			{
				progressDirection = 1f;
			}
			else
			{
				progressDirection = -1f;
			}
			GetQueueItem(stepIndex).SetDirection(progressDirection);
			GetQueueItem(stepIndex).SetProgress(progress);
			GetQueueItem(stepIndex).Update(this);
		}
		lastProgress = progress;
	}

	/// <summary>
	/// Each disk's actualSize is diskSizeMin plus its size times diskSize, but disk i is scaled to
	/// the actualSize of the entry whose index equals the number of active disks before it. Example
	/// with 3 pooled disks where only entries 1 and 2 are active: entry 1 takes entry 0's size and
	/// entry 2 takes entry 1's.
	/// </summary>
	public virtual void UpdateDiskPool()
	{
		diskSize = (diskSizeMax - diskSizeMin) / (float)diskPool.Length;
		int lastActiveDiskIndex = 0;
		for (int i = 0; i < diskPool.Length; i++)
		{
			diskPool[i].actualSize = diskSizeMin + (float)diskPool[i].size * diskSize;
			// Scale is written only when x differs, and z is always 1.
			if (diskPool[i].GetLocalScale().x != diskPool[lastActiveDiskIndex].actualSize)
			{
				diskPool[i].SetLocalScale(new Vector3(diskPool[lastActiveDiskIndex].actualSize, diskPool[lastActiveDiskIndex].actualSize, 1f));
			}
			if (diskPool[i].gameObject.activeSelf)
			{
				lastActiveDiskIndex++;
			}
		}
	}

	/// <summary>
	/// None copies the demo pose while in Demo. DemoIn and DemoOut move demoInterpolation by
	/// deltaTime * demoLerpSpeed per frame, about one second at speed 1, and apply the desired mode
	/// once the value is at or past its end; the check comes before the step, so the switch happens
	/// one frame after the limit is reached.
	/// </summary>
	public virtual void UpdateDemo()
	{
		bool lerpDemo = false;
		HanoiRobotArmDemoTransition transition = demoTransition;
		if (transition == HanoiRobotArmDemoTransition.None)
		{
			ApplyDemo();
			lerpDemo = false;
		}
		else if (transition == HanoiRobotArmDemoTransition.DemoIn)
		{
			lerpDemo = true;
			if (!(demoInterpolation < 1f))
			{
				handlerMode = desiredHandlerMode;
				demoTransition = HanoiRobotArmDemoTransition.None;
			}
			demoInterpolation += Time.deltaTime * demoLerpSpeed;
		}
		else if (transition == HanoiRobotArmDemoTransition.DemoOut)
		{
			lerpDemo = true;
			if (!(demoInterpolation > 0f))
			{
				handlerMode = desiredHandlerMode;
				demoTransition = HanoiRobotArmDemoTransition.None;
			}
			demoInterpolation -= Time.deltaTime * demoLerpSpeed;
		}
		// Lerp clamps its factor, so overshooting past 0 or 1 holds the end pose.
		if (lerpDemo)
		{
			hipRotation = Mathf.Lerp(lastHipRotation, demo.hipRotation, demoInterpolation);
			handRotation = Mathf.Lerp(lastHandRotation, demo.handRotation, demoInterpolation);
			elbowRotation = Mathf.Lerp(lastElbowRotation, demo.elbowRotation, demoInterpolation);
			shoulderRotation = Mathf.Lerp(lastShoulderRotation, demo.shoulderRotation, demoInterpolation);
			grabberControl.grabberProgress = Mathf.Lerp(lastGrabberControl, demo.grabberProgress, demoInterpolation);
		}
	}

	/// <summary>
	/// Copies the pose only when a demo component is set and no blend is running.
	/// </summary>
	public virtual void ApplyDemo()
	{
		if (handlerMode == HanoiRobotArmHandlerMode.Demo && demoTransition == HanoiRobotArmDemoTransition.None && demo != null)
		{
			hipRotation = demo.hipRotation;
			handRotation = demo.handRotation;
			elbowRotation = demo.elbowRotation;
			shoulderRotation = demo.shoulderRotation;
			grabberControl.grabberProgress = demo.grabberProgress;
		}
	}

	/// <summary>
	/// Level i sits at diskHeight * (i + 0.5), e.g. 0.35, 1.05 and 1.75 for diskHeight 0.7, and
	/// debug lines mark that height on each rod. endPointDistance is measured from rodTo's mark to
	/// the previous frame's grabEndPoint, which Update sets later.
	/// </summary>
	public virtual void UpdateStateData()
	{
		float stateHeight = diskHeight * 0.5f;
		Vector3 p1 = default(Vector3);
		for (int i = 0; i < stateData.Length; i++)
		{
			stateData[i].height = stateHeight;
			p1 = rodTemp.rod.transform.position + Vector3.up * stateHeight;
			Debug.DrawLine(p1, p1 + Vector3.right, Color.white);
			p1 = rodFrom.rod.transform.position + Vector3.up * stateHeight;
			Debug.DrawLine(p1, p1 + Vector3.right, Color.white);
			p1 = rodTo.rod.transform.position + Vector3.up * stateHeight;
			Debug.DrawLine(p1, p1 + Vector3.right, Color.white);
			stateHeight += diskHeight;
			stateData[i].endPointDistance = Vector3.Distance(p1, grabEndPoint);
		}
		// A valid stateIndex makes that level's pose override the joint rotations.
		if (stateIndex > -1 && stateIndex < stateData.Length)
		{
			hipRotation = stateData[stateIndex].hipRotation;
			shoulderRotation = stateData[stateIndex].shoulderRotation;
			elbowRotation = stateData[stateIndex].elbowRotation;
			handRotation = stateData[stateIndex].handRotation;
		}
	}

	/// <summary>
	/// Each inspector one-shot flag records and applies its move, then clears itself. A reset flag
	/// or a changed diskCount restarts the rods and syncs generateMovesCount and lastDiskCount.
	/// </summary>
	public virtual void UpdateMove()
	{
		if (move.moveFromTemp)
		{
			Move(rodFrom, rodTemp);
			move.moveFromTemp = false;
		}
		if (move.moveFromTo)
		{
			Move(rodFrom, rodTo);
			move.moveFromTo = false;
		}
		if (move.moveTempFrom)
		{
			Move(rodTemp, rodFrom);
			move.moveTempFrom = false;
		}
		if (move.moveTempTo)
		{
			Move(rodTemp, rodTo);
			move.moveTempTo = false;
		}
		if (move.moveToFrom)
		{
			Move(rodTo, rodFrom);
			move.moveToFrom = false;
		}
		if (move.moveToTemp)
		{
			Move(rodTo, rodTemp);
			move.moveToTemp = false;
		}
		if (move.reset || diskCount != lastDiskCount)
		{
			ResetRods();
			move.reset = false;
			generateMovesCount = diskCount;
			lastDiskCount = diskCount;
		}
	}

	/// <summary>
	/// Builds four rotation curves with one linear key per stateData entry at normalized time i /
	/// (count - 1), e.g. 0, 0.25, 0.5, 0.75 and 1 for five entries. The curves go to the assembler,
	/// which creates a clip set to hold its last frame.
	/// </summary>
	public virtual void CreateClip()
	{
		if ((bool)animationAssembler)
		{
			KeyframeStruct keyStruct = null;
			AnimationCurveStruct handCurveStruct = new AnimationCurveStruct("HanoiRobotArmHandler", "handRotation", string.Empty);
			AnimationCurveStruct elbowCurveStruct = new AnimationCurveStruct("HanoiRobotArmHandler", "elbowRotation", string.Empty);
			AnimationCurveStruct shoulderCurveStruct = new AnimationCurveStruct("HanoiRobotArmHandler", "shoulderRotation", string.Empty);
			AnimationCurveStruct hipCurveStruct = new AnimationCurveStruct("HanoiRobotArmHandler", "hipRotation", string.Empty);
			float i2p = 0f;
			for (int i = 0; i < stateData.Length; i++)
			{
				i2p = ((float)i + 0f) / ((float)stateData.Length - 1f);
				keyStruct = new KeyframeStruct(i2p, stateData[i].handRotation, KeyframeStructTangentTpye.BrokenLinear, KeyframeStructTangentTpye.BrokenLinear);
				handCurveStruct.keys = (KeyframeStruct[])RuntimeServices.AddArrays(typeof(KeyframeStruct), handCurveStruct.keys, new KeyframeStruct[1] { keyStruct });
				keyStruct = new KeyframeStruct(i2p, stateData[i].elbowRotation, KeyframeStructTangentTpye.BrokenLinear, KeyframeStructTangentTpye.BrokenLinear);
				elbowCurveStruct.keys = (KeyframeStruct[])RuntimeServices.AddArrays(typeof(KeyframeStruct), elbowCurveStruct.keys, new KeyframeStruct[1] { keyStruct });
				keyStruct = new KeyframeStruct(i2p, stateData[i].shoulderRotation, KeyframeStructTangentTpye.BrokenLinear, KeyframeStructTangentTpye.BrokenLinear);
				shoulderCurveStruct.keys = (KeyframeStruct[])RuntimeServices.AddArrays(typeof(KeyframeStruct), shoulderCurveStruct.keys, new KeyframeStruct[1] { keyStruct });
				keyStruct = new KeyframeStruct(i2p, stateData[i].hipRotation, KeyframeStructTangentTpye.BrokenLinear, KeyframeStructTangentTpye.BrokenLinear);
				hipCurveStruct.keys = (KeyframeStruct[])RuntimeServices.AddArrays(typeof(KeyframeStruct), hipCurveStruct.keys, new KeyframeStruct[1] { keyStruct });
			}
			AddCurve(handCurveStruct);
			AddCurve(elbowCurveStruct);
			AddCurve(shoulderCurveStruct);
			AddCurve(hipCurveStruct);
			animationAssembler.SetTangents();
			animationAssembler.SmoothTangents();
			animationAssembler.CreateAnimation();
			animationAssembler.targetClip.wrapMode = WrapMode.ClampForever;
		}
	}

	/// <summary>
	/// Replaces the assembler curve that has the same type, property name and path, or appends the
	/// curve if none matches. Key names in the curves scanned before a match gain a "#index "
	/// prefix unless they already contain "#".
	/// </summary>
	public virtual void AddCurve(AnimationCurveStruct curve)
	{
		int keyCounter = -1;
		for (int i = 0; i < animationAssembler.curves.Length; i++)
		{
			for (int j = 0; j < animationAssembler.curves[i].keys.Length; j++)
			{
				if (animationAssembler.curves[i].keys[j].name.IndexOf("#") == -1)
				{
					animationAssembler.curves[i].keys[j].name = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("#", j), " "), animationAssembler.curves[i].keys[j].name);
				}
			}
			if (animationAssembler.curves[i].type == curve.type && animationAssembler.curves[i].propertyName == curve.propertyName && animationAssembler.curves[i].path == curve.path)
			{
				keyCounter = i;
				break;
			}
		}
		if (keyCounter > -1)
		{
			animationAssembler.curves[keyCounter] = curve;
		}
		else
		{
			animationAssembler.curves = (AnimationCurveStruct[])RuntimeServices.AddArrays(typeof(AnimationCurveStruct), animationAssembler.curves, new AnimationCurveStruct[1] { curve });
		}
	}

	/// <summary>
	/// count is zero-based: count k moves k + 1 disks in 2^(k+1) - 1 moves by moving k disks to the
	/// spare rod, the bottom disk to the target, then the k disks onto it. Example count 1: fromRod
	/// to tempRod, fromRod to toRod, tempRod to toRod.
	/// </summary>
	public virtual void GenerateMoves(int count, HanoiRobotArmHandlerRod fromRod, HanoiRobotArmHandlerRod toRod, HanoiRobotArmHandlerRod tempRod)
	{
		if (count == 0)
		{
			generateMovesDebug = RuntimeServices.op_Addition(generateMovesDebug, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(fromRod.name, " -> "), toRod.name), "\n"));
			Move(fromRod, toRod);
		}
		else
		{
			GenerateMoves(count - 1, fromRod, tempRod, toRod);
			generateMovesDebug = RuntimeServices.op_Addition(generateMovesDebug, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(fromRod.name, " -> "), toRod.name), "\n"));
			Move(fromRod, toRod);
			GenerateMoves(count - 1, tempRod, toRod, fromRod);
		}
	}

	public virtual bool IntroActive()
	{
		return introActive;
	}

	public virtual bool OutroActive()
	{
		return outroActive;
	}

	/// <summary>
	/// animationControl can request an outro or an intro; requests are consumed here, outro first.
	/// The intro ends when inAndOut reaches 1 and starts playback at speed 1. The outro ends at
	/// 2.5, resets inAndOut to 0 and, outside StandBy, calls ResetRods, which then starts a new
	/// intro.
	/// </summary>
	public virtual void UpdateAnimationControl()
	{
		animationControl.Update(this);
		if (animationControl.startOutro)
		{
			StartOutro();
			animationControl.startOutro = false;
		}
		if (animationControl.startIntro)
		{
			StartIntro();
			animationControl.startIntro = false;
		}
		if (introActive)
		{
			animationControl.inAndOut += Time.deltaTime;
			if (!(animationControl.inAndOut < 1f))
			{
				animationControl.inAndOut = 1f;
				introActive = false;
				playQueueSpeed = 1;
			}
		}
		if (outroActive)
		{
			animationControl.inAndOut += Time.deltaTime;
			if (!(animationControl.inAndOut < 2.5f))
			{
				animationControl.inAndOut = 0f;
				if (handlerState != HanoiRobotArmHandlerState.StandBy)
				{
					ResetRods();
				}
				outroActive = false;
			}
		}
	}

	/// <summary>
	/// Copies the current stepQueue into every solution with generateMovesCount disks; if there is
	/// none, it copies into a new child object with a HanoiRobotArmHandlerStepQueueData, appended
	/// at the end of solutions.
	/// </summary>
	public virtual void AddSolution()
	{
		int index = 0;
		bool contains = false;
		for (int i = 0; i < solutions.Length; i++)
		{
			if (solutions[i].diskCount == generateMovesCount)
			{
				solutions[i].stepQueue = new HanoiRobotArmHandlerStepData[0];
				for (index = 0; index < stepQueue.Length; index++)
				{
					solutions[i].stepQueue = (HanoiRobotArmHandlerStepData[])RuntimeServices.AddArrays(typeof(HanoiRobotArmHandlerStepData), solutions[i].stepQueue, new HanoiRobotArmHandlerStepData[1] { stepQueue[index] });
				}
				contains = true;
			}
		}
		if (!contains)
		{
			HanoiRobotArmHandlerStepQueueData data = (HanoiRobotArmHandlerStepQueueData)new GameObject("newSolution").AddComponent(typeof(HanoiRobotArmHandlerStepQueueData));
			data.gameObject.transform.parent = transform;
			data.diskCount = generateMovesCount;
			data.stepQueue = new HanoiRobotArmHandlerStepData[0];
			for (index = 0; index < stepQueue.Length; index++)
			{
				data.stepQueue = (HanoiRobotArmHandlerStepData[])RuntimeServices.AddArrays(typeof(HanoiRobotArmHandlerStepData), data.stepQueue, new HanoiRobotArmHandlerStepData[1] { stepQueue[index] });
			}
			solutions = (HanoiRobotArmHandlerStepQueueData[])RuntimeServices.AddArrays(typeof(HanoiRobotArmHandlerStepQueueData), solutions, new HanoiRobotArmHandlerStepQueueData[1] { data });
		}
	}

	/// <summary>
	/// Shows the evaluation once per game, after the grace time. Scores passed are the queue
	/// length, the moves beyond it (not below 0), stepCount - 1 and stepCount; e.g. 7 steps and 10
	/// moves give 7, 3, 9 and 10.
	/// </summary>
	public virtual void EndGame()
	{
		if (!(Time.time <= endGameCounter) && windowQuiz != null && !evaulationShown)
		{
			windowQuiz.SetScores(GetQueueLength(), Mathf.Max(0, stepCount - GetQueueLength()), stepCount - 1, stepCount);
			windowQuiz.SetButtonState(QuizButtonState.Evaluate);
			windowQuiz.Show();
			evaulationShown = true;
		}
	}

	public virtual void Update()
	{
		// A manual game ends when every disk is on rodTo; endGame can also be set from outside and
		// is cleared after one use.
		if (handlerMode == HanoiRobotArmHandlerMode.Manual && rodFrom.disks.Length == 0 && rodTemp.disks.Length == 0 && rodTo.disks.Length == diskCount)
		{
			endGame = true;
		}
		if (endGame)
		{
			EndGame();
			endGame = false;
		}
		if (GetComponent<UnityEngine.Animation>() != null)
		{
			GetComponent<UnityEngine.Animation>().enabled = !(handlerMode == HanoiRobotArmHandlerMode.Demo);
		}
		// Deferred transitions start once no disk is carried, and the outro also waits for
		// heightState at 1.
		if (doStartIntro && !DiskAttached())
		{
			DoStartIntro();
			doStartIntro = false;
		}
		if (doStartOutro && !DiskAttached() && animationControl.heightState == 1f)
		{
			DoStartOutro();
			doStartOutro = false;
		}
		// Inspector one-shot that rebuilds the queue for generateMovesCount disks from a fresh
		// stack and stores it in solutions.
		if (generateMoves)
		{
			generateMovesDebug = string.Empty;
			DoResetRods();
			stepQueue = new HanoiRobotArmHandlerStepData[0];
			GenerateMoves(generateMovesCount - 1, rodFrom, rodTo, rodTemp);
			AddSolution();
			Debug.Log(generateMovesDebug);
			generateMoves = false;
		}
		if (createClip)
		{
			CreateClip();
			createClip = false;
		}
		UpdateStepQueueProgress();
		UpdateDemo();
		// State data and animation control are skipped in Demo, so the demo blend alone sets the
		// pose.
		if (handlerMode != HanoiRobotArmHandlerMode.Demo)
		{
			UpdateStateData();
			UpdateAnimationControl();
		}
		UpdateDiskPool();
		UpdateMove();
		rodFrom.DoUpdate(this);
		rodTemp.DoUpdate(this);
		rodTo.DoUpdate(this);
		grabberControl.Update(this);
		// Only one euler axis per joint is written: y for the hip and z for shoulder, elbow and
		// hand.
		if (applyRotation)
		{
			Vector3 hipAngles = hip.eulerAngles;
			hipAngles.y = hipRotation;
			hip.eulerAngles = hipAngles;
			Vector3 shoulderAngles = shoulder.eulerAngles;
			shoulderAngles.z = shoulderRotation;
			shoulder.eulerAngles = shoulderAngles;
			Vector3 elbowAngles = elbow.eulerAngles;
			elbowAngles.z = elbowRotation;
			elbow.eulerAngles = elbowAngles;
			Vector3 handAngles = hand.eulerAngles;
			handAngles.z = handRotation;
			hand.eulerAngles = handAngles;
		}
		// Each control transform is held to one local axis: rotation on z, depth on x and height
		// on y. The sideways target offset is projected by similar triangles onto the plane at
		// controlDistance, and the hip angle is atan(z / controlDistance) in degrees, e.g. 45 when
		// z equals controlDistance.
		if (!(rotationControlTransform == null) && !(depthControlTransform == null) && !(heightControlTransform == null) && !(targetOffsetTransform == null) && !(targetTransform == null))
		{
			Vector3 rotationPosition = rotationControlTransform.localPosition;
			rotationPosition.x = 0f;
			rotationPosition.y = 0f;
			rotationControlTransform.localPosition = rotationPosition;
			Vector3 depthPosition = depthControlTransform.localPosition;
			depthPosition.y = 0f;
			depthPosition.z = 0f;
			depthControlTransform.localPosition = depthPosition;
			Vector3 heightPosition = heightControlTransform.localPosition;
			heightPosition.x = 0f;
			heightPosition.z = 0f;
			heightControlTransform.localPosition = heightPosition;
			controlDistance = Vector3.Distance(hip.position, rotationControlTransform.parent.position);
			targetDistance = controlDistance - targetTransform.localPosition.x;
			float zPos = (targetTransform.localPosition.z - targetOffsetTransform.localPosition.z) * controlDistance / targetDistance;
			rotationPosition = rotationControlTransform.localPosition;
			rotationPosition.z = zPos;
			rotationControlTransform.localPosition = rotationPosition;
			depthPosition = depthControlTransform.localPosition;
			depthPosition.x = targetTransform.localPosition.x;
			depthControlTransform.localPosition = depthPosition;
			heightPosition = heightControlTransform.localPosition;
			heightPosition.y = targetTransform.localPosition.y;
			heightControlTransform.localPosition = heightPosition;
			if (hipFollowsTarget)
			{
				hipRotation = Mathf.Atan(rotationControlTransform.localPosition.z / controlDistance) / Mathf.Deg2Rad;
			}
		}
		// UpdateStateData reads this point on the next frame.
		grabEndPoint = hand.position + grabDistance * hand.up * -1f;
		if (grabberHead != null)
		{
			grabberHead.position = grabEndPoint;
		}
		Debug.DrawLine(hand.position, grabEndPoint);
		// When playQueueSpeed changes, the player's clip speed is set to 1 / (N * stepLength). The
		// player is stopped, rewound and hidden at speed 0 or in Manual mode, and shown and played
		// otherwise.
		if (!(playQueuePlayer == null) && playQueueSpeed != lastPlayQueueSpeed)
		{
			playQueuePlayer.animationList[playQueuePlayerIndex].speed = 1f / ((float)GetQueueLength() * stepCurveData.stepLength);
			if (playQueueSpeed == 0 || handlerMode == HanoiRobotArmHandlerMode.Manual)
			{
				playQueuePlayer.Stop();
				playQueuePlayer.Rewind();
				playQueuePlayer.Hide();
			}
			else
			{
				playQueuePlayer.Show();
				playQueuePlayer.Play();
			}
			lastPlayQueueSpeed = playQueueSpeed;
		}
	}

	/// <summary>
	/// Returns null when no solution is stored for diskCount or the index is past its end.
	/// </summary>
	public virtual HanoiRobotArmHandlerStepData GetQueueItem(int index)
	{
		if (!(diskCount - 1 < solutions.Length && index < solutions[diskCount - 1].stepQueue.Length))
		{
			return null;
		}
		return solutions[diskCount - 1].stepQueue[index];
	}

	/// <summary>
	/// 0 when no solution is stored for diskCount.
	/// </summary>
	public virtual int GetQueueLength()
	{
		return (diskCount - 1 >= solutions.Length) ? 0 : solutions[diskCount - 1].stepQueue.Length;
	}

	/// <summary>
	/// Resets the count and reruns the start panel's start-button coroutine.
	/// </summary>
	public virtual void OnEvaluateRestartClicked()
	{
		ResetStepCount();
		StartCoroutine_Auto(startPanelHandler.PushStartButton());
	}
}
