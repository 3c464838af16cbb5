/*
 * Lets the player click on foldCollider to turn a UFO towards the clicked point and then play its
 * animation clip at deathRaySpeed. On a click UpdateInput takes the nearest raycast hit and, if it
 * is foldCollider, stores the target and parks the clip at its first frame with speed 0.
 * UpdateUfo, run after it each frame, turns the UFO towards the target and starts the clip once
 * aligned.
 */
using System;
using UnityEngine;

[System.Serializable]
public class LogicErdekessegekTermszetUfo : LogicQuiz
{
	public Collider foldCollider;

	public Animation ufoAnim;

	public float rotationSpeed = 1f;

	public float deathRaySpeed = 1f;

	protected CommonClickHandler commonClickHandler;

	/// <summary>
	/// The identity rotation also stands for no target yet, so UpdateUfo does nothing until the
	/// first valid click.
	/// </summary>
	protected Vector3 ufoAnimTargetPosition = Vector3.zero;

	protected Quaternion ufoAnimTargetRotation = Quaternion.identity;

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

	public override void Awake()
	{
		base.Awake();
		commonClickHandler = new CommonClickHandler((float)10, 0.025f);
	}

	public override void Start()
	{
		base.Start();
	}

	public override void Update()
	{
		base.Update();
		UpdateInput();
		UpdateUfo();
	}

	public override void UpdateInput()
	{
		if (isActive && ufoAnim && foldCollider)
		{
			int n;
			commonClickHandler.Update();
			if (commonClickHandler.leftButton.click)
			{
				kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();
				RaycastHit[] hits = null;
				// RaycastAll returns hits in no set order, so the loop below picks the nearest;
				// only layers the current camera renders are tested.
				hits = Physics.RaycastAll(currentCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), float.PositiveInfinity, currentCamera.GetComponent<Camera>().cullingMask);
				float maxDistance = float.PositiveInfinity;
				int maxDistanceIndex = -1;
				for (n = 0; n < hits.Length; n++)
				{
					RaycastHit hit = hits[n];
					if (hit.collider && hit.distance < maxDistance)
					{
						maxDistance = hit.distance;
						maxDistanceIndex = n;
					}
				}
				// Only the nearest hit counts, so anything in front of foldCollider blocks the
				// click.
				if (maxDistanceIndex > -1 && hits[maxDistanceIndex].collider == foldCollider)
				{
					ufoAnimTargetPosition = hits[maxDistanceIndex].point;
					ufoAnimTargetRotation = Quaternion.LookRotation(ufoAnimTargetPosition - ufoAnim.transform.position);
					// Speed 0 parks the clip at its start while the UFO turns; this is the state
					// UpdateUfo waits for before playing it at deathRaySpeed.
					ufoAnim[ufoAnim.clip.name].time = 0f;
					ufoAnim[ufoAnim.clip.name].speed = 0f;
					ufoAnim.Play();
				}
			}
			// Reset on every active frame, after the click has been read.
			commonClickHandler.Reset();
		}
	}

	public override void UpdateUfo()
	{
		if (ufoAnim && ufoAnimTargetRotation != Quaternion.identity)
		{
			// Each frame covers a fraction deltaTime × rotationSpeed of the remaining turn: at 60
			// fps and speed 1 about 1.7% per frame, slowing as it closes in.
			ufoAnim.transform.rotation = Quaternion.Lerp(ufoAnim.transform.rotation, ufoAnimTargetRotation, Time.deltaTime * rotationSpeed);
			float angle = Quaternion.Angle(ufoAnim.transform.rotation, ufoAnimTargetRotation);
			// The Lerp approaches the target but never quite reaches it, so once within 0.1° the
			// rotation snaps and fires the beam. It fires only while the clip is still parked at
			// zero speed, so the beam plays once per target.
			if (angle < 0.1f && ufoAnim[ufoAnim.clip.name].speed == 0f)
			{
				ufoAnim.transform.rotation = ufoAnimTargetRotation;
				ufoAnim[ufoAnim.clip.name].time = 0f;
				ufoAnim[ufoAnim.clip.name].speed = deathRaySpeed;
				ufoAnim.Play();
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

	public override void ResetWindowQuiz()
	{
		base.ResetWindowQuiz();
	}
}
