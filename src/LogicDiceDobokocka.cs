/*
 * Runs a dice exercise in five variants chosen by type. Each round shows one to three die objects
 * with random faces, waits waitTime seconds, then records the faces into per-round and per-face
 * tallies and hands them to the WindowFeladatDobokocka window. StartGame and Awake only reset
 * state and the window; rolling begins in DoStartGame, which DoContinueLogic calls, including on
 * entry. DoGame advances level, and ResetGame clears every array and stops any pending
 * WaitForAnimG coroutine. The start1..start5 flags let a variant be chosen by setting a field,
 * which Update consumes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LogicDiceDobokocka : Logic
{
	/// <summary>
	/// None halts the game; each Game1..Game5 value decides which dice DoStartGame shows and how
	/// DoGame records them.
	/// </summary>
	public LogicDiceGameType type = LogicDiceGameType.None;

	public kCameraControl gameCamera;

	public bool start1;

	public bool start2;

	public bool start3;

	public bool start4;

	public bool start5;

	/// <summary>
	/// Seconds between showing the dice in DoStartGame and scoring them in DoGame.
	/// </summary>
	public float waitTime = 3f;

	public kCustomWindow windowFeladat;

	private UnityScript.Lang.Array arrayObjects = new UnityScript.Lang.Array();

	private UnityScript.Lang.Array arrayClicks = new UnityScript.Lang.Array();

	private XMLNode randomNodes;

	/// <summary>
	/// Faces of the current roll, each 1..6, set in DoStartGame and read by DoGame after the wait.
	/// </summary>
	private int randomNumber1 = 1;

	private int randomNumber2 = 1;

	private int randomNumber3 = 1;

	/// <summary>
	/// Rounds recorded so far and the next slot in the CUBE arrays; DoGame resets once it passes 9,
	/// so at most 10 rounds are kept.
	/// </summary>
	private int level;

	private int[] CUBE_1 = new int[10];

	private int[] CUBE_2 = new int[10];

	private int[] CUBE_3 = new int[10];

	/// <summary>
	/// Tally per face over all dice: RESULT[f-1] counts how often face f came up. The colour arrays
	/// keep the same kind of tally for a single die each.
	/// </summary>
	private int[] RESULT = new int[6];

	private int[] BLUECUBE = new int[6];

	private int[] GREENCUBE = new int[6];

	private int[] YELLOWCUBE = new int[6];

	public override void Awake()
	{
		base.Awake();
		if (type == LogicDiceGameType.None)
		{
			DoHaltGame();
		}
		else
		{
			DoBeforeStartGame();
		}
	}

	/// <summary>
	/// Every non-None value goes through the same reset path; only type differs, and that decides
	/// what the next DoStartGame rolls.
	/// </summary>
	public override void StartGame(LogicDiceGameType _type)
	{
		switch (_type)
		{
			case (LogicDiceGameType.None):
			{
				type = _type;
				DoHaltGame();
				return;
			}
			case (LogicDiceGameType.Game1):
			{
				type = _type;
				DoBeforeStartGame();
				return;
			}
			case (LogicDiceGameType.Game2):
			{
				type = _type;
				DoBeforeStartGame();
				return;
			}
			case (LogicDiceGameType.Game3):
			{
				type = _type;
				DoBeforeStartGame();
				return;
			}
			case (LogicDiceGameType.Game4):
			{
				type = _type;
				DoBeforeStartGame();
				return;
			}
			case (LogicDiceGameType.Game5):
			{
				type = _type;
				DoBeforeStartGame();
				return;
			}
		}
	}

	/// <summary>
	/// Started by name in DoStartGame, so StopAllCoroutines in DoStartGame or ResetGame can cancel
	/// a scoring that is still waiting.
	/// </summary>
	public override IEnumerator WaitForAnimG(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		DoGame();
	}

	public override void DoHaltGame()
	{
		DoHideAllObjects();
		ResetGame();
		(windowFeladat as WindowFeladatDobokocka).ResetWindow(false);
		(windowFeladat as WindowFeladatDobokocka).ResetButton(true);
	}

	public override void DoBeforeStartGame()
	{
		DoHideAllObjects();
		ResetGame();
		(windowFeladat as WindowFeladatDobokocka).ResetWindow(false);
		(windowFeladat as WindowFeladatDobokocka).ResetButton(true);
	}

	public override void DoStartGame()
	{
		// Cancels a previous roll still waiting, so a quick restart does not score that roll.
		StopAllCoroutines();
		// The window reset gets false only before the first round and true once rounds have been
		// recorded.
		if (level == 0)
		{
			(windowFeladat as WindowFeladatDobokocka).ResetWindow(false);
		}
		else
		{
			(windowFeladat as WindowFeladatDobokocka).ResetWindow(true);
		}
		// Hides the previous dice first, so only this roll's faces stay visible.
		DoHideAllObjects();
		// Random.Range(1, 7) on ints gives 1..6; the face is appended to an object path, so face 4
		// shows the object ending in _4.
		randomNumber1 = UnityEngine.Random.Range(1, 7);
		randomNumber2 = UnityEngine.Random.Range(1, 7);
		randomNumber3 = UnityEngine.Random.Range(1, 7);
		switch (type)
		{
			case (LogicDiceGameType.Game1):
			{
				k.objects.SetVisible("dobas/elso/elsodummy/kocka_elsokek_" + randomNumber1, true);
				break;
			}
			case (LogicDiceGameType.Game2):
			{
				k.objects.SetVisible("dobas/elso/elsodummy/kocka_elsokek_" + randomNumber1, true);
				k.objects.SetVisible("dobas/masodik/_dummy/masodikdummy/kocka_masodikkek_" + randomNumber2, true);
				break;
			}
			case (LogicDiceGameType.Game3):
			{
				k.objects.SetVisible("dobas/harmadik/_dummy2/harmadikdummy/kocka_sarga_" + randomNumber1, true);
				k.objects.SetVisible("dobas/masodik/_dummy/masodikdummy/kocka_zold_" + randomNumber2, true);
				break;
			}
			case (LogicDiceGameType.Game4):
			{
				k.objects.SetVisible("dobas/elso/elsodummy/kocka_elsokek_" + randomNumber1, true);
				k.objects.SetVisible("dobas/masodik/_dummy/masodikdummy/kocka_masodikkek_" + randomNumber2, true);
				k.objects.SetVisible("dobas/harmadik/_dummy2/harmadikdummy/kocka_harmadikkek_" + randomNumber3, true);
				break;
			}
			case (LogicDiceGameType.Game5):
			{
				k.objects.SetVisible("dobas/elso/elsodummy/kocka_elsokek_" + randomNumber1, true);
				k.objects.SetVisible("dobas/masodik/_dummy/masodikdummy/kocka_zold_" + randomNumber2, true);
				k.objects.SetVisible("dobas/harmadik/_dummy2/harmadikdummy/kocka_sarga_" + randomNumber3, true);
				break;
			}
		}
		// Scoring is deferred by waitTime; DoGame runs when the coroutine resumes.
		StartCoroutine("WaitForAnimG", waitTime);
	}

	public override void DoGame()
	{
		(windowFeladat as WindowFeladatDobokocka).ResetWindow(true);
		if (type == LogicDiceGameType.Game1)
		{
			// Checked before writing, so the eleventh round clears all tallies and is stored again
			// in slot 0.
			if (level > 9)
			{
				ResetGame();
			}
			RESULT[randomNumber1 - 1] += 1;
			CUBE_1[level] = randomNumber1;
			(windowFeladat as WindowFeladatDobokocka).SetArrayGame124(CUBE_1, "Game1", RESULT);
			level++;
		}
		else if (type == LogicDiceGameType.Game2)
		{
			if (level > 9)
			{
				ResetGame();
			}
			RESULT[randomNumber1 - 1] += 1;
			RESULT[randomNumber2 - 1] += 1;
			// Game2 stores the sum per round while RESULT counts each die: rolls 3 and 5 give
			// CUBE_1[level] = 8 and raise RESULT[2] and RESULT[4] by one.
			CUBE_1[level] = randomNumber1 + randomNumber2;
			(windowFeladat as WindowFeladatDobokocka).SetArrayGame124(CUBE_1, "Game2", RESULT);
			level++;
		}
		else if (type == LogicDiceGameType.Game3)
		{
			if (level > 9)
			{
				ResetGame();
			}
			RESULT[randomNumber1 - 1] += 1;
			// In Game3 the first die is tallied in YELLOWCUBE and the second in GREENCUBE, and
			// both also in RESULT.
			YELLOWCUBE[randomNumber1 - 1] += 1;
			RESULT[randomNumber2 - 1] += 1;
			GREENCUBE[randomNumber2 - 1] += 1;
			CUBE_1[level] = randomNumber1;
			CUBE_2[level] = randomNumber2;
			(windowFeladat as WindowFeladatDobokocka).SetArrayGame3(CUBE_1, CUBE_2, "Game3", RESULT, YELLOWCUBE, GREENCUBE);
			level++;
		}
		else if (type == LogicDiceGameType.Game4)
		{
			if (level > 9)
			{
				ResetGame();
			}
			RESULT[randomNumber1 - 1] += 1;
			RESULT[randomNumber2 - 1] += 1;
			RESULT[randomNumber3 - 1] += 1;
			// Sum of three dice, so each entry lies in 3..18.
			CUBE_1[level] = randomNumber1 + randomNumber2 + randomNumber3;
			(windowFeladat as WindowFeladatDobokocka).SetArrayGame124(CUBE_1, "Game4", RESULT);
			level++;
		}
		else if (type == LogicDiceGameType.Game5)
		{
			if (level > 9)
			{
				ResetGame();
			}
			RESULT[randomNumber1 - 1] += 1;
			BLUECUBE[randomNumber1 - 1] += 1;
			RESULT[randomNumber2 - 1] += 1;
			GREENCUBE[randomNumber2 - 1] += 1;
			RESULT[randomNumber3 - 1] += 1;
			YELLOWCUBE[randomNumber3 - 1] += 1;
			// Game5 keeps each die separately per round and in its own colour tally.
			CUBE_1[level] = randomNumber1;
			CUBE_2[level] = randomNumber2;
			CUBE_3[level] = randomNumber3;
			(windowFeladat as WindowFeladatDobokocka).SetArrayGame5(CUBE_1, CUBE_2, CUBE_3, "Game5", RESULT, BLUECUBE, GREENCUBE, YELLOWCUBE);
			level++;
		}
	}

	public override void DoHideAllObjects()
	{
		// One call hides the dice shown by DoStartGame, before a new roll or on a halt.
		k.objects.SetVisible("@dobas", false);
	}

	public override void DoEnterLogic(bool needReset)
	{
		base.DoEnterLogic(needReset);
		// Entering starts a roll at once through DoContinueLogic.
		DoContinueLogic();
	}

	public override void DoContinueLogic()
	{
		base.DoContinueLogic();
		DoStartGame();
	}

	public override void DoExitLogic()
	{
		// Leaving clears the tallies and hides the dice.
		DoHaltGame();
	}

	public override void DoGetCurrentQuestion()
	{
		base.DoGetCurrentQuestion();
	}

	public override void DoStartCurrentQuestion()
	{
		base.DoStartCurrentQuestion();
	}

	public override void Update()
	{
		base.Update();
		// Each flag is cleared after use, so setting one starts its variant once.
		if (start1)
		{
			StartGame(LogicDiceGameType.Game1);
			start1 = false;
		}
		if (start2)
		{
			StartGame(LogicDiceGameType.Game2);
			start2 = false;
		}
		if (start3)
		{
			StartGame(LogicDiceGameType.Game3);
			start3 = false;
		}
		if (start4)
		{
			StartGame(LogicDiceGameType.Game4);
			start4 = false;
		}
		if (start5)
		{
			StartGame(LogicDiceGameType.Game5);
			start5 = false;
		}
	}

	public override void ResetGame()
	{
		StopAllCoroutines();
		level = 0;
		// Replaces the arrays rather than clearing them, so arrays already passed to the window
		// keep their old contents.
		CUBE_1 = new int[10];
		CUBE_2 = new int[10];
		CUBE_3 = new int[10];
		RESULT = new int[6];
		BLUECUBE = new int[6];
		GREENCUBE = new int[6];
		YELLOWCUBE = new int[6];
		for (int a = 0; a < 6; a++)
		{
			RESULT[a] = 0;
		}
		for (int b = 0; b < 6; b++)
		{
			BLUECUBE[b] = 0;
		}
		for (int c = 0; c < 6; c++)
		{
			GREENCUBE[c] = 0;
		}
		for (int d = 0; d < 6; d++)
		{
			YELLOWCUBE[d] = 0;
		}
	}

	public override void ResetLogic()
	{
		base.ResetLogic();
		// Clears the game state after the base reset.
		ResetGame();
	}

	public override void ResetData()
	{
		base.ResetData();
	}
}
