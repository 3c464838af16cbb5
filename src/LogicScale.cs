/*
 * Runs a weighing puzzle in which the player drags weights between slots, weighs equal counts on
 * the left and right pans, and then places the odd weight on an answer slot. Update casts one
 * mouse ray per frame and turns the click handler's clicks and drags into select, drag and drop.
 * DropSelectedObject settles the weight on a free ScalePositionHandler, recomputes canMeasure and
 * sets the quiz button. DoMeasure counts the weighing and tilts the scale by the summed weight
 * types. CheckAnswer and DoRight grade the result against perfectMeasureCount. Entering or
 * continuing resets everything, and Setup picks one odd weight one second later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using RuntimeServices = Boo.Lang.Runtime.RuntimeServices;
using UnityBuiltins = UnityScript.Lang.UnityBuiltins;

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

	/// <summary>
	/// Awake hides these renderers, but the colliders still take raycasts, and a click whose ray
	/// hits one sets doMeasure.
	/// </summary>
	public Collider[] scaleStartClicks = new Collider[0];

	public WindowQuiz windowQuiz;

	public WindowEvaluate windowEvaluate;

	public float weightPushSpeed = 0.1f;

	public float weightSize = 0.0862f;

	public float minimumMoveDistance = 0.01f;

	public float moveHistorySampleInterval = 0.2f;

	public float moveHistorySampleTime;

	/// <summary>
	/// While a weight is dragged, any frame whose nearest hit is one of these leaves the weight
	/// where it is.
	/// </summary>
	public CapsuleCollider[] evadeColliders = new CapsuleCollider[0];

	public float evadeSpeed = 1f;

	public string question = string.Empty;

	/// <summary>
	/// True only when both pans hold the same nonzero number of weights (see CheckMeasure); it
	/// gates DoMeasure and drives scaleIcon's visibility.
	/// </summary>
	public bool canMeasure;

	/// <summary>
	/// Set by a click on a start collider; Update starts DoMeasure once at the end of that frame
	/// and clears the flag.
	/// </summary>
	public bool doMeasure;

	/// <summary>
	/// Copied onto a weight, together with weightColorLerpSpeed, whenever SetSelection selects it.
	/// </summary>
	public float weightMoveSpeed = 10f;

	public float weightColorLerpSpeed = 10f;

	public ScaleWeightHandler[] weights = new ScaleWeightHandler[0];

	public ScalePositionHandler[] positions = new ScalePositionHandler[0];

	public ScaleWeightHandler selectedObject;

	/// <summary>
	/// Clicks set Select or Deselect and a drag on the pressed weight sets Drag; it returns to None
	/// on a frame with neither a click nor a drag.
	/// </summary>
	public LogicScaleDragStage dragStage = LogicScaleDragStage.None;

	public CommonClickHandler commonClickHandler;

	/// <summary>
	/// Set together with draggedOnObjectHandler when the released-over weight matches the pressed
	/// one; only DropSelectedObject clears the pair.
	/// </summary>
	public bool clickedOnObjectHandler;

	public bool draggedOnObjectHandler;

	/// <summary>
	/// The weight under the cursor when the button went down; it stays latched until a drop clears
	/// it.
	/// </summary>
	public ScaleWeightHandler objectHandler;

	/// <summary>
	/// Refreshed on every frame the button is not down, and null when the cursor is not over a
	/// weight.
	/// </summary>
	public ScaleWeightHandler objectHandlerButtonUp;

	/// <summary>
	/// The number of weighings that earns Flawless; it defaults to 3 in GetQuestion and can be
	/// overridden from XML.
	/// </summary>
	public int perfectMeasureCount;

	public override void Awake()
	{
		base.Awake();
		int i = default(int);
		commonClickHandler = new CommonClickHandler(10f, 0.025f);
		// Collects every active ScaleWeightHandler and ScalePositionHandler in the scene, not only
		// those under this object.
		weights = UnityEngine.Object.FindObjectsOfType(typeof(ScaleWeightHandler)) as ScaleWeightHandler[];
		positions = UnityEngine.Object.FindObjectsOfType(typeof(ScalePositionHandler)) as ScalePositionHandler[];
		i = 0;
		while (i < scaleStartClicks.Length)
		{
			scaleStartClicks[i].GetComponent<Renderer>().enabled = false;
			i++;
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

	/// <summary>
	/// Casts a ray straight down and returns the first unoccupied position whose own collider it
	/// hits, or null if there is none. RaycastAll does not sort its hits, so with stacked positions
	/// the first match in array order wins.
	/// </summary>
	public override ScalePositionHandler GetPositionInfo(ScaleWeightHandler weight, Vector3 point)
	{
		int i = default(int);
		int j = default(int);
		RaycastHit[] hits = null;
		// Vector3.zero means "no point", so a real point exactly at the world origin is replaced
		// by the weight's position.
		if (point == Vector3.zero)
		{
			point = weight.transform.position;
		}
		hits = Physics.RaycastAll(point, -Vector3.up);
		i = 0;
		while (i < hits.Length)
		{
			if ((bool)hits[i].collider)
			{
				j = 0;
				while (j < positions.Length)
				{
					if (hits[i].collider == positions[j].GetComponent<Collider>() && !positions[j].IsOccupied())
					{
						return positions[j];
					}
					j++;
				}
			}
			i++;
		}
		return null;
	}

	public override void Update()
	{
		base.Update();
		int i = default(int);
		int j = default(int);
		// The camera is fetched before the isActive check, and it is only used once the logic is
		// active.
		kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();
		if (!isActive)
		{
			return;
		}
		commonClickHandler.Update();
		RaycastHit[] hits = null;
		// One ray per frame finds the nearest hit (closestIndex), the hitplane hit (hitplaneIndex), a position
		// click plane (positionPlaneIndex) and a start-measure collider (startClickIndex); -1 means no hit.
		hits = Physics.RaycastAll(currentCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition));
		float closestDistance = float.PositiveInfinity;
		int closestIndex = -1;
		int positionPlaneIndex = -1;
		int startClickIndex = -1;
		int hitplaneIndex = -1;
		i = 0;
		while (i < hits.Length)
		{
			if ((bool)hits[i].collider)
			{
				// Any collider on hitplane's layer counts, and if several are hit, the last one in
				// hit order wins.
				if (hits[i].collider.gameObject.layer == hitplane.layer)
				{
					hitplaneIndex = i;
				}
				j = 0;
				while (j < positions.Length)
				{
					if ((bool)positions[j].clickPlane && positions[j].clickPlane == hits[i].collider)
					{
						positionPlaneIndex = i;
					}
					j++;
				}
				j = 0;
				while (j < scaleStartClicks.Length)
				{
					if (scaleStartClicks[j] == hits[i].collider)
					{
						startClickIndex = i;
					}
					j++;
				}
				// A strict less-than comparison, so on equal distances the earlier hit stays the
				// closest.
				if (!(hits[i].distance >= closestDistance))
				{
					closestDistance = hits[i].distance;
					closestIndex = i;
				}
			}
			i++;
		}
		// With no hit at all, click and drag handling is skipped, but the release handling below
		// still drops a dragged weight.
		if (closestIndex > -1)
		{
			if (hitplaneIndex > -1)
			{
				Debug.DrawLine(hits[closestIndex].point, hits[hitplaneIndex].point + Vector3.up, Color.blue);
			}
			else if (closestIndex > -1)
			{
				Debug.DrawLine(hits[closestIndex].point, hits[closestIndex].point + Vector3.up, Color.yellow);
			}
			GameObject hitObject = hits[closestIndex].collider.gameObject;
			if (commonClickHandler.leftButton.buttonDown)
			{
				// Latches the first weight pressed; later frames with the button held do not
				// replace it.
				if (!(objectHandler != null))
				{
					objectHandler = hitObject.GetComponent(typeof(ScaleWeightHandler)) as ScaleWeightHandler;
				}
			}
			else
			{
				objectHandlerButtonUp = hitObject.GetComponent(typeof(ScaleWeightHandler)) as ScaleWeightHandler;
			}
			// Example: press on weight A (objectHandler = A) and release over A
			// (objectHandlerButtonUp = A), and both flags become true, which lets a following drag
			// pick A up.
			if (objectHandler != null && objectHandlerButtonUp != null && objectHandlerButtonUp == objectHandler)
			{
				clickedOnObjectHandler = true;
				draggedOnObjectHandler = true;
			}
			if (commonClickHandler.leftButton.click)
			{
				if (startClickIndex > -1)
				{
					doMeasure = true;
				}
				// Clicking the already selected weight drops it where it stands, and clicking any
				// other weight moves the selection to it.
				if (objectHandlerButtonUp != null)
				{
					if (selectedObject != null)
					{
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
				// The Select check keeps the click that just selected a weight from also dropping
				// it onto a click plane hit by the same ray.
				if (dragStage != LogicScaleDragStage.Select && positionPlaneIndex > -1 && selectedObject != null)
				{
					DropSelectedObject(null, hits[positionPlaneIndex].point);
				}
			}
			else if (commonClickHandler.leftButton.drag)
			{
				if (clickedOnObjectHandler && draggedOnObjectHandler)
				{
					SetSelection(objectHandler, true);
					dragStage = LogicScaleDragStage.Drag;
				}
				Vector3 dragPoint = default(Vector3);
				// Over another weight the dragged one is lifted by half its height so it rides on
				// top; otherwise it follows the hitplane, and with neither hit dragPoint stays at the
				// origin.
				if (selectedObject != null && hits[closestIndex].collider != selectedObject.GetComponent<Collider>() && (bool)(hitObject.GetComponent(typeof(ScaleWeightHandler)) as ScaleWeightHandler))
				{
					dragPoint = hits[closestIndex].point + Vector3.up * selectedObject.GetComponent<Renderer>().bounds.extents.y;
				}
				else if (hitplaneIndex > -1)
				{
					dragPoint = hits[hitplaneIndex].point;
				}
				// Moving happens only in Drag; over an evade collider the weight holds still for
				// that frame instead of jumping to dragPoint.
				if (dragStage == LogicScaleDragStage.Drag && !IsEvadeCollider(hits[closestIndex].collider))
				{
					selectedObject.Move(dragPoint);
				}
			}
		}
		// When the button is idle, a weight still in Drag is dropped onto whatever free position
		// lies below it.
		if (!commonClickHandler.leftButton.drag && !commonClickHandler.leftButton.click)
		{
			if (selectedObject != null && dragStage == LogicScaleDragStage.Drag)
			{
				DropSelectedObject();
			}
			dragStage = LogicScaleDragStage.None;
		}
		// The camera stays frozen while a weight is dragged so the same mouse motion does not also
		// move the view; on the first frame after, it is refreshed and then unfrozen.
		if (selectedObject != null && dragStage == LogicScaleDragStage.Drag)
		{
			currentCamera.freezed = true;
		}
		else if (currentCamera.freezed)
		{
			currentCamera.UpdateDesiredVariables();
			currentCamera.freezed = false;
		}
		kCameraOrbit orbit = currentCamera.GetComponent(typeof(kCameraOrbit)) as kCameraOrbit;
		if ((bool)orbit)
		{
			Vector3 updatedPosition = orbit.GetUpdatedPosition();
			Quaternion updatedRotation = orbit.GetUpdatedRotation();
			Debug.DrawLine(updatedPosition, updatedPosition + updatedRotation * Vector3.forward, Color.yellow);
		}
		commonClickHandler.Reset();
		// Measuring starts after all click handling, so a click that also dropped a weight
		// measures the updated pans.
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

	/// <summary>
	/// A linear search that returns true on the first match, and false for no match or an empty
	/// array.
	/// </summary>
	public override bool IsEvadeCollider(Collider coll)
	{
		int i = default(int);
		i = 0;
		while (true)
		{
			if (i < evadeColliders.Length)
			{
				if (evadeColliders[i] == coll)
				{
					break;
				}
				i++;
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

	/// <summary>
	/// When canMeasure is false the coroutine ends at once and nothing is counted. Weight sums use
	/// Normal 1, Light 0.5 and Heavy 1.5; for example, left Heavy+Normal = 2.5 against right
	/// Normal+Normal = 2 plays scaleMoveLeft, and equal sums play scaleMoveCenter. After two more
	/// seconds, the reset clips play.
	/// </summary>
	public override IEnumerator DoMeasure()
	{
		int i = default(int);
		if (canMeasure)
		{
			// Every weighing counts, and DoRight later compares this count with
			// perfectMeasureCount.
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

	/// <summary>
	/// Finds a target position below dropPoint, or below the weight when dropPoint is zero, moves
	/// the weight along a path onto it and registers it. With no position found, the weight returns
	/// via ResetPosition. Every call ends by deselecting and clearing the press and drag state.
	/// </summary>
	public override void DropSelectedObject(ScalePositionHandler positionUnder, Vector3 dropPoint)
	{
		RaycastHit[] hits = null;
		int i = default(int);
		// With no position given and nothing selected, positionUnder stays null and only the state
		// clearing below runs.
		if (!positionUnder && (bool)selectedObject)
		{
			positionUnder = GetPositionInfo(selectedObject, dropPoint);
		}
		if ((bool)positionUnder)
		{
			Vector3 slidePoint = default(Vector3);
			// With a support plane, the path is dropPoint (if given), then the hit point raised to
			// the weight's current height, then the hit point itself. For example, a weight at y =
			// 1.2 over a plane hit at (0.3, 0.8, -0.1) slides to (0.3, 1.2, -0.1) and then lowers.
			// If the ray misses the plane, no Move is issued.
			if ((bool)positionUnder.supportPlane)
			{
				Vector3 rayStart = default(Vector3);
				if (dropPoint != Vector3.zero)
				{
					rayStart = dropPoint;
				}
				else
				{
					rayStart = selectedObject.transform.position;
				}
				hits = Physics.RaycastAll(rayStart, -Vector3.up);
				i = 0;
				while (i < hits.Length)
				{
					if (!hits[i].collider || !(hits[i].collider == positionUnder.supportPlane))
					{
						i++;
						continue;
					}
					slidePoint = new Vector3(hits[i].point.x, selectedObject.transform.position.y, hits[i].point.z);
					Vector3[] path = new Vector3[0];
					if (dropPoint != Vector3.zero)
					{
						path = (Vector3[])RuntimeServices.AddArrays(typeof(Vector3), path, new Vector3[1] { dropPoint });
					}
					path = (Vector3[])RuntimeServices.AddArrays(typeof(Vector3), path, new Vector3[1] { slidePoint });
					path = (Vector3[])RuntimeServices.AddArrays(typeof(Vector3), path, new Vector3[1] { hits[i].point });
					selectedObject.Move(path);
					break;
				}
			}
			else
			{
				// slidePoint is the position's centre at the weight's height, and it is used only
				// when no dropPoint was given.
				slidePoint = new Vector3(positionUnder.transform.position.x, selectedObject.transform.position.y, positionUnder.transform.position.z);
				if (dropPoint != Vector3.zero)
				{
					selectedObject.Move(new Vector3[2] { dropPoint, positionUnder.transform.position });
				}
				else
				{
					selectedObject.Move(new Vector3[2] { slidePoint, positionUnder.transform.position });
				}
			}
			// The weight is registered on the position whether or not a Move was issued.
			positionUnder.AddWeight(selectedObject);
			// Only the answer slot triggers grading.
			if (positionUnder == placingPositionDone)
			{
				CheckAnswer(selectedObject);
			}
			// Every drop recomputes canMeasure, so the quiz button shows Next only while the pans
			// balance by count.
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
		// A null selection makes SetSelection return at once; otherwise every weight is deselected
		// and selectedObject becomes null.
		SetSelection(selectedObject, false);
		objectHandler = null;
		clickedOnObjectHandler = false;
		draggedOnObjectHandler = false;
	}

	public override void CheckAnswer(ScaleWeightHandler weight)
	{
		// Any weight that is not Normal counts as right; the result is set by DoRight or DoWrong
		// before the window is shown.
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

	/// <summary>
	/// Counts the non-null entries in each pan's placedWeights, and a missing pan counts as 0. For
	/// example, 2 against 2 gives true, 0 against 0 gives false, and 2 against 1 gives false.
	/// </summary>
	public override void CheckMeasure()
	{
		int leftCount = 0;
		int rightCount = 0;
		int i = default(int);
		if ((bool)placingPositionLeft)
		{
			i = 0;
			while (i < placingPositionLeft.placedWeights.Length)
			{
				if ((bool)placingPositionLeft.placedWeights[i])
				{
					leftCount++;
				}
				i++;
			}
		}
		if ((bool)placingPositionRight)
		{
			i = 0;
			while (i < placingPositionRight.placedWeights.Length)
			{
				if ((bool)placingPositionRight.placedWeights[i])
				{
					rightCount++;
				}
				i++;
			}
		}
		canMeasure = leftCount == rightCount && leftCount > 0;
	}

	/// <summary>
	/// Keeps at most one weight selected among those in weights. A null weight changes nothing, and
	/// a weight outside the array still becomes selectedObject.
	/// </summary>
	public override void SetSelection(ScaleWeightHandler weight, bool _selection)
	{
		if (!weight)
		{
			return;
		}
		int i = default(int);
		i = 0;
		while (i < weights.Length)
		{
			if (weights[i] == weight)
			{
				weights[i].SetSelection(_selection);
			}
			else
			{
				weights[i].SetSelection(false);
			}
			i++;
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
		// Loading a question also restarts the weighing count and puts the button back to Waiting.
		logicControl.scores.current = 0;
		windowQuiz.ResetScores();
		windowQuiz.SetButtonState(QuizButtonState.Waiting);
		perfectMeasureCount = 3;
		// This placeholder stays if no child's id matches gameType's name.
		question = "???";
		XMLNode node = kData.language.dataXML.children[xmlChildIndex];
		int i = default(int);
		if (node != null)
		{
			i = 0;
			while (i < node.children.Length)
			{
				if (node.children[i] != null && node.children[i].HasAttribute("nolang_feladat_id"))
				{
					// The measure count is read from every child that has an id, up to the match,
					// so the matching child's own value wins only if it has one; otherwise the
					// last earlier value stays.
					if (node.children[i].HasAttribute("nolang_measure_count"))
					{
						perfectMeasureCount = UnityBuiltins.parseInt(node.children[i].attributes["nolang_measure_count"]);
					}
					if (node.children[i].attributes["nolang_feladat_id"] == gameType.ToString())
					{
						question = node.children[i].attributes["feladat"];
						break;
					}
				}
				i++;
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
			// The text is cleared before the window is hidden.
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
		// CheckMeasure at the end runs before Setup's delayed SetupPositions registers any
		// weights, so it reflects the pans right after ResetPositions.
		ResetWeights();
		ResetPositions();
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

	/// <summary>
	/// Waits one second, then assigns weight types before the positions register the weights that
	/// sit on them.
	/// </summary>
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
		int i = default(int);
		i = 0;
		while (i < weights.Length)
		{
			// The move history is emptied before each weight's own Reset.
			weights[i].moveHistory = new Vector3[0];
			weights[i].Reset();
			i++;
		}
	}

	/// <summary>
	/// Every weight becomes Normal and is linked to this logic, then one random weight is made
	/// Heavy or Light. Random.Range with ints excludes its upper bound, so with 5 weights the index
	/// is 0 to 4. A game type other than HeavyOnly or LightOnly makes it Heavy when the roll is at
	/// least 0.5, otherwise Light.
	/// </summary>
	public override void SetupWeights()
	{
		int i = default(int);
		i = 0;
		while (i < weights.Length)
		{
			if ((bool)weights[i])
			{
				weights[i].weightType = LogicScaleWeightType.Normal;
				weights[i].logic = this;
			}
			i++;
		}
		int oddWeightIndex = UnityEngine.Random.Range(0, weights.Length);
		oddWeightIndex = Mathf.Clamp(oddWeightIndex, 0, weights.Length - 1);
		if (gameType == LogicScaleGameType.HeavyOnly)
		{
			weights[oddWeightIndex].weightType = LogicScaleWeightType.Heavy;
		}
		else if (gameType == LogicScaleGameType.LightOnly)
		{
			weights[oddWeightIndex].weightType = LogicScaleWeightType.Light;
		}
		else if (!(UnityEngine.Random.Range(0f, 1f) < 0.5f))
		{
			weights[oddWeightIndex].weightType = LogicScaleWeightType.Heavy;
		}
		else
		{
			weights[oddWeightIndex].weightType = LogicScaleWeightType.Light;
		}
	}

	/// <summary>
	/// Links each position to this logic and gives it the first weight in array order that lies
	/// within 0.05 units of its centre, so each position gets at most one weight.
	/// </summary>
	public override void SetupPositions()
	{
		int i = default(int);
		int j = default(int);
		i = 0;
		while (i < positions.Length)
		{
			positions[i].SetLogic(this);
			j = 0;
			while (j < weights.Length)
			{
				if (!(Vector3.Distance(weights[j].transform.position, positions[i].transform.position) >= 0.05f))
				{
					positions[i].AddWeight(weights[j]);
					break;
				}
				j++;
			}
			i++;
		}
	}

	public override void ResetPositions()
	{
		int i = default(int);
		i = 0;
		while (i < positions.Length)
		{
			positions[i].Reset();
			i++;
		}
		// The three named slots are reset explicitly after the loop over positions.
		placingPositionDone.Reset();
		placingPositionLeft.Reset();
		placingPositionRight.Reset();
	}

	/// <summary>
	/// Clearing isActive stops Update; unlike the enter and continue paths, the base method is not
	/// called here.
	/// </summary>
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
		// The question is shown only when the base call has left both allNodes and currentNode
		// set.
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
			// With perfectMeasureCount 3, two weighings give Lucky, three give Flawless and four
			// or more give Good.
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

	/// <summary>
	/// The shuffle value is ignored.
	/// </summary>
	public override void DoShowQuestion(int shuffle)
	{
		ShowQuestion();
	}

	/// <summary>
	/// Starts measuring directly instead of through doMeasure; DoMeasure still does nothing unless
	/// canMeasure is true.
	/// </summary>
	public override void OnScaleQuizNextClicked()
	{
		StartCoroutine_Auto(DoMeasure());
	}

	public override void OnLanguageChanged()
	{
		base.OnLanguageChanged();
		// Reloading the question text through GetQuestion also resets the weighing count and the
		// button state.
		if (isActive && (bool)windowQuiz && windowQuiz.enabled)
		{
			GetQuestion();
			DoShowQuestion();
		}
	}
}
