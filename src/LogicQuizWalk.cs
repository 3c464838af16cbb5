/*
 * Runs a first-person walking quiz in which each game item pairs a clickable icon with a trigger
 * zone that shows a question. A click (AutoMove) freezes the camera, arms moveStruct and sets
 * Flying. Update then runs StartFlying once and DoFly each frame, and when the move ends it runs
 * EndFly, which calls EnterZone. Walking into a zone calls EnterZone directly; it fades the icon,
 * stops the zone triggering, shows the question and sets Answering until DoContinueLogic returns
 * to Walking.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LogicQuizWalk : LogicQuiz
{
	public float autoMoveSpeed = 0.5f;
	public WalkQuizGameItem[] gameItems = new WalkQuizGameItem[0];
	public QuizWalkState quizWalkState = QuizWalkState.Walking;

	public enum QuizWalkState
	{
		Walking,
		Flying,
		Answering,
	}

	/// <summary>
	/// Found on an ancestor of the main camera in Awake; StartFlying may move it beside the zone,
	/// and the camera re-attaches to it afterwards.
	/// </summary>
	private CharacterController characterController;
	private WalkQuizGameItem currentGameItem;

	WalkQuizMoveStruct moveStruct = new WalkQuizMoveStruct();
	/// <summary>
	/// Lets Update tell the first moving frame from later ones and run EndFly once after the move
	/// stops.
	/// </summary>
	private bool flying = false;

	public override void Awake()
	{
		if(mainCamera)
			characterController = GetParentComponent(mainCamera.transform, typeof(CharacterController)) as CharacterController;
	}

	public override void DoEnterLogic(bool needReset)
	{
		base.DoEnterLogic(needReset);
		if(!mainCamera.IsFlying())
			mainCamera.ResetCamera();
		InitGameItems();
		ResetCamera();
	}

	public override void DoContinueLogic ()
	{
		base.DoContinueLogic();
		ResetWindows();
		ResetCamera();
	}

	public override void DoGetCurrentQuestion()
	{
		base.DoGetCurrentQuestion();
	}

	/// <summary>
	/// Left empty with no base call; the question is shown from EnterZone instead.
	/// </summary>
	public override void DoStartCurrentQuestion ()
	{
	}

	public override void AutoMove (WalkQuizIconHandler icon)
	{
		// Clicks are ignored while the camera flies, a flight runs or a question is open.
		if(!mainCamera.IsFlying() && quizWalkState == QuizWalkState.Walking)
		{
			currentGameItem = GetGameItemByIcon(icon);
			currentGameItem.icon.SetOcclusion(false);
			currentGameItem.icon.SetFacing(mainCamera.transform);

			(mainCamera as kCameraFirstPerson).StopWalking();
			(mainCamera as kCameraFirstPerson).clickSettings.enabled = false;

			Vector3 _startPosition = mainCamera.transform.position;
			Quaternion _startRotation = mainCamera.transform.rotation;
			Vector3 _endPosition = icon.transform.position;
			Quaternion _endRotation = Quaternion.LookRotation(_endPosition - _startPosition);
			Vector3 _clickPosition = currentGameItem.icon.GetClickPosition();

			// DoFly reads only the start pose; endPosition feeds just the debug line in Update.
			moveStruct.Move(_startPosition, _startRotation, _endPosition, _endRotation);

			SetCameraFreeze(true);

			quizWalkState = QuizWalkState.Flying;
		}
	}

	public override void EnterZone (WalkQuizZoneHandler zone)
	{
		currentGameItem = GetGameItemByZone(zone);

		currentGameItem.icon.SetFacing(mainCamera.transform);
		currentGameItem.icon.SetOcclusion(false);
		currentGameItem.icon.FadeOut();
		currentGameItem.zone.SetTriggering(false);

		// Cancels any flight and re-attaches the camera to the controller before freezing for the
		// question.
		ResetAutoMove();
		SetCameraFreeze(true);

		DoShowQuestion();

		quizWalkState = QuizWalkState.Answering;
	}

	public override void Update ()
	{
		base.Update();

		if(moveStruct.IsMoving())
		{
			if(!flying)
				StartFlying();
			else
				DoFly();

			Debug.DrawLine(moveStruct.startPosition, moveStruct.endPosition, Color.red);
		}
		else
		{
			if(flying)
				EndFly();
		}

		// Outside play mode, lines link each icon to its zone.
		if(!Application.isPlaying)
			for(var i = 0; i < gameItems.Length; i++)
				Debug.DrawLine(gameItems[i].icon.transform.position, gameItems[i].zone.transform.position);
	}

	public override void StartFlying ()
	{
		var _distancePointingDown = 0f;
		var _raycastPoint = Vector3.zero;
		var _characterPoint = Vector3.zero;
		var _raycastHit = new RaycastHit();

		// Camera height above the surface below it, or 0 if the ray hits nothing.
		if(Physics.Raycast(mainCamera.transform.position, -Vector3.up, out _raycastHit))
			_distancePointingDown = (mainCamera.transform.position - _raycastHit.point).magnitude;

		// Detached so moving the controller does not carry the camera along.
		mainCamera.transform.parent = null;

		// Half the zone's world scale length is taken as its radius, e.g. scale (2, 2, 2) gives
		// about 1.73. The target sits that far from the icon toward the camera, then drops to the
		// ground plus the camera height; if nothing lies below, the controller stays put.
		var _zoneRadius = currentGameItem.zone.transform.lossyScale.magnitude * 0.5f;
		var _direction = (mainCamera.transform.position - currentGameItem.icon.transform.position).normalized;
		_characterPoint = currentGameItem.icon.transform.position + _zoneRadius * _direction;

		if(Physics.Raycast(_characterPoint, -Vector3.up, out _raycastHit))
		{
			_characterPoint.y = _raycastHit.point.y + _distancePointingDown;
			characterController.transform.position = _characterPoint;
		}

		flying = true;
	}

	public override void DoFly ()
	{
		// SmoothStep clamps at 1, and progress grows by autoMoveSpeed per second, so 0.5 flies in
		// about two seconds. Reaching 1 clears moveStruct and Update then calls EndFly.
		var percentage = Mathf.SmoothStep(0, 1, moveStruct.progress);

		if(percentage < 1.0f)
		{
			mainCamera.transform.position = Vector3.Lerp(moveStruct.startPosition, characterController.transform.position, percentage);
			mainCamera.transform.rotation = Quaternion.Lerp(moveStruct.startRotation, Quaternion.LookRotation(currentGameItem.icon.transform.position - mainCamera.transform.position), percentage);
		}
		else
			moveStruct.ResetData();

		moveStruct.progress += Time.deltaTime * autoMoveSpeed;
	}

	public override void EndFly ()
	{
		mainCamera.transform.parent = characterController.transform;
		mainCamera.transform.localPosition = Vector3.zero;

		EnterZone(currentGameItem.zone);

		flying = false;
	}

	/// <summary>
	/// Searches from the parent upward, skipping the transform itself, and returns the first
	/// component of the type, or null.
	/// </summary>
	public override object GetParentComponent(Transform _object, System.Type type)
	{
		Component _component;

		if(_object)
		{
			Transform parentTransform = _object.transform.parent;
			while(parentTransform)
			{
				_component = parentTransform.GetComponent(type);
				if(_component)
					return _component;
				parentTransform = parentTransform.parent;
			}
		}
		return null;
	}

	public override void ResetLogic()
	{
		base.ResetLogic();
		ResetGameItems();
	}

	public override void ResetData()
	{
		base.ResetData();
		currentGameItem = null;
	}

	public override void ResetWindows()
	{
		base.ResetWindows();
	}

	public override void ResetWindowQuiz()
	{
		base.ResetWindowQuiz();
	}

	public override void ResetCamera ()
	{
		// Camera settings are restored only when both controller and camera exist; the state
		// always returns to Walking.
		if(characterController && mainCamera)
		{
			(mainCamera as kCameraFirstPerson).UpdateLocalEulerAngles();
			(mainCamera as kCameraFirstPerson).clickSettings.enabled = true;
			mainCamera.freezed = false;
		}

		quizWalkState = QuizWalkState.Walking;
	}

	public override void ResetAutoMove ()
	{
		mainCamera.transform.parent = characterController.transform;
		mainCamera.transform.localPosition = Vector3.zero;
		moveStruct.ResetData();
		flying = false;
	}

	public override void InitGameItems ()
	{
		// Registers this logic with every icon and zone so their clicks and triggers reach it,
		// then shows, enables and spins every item.
		for(var i = 0; i < gameItems.Length; i++)
		{
			// icon
			if(gameItems[i].icon)
			{
				gameItems[i].icon.SetLogic(this);
				gameItems[i].icon.ResetClickPosition();
			}
			// zone
			if(gameItems[i].zone)
			{
				gameItems[i].zone.SetLogic(this);
			}

			gameItems[i].SetActive(true);
			gameItems[i].SetEnabled(true);
			gameItems[i].SetVisible(true);
			gameItems[i].SetRotating(true);
			gameItems[i].icon.SetFacing(null);
			gameItems[i].ResetAlpha();
		}
	}

	public override void ResetGameItems ()
	{
		for(var i = 0; i < gameItems.Length; i++)
		{
			gameItems[i].SetActive(false);
			gameItems[i].SetEnabled(false);
			gameItems[i].SetVisible(false);
			gameItems[i].SetRotating(false);
			gameItems[i].icon.SetFacing(null);
			gameItems[i].ResetAlpha();
		}
	}

	public override void SetCameraFreeze (bool freeze)
	{
		// With zero delay the coroutine hits no yield, so the freeze is applied before
		// StartCoroutine returns.
		StartCoroutine(SetCameraFreeze(freeze, 0f));
	}

	public override IEnumerator SetCameraFreeze (bool freeze, float delay)
	{
		if(mainCamera)
		{
			if(delay > 0)
				yield return new WaitForSeconds(delay);
			
			mainCamera.freezed = freeze;
			// Only freezing stops walking and hides fpsClickArrow.
			if(freeze)
			{
				(mainCamera as kCameraFirstPerson).StopWalking();
				k.fpsClickArrow.Hide();
			}
		}
	}

	public override void SetGameItemsActive (bool _active)
	{
		for(var i = 0; i < gameItems.Length; i++)
			gameItems[i].SetActive(_active);
	}

	public override void SetGameItemsEnabled (bool _enabled)
	{
		for(var i = 0; i < gameItems.Length; i++)
			gameItems[i].SetEnabled(_enabled);
	}

	public override void SetGameItemsVisible (bool _visible)
	{
		for(var i = 0; i < gameItems.Length; i++)
			gameItems[i].SetVisible(_visible);
	}

	public override void SetGameItemsRotating (bool _rotating)
	{
		for(var i = 0; i < gameItems.Length; i++)
			gameItems[i].SetRotating(_rotating);
	}

	/// <summary>
	/// Returns the first item whose icon matches, or null; GetGameItemByZone does the same by zone.
	/// </summary>
	public override WalkQuizGameItem GetGameItemByIcon (WalkQuizIconHandler icon)
	{
		WalkQuizGameItem return_walkQuizGameItem = null;

		for(var i = 0; i < gameItems.Length; i++)
		{
			if(gameItems[i].icon == icon)
			{
				return_walkQuizGameItem = gameItems[i];
				break;
			}
		}
		return return_walkQuizGameItem;
	}

	public override WalkQuizGameItem GetGameItemByZone (WalkQuizZoneHandler zone)
	{
		WalkQuizGameItem return_walkQuizGameItem = null;
		
		for(var i = 0; i < gameItems.Length; i++)
		{
			if(gameItems[i].zone == zone)
			{
				return_walkQuizGameItem = gameItems[i];
				break;
			}
		}
		return return_walkQuizGameItem;
	}
}
