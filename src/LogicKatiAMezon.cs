/*
 * Runs a walk-then-click quiz. On entry it picks a random location from the language XML and loads
 * that location's question nodes, then places a character at the start of the matching path curve.
 * Arriving at the walk camera sets the character moving. Once the path manager has reported the
 * destination reached for half a second, the question is shown and the camera turns forward or
 * reverse. A left click picks the nearest hit among the click colliders, and the answer sends the
 * reaction camera, whose arrival starts the feedback.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class LogicKatiAMezon : LogicQuiz
{
	public Transform characterTransform;
	public CharacterPathManager characterPathManager;
	public GameObject clickParent;
	public int locationIndex;
	public PathCurve[] pathCurves = new PathCurve[0];
	public kCameraControl cameraWalk;
	public kCameraControl cameraReaction;
	public kCameraControl cameraForward;
	public kCameraControl cameraReverse;
	public string question;
	public string rotate;
	public string rightObjectId;
	public string[] rightObjectIds;
	public string rightObjectName;
	public bool doRight;
	public bool doWrong;
	/// <summary>
	/// Colliders collected in Awake; only ray hits on these count as answers, and their enabled
	/// state decides whether answers can be clicked.
	/// </summary>
	Collider[] clicks = new Collider[0];
	protected CommonClickHandler commonClickHandler;
	/// <summary>
	/// These two flags pair a requested camera switch with the action OnCameraChanged runs when
	/// that camera becomes current; ChangeCamera sets them and arrival clears them.
	/// </summary>
	bool waitingForReactionPosition;
	bool waitingForWalkPosition;
	/// <summary>
	/// Attribute keys looked up on the XML nodes in DoShowQuestion.
	/// </summary>
	string ATTR_QUESTION = "kerdes";
	string ATTR_RIGHT_OBJECT_ID = "nolang_helyes";
	string ATTR_RIGHT_OBJECT_NAME = "jatek";
	string ATTR_ROTATE = "nolang_rotate";
	/// <summary>
	/// Debounce window for the arrival check; both values at zero means no window is open.
	/// </summary>
	public float destinationReachedCheckStartTime;
	public float destinationReachedCheckEndTime;
	public bool destinationReachedStill;

	public override void DoEnterLogic(bool needReset)
	{
		// locationIndex must be chosen first, since the lines below use it to select the
		// pathCurves entry.
		GetRandomLocation();
		base.DoEnterLogic(needReset);
		if (characterPathManager)
		{
			characterPathManager.pathCurve = pathCurves[locationIndex];
			characterPathManager.moving = false;
			characterPathManager.destinationReached = false;
			characterPathManager.DoIdle();
		}
		SetCharacterPosition();
	}

	public override void DoExitLogic(bool needReset)
	{
		base.DoExitLogic(needReset);
		// Leaving re-enables the click colliders, undoing the disabling done by DoRight or
		// DoWrong.
		SetClicksOcclusion(true);
	}

	/// <summary>
	/// Advancing reloads questions and requests the walk camera; the question itself is shown
	/// later, when UpdateCharacterPathManager detects arrival.
	/// </summary>
	public override void DoContinueLogic()
	{
		isActive = true;
		GetNextLocation();
		DoGetCurrentQuestion();
		ResetWindows();
	}

	public override void DoGetCurrentQuestion()
	{
		base.DoGetCurrentQuestion();
		// Each fetched question re-enables the colliders that answering disabled.
		SetClicksOcclusion(true);
	}

	public override void GetRandomLocation()
	{
		if (kData.language.dataXML != null)
			locationIndex = UnityEngine.Random.Range(0, kData.language.dataXML.children[xmlChildIndex].children.Length);
		else
		{
			Debug.Log("Dörp");
			// -1 makes DoGetQuestions skip loading.
			locationIndex = -1;
		}
	}

	public override void GetNextLocation()
	{
		// Wraps around: with 3 locations, index 2 becomes 3 and then 0.
		locationIndex++;
		if (locationIndex >= kData.language.dataXML.children[xmlChildIndex].children.Length)
			locationIndex = 0;
		ChangeCamera(cameraWalk);
		DoGetQuestions();
	}

	public override void UpdateCharacterPathManager()
	{
		if (characterPathManager)
		{
			// When moving with the destination reached is first seen, a window opens from now to
			// now plus 0.5 seconds. If the condition drops inside the window, both times reset and
			// it restarts. Example: reached at 10.0 gives end 10.5; still reached at 10.52 sets
			// destinationReachedStill.
			if (destinationReachedCheckStartTime > 0 && destinationReachedCheckEndTime > 0)
			{
				if (characterPathManager.moving && characterPathManager.destinationReached)
				{
					if (Time.time > destinationReachedCheckEndTime)
						destinationReachedStill = true;
				}
				else
				{
					destinationReachedCheckStartTime = 0;
					destinationReachedCheckEndTime = 0;
				}
			}
			else
			{
				if (characterPathManager.moving && characterPathManager.destinationReached)
				{
					destinationReachedCheckStartTime = Time.time;
					destinationReachedCheckEndTime = destinationReachedCheckStartTime + 0.5f;
				}
			}

			// SetCharacterPosition leads to SetCharacterPath, which clears moving, so next frame
			// the window times reset and this does not fire again.
			if (destinationReachedStill)
			{
				DoGetCurrentQuestion();
				DoShowQuestion();
				SetCharacterPosition();
				destinationReachedStill = false;
			}
		}
	}

	public override void SetCharacterPosition()
	{
		if (characterTransform && locationIndex < pathCurves.Length)
		{
			if (pathCurves[locationIndex].points.Length > 0)
			{
				// The character jumps to the first point only when farther than two radii; with
				// radius 0.5 that means over 1 unit away. Rotation is copied either way.
				float dist = Vector3.Distance(characterTransform.position, pathCurves[locationIndex].points[0].transform.position);
				if (dist > characterPathManager.characterRadius * 2f)
					characterTransform.position = pathCurves[locationIndex].points[0].transform.position;
				characterTransform.rotation = pathCurves[locationIndex].points[0].transform.rotation;
				SetCharacterPath();
			}
		}
	}

	public override void SetCharacterPath()
	{
		if (characterPathManager)
		{
			// Clears path state and leaves the character stopped until OnCameraChanged restarts it
			// on walk camera arrival.
			characterPathManager.ResetClosestCurveSegmentIndex();
			characterPathManager.moving = false;
			characterPathManager.destinationReached = false;
			characterPathManager.pathCurve = pathCurves[locationIndex];
		}
	}

	public override void DoGetQuestions()
	{
		InitRandomQuestions();
        if (kData.language.dataXML != null && locationIndex > -1)
		{
			// allNodes is the location node and its children are the questions;
			// RandomizeNodeIndexes orders them.
			allNodes = kData.language.dataXML.children[xmlChildIndex].children[locationIndex];
			RandomizeNodeIndexes();
		}
        else
        {
            Debug.LogWarning("(" + GetType() + ") No k.data.language.dataXML ");
            // Returning here leaves gotNodes at its earlier value.
            return;
        }
        if (allNodes.children.Length > 0)
			gotNodes = true;
		else
			Debug.LogWarning("(" + GetType() + ") XML children count is 0 in #" + xmlChildIndex);
	}

	public override void DoShowQuestion()
	{
		StartCoroutine(DoShowQuestion(25));
	}
	public override IEnumerator DoShowQuestion(int shuffle)
	{
		// Polls every half second until a current node exists, yielding so frames keep running.
		while (currentNode == null)
		{
			yield return new WaitForSeconds(0.5f);
			Debug.Log("!currentNode");
			DoGetCurrentQuestion();
		}

		if (windowQuiz && gotNodes && currentNode != null)
		{
			// Question text joins the location-level attribute and then the node-level one; either
			// may be missing.
			question = string.Empty;
			if (allNodes.HasAttribute(ATTR_QUESTION))
				question += allNodes.attributes[ATTR_QUESTION];
			if (currentNode.HasAttribute(ATTR_QUESTION))
				question += currentNode.attributes[ATTR_QUESTION];
			windowQuiz.SetQuestion(question);

			if (currentNode.HasAttribute(ATTR_ROTATE))
				rotate = currentNode.attributes[ATTR_ROTATE];
			if (currentNode.HasAttribute(ATTR_RIGHT_OBJECT_ID))
				rightObjectIds = currentNode.attributes[ATTR_RIGHT_OBJECT_ID].Split(" "[0]);
			if (currentNode.HasAttribute(ATTR_RIGHT_OBJECT_NAME))
				rightObjectName = currentNode.attributes[ATTR_RIGHT_OBJECT_NAME];

			windowQuiz.ClearAnswers();
			DoShowScore();
			if (!windowQuiz.enabled || windowQuiz.GetFadingState() == GUIFadingState.FadingOut)
				windowQuiz.Show();
		}
		if (feedback)
			feedback.PrepareFeedback();

		kCameraControl usedCamera = null;
		// "1" selects reverse, "0" forward; any other value gives null, which switches no camera
		// but can still clear both waiting flags.
		if (rotate == "1")
			usedCamera = cameraReverse;
		else if (rotate == "0")
			usedCamera = cameraForward;
		else
			usedCamera = null;
		ChangeCamera(usedCamera);
	}

	public override void ChangeCamera(kCameraControl usedCamera)
	{
		// When the requested camera is already current nothing changes, including the waiting
		// flags.
		if (usedCamera != k.cameraManager.GetCurrentCamera())
		{
			if (usedCamera)
				cameraLinkManager.SwitchCamera(usedCamera.name);
			if (usedCamera == cameraReaction)
				waitingForReactionPosition = true;
			else
				waitingForReactionPosition = false;
			if (usedCamera == cameraWalk)
				waitingForWalkPosition = true;
			else
				waitingForWalkPosition = false;
		}
	}

	public override void DoStartCurrentQuestion()
	{
		if (allNodes != null && currentNode != null)
			DoShowQuestion();
	}

	public override void OnCameraChanged(object[] @params)
	{	
		// Expected parameter order is from, to, method, flying, fading; only toCamera is used.
		kCameraControl fromCamera = (kCameraControl)@params[0];
		kCameraControl toCamera = (kCameraControl)@params[1];
		CameraChangeMethod method = (CameraChangeMethod)@params[2];
		FlyingStruct flying = (FlyingStruct)@params[3];
		FadingStruct fading = (FadingStruct)@params[4];
		// Feedback starts only when the reaction camera requested by DoRight or DoWrong arrives,
		// using the answerRating set there.
		if (waitingForReactionPosition && toCamera == cameraReaction)
		{
			if (feedback)
				feedback.StartFeedback(answerRating);
			waitingForReactionPosition = false;
		}
		if (waitingForWalkPosition && toCamera == cameraWalk)
		{
			if (characterPathManager)
			{
				// Restarting movement with destinationReached false also restarts the arrival
				// debounce.
				characterPathManager.moving = true;
				characterPathManager.destinationReached = false;
			}
			waitingForWalkPosition = false;
		}
	}

	public override void Awake()
	{
		useLogicQuestionData = false;
		base.Awake();
        cameraLinkManager = (CameraLinkManager)FindObjectOfType(typeof(CameraLinkManager));
		if (characterPathManager)
		{
			characterPathManager.moving = false;
			characterPathManager.destinationReached = false;
		}

		if (clickParent)
		{
			clicks = new Collider[0];
			// GetComponentsInChildren also searches the parent object itself; AddArrays appends
			// one collider per pass.
			Component[] objs = clickParent.GetComponentsInChildren(typeof(Collider));
			for (int i = 0, cnt = objs.Length; i < cnt; i++)
				clicks = (Collider[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Collider), clicks, new Collider[] { (Collider)objs[i] });
		}

		commonClickHandler = new CommonClickHandler(10, 0.025f);
		SetClicksOcclusion(true);
	}

	public override void SetClicksOcclusion(bool _enabled)
	{
		for (int i = 0; i < clicks.Length; i++)
			clicks[i].enabled = _enabled;
	}

	public override void UpdateClickHandler()
	{
		// Clicks are processed only while the quiz window is enabled; Reset runs every such frame,
		// clicked or not.
		if (windowQuiz.enabled)
		{
			commonClickHandler.Update();
			if (commonClickHandler.leftButton.click)
			{
				kCameraControl usedCam = k.cameraManager.GetCurrentCamera();
				RaycastHit[] hits = null;
				// RaycastAll returns unordered hits, so the loop keeps the nearest one among click
				// colliders. Example: a wall at 4 and an answer at 7 selects the answer at 7.
				hits = Physics.RaycastAll(usedCam.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), Mathf.Infinity, usedCam.GetComponent<Camera>().cullingMask);
				float dist = Mathf.Infinity;
				int index = -1;
				for (int hitIndex = 0, hitsCnt = hits.Length; hitIndex < hitsCnt; hitIndex++)
				{
					RaycastHit hit = hits[hitIndex];
					if (hit.collider)
					{
						if (IsColliderInArray(hit.collider, clicks))
						{
							if (hit.distance < dist)
							{
								dist = hit.distance;
								index = hitIndex;
							}
						}
					}
				}
				if (index > -1)
					DoClick(hits[index].collider);
			}
			commonClickHandler.Reset();
		}
	}

	/// <summary>
	/// Linear scan by reference equality.
	/// </summary>
	public override bool IsColliderInArray(Collider collider, Collider[] array)
	{
		for (int i = 0; i < array.Length; i++)
			if (array[i] == collider)
				return true;
		return false;
	}

	public override void DoClick(Collider collider)
	{
		bool foundProperRight = false;
		// Exact, case-sensitive name match against any listed id.
		for (int i = 0; i < rightObjectIds.Length; i++)
			if (rightObjectIds[i] == collider.name)
			{
				foundProperRight = true;
				break;
			}

		if (foundProperRight)
			DoRight();
		else
			DoWrong();
	}

	public override void Start()
	{
		base.Start();
	}

	public override void DoWrong()
	{
		if (isActive)
		{
			// Scoring and the reaction camera request happen only while active; disabling clicks
			// and showing the answer happen regardless.
			logicControl.scores.scoreWrong++;
			answerRating = QuizRating.Wrong;
			ChangeCamera(cameraReaction);
		}
		else
			Debug.LogWarning("DoRight() called on inactive logic");
		if (isActive)
			DoShowScore();
		SetClicksOcclusion(false);
		// Appends the right object name after a blank line.
		windowQuiz.SetQuestion(question + "\n\n" + rightObjectName);
	}

	public override void DoRight()
	{
		if (isActive)
		{
			logicControl.scores.scoreRight++;
			answerRating = QuizRating.Right;
			ChangeCamera(cameraReaction);
		}
		else
			Debug.LogWarning("DoRight() called on inactive logic");
		if (isActive)
			DoShowScore();
		SetClicksOcclusion(false);
		windowQuiz.SetQuestion(question + "\n\n" + rightObjectName);
	}

	public override void Update()
	{
		base.Update();
		if (isActive)
		{
			UpdateCharacterPathManager();
			UpdateClickHandler();
			// Inspector triggers, each consumed in one frame; if both are set, right is handled
			// first.
			if (doRight)
			{
				DoRight();
				doRight = false;
			}
			if (doWrong)
			{
				DoWrong();
				doWrong = false;
			}
			// Looked up by path each frame from the walk camera's name; when found, it follows the
			// walk camera position.
			GameObject temporaryCamTargetParent = GameObject.Find("/Main Service/Temporary/" + cameraWalk.name + "/Temporary Target");
			if (temporaryCamTargetParent)
				temporaryCamTargetParent.transform.position = cameraWalk.transform.position;

			if (waitingForWalkPosition)
			{
				// While waiting for the walk camera, red shows the orbit's desired position and
				// yellow the original camera transform.
				Debug.DrawLine(cameraWalk.transform.position, ((kCameraOrbit)cameraWalk.GetComponent(typeof(kCameraOrbit))).GetDesiredPosition(), Color.red);
				Debug.DrawLine(cameraWalk.transform.position, cameraWalk.GetOriginals().cameraTransform.position, Color.yellow);
			}
		}
	}

	public override void ResetLogic()
	{
		base.ResetLogic();
	}

	public override void ResetData()
	{
		base.ResetData();
	}

	public override void ResetWindows()
	{
		base.ResetWindows();
	}

	public override void OnLanguageChanged()
	{
		base.OnLanguageChanged();
		// Re-shows the question so its text is rebuilt in the new language, only while the window
		// is visible.
		if (isActive && windowQuiz && windowQuiz.enabled)
			DoShowQuestion();
	}
}
