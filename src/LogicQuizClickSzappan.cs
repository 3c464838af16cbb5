/*
 * Runs a click quiz in which the clickable objects stay hidden until flashed. FlashObject records
 * an object's index in flashingIndexes, shows its renderer and tints the material instances whose
 * names match that object's entry in clickObjectsMaterials. During play, Update raycasts a left
 * click and judges the nearest hit against rightClickObjects, either as an ordered queue of groups
 * or as a plain set, and then pulses every flashing object's color each frame. ResetObjects hides
 * the flashed objects, restores their original colors, re-enables the colliders and empties
 * flashingIndexes.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class LogicQuizClickSzappan : LogicQuizClick
{
	/// <summary>
	/// Read by the same index as clickObjects, so entry k lists the source materials whose runtime
	/// instances on click object k get tinted.
	/// </summary>
	public LogicQuizClickMaterials[] clickObjectsMaterials;

	public LogicQuizClickSzappan()
	{
		// Starts empty so that loops over it see zero length until it is configured.
		clickObjectsMaterials = new LogicQuizClickMaterials[0];
	}

	public override void DoEnterLogic(bool needReset)
	{
		base.DoEnterLogic(needReset);
	}

	public override void DoExitLogic(bool needReset)
	{
		base.DoExitLogic(needReset);
	}

	public override void DoContinueLogic()
	{
		base.DoContinueLogic();
	}

	public override void DoGetCurrentQuestion()
	{
		base.DoGetCurrentQuestion();
	}

	public override void DoStartCurrentQuestion()
	{
		base.DoStartCurrentQuestion();
	}

	/// <summary>
	/// Re-shows every object that is already flashing, then flashes each right answer that has a
	/// click collider in rightColor. Entries without a collider are skipped.
	/// </summary>
	public override void FlashRight(LogicQuizClickObjectData[] rightClickObjects)
	{
		int i = default(int);
		i = 0;
		while (i < flashingIndexes.Length)
		{
			clickObjects[flashingIndexes[i]].@object.GetComponent<Renderer>().enabled = true;
			i++;
		}
		i = 0;
		while (i < rightClickObjects.Length)
		{
			if (rightClickObjects[i].click)
			{
				FlashObject(rightClickObjects[i], rightColor, GetClickObjectIndexByCollider(rightClickObjects[i].click));
			}
			i++;
		}
	}

	public override void FlashObject(LogicQuizClickObjectData clickObject, Color color, int clickObjectIndex)
	{
		int i = default(int);
		int objectIndex = default(int);
		int materialIndex = default(int);
		clickObject.flashObjectColor = color;
		// Duplicates are not filtered, so flashing the same object twice stores its index twice.
		flashingIndexes = (int[])RuntimeServices.AddArrays(typeof(int), flashingIndexes, new int[1] { clickObjectIndex });
		i = 0;
		while (i < flashingIndexes.Length)
		{
			clickObjects[flashingIndexes[i]].@object.GetComponent<Renderer>().enabled = true;
			i++;
		}
		objectIndex = 0;
		while (objectIndex < clickObjects.Length)
		{
			// Tints every click object equal to the given one, not only the one at
			// clickObjectIndex.
			if (RuntimeServices.EqualityOperator(clickObjects[objectIndex], clickObject))
			{
				i = 0;
				while (i < clickObjectsMaterials[objectIndex].materials.Length)
				{
					if ((bool)clickObjectsMaterials[objectIndex].materials[i])
					{
						materialIndex = 0;
						while (materialIndex < clickObjects[objectIndex].@object.GetComponent<Renderer>().materials.Length)
						{
							// Renderer.materials returns instanced copies whose names carry an
							// appended " (Instance)", so a source material named "Red" matches an
							// instance named "Red (Instance)".
							if (clickObjects[objectIndex].@object.GetComponent<Renderer>().materials[materialIndex].name == RuntimeServices.op_Addition(clickObjectsMaterials[objectIndex].materials[i].name, " (Instance)"))
							{
								clickObjects[objectIndex].@object.GetComponent<Renderer>().materials[materialIndex].color = color;
							}
							materialIndex++;
						}
					}
					i++;
				}
			}
			objectIndex++;
		}
	}

	public override void ResetObjects()
	{
		int i = default(int);
		int j = default(int);
		i = 0;
		// Hides the flashed objects first, while flashingIndexes still holds their indexes. The
		// list is emptied at the end of this method.
		while (i < flashingIndexes.Length)
		{
			clickObjects[flashingIndexes[i]].@object.GetComponent<Renderer>().enabled = false;
			i++;
		}
		i = 0;
		while (i < clickObjects.Length)
		{
			if (clickObjects[i] != null && (bool)clickObjects[i].@object)
			{
				j = 0;
				while (j < clickObjects[i].objects.Length)
				{
					// Colors are restored by position, so originalObjectColors must line up with
					// objects.
					SetMaterialColor(clickObjects[i].objects[j].GetComponent<Renderer>(), clickObjects[i].originalObjectColors[j]);
					j++;
				}
			}
			i++;
		}
		SetCollidersEnabled(true);
		flashingIndexes = new int[0];
	}

	public override void Awake()
	{
		base.Awake();
		int i = default(int);
		i = 0;
		while (i < clickObjects.Length)
		{
			// Every click object starts hidden and becomes visible only when it is flashed.
			clickObjects[i].@object.GetComponent<Renderer>().enabled = false;
			i++;
		}
	}

	public override void Start()
	{
		base.Start();
	}

	public override void Update()
	{
		// Outside play mode, the only work is creating references, and only while the edit flag
		// requests it.
		if (Application.isPlaying)
		{
			base.Update();
			int i = default(int);
			int j = default(int);
			int materialIndex = default(int);
			int sourceIndex = default(int);
			if (!isActive)
			{
				return;
			}
			commonClickHandler.Update();
			if (commonClickHandler.leftButton.click)
			{
				kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();
				RaycastHit[] hits = null;
				hits = Physics.RaycastAll(currentCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), float.PositiveInfinity, currentCamera.GetComponent<Camera>().cullingMask);
				float closestDistance = float.PositiveInfinity;
				int closestIndex = -1;
				i = 0;
				while (i < hits.Length)
				{
					RaycastHit raycastHit = hits[i];
					// Only a strictly smaller distance replaces the current best, so ties keep the
					// earlier hit. For example, distances 5, 3, 3 give closestIndex 1.
					if ((bool)raycastHit.collider && !(raycastHit.distance >= closestDistance))
					{
						closestDistance = raycastHit.distance;
						closestIndex = i;
					}
					i++;
				}
				if (closestIndex > -1 && rightClickObjects.Length > 0)
				{
					int clickedIndex = GetClickObjectIndexByCollider(hits[closestIndex].collider);
					if (clickedIndex > -1)
					{
						LogicQuizClickObjectData clickedObject = clickObjects[clickedIndex];
						// Queue mode applies when there is a single right answer with queue set.
						// Its queueIndexes lists groups that must be clicked in order.
						if (rightClickObjects.Length == 1 && rightClickObjects[0].queue)
						{
							LogicQuizClickObjectData queueObject = rightClickObjects[0];
							int queueIndex = 0;
							i = 0;
							LogicQuizClickObjectData[] queueObjects = null;
							for (; i < queueObject.queueIndexes.Length; i++)
							{
								// Groups that were already answered are empty, so the first
								// non-empty group is the current step. For example, with groups
								// [], [4,7], [2], clicking 4 flashes 4 and 7, disables their
								// colliders and empties that group, and clicking 2 next completes
								// the question.
								if (queueObject.queueIndexes[i].list.Length <= 0)
								{
									continue;
								}
								queueIndex = i;
								queueObjects = new LogicQuizClickObjectData[0];
								j = 0;
								while (j < queueObject.queueIndexes[queueIndex].list.Length)
								{
									queueObjects = (LogicQuizClickObjectData[])RuntimeServices.AddArrays(typeof(LogicQuizClickObjectData), queueObjects, new LogicQuizClickObjectData[1] { clickObjects[queueObject.queueIndexes[queueIndex].list[j]] });
									j++;
								}
								if (IsClickObjectInArray(clickedObject, queueObjects))
								{
									// A correct click on the last group completes the question as
									// right and locks all colliders.
									if (i == queueObject.queueIndexes.Length - 1)
									{
										j = 0;
										while (j < queueObjects.Length)
										{
											FlashObject(queueObjects[j], rightColor, GetClickObjectIndexByCollider(queueObjects[j].click));
											j++;
										}
										DoRight();
										SetCollidersEnabled(false);
									}
									else
									{
										j = 0;
										while (j < queueObjects.Length)
										{
											FlashObject(queueObjects[j], rightColor, GetClickObjectIndexByCollider(queueObjects[j].click));
											queueObjects[j].click.enabled = false;
											j++;
										}
										// Emptying the list marks this step done, so the next
										// click is checked against the following group.
										queueObject.queueIndexes[queueIndex].list = new int[0];
									}
									break;
								}
								// A wrong click shows the expected group in rightColor and the
								// clicked object in wrongColor, then ends the question.
								j = 0;
								while (j < queueObjects.Length)
								{
									FlashObject(queueObjects[j], rightColor, GetClickObjectIndexByCollider(queueObjects[j].click));
									j++;
								}
								FlashObject(clickedObject, wrongColor, clickedIndex);
								DoWrong();
								SetCollidersEnabled(false);
								break;
							}
							// Holds the 1-based numbers 1 through queueIndex+1, so a queueIndex of
							// 1 gives [1, 2]. queueIndex stays 0 if every group was already empty.
							int[] answeredQueues = new int[0];
							i = 0;
							while (i <= queueIndex)
							{
								answeredQueues = (int[])RuntimeServices.AddArrays(typeof(int), answeredQueues, new int[1] { i + 1 });
								i++;
							}
							windowQuiz.SetQuestion(GetQuestion(allNodes, currentNode, true, answeredQueues));
						}
						else
						{
							// In plain mode, clicking any of the right objects counts as right.
							if (IsClickObjectInArray(clickedObject, rightClickObjects))
							{
								DoRight(rightClickObjects);
							}
							else
							{
								DoWrong(rightClickObjects, clickedObject);
								// On a wrong answer, switches to the camera of the first right
								// object after cameraSwitchDelay.
								if (rightClickObjects[0] != null && (bool)rightClickObjects[0].camera)
								{
									StartCoroutine(DoSwitchCamera(rightClickObjects[0].camera.name, cameraSwitchDelay));
								}
							}
							windowQuiz.SetQuestion(GetQuestion(allNodes, currentNode, true));
							SetCollidersEnabled(false);
						}
					}
				}
			}
			// Click state is reset on every active frame, whether or not a click happened.
			commonClickHandler.Reset();
			i = 0;
			while (i < flashingIndexes.Length)
			{
				// t ranges from 0.1 to 0.9, so the color never fully reaches either end of the
				// lerp. For example, a time of 1.0 gives a PingPong value of 0.6 and a t of 0.7.
				float t = Mathf.PingPong(Time.time, 0.8f) + 0.1f;
				j = 0;
				while (j < clickObjectsMaterials[flashingIndexes[i]].materials.Length)
				{
					Color color = clickObjects[flashingIndexes[i]].flashObjectColor;
					sourceIndex = 0;
					while (sourceIndex < clickObjectsMaterials[flashingIndexes[i]].materials.Length)
					{
						materialIndex = 0;
						while (materialIndex < clickObjects[flashingIndexes[i]].@object.GetComponent<Renderer>().materials.Length)
						{
							if (clickObjects[flashingIndexes[i]].@object.GetComponent<Renderer>().materials[materialIndex].name == RuntimeServices.op_Addition(clickObjectsMaterials[flashingIndexes[i]].materials[sourceIndex].name, " (Instance)"))
							{
								// Moves between the flash color and the same color at 0.25 alpha.
								clickObjects[flashingIndexes[i]].@object.GetComponent<Renderer>().materials[materialIndex].color = Color.Lerp(color, new Color(color.r, color.g, color.b, 0.25f), t);
							}
							materialIndex++;
						}
						sourceIndex++;
					}
					j++;
				}
				i++;
			}
		}
		else if (edit.createReferences)
		{
			CreateReferences();
			// Clearing the flag means references are created only once per request.
			edit.createReferences = false;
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

	public override void ResetWindowQuiz()
	{
		base.ResetWindowQuiz();
	}
}
