/*
 * Runs a click quiz in which the player answers by clicking scene objects hit by a ray from the
 * current camera. DoShowQuestion reads the current node's object attribute to fill
 * rightClickObjects: either with every matching object, or with one queue entry that lists ordered
 * steps from numbered attributes. Update then judges each click through
 * GetClickObjectIndexByCollider, which also sets the shared rightClicked flag that Update reads
 * just after. Update also pulses the colours of flashing objects and, outside play mode, builds
 * references on request.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

/// <summary>
/// ExecuteInEditMode makes Update run in the editor too, which is why it splits on
/// Application.isPlaying.
/// </summary>
[Serializable][ExecuteInEditMode]
public class LogicQuizClickHaszonallatok : LogicQuizClick
{
	public string objectAttributeName;

	public string objectAttributeNameDelimiter;

	public ColliderSounds[] sounds;

	/// <summary>
	/// Set only by GetClickObjectIndexByCollider and read right after a call to it, so each call
	/// overwrites the previous result.
	/// </summary>
	private bool rightClicked;

	public LogicQuizClickHaszonallatok()
	{
		objectAttributeName = "nolang_obj";
		objectAttributeNameDelimiter = ";";
		sounds = new ColliderSounds[0];
	}

	public override void DoContinueLogic()
	{
		base.DoContinueLogic();
		// While the camera manager is still fading or flying to the main camera, the move is
		// redone so the view lands on it.
		if ((bool)mainCamera && mainCamera == k.cameraManager.GetCurrentCamera() && (k.cameraManager.IsFading() || k.cameraManager.IsFlying()))
		{
			if ((bool)cameraLinkManager)
			{
				cameraLinkManager.SwitchCamera(mainCamera.name);
			}
			else
			{
				k.cameraManager.Match(mainCamera.name);
			}
		}
	}

	public override void DoEnterLogic(bool needReset)
	{
		base.DoEnterLogic(needReset);
		if (!(!mainCamera) && !(mainCamera != k.cameraManager.GetCurrentCamera()) && k.cameraManager.IsFlying())
		{
			if ((bool)cameraLinkManager)
			{
				cameraLinkManager.SwitchCamera(mainCamera.name);
			}
			else
			{
				k.cameraManager.Match(mainCamera.name);
			}
		}
	}

	public override IEnumerator DoShowQuestion(int shuffle)
	{
		int i = default(int);
		int j = default(int);
		// Polls every half second until a node is set, so the question is never built from a null
		// node.
		while (RuntimeServices.EqualityOperator(currentNode, null))
		{
			yield return new WaitForSeconds(0.5f);
			UnityEngine.Debug.Log("!currentNode");
		}
		if ((bool)windowQuiz && gotNodes && currentNode != null)
		{
			windowQuiz.SetQuestion(((!verticalSpace) ? string.Empty : "\n") + GetQuestion(allNodes, currentNode) + ((!verticalSpace) ? string.Empty : "\n"));
			rightClickObjects = new LogicQuizClickObjectData[0];
			if (currentNode.HasAttribute(objectAttributeName))
			{
				string clickName = currentNode.attributes[objectAttributeName];
				// Only the first character of the delimiter is used, so a longer delimiter splits
				// on its first character alone.
				string[] clickNameFields = clickName.Split(objectAttributeNameDelimiter[0]);
				for (i = 0; i < clickObjects.Length; i++)
				{
					if (clickObjects[i] != null && (bool)clickObjects[i].@object && IsStringInArray(clickObjects[i].@object.name, clickNameFields))
					{
						rightClickObjects = (LogicQuizClickObjectData[])RuntimeServices.AddArrays(typeof(LogicQuizClickObjectData), rightClickObjects, new LogicQuizClickObjectData[] { clickObjects[i] });
					}
				}
			}
			else
			{
				LogicQuizClickObjectData queueClickObject = new LogicQuizClickObjectData();
				queueClickObject.queue = true;
				// Ordered steps come from numbered attributes, "nolang_obj1", "nolang_obj2" and so
				// on by default, and stop at the first missing number, so a gap ends the list.
				for (i = 1; i < 100; i++)
				{
					if (!currentNode.HasAttribute(objectAttributeName + i))
					{
						break;
					}
					string queuedClickName = currentNode.attributes[objectAttributeName + i];
					string[] queuedClickNameFields = queuedClickName.Split(objectAttributeNameDelimiter[0]);
					// A step is appended before its objects are matched, so a step that matches no
					// object stays empty and Update skips it as if done.
					queueClickObject.queueIndexes = (LogicQuizClickObjectQueueIndexData[])RuntimeServices.AddArrays(typeof(LogicQuizClickObjectQueueIndexData), queueClickObject.queueIndexes, new LogicQuizClickObjectQueueIndexData[] { new LogicQuizClickObjectQueueIndexData() });
					for (j = 0; j < clickObjects.Length; j++)
					{
						if ((bool)clickObjects[j].@object && IsStringInArray(clickObjects[j].@object.name, queuedClickNameFields))
						{
							LogicQuizClickObjectQueueIndexData queueIndex = queueClickObject.queueIndexes[queueClickObject.queueIndexes.Length - 1];
							queueIndex.list = (int[])RuntimeServices.AddArrays(typeof(int), queueIndex.list, new int[] { j });
						}
					}
				}
				// In this branch rightClickObjects holds exactly one entry, the queue; that entry
				// sets no click or object here.
				rightClickObjects = (LogicQuizClickObjectData[])RuntimeServices.AddArrays(typeof(LogicQuizClickObjectData), rightClickObjects, new LogicQuizClickObjectData[] { queueClickObject });
			}
			DoShowScore();
			if (!windowQuiz.enabled || windowQuiz.GetFadingState() == GUIFadingState.FadingOut)
			{
				windowQuiz.Show();
			}
		}
		if ((bool)feedback)
		{
			feedback.PrepareFeedback();
		}
	}

	/// <summary>
	/// Example: if entries 2 and 5 share the collider and only entry 2 holds the object, it returns
	/// 2 with rightClicked true; if neither holds it, it returns 5 with rightClicked false; with no
	/// match it returns -1.
	/// </summary>
	public override int GetClickObjectIndexByCollider(Collider collider, GameObject @object)
	{
		int i = default(int);
		int rightIndex = -1;
		int lastIndex = -1;
		rightClicked = false;
		for (i = 0; i < clickObjects.Length; i++)
		{
			if (clickObjects[i].click != collider)
			{
				continue;
			}
			if (clickObjects[i].@object == @object)
			{
				rightClicked = true;
				rightIndex = i;
			}
			lastIndex = i;
		}
		return (!rightClicked) ? lastIndex : rightIndex;
	}

	public override void FlashRight(LogicQuizClickObjectData[] rightClickObjects)
	{
		for (int i = 0; i < rightClickObjects.Length; i++)
		{
			if ((bool)rightClickObjects[i].click)
			{
				// This lookup also resets rightClicked as a side effect.
				FlashObject(rightClickObjects[i], rightColor, GetClickObjectIndexByCollider(rightClickObjects[i].click, rightClickObjects[i].@object));
			}
		}
	}

	public override void PlayRightSound(LogicQuizClickObjectData rightClickObject)
	{
		for (int i = 0; i < sounds.Length; i++)
		{
			// Every sound bound to the same collider plays, so several can sound at once.
			if (sounds[i].click == rightClickObject.click)
			{
				sounds[i].sound.Play();
			}
		}
	}

	public override void Update()
	{
		if (Application.isPlaying)
		{
			if (!dataLoaded && kData.language.dataXML != null)
			{
				dataLoaded = true;
			}
			if (!feedback && answerRating != QuizRating.Pending)
			{
				DoWhatNext();
			}
			int i = default(int);
			int j = default(int);
			int m = default(int);
			// An inactive quiz neither takes clicks nor pulses flashing objects.
			if (!isActive)
			{
				return;
			}
			commonClickHandler.Update();
			if (commonClickHandler.leftButton.click)
			{
				kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();
				RaycastHit[] allHits = null;
				// Hits are limited to the current camera's culling mask; the nearest hit with a
				// collider is chosen below.
				allHits = Physics.RaycastAll(currentCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), float.PositiveInfinity, currentCamera.GetComponent<Camera>().cullingMask);
				float nearestDistance = float.PositiveInfinity;
				int nearestIndex = -1;
				for (i = 0; i < allHits.Length; i++)
				{
					RaycastHit raycastHit = allHits[i];
					if (!(raycastHit.collider == null) && !(raycastHit.distance >= nearestDistance))
					{
						nearestDistance = raycastHit.distance;
						nearestIndex = i;
					}
				}
				if (nearestIndex > -1 && rightClickObjects.Length > 0)
				{
					// Only the first right object is passed, so for a single-answer question a
					// click counts as right only when its collider belongs to an entry whose
					// object equals rightClickObjects[0].object. An ordered answer's queue entry
					// has no object: the clicked entry of the first step not yet done is passed.
					GameObject rightObject = rightClickObjects[0].@object;
					int queueStep = -1;
					if (rightClickObjects[0].queue)
					{
						// The first step whose list is still non-empty is the current one, since
						// steps already done are emptied.
						for (i = 0; i < rightClickObjects[0].queueIndexes.Length && queueStep < 0; i++)
						{
							if (rightClickObjects[0].queueIndexes[i].list.Length > 0)
							{
								queueStep = i;
							}
						}
						for (j = 0; queueStep > -1 && j < rightClickObjects[0].queueIndexes[queueStep].list.Length; j++)
						{
							// If the hit collider belongs to none of the step's entries,
							// rightObject stays the queue entry's own object, so the click is
							// judged wrong.
							if (clickObjects[rightClickObjects[0].queueIndexes[queueStep].list[j]].click == allHits[nearestIndex].collider)
							{
								rightObject = clickObjects[rightClickObjects[0].queueIndexes[queueStep].list[j]].@object;
							}
						}
					}
					int clickObjectIndexByCollider = GetClickObjectIndexByCollider(allHits[nearestIndex].collider, rightObject);
					if (clickObjectIndexByCollider > -1 && rightClicked && queueStep > -1 && queueStep < rightClickObjects[0].queueIndexes.Length - 1)
					{
						// A step before the last: its object flashes right and stops taking clicks,
						// and the step is cleared so the next click is judged against the next one.
						FlashObject(clickObjects[clickObjectIndexByCollider], rightColor, clickObjectIndexByCollider);
						clickObjects[clickObjectIndexByCollider].click.enabled = false;
						rightClickObjects[0].queueIndexes[queueStep].list = new int[0];
					}
					else if (clickObjectIndexByCollider > -1)
					{
						if (rightClicked)
						{
							DoRight(rightClickObjects);
							PlayRightSound(rightClickObjects[0]);
							if (rightClickObjects[0] != null && (bool)rightClickObjects[0].camera)
							{
								// The camera switch runs as a coroutine after cameraSwitchDelay,
								// whether the answer was right or wrong.
								base.StartCoroutine(DoSwitchCamera(rightClickObjects[0].camera.name, base.cameraSwitchDelay));
							}
						}
						else
						{
							DoWrong(rightClickObjects, clickObjects[clickObjectIndexByCollider]);
							if (rightClickObjects[0] != null && (bool)rightClickObjects[0].camera)
							{
								base.StartCoroutine(DoSwitchCamera(rightClickObjects[0].camera.name, base.cameraSwitchDelay));
							}
						}
						windowQuiz.SetQuestion(((!verticalSpace) ? string.Empty : "\n") + GetQuestion(allNodes, currentNode, true) + ((!verticalSpace) ? string.Empty : "\n"));
						// Disabling colliders stops further answers until the next question is
						// shown.
						SetCollidersEnabled(false);
					}
				}
			}
			// Clears the click state every active frame, whether or not a click was handled.
			commonClickHandler.Reset();
			for (i = 0; i < flashingIndexes.Length; i++)
			{
				// t swings between 0.1 and 0.9; for example at Time.time 1.0, PingPong gives 0.6,
				// so t is 0.7 and the colour sits 70% of the way from flash colour to original.
				float t = Mathf.PingPong(Time.time, 0.8f) + 0.1f;
				for (j = 0; j < clickObjects[flashingIndexes[i]].objects.Length; j++)
				{
					for (m = 0; m < clickObjects[flashingIndexes[i]].objects[j].GetComponent<Renderer>().materials.Length; m++)
					{
						// Materials are tinted only when the stored colours count matches the
						// renderer's current material count, so a changed material set is left
						// alone.
						if (clickObjects[flashingIndexes[i]].originalObjectColors[j].materialColor.Length == clickObjects[flashingIndexes[i]].objects[j].GetComponent<Renderer>().materials.Length)
						{
							clickObjects[flashingIndexes[i]].objects[j].GetComponent<Renderer>().materials[m].color = Color.Lerp(clickObjects[flashingIndexes[i]].flashObjectColor, clickObjects[flashingIndexes[i]].originalObjectColors[j].materialColor[m], t);
						}
					}
				}
			}
		}
		else if (edit.createReferences)
		{
			CreateReferences();
			// Cleared after one call so references are built once per request.
			edit.createReferences = false;
		}
	}

	public override void Main()
	{
	}
}
