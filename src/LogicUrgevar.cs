/*
 * Runs a timed catching game. Each frame while the game is active and playing, it counts the clock
 * down, moves every critter through an up, idle and down animation phase, turns the nearest
 * clicked collider into a catch, and spawns new critters at random intervals. Spawn parameters are
 * drawn from ranges that are smoothed each frame toward the current difficulty entry, which is
 * chosen either from the catch-to-miss ratio or from which third of the game has elapsed. A catch
 * or miss is tallied when a critter finishes its down phase. Entering, continuing, exiting and
 * ending all go through ResetCritterGame, which clears counters and flags and restarts the clock.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class LogicUrgevar : Logic  {
	public bool testMode = false;
	public CritterEditorClass editor = new CritterEditorClass();
	public CritterGameSettingsClass settings = new CritterGameSettingsClass();
	public CritterDataClass[] critters = new CritterDataClass[0];
	public GameObject[] critterObjects;
	public AudioSource critterSound;
	public kText2D critterText;
	public WindowEvaluate windowEvaluate;
	public WindowQuiz windowQuiz;
	/// <summary>
	/// Tallied only when a critter's down phase completes, not at the moment of the click.
	/// </summary>
	private int catchedCritterCount = 0;
	private int missedCritterCount = 0;
	private float startTime = 0f;
	private float nextTime = 0f;
	/// <summary>
	/// A smoothed copy of settings.currentDifficulty; rounding it gives the difficulty index in
	/// ratio mode.
	/// </summary>
	private float currentDifficultyLerp = 0f;
	/// <summary>
	/// These defaults are overwritten by ResetCritterGame before play, and each frame every range
	/// eases toward the current difficulty entry.
	/// </summary>
	private float stayTimeMinLerp = 0f;
	private float stayTimeMaxLerp = 0f;
	private float waitTimeMinLerp = 1f;
	private float waitTimeMaxLerp = 5f;
	private int stayCycleMinLerp = 5;
	private int stayCycleMaxLerp = 10;
	private float moveSpeedUpMinLerp = 1f;
	private float moveSpeedUpMaxLerp = 1f;
	private float moveSpeedIdleMinLerp = 1f;
	private float moveSpeedIdleMaxLerp = 1f;
	private float moveSpeedDownMinLerp = 1f;
	private float moveSpeedDownMaxLerp = 2f;
	/// <summary>
	/// Counts completed idle loops per critter; it is sized in Awake from critters.Length, so the
	/// critter array must not change length afterwards.
	/// </summary>
	private int[] crittersCurrentCycle;

	private float colliderSizeLerp = 1f;




	/// <summary>
	/// A private instance that is polled and reset once per UpdateGame call, so a click is acted on
	/// in only one frame.
	/// </summary>
	private CommonClickHandler commonClickHandler;



	/// <summary>
	/// Every entry point resets the game, so counters, flags and the clock always start fresh.
	/// </summary>
	public override void DoEnterLogic (bool needReset = false) {
		base.DoEnterLogic(needReset);
		ResetCritterGame();

		if (windowQuiz) {
			windowQuiz.Show();
		}

	}
	public override void DoExitLogic (bool needReset = false) {
		base.DoExitLogic(needReset);
		ResetCritterGame();
	}
	public override void DoContinueLogic () {
		base.DoContinueLogic();
		ResetCritterGame();

	}

	public override void DoGetCurrentQuestion () {

		base.DoGetCurrentQuestion();
	}

	public override void DoStartCurrentQuestion () {

		base.DoStartCurrentQuestion();
	}
		
	public override void Awake () {
		base.Awake();

		commonClickHandler = new CommonClickHandler(10f, 0.025f);

		crittersCurrentCycle = new int[critters.Length];
	}

	public override void Start () {
		base.Start();
	}

	public override void Update () {
		base.Update();

		// The class also runs in edit mode, so gameplay is gated on play mode as well as on
		// isActive.
		if (Application.isPlaying) {
			if (isActive) {
				UpdateGame();
			}
		}
	}

	public override void UpdateGame () {
		settings.gameTime = Time.time - startTime;

		if (windowQuiz) {
			// Shows the remaining seconds, rounded: with gameLength 60 and gameTime 12.4 the text
			// is "48".
			windowQuiz.SetQuestion((string.Empty)+(Mathf.Round(settings.gameLength - settings.gameTime)));
		}
		if (settings.gameTime >= settings.gameLength) {
			DoEndGame();
		}

		// While this flag is on, every collider's parent is rescaled each frame to
		// settings.colliderSize.
		if (settings.updateSettings) {
			for (int t = 0; t < critters.Length; t++) {
				for (int c = 0; c < critters[t].colliders.Length; c++) {
					critters[t].colliders[c].transform.parent.localScale = new Vector3(1 * settings.colliderSize, 1 * settings.colliderSize, 1 * settings.colliderSize);
				}
			}
		}


		for (int i = 0; i < critters.Length; i++) {
			// A spawn request set by the scheduler below: the clip restarts from the beginning,
			// the critter is turned toward the camera's yaw plus 90 degrees, the flags are cleared
			// and the up phase begins.
			if (critters[i].startAnim) {
				if (i < critters.Length) {
					critters[i].animation.Rewind();
					critters[i].animation.Play();
				}

				float camAngle = k.cameraManager.GetCurrentCamera().transform.eulerAngles.y + 90;
				Vector3 tempAngles = critterObjects[i].transform.eulerAngles;
				tempAngles.y = camAngle;
				critterObjects[i].transform.eulerAngles = tempAngles;
				critters[i].stayBeginTime = Time.time;
				critters[i].catched = false;
				critters[i].startAnim = false;
				critters[i].stopAnim = false;
				critters[i].animationUp = true;
				crittersCurrentCycle[i] = 0;

				critters[i].animation[critters[i].animation.clip.name].speed = critters[i].moveSpeedUp;
			}

			// A stop request acts only in the idle phase. A click during the up phase leaves
			// stopAnim set until idle is reached, and then the critter drops at once.
			if (critters[i].stopAnim) {
				if (critters[i].animationIdle) {
					critters[i].animationIdle = false;
					critters[i].animationDown = true;

					critters[i].animation[critters[i].animation.clip.name].speed = critters[i].moveSpeedDown;
					// Jumps the clip to the end of the idle segment so the down phase plays from
					// there.
					critters[i].animation[critters[i].animation.clip.name].time = settings.animationIdleEndTime;
					critters[i].stopAnim = false;
				}
			}

			// The clip holds one timeline split by animationUpEndTime, animationIdleEndTime and
			// animationDownEndTime; each phase ends when the clip time passes its boundary.
			if (critters[i].animationUp) {
				if (critters[i].animation[critters[i].animation.clip.name].time >= settings.animationUpEndTime) {
					critters[i].animationUp = false;
					critters[i].animationIdle = true;

					critters[i].animation[critters[i].animation.clip.name].speed = critters[i].moveSpeedIdle;
				}
			}

			if (critters[i].animationIdle) {
				// With a stay time of exactly 0, the idle phase is counted in loops. Each time the
				// clip reaches animationIdleEndTime the loop count rises, and the clip is rewound
				// to animationUpEndTime until stayCycle loops are done.
				if (critters[i].stayTime == 0) {
					if (critters[i].animation[critters[i].animation.clip.name].time >= settings.animationIdleEndTime) {
						crittersCurrentCycle[i]++;
						if (crittersCurrentCycle[i] >= critters[i].stayCycle) {
							critters[i].animationIdle = false;
							critters[i].animationDown = true;

							critters[i].animation[critters[i].animation.clip.name].speed = critters[i].moveSpeedDown;
						} else {
							critters[i].animation[critters[i].animation.clip.name].time = settings.animationUpEndTime;
						}
					}

					if (critters[i].stayCycle == 0) {
						critters[i].stopAnim = true;
					}

				} else if (Time.time > (critters[i].stayBeginTime + critters[i].stayTime)) {
					critters[i].stopAnim = true;
				} else {
					if (critters[i].animation[critters[i].animation.clip.name].time >= settings.animationIdleEndTime) {
						critters[i].animation[critters[i].animation.clip.name].time = settings.animationUpEndTime;
					}
				}
			}
			if (critters[i].animationDown) {
				// The phase also ends if the clip has stopped playing. A critter flagged as
				// catched counts as caught; any other counts as missed.
				if (critters[i].animation[critters[i].animation.clip.name].time >= settings.animationDownEndTime || !critters[i].animation.isPlaying) {
					critters[i].animationDown = false;
					if (critters[i].catched) {
						catchedCritterCount++;
					} else {
						missedCritterCount++;
					}
					if (windowQuiz) {
						windowQuiz.SetScores(catchedCritterCount, missedCritterCount, 0, catchedCritterCount + missedCritterCount);
					}
				}
			}
		}


		commonClickHandler.Update();

		if (commonClickHandler.leftButton.click) {
			Collider hit = null;
			kCameraControl camControl = k.cameraManager.GetCurrentCamera();
			RaycastHit[] hits = null;
			// The ray uses the current camera's culling mask. The nearest hit with a collider is
			// chosen by comparing distances.
			hits = Physics.RaycastAll(camControl.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), Mathf.Infinity, camControl.GetComponent<Camera>().cullingMask);

			float lowestDist = Mathf.Infinity;
			int lowestDistIndex = -1;
			for (int t = 0; t < hits.Length; t++) {

				RaycastHit checkHit = hits[t];
				if (checkHit.collider) {
					if (checkHit.distance < lowestDist) {
						lowestDist = checkHit.distance;
						lowestDistIndex = t;
						hit = checkHit.collider;
					}
				}
			}

			int critterIndex = -1;
			// The first critter that owns the hit collider wins, and both loops stop once it is
			// found.
			for (int i = 0; i < critters.Length; i++) {
				for (int c = 0; c < critters[i].colliders.Length; c++) {
					if (hit != null && hit.GetComponent<Collider>() == critters[i].colliders[c]) {
						critterIndex = i;
					}
					if (critterIndex > -1) {
						break;
					}
				}
				if (critterIndex > -1) {
					break;
				}
			}
			if (critterIndex > -1) {
				// The sound plays from 2.4 seconds in, and only on the first click on a critter
				// that is not yet catched.
				if (critterSound && !critters[critterIndex].catched) {
					critterSound.time = 2.4f;
					critterSound.Play();
				}

				critters[critterIndex].catched = true;
				critters[critterIndex].stopAnim = true;
				// Moving nextTime to now makes the spawn check below eligible again in this same
				// frame.
				nextTime = Time.time;
			}
		}
		commonClickHandler.Reset();

		float waitTimeMin = 0f;
		float waitTimeMax = 0f;
		int crntDifficulty = 0;

		if (!settings.setDifficultyByTime) {
			// Ratio mode: for example, 3 caught and 2 missed gives 3 >= 3, so the target is 2; 2
			// caught and 3 missed gives 0. With no catches and no misses, 0 >= 0 also gives 2, and
			// the smoothed value then climbs toward it gradually.
			if (catchedCritterCount >= (missedCritterCount * 1.5f)) {
				settings.currentDifficulty = 2;
			} else if (catchedCritterCount >= missedCritterCount) {
				settings.currentDifficulty = 1;
			} else {
				settings.currentDifficulty = 0;
			}
			currentDifficultyLerp = Mathf.Lerp(currentDifficultyLerp, settings.currentDifficulty, Time.deltaTime * settings.difficultyChangeLerpSpeed);
			crntDifficulty = (int)Mathf.Round(currentDifficultyLerp);
		} else {
			// Time mode splits the game into thirds: with gameLength 60, before about 20 seconds
			// the difficulty is 0, before about 40 seconds it is 1, and after that it is 2.
			if (settings.gameTime < (settings.gameLength * 0.333f)) {
				settings.currentDifficulty = 0;
				crntDifficulty = 0;
			} else if (settings.gameTime < (settings.gameLength * 0.666f)) {
				settings.currentDifficulty = 1;
				crntDifficulty = 1;
			} else {
				settings.currentDifficulty = 2;
				crntDifficulty = 2;
			}
		}

	
		// Each range eases toward its target at a rate of deltaTime times
		// difficultySettingsLerpSpeed, so a change of difficulty takes effect gradually.
		stayTimeMinLerp = Mathf.Lerp(stayTimeMinLerp, settings.difficulty[crntDifficulty].stayTimeMin, Time.deltaTime * settings.difficultySettingsLerpSpeed);
		stayTimeMaxLerp = Mathf.Lerp(stayTimeMaxLerp, settings.difficulty[crntDifficulty].stayTimeMax, Time.deltaTime * settings.difficultySettingsLerpSpeed);
		waitTimeMinLerp = Mathf.Lerp(waitTimeMinLerp, settings.difficulty[crntDifficulty].waitTimeMin, Time.deltaTime * settings.difficultySettingsLerpSpeed);
		waitTimeMaxLerp = Mathf.Lerp(waitTimeMaxLerp, settings.difficulty[crntDifficulty].waitTimeMax, Time.deltaTime * settings.difficultySettingsLerpSpeed);
		// Cycle counts are whole numbers, so a rising count rounds up and a falling one rounds
		// down, which lets both reach their target.
		stayCycleMinLerp = LerpCycle(stayCycleMinLerp, settings.difficulty[crntDifficulty].stayCycleMin, Time.deltaTime * settings.difficultySettingsLerpSpeed);
		stayCycleMaxLerp = LerpCycle(stayCycleMaxLerp, settings.difficulty[crntDifficulty].stayCycleMax, Time.deltaTime * settings.difficultySettingsLerpSpeed);
		moveSpeedUpMinLerp = Mathf.Lerp(moveSpeedUpMinLerp, settings.difficulty[crntDifficulty].moveSpeedUpMin, Time.deltaTime * settings.difficultySettingsLerpSpeed);
		moveSpeedUpMaxLerp = Mathf.Lerp(moveSpeedUpMaxLerp, settings.difficulty[crntDifficulty].moveSpeedUpMax, Time.deltaTime * settings.difficultySettingsLerpSpeed);
		moveSpeedIdleMinLerp = Mathf.Lerp(moveSpeedIdleMinLerp, settings.difficulty[crntDifficulty].moveSpeedIdleMin, Time.deltaTime * settings.difficultySettingsLerpSpeed);
		moveSpeedIdleMaxLerp = Mathf.Lerp(moveSpeedIdleMaxLerp, settings.difficulty[crntDifficulty].moveSpeedIdleMax, Time.deltaTime * settings.difficultySettingsLerpSpeed);
		moveSpeedDownMinLerp = Mathf.Lerp(moveSpeedDownMinLerp, settings.difficulty[crntDifficulty].moveSpeedDownMin, Time.deltaTime * settings.difficultySettingsLerpSpeed);
		moveSpeedDownMaxLerp = Mathf.Lerp(moveSpeedDownMaxLerp, settings.difficulty[crntDifficulty].moveSpeedDownMax, Time.deltaTime * settings.difficultySettingsLerpSpeed);

		colliderSizeLerp = Mathf.Lerp(colliderSizeLerp, settings.difficulty[crntDifficulty].colliderSize, Time.deltaTime * settings.difficultySettingsLerpSpeed);

		if (crntDifficulty < settings.difficulty.Length) {
			waitTimeMin = settings.difficulty[crntDifficulty].waitTimeMin;
			waitTimeMax = settings.difficulty[crntDifficulty].waitTimeMax;

			// A spawn is due. It happens only while fewer critters are in any phase than the
			// difficulty's maximumCritterCount.
			if (Time.time >= nextTime) {
				bool doNext = false;
				int index = 0;
				int crittersCurrentCount = 0;
				for (int i = 0; i < critters.Length; i++) {
					if (critters[i].animationUp || critters[i].animationIdle || critters[i].animationDown) {
						crittersCurrentCount++;
					}
				}

				if (settings.difficulty[crntDifficulty].maximumCritterCount > crittersCurrentCount) {
					// Up to 1000 random picks look for a critter that is in no phase. If none is
					// found, nextTime stays unchanged and the search runs again next frame.
					while (!doNext && index < 1000) {
						int ran = UnityEngine.Random.Range(0, critters.Length);
						if (!critters[ran].animationDown && !critters[ran].animationUp && !critters[ran].animationIdle) {

							// Integer Random.Range excludes its upper bound, so a range of 5 to 10
							// yields 5 to 9.
							critters[ran].stayCycle = UnityEngine.Random.Range(stayCycleMinLerp, stayCycleMaxLerp);

							critters[ran].moveSpeedUp = UnityEngine.Random.Range(moveSpeedUpMinLerp, moveSpeedUpMaxLerp);
							critters[ran].moveSpeedIdle = UnityEngine.Random.Range(moveSpeedIdleMinLerp, moveSpeedIdleMaxLerp);
							critters[ran].moveSpeedDown = UnityEngine.Random.Range(moveSpeedDownMinLerp, moveSpeedDownMaxLerp);


							critters[ran].startAnim = true;
							critters[ran].stayTime = UnityEngine.Random.Range(stayTimeMinLerp, stayTimeMaxLerp);

							// The wait is added to the previous nextTime rather than to the
							// current time, so lost time is caught up over later frames.
							nextTime += UnityEngine.Random.Range(waitTimeMin, waitTimeMax);
							doNext = true;
						}
						index++;
					}
				}
			} 
		}

		if (critterText) {
			// The small offsets avoid a division by zero: 3 caught and 0 missed displays about
			// 3001.
			critterText.SetText(((catchedCritterCount + 0.001f) / (missedCritterCount + 0.001f)) + string.Empty);
		}
	}

	/// <summary>
	/// Shows the final scores and then exits, which resets the counters through ResetCritterGame.
	/// </summary>
	public override void DoEndGame () {
		if (windowQuiz) {
			windowQuiz.Hide();
		}
		if (windowEvaluate) {
			windowEvaluate.Show();
			windowEvaluate.SetScores(catchedCritterCount, missedCritterCount, 0, catchedCritterCount + missedCritterCount);
		}
		DoExitLogic(false);
	}


	public override void ResetLogic () {
		base.ResetLogic();
	}

	public override void ResetData () {
		base.ResetData();
	}

	public override void ResetWindows () {
		base.ResetWindows();
		if (windowQuiz) {
			windowQuiz.Hide();
			windowQuiz.SetScores (0, 0, 0, 0);
		}
		if (windowEvaluate) {
			windowEvaluate.Hide();
		}

	}
	public override void ResetWindowQuiz () {

	}

	/// <summary>
	/// Needs at least one entry in settings.difficulty. The ranges are set straight to the level-0
	/// values so that nothing eases from stale values, and nextTime is set to now so the first
	/// spawn is due immediately.
	/// </summary>
	public override void ResetCritterGame () {
		catchedCritterCount = 0;
		missedCritterCount = 0;
		if (critterText) {
			critterText.SetText(string.Empty);
			critterText.visible = false;
		}

		settings.currentDifficulty = 0;
		currentDifficultyLerp = 0f;

		stayTimeMinLerp  = settings.difficulty[settings.currentDifficulty].stayTimeMin;
		stayTimeMaxLerp  = settings.difficulty[settings.currentDifficulty].stayTimeMax;
		waitTimeMinLerp  = settings.difficulty[settings.currentDifficulty].waitTimeMin;
		waitTimeMaxLerp  = settings.difficulty[settings.currentDifficulty].waitTimeMax;
		stayCycleMinLerp  = settings.difficulty[settings.currentDifficulty].stayCycleMin;
		stayCycleMaxLerp  = settings.difficulty[settings.currentDifficulty].stayCycleMax;
		moveSpeedUpMinLerp  = settings.difficulty[settings.currentDifficulty].moveSpeedUpMin;
		moveSpeedUpMaxLerp  = settings.difficulty[settings.currentDifficulty].moveSpeedUpMax;
		moveSpeedIdleMinLerp  = settings.difficulty[settings.currentDifficulty].moveSpeedIdleMin;
		moveSpeedIdleMaxLerp  = settings.difficulty[settings.currentDifficulty].moveSpeedIdleMax;
		moveSpeedDownMinLerp  = settings.difficulty[settings.currentDifficulty].moveSpeedDownMin;
		moveSpeedDownMaxLerp  = settings.difficulty[settings.currentDifficulty].moveSpeedDownMax;

		colliderSizeLerp = settings.difficulty[settings.currentDifficulty].colliderSize;


		startTime = Time.time;
		nextTime = Time.time;

		for (int i = 0; i < critters.Length; i++) {
			critters[i].catched = false;
			critters[i].startAnim = false;
			critters[i].stopAnim = false;
			critters[i].animationUp = false;
			critters[i].animationIdle = false;
			critters[i].animationDown = false;
		}
	}


	/// <summary>
	/// For example, from 5 to 10 at t 0.1 gives 5.5, which becomes 6; from 10 to 5 at t 0.1 gives
	/// 9.5, which becomes 9.
	/// </summary>
	private int LerpCycle (int from, int to, float t) {
		float v = Mathf.Lerp(from, to, t);
		return to > from ? Mathf.CeilToInt(v) : (int)v;
	}

	public override void Main () {
	}

}
