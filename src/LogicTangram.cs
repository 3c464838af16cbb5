/*
 * Runs one tangram quiz round. Each shown question appends a combination string to
 * combinationData, taken from the question node's nolang_id or built as nine random digits from 0
 * to 5, and asks the scene's TangramStageEditor to render it. SendCombinationExample then puts the
 * rendered image into the WindowTangram. SetCurrentCombination checks the player's combination
 * against the newest entry with CombinationIsValid, which also accepts mirrored or shifted forms
 * depending on gameType, and calls DoRight after one second. Input is accepted only while isActive
 * and receiveClicks are both set, and ResetTable, run on enter and on continue, turns
 * receiveClicks back on.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]

public partial class LogicTangram : LogicQuiz
{
	public LogicTangramType gameType;
	public LogicTangramRenderAlign renderAlign;
	/// <summary>
	/// Combination entries in the order they were added; only the last entry is ever compared with
	/// the player's input.
	/// </summary>
	public LogicTangramCombinationData[] combinationData;
	public int incompleteness;
	TangramStageEditor stageEditor;
	/// <summary>
	/// Cleared as soon as a correct combination is accepted, so calls during the one-second delay
	/// are ignored; ResetTable sets it again.
	/// </summary>
	public bool receiveClicks;
	
	public LogicTangram()
	{
		gameType = LogicTangramType.Quad;
		renderAlign = LogicTangramRenderAlign.Normal;
		combinationData = new LogicTangramCombinationData[0];
	}
	
	public override void  DoEnterLogic(bool needReset)
	{
		base.DoEnterLogic(needReset);
		ResetTable();
	}
	
	public override void  DoExitLogic(bool needReset)
	{
		// With isActive cleared, SetCurrentCombination ignores any further input.
		isActive = false;
		if (needReset)
		{
			if (windowQuiz)
				windowQuiz.SetButtonState(QuizButtonState.None);
			ResetLogic();
		}
	}
	
	public override void  DoContinueLogic()
	{
		base.DoContinueLogic();
		ResetTable();
	}
	
	public override void  DoGetQuestions()
	{
		if (kData.language.dataXML != null)
		{
			// Takes this quiz's child of the language XML; gotNodes must be set before
			// DoShowQuestion does anything with the window.
			allNodes = kData.language.dataXML.children[xmlChildIndex];
			gotNodes = true;
		}
		else
			Debug.LogWarning("(" + GetType() + ") No k.data.language.dataXML " );
	}
	
	public override void  Awake()
	{
		base.Awake();
		// FindObjectOfType returns null when no TangramStageEditor exists, which is why every use
		// of stageEditor checks it first.
		GetReferences();
	}
	
	public override void  Start()
	{
		base.Start();
	}
	
	public override void  ResetTable()
	{
		if (stageEditor)
			stageEditor.ResetTable();
		receiveClicks = true;
	}
	
	public override void  SendCombinationExample(object[] @params)
	{
		// Expects the combination in params[0] and a Texture2D in params[1]; values of other types
		// are coerced through the Boo runtime.
		object combinationParam = @params[0];
		if (!((combinationParam is String)))
			combinationParam = Boo.Lang.Runtime.RuntimeServices.Coerce(combinationParam, typeof(string));
		string currentCombination = (string) combinationParam;
		object imageParam = @params[1];
		if (!((imageParam is Texture2D)))
			imageParam = Boo.Lang.Runtime.RuntimeServices.Coerce(imageParam, typeof(Texture2D));
		Texture2D image = (Texture2D) imageParam;
		if (windowQuiz)
		{
			((WindowTangram) windowQuiz).SetImage(image);
			// The window is shown only if it is disabled or fading out, so a window that is
			// already visible just gets the new image.
			if (windowQuiz.enabled == false || windowQuiz.GetFadingState() == GUIFadingState.FadingOut)
				windowQuiz.Show();
		}
	}

	public override System.Collections.IEnumerator SetCurrentCombination(object[] @params)
	{
		if (isActive && receiveClicks)
		{
			object combinationParam = @params[0];
			if (!((combinationParam is String)))
				combinationParam = Boo.Lang.Runtime.RuntimeServices.Coerce(combinationParam, typeof(string));
			string currentCombination = (string) combinationParam;
			// The image check ties acceptance to SendCombinationExample: DoShowQuestion clears the
			// image, so input is ignored until a new example image arrives. The Length check keeps
			// CombinationIsValid from indexing an empty array.
			if (windowQuiz != null && ((WindowTangram) windowQuiz).image != null && combinationData.Length > 0 && CombinationIsValid(currentCombination))
			{
				// Input is locked before the wait so a second call cannot also reach DoRight.
				receiveClicks = false;
				yield return new WaitForSeconds(((float) 1));
				DoRight();
			}
		}
	}
	
	public override bool CombinationIsValid(string currentCombination)
	{
		bool ret = false;
		// The newest entry is the target, and the caller must make sure the array is not empty.
		string combinationKey = combinationData[combinationData.Length - 1].name;
		if (combinationKey == currentCombination)
			ret = true;
		else if (this.gameType == LogicTangramType.Double)
		{
			// In Double mode, a key starting with 000 matches when its last six characters equal
			// the input's first six. For example, key 000120034 and input 120034551 both give
			// 120034. The DoubleMirror comparison is reached only when neither end of the key is
			// 000.
			if (Boo.Lang.Runtime.RuntimeServices.Equals(combinationKey.Substring(0, 3), "000"))
			{
				if (Boo.Lang.Runtime.RuntimeServices.Equals(combinationKey.Substring(3 , 6), currentCombination.Substring(0 , 6)))
					ret = true;
			}
			else
				if (Boo.Lang.Runtime.RuntimeServices.Equals(combinationKey.Substring(6 , 3), "000"))
			{
				// A key ending in 000 matches when its first six characters equal the input's last
				// six.
				if (Boo.Lang.Runtime.RuntimeServices.Equals(combinationKey.Substring(0 , 6), currentCombination.Substring(3 , 6)))
					ret = true;
			}
			else
				if (Boo.Lang.Runtime.RuntimeServices.Equals(combinationKey , DoubleMirror(currentCombination)))
				ret = true;
		}
		else
			if (gameType == LogicTangramType.Quad)
		{
			if (Boo.Lang.Runtime.RuntimeServices.Equals(combinationKey , QuadMirror(currentCombination)))
				ret = true;
		}
		return ret;
	}
	
	public override string QuadMirror(string combination)
	{
		// Each mirrored digit is written to its swapped position. For a nine-character string the
		// index map covers 0 to 8 exactly once, so every slot is filled. For example, 123450000
		// becomes 410350200.
		string[] temp = new string[Boo.Lang.Builtins.len(combination)];
		int i;
		int ti;
		i = 0;
		while (i < combination.Length)
		{
			ti = GetQuadMirrorIndex(i);
			temp[ti] = GetQuadMirrorValue(combination, i);
			i++;
		}
		i = 0;
		while (i < temp.Length)
		{
			// Any slot left unwritten above takes the original character at the same index.
			if (string.IsNullOrEmpty(temp[i]) || Boo.Lang.Builtins.len(temp[i]) == 0)
				temp[i] = combination.Substring(i , 1);
			i++;
		}
		string convertedCombination = string.Empty;
		i = 0;
		while (i < temp.Length)
		{
			convertedCombination = Boo.Lang.Runtime.RuntimeServices.op_Addition(convertedCombination, temp[i]);
			i++;
		}
		return convertedCombination;
	}
	
	public override string GetQuadMirrorValue(string combination, int i)
	{
		// Swaps 1 with 4 and 2 with 3, keeps 5, and turns every other character into 0.
		return combination[i] == '1' ? "4" : combination[i] == '2' ? "3" : combination[i] == '3' ? "2" : combination[i] == '4' ? "1" : combination[i] == '5' ? "5" : "0";
	}
	
	public override int GetQuadMirrorIndex(int index)
	{
		// Swaps indices 1 and 3, 2 and 6, and 5 and 7, keeping 0, 4 and 8; this transposes a
		// nine-character string read as a row-major 3×3 grid.
		if (index == 1)
			index = 3;
		else
			if (index == 3)
			index = 1;
		else
			if (index == 2)
			index = 6;
		else
			if (index == 6)
			index = 2;
		else
			if (index == 5)
			index = 7;
		else
			if (index == 7)
			index = 5;
		return index;
	}
	
	public override string GetDoubleMirrorValue(string combination, int i)
	{
		return combination[i] == '5' ? "5" : combination[i] == '1' ? "4" : combination[i] == '4' ? "1" : combination[i] == '2' ? "3" : combination[i] == '3' ? "2" : "0";
	}
	
	public override int GetDoubleMirrorIndex(int index)
	{
		// Swaps indices 0 and 6, 1 and 7, and 2 and 8, keeping 3 to 5; this exchanges the first
		// and last three characters.
		if (index == 0)
			index = 6;
		else
			if (index == 6)
			index = 0;
		else
			if (index == 1)
			index = 7;
		else
			if (index == 7)
			index = 1;
		else
			if (index == 2)
			index = 8;
		else
			if (index == 8)
			index = 2;
		return index;
	}
	
	public override void  Update()
	{
		base.Update();
	}
	
	public override void  GetReferences()
	{
		stageEditor = (TangramStageEditor) GameObject.FindObjectOfType(typeof(TangramStageEditor));
	}
	
	public override void  AddCombinationData(string id)
	{
		LogicTangramCombinationData newData = new LogicTangramCombinationData();
		newData.name = id;
		// The entry is appended to a new array copy, and the order matters because
		// CombinationIsValid uses only the last entry.
		combinationData = (LogicTangramCombinationData[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicTangramCombinationData), combinationData, new LogicTangramCombinationData[]{newData});
		if (stageEditor)
		{
			LogicTangramRenderAlign currentAlign = renderAlign;
			float randomValue = UnityEngine.Random.Range((float) 0, ((float) 1));
			// Each rendered combination is Slanted when the random value is 0.5 or more and Normal
			// otherwise.
			if ((randomValue >= ((float) 0.5f)))
				currentAlign = LogicTangramRenderAlign.Slanted;
			else
				currentAlign = LogicTangramRenderAlign.Normal;
			// Rendering runs as a coroutine on this component, so it can span several frames.
			StartCoroutine(stageEditor.DoShoot(id, currentAlign, gameType));
		}
	}
	
	public override void  ResetLogic()
	{
		base.ResetLogic();
	}
	
	public override void  ResetData()
	{
		base.ResetData();
		// While the array is empty, SetCurrentCombination accepts nothing until a new entry is
		// added.
		combinationData = new LogicTangramCombinationData[0];
	}
	
	public override void  ResetWindows()
	{
		base.ResetWindows();
		ResetWindowQuiz();
	}
	
	public override void  ResetWindowQuiz()
	{
		if (windowQuiz)
		{
			windowQuiz.SetQuestion(string.Empty);
			windowQuiz.ClearAnswers();
			windowQuiz.SetScores(((int) 0), ((int) 0), ((int) 0), ((int) 0));
			windowQuiz.Hide();
		}
	}
	
	public override void  DoGetCurrentQuestion()
	{
	}

	public override void DoStartCurrentQuestion()
	{
		base.DoStartCurrentQuestion();
		DoShowQuestion();
	}
	
	public override void  DoShowQuestion()
	{
		if (windowQuiz && gotNodes)
		{
			string questionText = string.Empty;
			if (allNodes.HasAttribute("kerdes"))
				questionText = Boo.Lang.Runtime.RuntimeServices.op_Addition(questionText, allNodes.attributes["kerdes"]);
			windowQuiz.SetQuestion(questionText);
			((WindowTangram) windowQuiz).SetImage((object) null as Texture2D);
			windowQuiz.ClearAnswers();

			// Without a current node a random combination is added. A node that lacks nolang_id
			// adds nothing, so the previous target stays in force.
			if (currentNode != null)
			{
				if (currentNode.HasAttribute("nolang_id"))
					AddCombinationData(currentNode.attributes["nolang_id"]);
				if (currentNode.HasAttribute("nolang_difficulty"))
				{
				}
			}
			else
				AddCombinationData(GetRandomCombination());

			DoShowScore();
		}
		
		if (feedback)
			feedback.PrepareFeedback();
	}
	
	public override void  DoShowScore()
	{
		if (windowQuiz)
			windowQuiz.SetScores(((int) logicControl.scores.scoreRight), ((int) logicControl.scores.scoreWrong), logicControl.scores.current, logicControl.scores.maxQuestion);
	}
	
	public override void  OnLanguageChanged()
	{
		base.OnLanguageChanged();
		// Rerunning DoShowQuestion also appends and renders a new combination, not just the
		// translated text.
		if (isActive && windowQuiz && windowQuiz.enabled)
			DoShowQuestion();
	}


	public virtual string GetRandomCombination()
	{
		// Starting at 000000000 makes the loop body run at least once.
		string randomCombination = "000000000";
		int i;
		// The string is regenerated while it contains 000, at most 100 times, so the last attempt
		// can still contain 000.
		for(int safetyNet = 0; randomCombination.IndexOf("000") > -1 && safetyNet < 100; safetyNet++)
		{
			randomCombination = string.Empty;
			for(i = 0; i < 9; i++)
			{
				// The integer overload of Range excludes its upper bound, so each digit is 0 to 5.
				int randomDigit = UnityEngine.Random.Range(0, 6);
				randomCombination = Boo.Lang.Runtime.RuntimeServices.op_Addition(randomCombination, randomDigit);
			}
		}
		return randomCombination;
	}
	
	public override void  Main()
	{
	}
}
