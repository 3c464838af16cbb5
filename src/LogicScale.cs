using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using RuntimeServices = Boo.Lang.Runtime.RuntimeServices;
using UnityBuiltins = UnityScript.Lang.UnityBuiltins;

/// <summary>
/// Controller for the balance-scale puzzle: the player drags weights between pans, each weighing is
/// counted in logicControl.scores.current, and the weight dropped on placingPositionDone is taken
/// as the answer.
/// </summary>
[Serializable]
public class LogicScale : Logic
{
	public LogicScaleGameType gameType;

	public Animation scaleAnim;

	public AnimationClip scaleMoveCenter;

	public AnimationClip scaleMoveLeft;

	public AnimationClip scaleMoveRight;

	public Animation stanchionAnim;

	public AnimationClip stanchionAnimClip;

	public AnimationClip stanchionAnimReset;

	public GameObject scaleIcon;

	public ScalePositionHandler placingPositionLeft;

	public ScalePositionHandler placingPositionRight;

	public ScalePositionHandler placingPositionDone;

	public GameObject hitplane;

	public Collider[] scaleStartClicks = new Collider[0];

	public WindowQuiz windowQuiz;

	public WindowEvaluate windowEvaluate;

	public float weightPushSpeed = 0.1f;

	public float weightSize = 0.0862f;

	public float minimumMoveDistance = 0.01f;

	public float moveHistorySampleInterval = 0.2f;

	public float moveHistorySampleTime;

	public CapsuleCollider[] evadeColliders = new CapsuleCollider[0];

	public float evadeSpeed = 1f;

	public string question = string.Empty;

	public bool canMeasure;

	public bool doMeasure;

	public float weightMoveSpeed = 10f;

	public float weightColorLerpSpeed = 10f;

	public ScaleWeightHandler[] weights = new ScaleWeightHandler[0];

	public ScalePositionHandler[] positions = new ScalePositionHandler[0];

	public ScaleWeightHandler selectedObject;

	public LogicScaleDragStage dragStage = LogicScaleDragStage.None;

	public CommonClickHandler commonClickHandler;

	public bool clickedOnObjectHandler;

	public bool draggedOnObjectHandler;

	public ScaleWeightHandler objectHandler;

	public ScaleWeightHandler objectHandlerButtonUp;

	public int perfectMeasureCount;

	public override void Awake()
	{
		base.Awake();
		int num = default(int);
		commonClickHandler = new CommonClickHandler(10f, 0.025f);
		// Collects every weight and position in the scene, so the puzzle assumes it is the only
		// scale in the loaded scene.
		weights = UnityEngine.Object.FindObjectsOfType(typeof(ScaleWeightHandler)) as ScaleWeightHandler[];
		positions = UnityEngine.Object.FindObjectsOfType(typeof(ScalePositionHandler)) as ScalePositionHandler[];
		num = 0;
		while (num < scaleStartClicks.Length)
		{
			// The start-measure colliders stay clickable while their renderers are hidden; only
			// the scale icon shows whether measuring is possible.
			scaleStartClicks[num].GetComponent<Renderer>().enabled = false;
			num++;
		}
	}

	public override void Start()
	{
		base.Start();
	}

	public override ScalePositionHandler GetPositionInfo(ScaleWeightHandler weight)
	{
		return GetPositionInfo(weight, Vector3.zero);
	}

	public override ScalePositionHandler GetPositionInfo(ScaleWeightHandler weight, Vector3 point)
	{
		int num = default(int);
		int num2 = default(int);
		RaycastHit[] array = null;
		// Vector3.zero means "no point given", so a real drop at the world origin would be
		// replaced by the weight's own position.
		if (point == Vector3.zero)
		{
			point = weight.transform.position;
		}
		// The first free position hit below the point wins; occupied positions are skipped, so a
		// drop onto a full slot falls through to the next hit or to null.
		array = Physics.RaycastAll(point, -Vector3.up);
		num = 0;
		while (num < array.Length)
		{
			if ((bool)array[num].collider)
			{
				num2 = 0;
				while (num2 < positions.Length)
				{
					if (array[num].collider == positions[num2].GetComponent<Collider>() && !positions[num2].IsOccupied())
					{
						return positions[num2];
					}
					num2++;
				}
			}
			num++;
		}
		return null;
	}

	public override void Update()
	{
		base.Update();
		int num = default(int);
		int num2 = default(int);
		kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();
		if (!isActive)
		{
			return;
		}
		commonClickHandler.Update();
		RaycastHit[] array = null;
		// One ray per frame finds the nearest hit (num4), the hitplane hit (num7), a position
		// click plane (num5) and a start-measure collider (num6); -1 means no hit.
		array = Physics.RaycastAll(currentCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition));
		float num3 = float.PositiveInfinity;
		int num4 = -1;
		int num5 = -1;
		int num6 = -1;
		int num7 = -1;
		num = 0;
		while (num < array.Length)
		{
			if ((bool)array[num].collider)
			{
				if (array[num].collider.gameObject.layer == hitplane.layer)
				{
					num7 = num;
				}
				num2 = 0;
				while (num2 < positions.Length)
				{
					if ((bool)positions[num2].clickPlane && positions[num2].clickPlane == array[num].collider)
					{
						num5 = num;
					}
					num2++;
				}
				num2 = 0;
				while (num2 < scaleStartClicks.Length)
				{
					if (scaleStartClicks[num2] == array[num].collider)
					{
						num6 = num;
					}
					num2++;
				}
				if (!(array[num].distance >= num3))
				{
					num3 = array[num].distance;
					num4 = num;
				}
			}
			num++;
		}
		if (num4 > -1)
		{
			if (num7 > -1)
			{
				Debug.DrawLine(array[num4].point, array[num7].point + Vector3.up, Color.blue);
			}
			else if (num4 > -1)
			{
				Debug.DrawLine(array[num4].point, array[num4].point + Vector3.up, Color.yellow);
			}
			GameObject gameObject2 = array[num4].collider.gameObject;
			if (commonClickHandler.leftButton.buttonDown)
			{
				// The press target is latched only once, so sliding onto another weight while
				// holding does not change which weight gets dragged.
				if (!(objectHandler != null))
				{
					objectHandler = gameObject2.GetComponent(typeof(ScaleWeightHandler)) as ScaleWeightHandler;
				}
			}
			else
			{
				objectHandlerButtonUp = gameObject2.GetComponent(typeof(ScaleWeightHandler)) as ScaleWeightHandler;
			}
			// Dragging is armed only when the pressed weight is also the one under the cursor on a
			// non-press frame.
			if (objectHandler != null && objectHandlerButtonUp != null && objectHandlerButtonUp == objectHandler)
			{
				clickedOnObjectHandler = true;
				draggedOnObjectHandler = true;
			}
			if (commonClickHandler.leftButton.click)
			{
				if (num6 > -1)
				{
					doMeasure = true;
				}
				if (objectHandlerButtonUp != null)
				{
					if (selectedObject != null)
					{
						// Clicking the selected weight again drops it where it stands; clicking
						// another weight moves the selection there.
						if (selectedObject == objectHandlerButtonUp)
						{
							dragStage = LogicScaleDragStage.Deselect;
							DropSelectedObject();
						}
						else
						{
							dragStage = LogicScaleDragStage.Select;
							SetSelection(objectHandlerButtonUp, true);
						}
					}
					else
					{
						dragStage = LogicScaleDragStage.Select;
						SetSelection(objectHandlerButtonUp, true);
					}
				}
				// A click on a position plane drops the selected weight there, but not on the same
				// click that just selected it.
				if (dragStage != LogicScaleDragStage.Select && num5 > -1 && selectedObject != null)
				{
					DropSelectedObject(null, array[num5].point);
				}
			}
			else if (commonClickHandler.leftButton.drag)
			{
				if (clickedOnObjectHandler && draggedOnObjectHandler)
				{
					SetSelection(objectHandler, true);
					dragStage = LogicScaleDragStage.Drag;
				}
				Vector3 val = default(Vector3);
				// Over another weight the dragged one is lifted by half its height so it rides on
				// top; otherwise it follows the hitplane, and with neither hit val stays at the
				// origin.
				if (selectedObject != null && array[num4].collider != selectedObject.GetComponent<Collider>() && (bool)(gameObject2.GetComponent(typeof(ScaleWeightHandler)) as ScaleWeightHandler))
				{
					val = array[num4].point + Vector3.up * selectedObject.GetComponent<Renderer>().bounds.extents.y;
				}
				else if (num7 > -1)
				{
					val = array[num7].point;
				}
				if (dragStage == LogicScaleDragStage.Drag && !IsEvadeCollider(array[num4].collider))
				{
					selectedObject.Move(val);
				}
			}
		}
		// Releasing during a drag drops the weight, so it always ends on a free position or back
		// at its reset spot.
		if (!commonClickHandler.leftButton.drag && !commonClickHandler.leftButton.click)
		{
			if (selectedObject != null && dragStage == LogicScaleDragStage.Drag)
			{
				DropSelectedObject();
			}
			dragStage = LogicScaleDragStage.None;
		}
		// The camera is frozen during a drag so mouse movement steers the weight, not the view;
		// desired camera values are resynced before unfreezing to avoid a jump.
		if (selectedObject != null && dragStage == LogicScaleDragStage.Drag)
		{
			currentCamera.freezed = true;
		}
		else if (currentCamera.freezed)
		{
			currentCamera.UpdateDesiredVariables();
			currentCamera.freezed = false;
		}
		kCameraOrbit component = currentCamera.GetComponent(typeof(kCameraOrbit)) as kCameraOrbit;
		if ((bool)component)
		{
			Vector3 updatedPosition = component.GetUpdatedPosition();
			Quaternion updatedRotation = component.GetUpdatedRotation();
			Debug.DrawLine(updatedPosition, updatedPosition + updatedRotation * Vector3.forward, Color.yellow);
		}
		// Click state is consumed here so one click triggers one action.
		commonClickHandler.Reset();
		// Measuring is deferred to the end of the frame so the click handling above finishes
		// first.
		if (doMeasure)
		{
			StartCoroutine_Auto(DoMeasure());
			doMeasure = false;
		}
		if ((bool)scaleIcon && (bool)scaleIcon.GetComponent<Renderer>())
		{
			scaleIcon.GetComponent<Renderer>().enabled = canMeasure;
		}
	}

	public override bool IsEvadeCollider(Collider coll)
	{
		int num = default(int);
		num = 0;
		while (true)
		{
			if (num < evadeColliders.Length)
			{
				if (evadeColliders[num] == coll)
				{
					break;
				}
				num++;
				continue;
			}
			return false;
		}
		return true;
	}

	public override void DoWhatNext()
	{
		ResetWindows();
	}

	public override IEnumerator DoMeasure()
	{
		int i = default(int);
		// Each weighing counts only when both pans hold equally many weights; a refused request
		// costs nothing.
		if (canMeasure)
		{
			logicControl.scores.current++;
			windowQuiz.SetScores(0, 0, logicControl.scores.current, 0);
			if ((bool)stanchionAnim)
			{
				stanchionAnim.clip = stanchionAnimClip;
				stanchionAnim.Play();
			}
			yield return new WaitForSeconds(0.3f);
			if ((bool)placingPositionLeft && (bool)placingPositionRight)
			{
				// Normal weighs 1, Light 0.5 and Heavy 1.5, so with equal counts one odd weight
				// always tips the beam: three normals against two normals and a heavy give 3
				// against 3.5, tilting right.
				float leftWeightSum = 0f;
				for (i = 0; i < placingPositionLeft.placedWeights.Length; i++)
				{
					if (placingPositionLeft.placedWeights[i].weightType == LogicScaleWeightType.Normal)
					{
						leftWeightSum += 1f;
					}
					if (placingPositionLeft.placedWeights[i].weightType == LogicScaleWeightType.Light)
					{
						leftWeightSum += 0.5f;
					}
					if (placingPositionLeft.placedWeights[i].weightType == LogicScaleWeightType.Heavy)
					{
						leftWeightSum += 1.5f;
					}
				}
				float rightWeightSum = 0f;
				for (i = 0; i < placingPositionRight.placedWeights.Length; i++)
				{
					if (placingPositionRight.placedWeights[i].weightType == LogicScaleWeightType.Normal)
					{
						rightWeightSum += 1f;
					}
					if (placingPositionRight.placedWeights[i].weightType == LogicScaleWeightType.Light)
					{
						rightWeightSum += 0.5f;
					}
					if (placingPositionRight.placedWeights[i].weightType == LogicScaleWeightType.Heavy)
					{
						rightWeightSum += 1.5f;
					}
				}
				if ((bool)scaleAnim)
				{
					if (leftWeightSum > rightWeightSum)
					{
						if ((bool)scaleMoveLeft)
						{
							scaleAnim.clip = scaleMoveLeft;
							scaleAnim.Play();
						}
					}
					else if (leftWeightSum < rightWeightSum)
					{
						if ((bool)scaleMoveRight)
						{
							scaleAnim.clip = scaleMoveRight;
							scaleAnim.Play();
						}
					}
					else if ((bool)scaleMoveCenter)
					{
						scaleAnim.clip = scaleMoveCenter;
						scaleAnim.Play();
					}
				}
			}
			// After 2 seconds the stanchion and beam return to rest for the next weighing.
			yield return new WaitForSeconds(2f);
			stanchionAnim.clip = stanchionAnimReset;
			stanchionAnim.Play();
			scaleAnim.clip = scaleMoveCenter;
			scaleAnim.Play();
		}
	}

	public override void DropSelectedObject()
	{
		DropSelectedObject(null);
	}

	public override void DropSelectedObject(ScalePositionHandler positionUnder)
	{
		DropSelectedObject(positionUnder, Vector3.zero);
	}

	public override void DropSelectedObject(ScalePositionHandler positionUnder, Vector3 dropPoint)
	{
		RaycastHit[] array = null;
		int num = default(int);
		// Without an explicit position the one under the drop point or the weight itself is used.
		if (!positionUnder && (bool)selectedObject)
		{
			positionUnder = GetPositionInfo(selectedObject, dropPoint);
		}
		if ((bool)positionUnder)
		{
			Vector3 val = default(Vector3);
			if ((bool)positionUnder.supportPlane)
			{
				Vector3 position = default(Vector3);
				if (dropPoint != Vector3.zero)
				{
					position = dropPoint;
				}
				else
				{
					position = selectedObject.transform.position;
				}
				array = Physics.RaycastAll(position, -Vector3.up);
				num = 0;
				while (num < array.Length)
				{
					if (!array[num].collider || !(array[num].collider == positionUnder.supportPlane))
					{
						num++;
						continue;
					}
					// The weight keeps its current height while sliding over the support plane,
					// then settles onto the hit point; the drop point, when given, is visited
					// first.
					val = new Vector3(array[num].point.x, selectedObject.transform.position.y, array[num].point.z);
					Vector3[] array2 = new Vector3[0];
					if (dropPoint != Vector3.zero)
					{
						array2 = (Vector3[])RuntimeServices.AddArrays(typeof(Vector3), array2, new Vector3[1] { dropPoint });
					}
					array2 = (Vector3[])RuntimeServices.AddArrays(typeof(Vector3), array2, new Vector3[1] { val });
					array2 = (Vector3[])RuntimeServices.AddArrays(typeof(Vector3), array2, new Vector3[1] { array[num].point });
					selectedObject.Move(array2);
					break;
				}
			}
			else
			{
				val = new Vector3(positionUnder.transform.position.x, selectedObject.transform.position.y, positionUnder.transform.position.z);
				if (dropPoint != Vector3.zero)
				{
					selectedObject.Move(new Vector3[2] { dropPoint, positionUnder.transform.position });
				}
				else
				{
					selectedObject.Move(new Vector3[2] { val, positionUnder.transform.position });
				}
			}
			// Adding the weight to placingPositionDone ends the round at once through CheckAnswer.
			positionUnder.AddWeight(selectedObject);
			if (positionUnder == placingPositionDone)
			{
				CheckAnswer(selectedObject);
			}
			// Pan counts are rechecked after every drop so the quiz button tracks whether a
			// weighing is possible.
			CheckMeasure();
			if (canMeasure)
			{
				windowQuiz.SetButtonState(QuizButtonState.Next);
			}
			else
			{
				windowQuiz.SetButtonState(QuizButtonState.Waiting);
			}
		}
		else if ((bool)selectedObject)
		{
			selectedObject.ResetPosition();
		}
		// The drag state is cleared even when no position was found and the weight was sent back.
		SetSelection(selectedObject, false);
		objectHandler = null;
		clickedOnObjectHandler = false;
		draggedOnObjectHandler = false;
	}

	public override void CheckAnswer(ScaleWeightHandler weight)
	{
		if (weight.weightType == LogicScaleWeightType.Normal)
		{
			DoWrong();
		}
		else
		{
			DoRight();
		}
		windowEvaluate.Show();
	}

	public override void CheckMeasure()
	{
		int num = 0;
		int num2 = 0;
		int num3 = default(int);
		if ((bool)placingPositionLeft)
		{
			num3 = 0;
			while (num3 < placingPositionLeft.placedWeights.Length)
			{
				if ((bool)placingPositionLeft.placedWeights[num3])
				{
					num++;
				}
				num3++;
			}
		}
		if ((bool)placingPositionRight)
		{
			num3 = 0;
			while (num3 < placingPositionRight.placedWeights.Length)
			{
				if ((bool)placingPositionRight.placedWeights[num3])
				{
					num2++;
				}
				num3++;
			}
		}
		// Empty pans cannot be weighed: both need the same nonzero number of weights, e.g. 2 and 2
		// but not 0 and 0 or 3 and 2.
		canMeasure = num == num2 && num > 0;
	}

	public override void SetSelection(ScaleWeightHandler weight, bool _selection)
	{
		if (!weight)
		{
			return;
		}
		int num = default(int);
		num = 0;
		while (num < weights.Length)
		{
			if (weights[num] == weight)
			{
				weights[num].SetSelection(_selection);
			}
			else
			{
				weights[num].SetSelection(false);
			}
			num++;
		}
		if (_selection)
		{
			selectedObject = weight;
			weight.moveSpeed = weightMoveSpeed;
			weight.colorLerpSpeed = weightColorLerpSpeed;
		}
		else
		{
			selectedObject = null;
		}
	}

	public override void GetQuestion()
	{
		logicControl.scores.current = 0;
		windowQuiz.ResetScores();
		windowQuiz.SetButtonState(QuizButtonState.Waiting);
		// Three weighings are ideal unless the data says otherwise; each task entry passed before
		// the match can also set the count.
		perfectMeasureCount = 3;
		question = "???";
		XMLNode xMLNode = kData.language.dataXML.children[xmlChildIndex];
		int num = default(int);
		if (xMLNode != null)
		{
			num = 0;
			while (num < xMLNode.children.Length)
			{
				if (xMLNode.children[num] != null && xMLNode.children[num].HasAttribute("nolang_feladat_id"))
				{
					if (xMLNode.children[num].HasAttribute("nolang_measure_count"))
					{
						perfectMeasureCount = UnityBuiltins.parseInt(xMLNode.children[num].attributes["nolang_measure_count"]);
					}
					// The matching entry's measure count is read before the break, so it overrides
					// earlier ones.
					if (xMLNode.children[num].attributes["nolang_feladat_id"] == gameType.ToString())
					{
						question = xMLNode.children[num].attributes["feladat"];
						break;
					}
				}
				num++;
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
		ResetWindowQuiz();
	}

	public override void ResetWindowQuiz()
	{
		if ((bool)windowQuiz)
		{
			windowQuiz.SetQuestion(string.Empty);
			windowQuiz.Hide();
		}
	}

	public override void ResetWindowEvaulate()
	{
		if ((bool)windowEvaluate)
		{
			(windowEvaluate as WindowEvaluateScale).SetResult(LogicScaleGameResult.None);
			windowEvaluate.Hide();
		}
	}

	public override void DoEnterLogic(bool needReset)
	{
		base.DoEnterLogic(needReset);
		ResetWeights();
		ResetPositions();
		// Setup waits one second, so weights are still Normal and positions unlinked right after
		// entry.
		StartCoroutine_Auto(Setup());
		GetQuestion();
		ShowQuestion();
		CheckMeasure();
	}

	public override void DoContinueLogic()
	{
		base.DoContinueLogic();
		ResetWeights();
		ResetPositions();
		StartCoroutine_Auto(Setup());
		GetQuestion();
		ShowQuestion();
		CheckMeasure();
	}

	public override IEnumerator Setup()
	{
		yield return new WaitForSeconds(1f);
		SetupWeights();
		SetupPositions();
	}

	public override void ShowQuestion()
	{
		if ((bool)windowQuiz)
		{
			windowQuiz.SetQuestion(question);
			windowQuiz.Show();
		}
	}

	public override void ResetWeights()
	{
		int num = default(int);
		num = 0;
		while (num < weights.Length)
		{
			weights[num].moveHistory = new Vector3[0];
			weights[num].Reset();
			num++;
		}
	}

	public override void SetupWeights()
	{
		int num = default(int);
		num = 0;
		while (num < weights.Length)
		{
			if ((bool)weights[num])
			{
				weights[num].weightType = LogicScaleWeightType.Normal;
				weights[num].logic = this;
			}
			num++;
		}
		int num2 = UnityEngine.Random.Range(0, weights.Length);
		// Range(0, n) with ints already stays below n; the clamp only matters when there are no
		// weights, where it yields -1.
		num2 = Mathf.Clamp(num2, 0, weights.Length - 1);
		if (gameType == LogicScaleGameType.HeavyOnly)
		{
			weights[num2].weightType = LogicScaleWeightType.Heavy;
		}
		else if (gameType == LogicScaleGameType.LightOnly)
		{
			weights[num2].weightType = LogicScaleWeightType.Light;
		}
		else if (!(UnityEngine.Random.Range(0f, 1f) < 0.5f))
		{
			weights[num2].weightType = LogicScaleWeightType.Heavy;
		}
		else
		{
			weights[num2].weightType = LogicScaleWeightType.Light;
		}
	}

	public override void SetupPositions()
	{
		int num = default(int);
		int num2 = default(int);
		num = 0;
		while (num < positions.Length)
		{
			positions[num].SetLogic(this);
			num2 = 0;
			while (num2 < weights.Length)
			{
				// A weight within 0.05 units of a position counts as already on it; at most one
				// weight is registered per position.
				if (!(Vector3.Distance(weights[num2].transform.position, positions[num].transform.position) >= 0.05f))
				{
					positions[num].AddWeight(weights[num2]);
					break;
				}
				num2++;
			}
			num++;
		}
	}

	public override void ResetPositions()
	{
		int num = default(int);
		num = 0;
		while (num < positions.Length)
		{
			positions[num].Reset();
			num++;
		}
		placingPositionDone.Reset();
		placingPositionLeft.Reset();
		placingPositionRight.Reset();
	}

	public override void DoExitLogic(bool needReset)
	{
		isActive = false;
		if (needReset)
		{
			ResetLogic();
		}
	}

	public override void DoGetCurrentQuestion()
	{
		base.DoGetCurrentQuestion();
	}

	public override void DoStartCurrentQuestion()
	{
		base.DoStartCurrentQuestion();
		if (allNodes != null && currentNode != null)
		{
			DoShowQuestion();
		}
	}

	public override void DoRight()
	{
		base.DoRight();
		if (isActive)
		{
			// Fewer weighings than ideal rate as Lucky, exactly the ideal count as Flawless, more
			// as Good; e.g. with an ideal of 3, two weighings give Lucky.
			if (logicControl.scores.current < perfectMeasureCount)
			{
				(windowEvaluate as WindowEvaluateScale).SetResult(LogicScaleGameResult.Lucky);
			}
			else if (logicControl.scores.current == perfectMeasureCount)
			{
				(windowEvaluate as WindowEvaluateScale).SetResult(LogicScaleGameResult.Flawless);
			}
			else
			{
				(windowEvaluate as WindowEvaluateScale).SetResult(LogicScaleGameResult.Good);
			}
		}
	}

	public override void DoWrong()
	{
		base.DoWrong();
		if (isActive)
		{
			(windowEvaluate as WindowEvaluateScale).SetResult(LogicScaleGameResult.Wrong);
		}
	}

	public override void ObjectClick(GameObject @object)
	{
		if (isActive)
		{
			MonoBehaviour.print(RuntimeServices.op_Addition("click: ", @object.name));
		}
		else
		{
			Debug.LogWarning("ObjectClick() called on inactive logic");
		}
	}

	public override void DoShowQuestion()
	{
		DoShowQuestion(0);
	}

	public override void DoShowQuestion(int shuffle)
	{
		ShowQuestion();
	}

	public override void OnScaleQuizNextClicked()
	{
		StartCoroutine_Auto(DoMeasure());
	}

	public override void OnLanguageChanged()
	{
		base.OnLanguageChanged();
		if (isActive && (bool)windowQuiz && windowQuiz.enabled)
		{
			GetQuestion();
			DoShowQuestion();
		}
	}
}
