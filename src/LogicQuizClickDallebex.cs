/*
 * Runs a two-stage click quiz: each question starts on a map camera, and a right click there only
 * moves to a randomly picked 3D camera, where a second right click scores. DoShowQuestion waits
 * for currentNode, then fills rightClickObjects either from one delimited attribute or from
 * numbered attributes collected into a single queue entry. Update raycasts each left click from
 * the current camera and checks the nearest hit against rightClickObjects. It also keeps the map
 * renderers' alpha fixed and pulses every flashing object. A wrong answer only re-enables the
 * colliders, so the player can try again.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class LogicQuizClickDallebex : LogicQuizClick
{
	public Renderer terkep;

	public Renderer terkepBg;

	public Renderer jelmagyarazat;

	public kCameraControl cameraMap;

	public kCameraControl camera3D;

	public kCameraControl[] camera3Ds;

	public CameraChangeMethod cameraChangeMethod;

	public FadingMethod cameraFadingMethod;

	public QuestionType questionType;

	public LogicQuizClickDallebex()
	{
		// Starts empty, but the 3D stage picks from it with Random.Range(0, Length), so it needs
		// at least one camera before a map answer is right.
		camera3Ds = new kCameraControl[0];
		cameraChangeMethod = CameraChangeMethod.Switch;
		cameraFadingMethod = FadingMethod.SolidColor;
		questionType = QuestionType.Map;
	}

	public override void ChangeCamera(string to)
	{
		// Does nothing when the target is already current, so returning to the same stage starts
		// no new switch or fade.
		if (to != k.cameraManager.GetCurrentCamera().name)
		{
			if (cameraChangeMethod == CameraChangeMethod.Switch)
			{
				k.cameraManager.Switch(to, cameraFadingMethod);
			}
			else
			{
				k.cameraManager.Match(to);
			}
		}
	}

	public override void DoEnterLogic(bool needReset)
	{
		base.DoEnterLogic(needReset);
		// Entering and continuing both reset to the map stage, so every run begins with the map
		// question.
		ChangeQuestionType(QuestionType.Map);
	}

	public override void DoExitLogic(bool needReset)
	{
		base.DoExitLogic(needReset);
	}

	public override void DoContinueLogic()
	{
		base.DoContinueLogic();
		ChangeQuestionType(QuestionType.Map);
	}

	public override void DoGetCurrentQuestion()
	{
		base.DoGetCurrentQuestion();
	}

	public override void DoStartCurrentQuestion()
	{
		base.DoStartCurrentQuestion();
	}

	public override void Awake()
	{
		base.Awake();
	}

	public override void Start()
	{
		base.Start();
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

	public override void ResetWindowQuiz()
	{
		base.ResetWindowQuiz();
	}

	public override void DoRight()
	{
		if (isActive)
		{
			// Only the 3D stage scores. For example, the first right click on the map switches
			// cameras with scoreRight unchanged, and the next right click in 3D adds 1.
			if (questionType == QuestionType.ThreeDimensional)
			{
				// Turns colliders off so that more clicks during feedback can't score again; the
				// DoWrong overloads turn them back on.
				SetCollidersEnabled(false);
				logicControl.scores.scoreRight += 1;
				answerRating = QuizRating.Right;
				if (feedback != null)
				{
					feedback.StartFeedback(answerRating);
				}
				DoShowScore();
			}
			else
			{
				ChangeQuestionType(QuestionType.ThreeDimensional);
			}
		}
		else
		{
			UnityEngine.Debug.LogWarning("DoRight() called on inactive logic");
		}
	}

	public override void OnFeedbackDone()
	{
		if (isActive)
		{
			DoWhatNext();
		}
		else
		{
			UnityEngine.Debug.LogWarning("OnFeedbackDone() called on inactive logic");
		}
	}

	public override void ChangeQuestionType(QuestionType _questionType)
	{
		questionType = _questionType;
		if (questionType == QuestionType.ThreeDimensional)
		{
			// The int overload of Random.Range leaves out its maximum, so with 3 cameras the index
			// is 0, 1 or 2.
			camera3D = camera3Ds[UnityEngine.Random.Range(0, camera3Ds.Length)];
			ChangeCamera(camera3D.name);
			// The WindowQuizDallebex button is shown only in the 3D stage and hidden again on the
			// map.
			if ((WindowQuizDallebex)windowQuiz.gameObject.GetComponent(typeof(WindowQuizDallebex)) != null)
			{
				((WindowQuizDallebex)windowQuiz.gameObject.GetComponent(typeof(WindowQuizDallebex))).SetButtonVisibility(true);
			}
		}
		else if (questionType == QuestionType.Map)
		{
			// Clears the previous answer's feedback when going back to the map stage.
			ResetFeedback();
			ChangeCamera(cameraMap.name);
			if ((WindowQuizDallebex)windowQuiz.gameObject.GetComponent(typeof(WindowQuizDallebex)) != null)
			{
				((WindowQuizDallebex)windowQuiz.gameObject.GetComponent(typeof(WindowQuizDallebex))).SetButtonVisibility(false);
			}
		}
	}

	public override void DoRight(LogicQuizClickObjectData[] rightClickObjects)
	{
		// Both overloads pass through DoRight() so the stage rules apply before the flash.
		DoRight();
		FlashRight(rightClickObjects);
	}

	public override void DoRight(int clickObjectRight)
	{
		DoRight();
		FlashObject(clickObjects[clickObjectRight], rightColor, clickObjectRight);
	}

	public override void FlashRight(LogicQuizClickObjectData[] rightClickObjects)
	{
		int index = 0;
		while (index < rightClickObjects.Length)
		{
			// Skips entries without a collider, such as the queue entry that DoShowQuestion
			// builds.
			if (rightClickObjects[index].click != null)
			{
				FlashObject(rightClickObjects[index], rightColor, GetClickObjectIndexByCollider(rightClickObjects[index].click));
			}
			index++;
		}
	}

	public override void Update()
	{
		if (!dataLoaded && kData.language.dataXML != null)
		{
			dataLoaded = true;
		}
		// With no feedback object, a rating other than Pending moves on through DoWhatNext from
		// here instead of from OnFeedbackDone.
		if (feedback == null && answerRating != QuizRating.Pending)
		{
			DoWhatNext();
		}
		if (UnityEngine.Application.isPlaying)
		{
			if (isActive)
			{
				// On every active frame, terkep and terkepBg are made fully opaque and
				// jelmagyarazat fully transparent, whatever other code set.
				if (terkep != null && terkep.material != null)
				{
					Color terkepColor = terkep.material.color;
					terkepColor.a = 1f;
					terkep.material.color = terkepColor;
				}
				if (terkepBg != null && terkepBg.material != null)
				{
					Color terkepBgColor = terkepBg.material.color;
					terkepBgColor.a = 1f;
					terkepBg.material.color = terkepBgColor;
				}
				if (jelmagyarazat != null && jelmagyarazat.material != null)
				{
					Color jelmagyarazatColor = jelmagyarazat.material.color;
					jelmagyarazatColor.a = 0f;
					jelmagyarazat.material.color = jelmagyarazatColor;
				}
				commonClickHandler.Update();
				if (commonClickHandler.leftButton.click)
				{
					kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();
					RaycastHit[] hits = null;
					// Uses the current camera's culling mask, so only layers that camera draws can
					// be hit.
					hits = Physics.RaycastAll(currentCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), float.PositiveInfinity, currentCamera.GetComponent<Camera>().cullingMask);
					float nearestDistance = float.PositiveInfinity;
					int nearestIndex = -1;
					int i = 0;
					for (int j = hits.Length; i < j; i++)
					{
						RaycastHit raycastHit = hits[i];
						// RaycastAll hits come in no set order, so the loop keeps the smallest
						// distance; on a tie the strict comparison keeps the earlier hit.
						if (raycastHit.collider != null && !(raycastHit.distance >= nearestDistance))
						{
							nearestDistance = raycastHit.distance;
							nearestIndex = i;
						}
					}
					// nearestIndex stays -1 when nothing was hit, and an empty rightClickObjects
					// leaves nothing to match.
					if (nearestIndex > -1 && rightClickObjects.Length > 0)
					{
						int clickObjectIndexByCollider = GetClickObjectIndexByCollider(hits[nearestIndex].collider);
						if (clickObjectIndexByCollider > -1)
						{
							LogicQuizClickObjectData logicQuizClickObjectData = clickObjects[clickObjectIndexByCollider];
							// A click on a known object that isn't right calls no DoWrong here;
							// only the question text is refreshed below.
							if (IsClickObjectInArray(logicQuizClickObjectData, rightClickObjects))
							{
								DoRight(rightClickObjects);
							}
							windowQuiz.SetQuestion(((!verticalSpace) ? string.Empty : "\n") + GetQuestion(allNodes, currentNode, true) + ((!verticalSpace) ? string.Empty : "\n"));
						}
					}
				}
				commonClickHandler.Reset();
				int flashIndex = 0;
				while (flashIndex < flashingIndexes.Length)
				{
					// PingPong(Time.time, 0.8) runs between 0 and 0.8, so a runs between 0.1 and
					// 0.9. At Time.time 1.0, PingPong gives 0.6 and a is 0.7, mostly the original
					// colour.
					float a = Mathf.PingPong(Time.time, 0.8f) + 0.1f;
					LogicQuizClickObjectData flashingObject = clickObjects[flashingIndexes[flashIndex]];
					int objectIndex = 0;
					while (objectIndex < flashingObject.objects.Length)
					{
						Material[] materials = flashingObject.objects[objectIndex].GetComponent<Renderer>().materials;
						int materialIndex = 0;
						while (materialIndex < materials.Length)
						{
							// Colours are written only when the stored original colours match the
							// renderer's current material count, so the per-material indexes line
							// up.
							if (flashingObject.originalObjectColors[objectIndex].materialColor.Length == materials.Length)
							{
								materials[materialIndex].color = Color.Lerp(flashingObject.flashObjectColor, flashingObject.originalObjectColors[objectIndex].materialColor[materialIndex], a);
							}
							materialIndex++;
						}
						objectIndex++;
					}
					flashIndex++;
				}
			}
		}
		else if (edit.createReferences)
		{
			// Outside play mode, setting edit.createReferences runs CreateReferences once and then
			// clears the flag.
			CreateReferences();
			edit.createReferences = false;
		}
	}

	public override IEnumerator DoShowQuestion(int shuffle)
	{
		// Polls every half second until a current node exists.
		while (RuntimeServices.EqualityOperator(currentNode, null))
		{
			yield return new WaitForSeconds(0.5f);
            UnityEngine.Debug.Log("!currentNode");
		}
		if (windowQuiz != null && gotNodes && currentNode != null)
		{
			string buttonLabel = string.Empty;
			if (allNodes.HasAttribute("segitseg"))
			{
				// The segitseg attribute of allNodes becomes the label of the window's button.
				buttonLabel = allNodes.attributes["segitseg"];
				if ((WindowQuizDallebex)windowQuiz.gameObject.GetComponent(typeof(WindowQuizDallebex)) != null)
				{
					((WindowQuizDallebex)windowQuiz.gameObject.GetComponent(typeof(WindowQuizDallebex))).SetButtonLabel(buttonLabel);
				}
			}
			windowQuiz.SetQuestion(((!verticalSpace) ? string.Empty : "\n") + GetQuestion(allNodes, currentNode) + ((!verticalSpace) ? string.Empty : "\n"));
			// Rebuilt from scratch for each question.
			rightClickObjects = new LogicQuizClickObjectData[0];
			if (currentNode.HasAttribute(clickAttributeName))
			{
				string clickName = currentNode.attributes[clickAttributeName];
				// Only the first character of the delimiter splits. For example, "a;b" with ';'
				// gives {"a","b"}, and every click object whose collider is named a or b counts as
				// right.
				string[] clickNameFields = clickName.Split(new char[] { clickAttributeNameDelimiter[0] });
				int clickObjectIndex = 0;
				while (clickObjectIndex < clickObjects.Length)
				{
					LogicQuizClickObjectData logicQuizClickObjectData = clickObjects[clickObjectIndex];
					if (logicQuizClickObjectData != null && logicQuizClickObjectData.click != null && IsStringInArray(logicQuizClickObjectData.click.name, clickNameFields))
					{
						rightClickObjects = (LogicQuizClickObjectData[])RuntimeServices.AddArrays(typeof(LogicQuizClickObjectData), rightClickObjects, new LogicQuizClickObjectData[1]
						{
							logicQuizClickObjectData
						});
					}
					clickObjectIndex++;
				}
			}
			else
			{
				// Without the plain attribute, numbered attributes (name+"1", name+"2", … up to
				// 99) are read until the first missing one. Each adds a queue index listing the
				// matching click-object indexes, so click1="a" and click2="b;c" give [{a}, {b, c}]
				// in one entry that has no collider.
				LogicQuizClickObjectData queueClickObject = new LogicQuizClickObjectData();
				queueClickObject.queue = true;
				for (int i = 1; i < 100; i++)
				{
					if (!currentNode.HasAttribute(clickAttributeName + i))
					{
						break;
					}
					string queuedClickName = currentNode.attributes[clickAttributeName + i];
					string[] queuedClickNameFields = queuedClickName.Split(new char[] { clickAttributeNameDelimiter[0] });
					queueClickObject.queueIndexes = (LogicQuizClickObjectQueueIndexData[])RuntimeServices.AddArrays(typeof(LogicQuizClickObjectQueueIndexData), queueClickObject.queueIndexes, new LogicQuizClickObjectQueueIndexData[1]
					{
						new LogicQuizClickObjectQueueIndexData()
					});
					int j = 0;
					while (j < clickObjects.Length)
					{
						if (clickObjects[j].click != null && IsStringInArray(clickObjects[j].click.name, queuedClickNameFields))
						{
							queueClickObject.queueIndexes[queueClickObject.queueIndexes.Length - 1].list = (int[])RuntimeServices.AddArrays(typeof(int), queueClickObject.queueIndexes[queueClickObject.queueIndexes.Length - 1].list, new int[1]
							{
								j
							});
						}
						j++;
					}
				}
				rightClickObjects = (LogicQuizClickObjectData[])RuntimeServices.AddArrays(typeof(LogicQuizClickObjectData), rightClickObjects, new LogicQuizClickObjectData[1]
				{
					queueClickObject
				});
			}
			DoShowScore();
			// Shows the window only if it is hidden or fading out, so a visible window isn't
			// restarted.
			if (!windowQuiz.enabled || windowQuiz.GetFadingState() == GUIFadingState.FadingOut)
			{
				windowQuiz.Show();
			}
		}

		// Feedback is prepared even when the window was missing or the nodes were not loaded.
		if (feedback != null)
		{
			feedback.PrepareFeedback();
		}
	}

	public override void DoWrong()
	{
		// All wrong-answer overloads only re-enable colliders; no score or flash is applied.
		SetCollidersEnabled(true);
	}

	public override void DoWrong(LogicQuizClickObjectData[] rightClickObjects, LogicQuizClickObjectData wrongClickObject)
	{
		SetCollidersEnabled(true);
	}

	public override void DoWrong(int clickObjectRight, int clickObjectWrong)
	{
		SetCollidersEnabled(true);
	}
}
