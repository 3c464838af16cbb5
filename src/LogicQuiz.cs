/*
 * Runs a multiple-choice quiz on top of the Logic base: it fills a WindowQuiz with question text
 * and answers taken from node attributes, marks the correct ones and shows scores kept by the
 * owning LogicControl. DoShowQuestion is a coroutine that waits for currentNode, builds the window
 * contents and then prepares feedback. Right and wrong answers refresh the score display, an exit
 * with reset clears the window buttons, and the previous and next buttons move through allNodes by
 * the count in hasGivenIds.
 */
using System;
using UnityEngine;
using System.Linq;

[Serializable]

public class LogicQuiz : Logic
{

	public WindowQuiz windowQuiz;

	/// <summary>
	/// True while the debug view is on; Update passes it to the window every frame.
	/// </summary>
	protected bool debugLogicWindow = false;


	public override void  Awake (){
		// The exact type-name check means only a plain LogicQuiz, not a subclass, registers itself
		// as the window's default logic.
		if(windowQuiz && this.GetType().ToString() == "LogicQuiz"){
			windowQuiz.SetLogicQuizObject(gameObject);
			windowQuiz.SetDefaultLogic(true);
		}
		base.Awake();
	}
	
	public override void  Start (){
		base.Start();
	}
	
	public override void  Update (){
		base.Update();
		// Pushes the question total and the hasGivenIds count to the window every frame.
		if(windowQuiz){
			if(allNodes != null)
				windowQuiz.SetQuestionCount(allNodes.children.Length);
			windowQuiz.SetCurrentQuestionNum(hasGivenIds.Length);
			windowQuiz.SetInspectorWindow(debugLogicWindow);
		}
	}


	public override void  ResetLogic (){
		base.ResetLogic();
		DebugLogicWindow(false);
	}
	
	//overrided
	public override void  ResetData (){
		base.ResetData();
	}
	
	public override void  ResetWindows (){
		base.ResetWindows();
		ResetWindowQuiz();
	}
	
	public override void  ResetWindowQuiz (){
		if(windowQuiz){
			windowQuiz.SetQuestion(String.Empty);
			windowQuiz.ClearAnswers();
			windowQuiz.SetScores(0, 0, 0, 0);
			windowQuiz.Hide();
		}
	}

	
	public override void  DoEnterLogic ( bool needReset ){
		base.DoEnterLogic(needReset);
	}

	public override void  DoContinueLogic (){
		base.DoContinueLogic();
	}
	
	/// <summary>
	/// The base exit is not called; this just deactivates and, with needReset, clears the window
	/// buttons and resets the logic.
	/// </summary>
	public override void  DoExitLogic ( bool needReset ){
		isActive = false;
		if(needReset){
			if(windowQuiz)
				windowQuiz.SetButtonState(QuizButtonState.None);
			ResetLogic();
		}
	}

	//overrided
	public override void  DoGetCurrentQuestion (){
		base.DoGetCurrentQuestion();
	}
	
	//overrided
	public override void  DoStartCurrentQuestion (){
		base.DoStartCurrentQuestion();
		if(allNodes != null && currentNode != null)
			DoShowQuestion();
	}
	
	public override void  DoStartQueue (){
		logicControl.DoStartQueue();
	}
	
	/// <summary>
	/// The score display is refreshed only while the logic is active.
	/// </summary>
	public override void  DoRight (){
		base.DoRight();
		if(isActive)
			DoShowScore();
	}
	
	public override void  DoWrong (){
		base.DoWrong();
		if(isActive)
			DoShowScore();
	}
	
	public override void  ObjectClick ( GameObject obj ){
		if(isActive)
			print("click: " + obj.name);
		else
			Debug.LogWarning("ObjectClick() called on inactive logic");
	}


	public override void  DoShowQuestionWithoutShuffle (){
		StartCoroutine(DoShowQuestion(0));
	}
	
	/// <summary>
	/// Passes 25 as the shuffle argument; DoShowQuestionWithoutShuffle passes 0, which skips
	/// shuffling.
	/// </summary>
	public override void  DoShowQuestion (){
		StartCoroutine(DoShowQuestion(25));
	}

	public virtual  System.Collections.IEnumerator DoShowQuestion ( int shuffle  ){
		int i;
		var feedbackName = String.Empty;

		// Polls every half second until the base logic supplies currentNode, logging each wait.
		while(currentNode == null) {
			yield return new WaitForSeconds(0.5f);
			Debug.Log ("!currentNode");
		}
		
		if(windowQuiz && gotNodes && currentNode != null){
		
			// The question text is the shared kerdes attribute of allNodes followed by the node's
			// own.
			var question = String.Empty;
			if(allNodes.HasAttribute("kerdes"))
				question += allNodes.attributes["kerdes"];
			if(currentNode.HasAttribute("kerdes"))
				question += currentNode.attributes["kerdes"];
			
			windowQuiz.SetQuestion(question);
			
			windowQuiz.ClearAnswers();

			if (currentNode.HasAttribute("nolang_helyes"))
			{
				// Right answers are 1-based numbers matching the valaszN attributes, and each
				// entry must parse as an integer.
				var rightAnswers = currentNode.attributes["nolang_helyes"].Split(','); //"1,2,3" or "1"
				var rightAnswersInt = new int[rightAnswers.Length];
				for (i = 0; i < rightAnswers.Length; i++) rightAnswersInt[i] = System.Int32.Parse(rightAnswers[i]);
				var added = 0;
				
				// Reads valasz1, valasz2 and onward up to valasz99, stopping at the first missing
				// number. E.g. nolang_helyes "3" with valasz2 blank marks zero-based answer 1 as
				// correct.
				for (i = 1; i <= 99; i++)
				{
					var attributeName = "valasz" + i;
					if (currentNode.HasAttribute(attributeName))
					{
						var text = currentNode.attributes[attributeName];
						if (!string.IsNullOrEmpty(text) && text.Trim() != string.Empty)
						{
							var right = this.IsIntInArray(i, rightAnswersInt);
							windowQuiz.AddAnswer(text);
							// Correct answers are marked by their position among the answers
							// actually added, so skipped empty answers do not shift the marks.
							if (right) windowQuiz.SetCorrectAnswer(added);
							added++;
						}
					}
					else
					{
						break;
					}
				}
			}
			
			if(shuffle > 0)
				windowQuiz.ShuffleAnswers(shuffle);
			
			DoShowScore();
			// Shows the window only when it is disabled or fading out, so a visible window is not
			// re-shown.
			if (!windowQuiz.enabled || windowQuiz.GetFadingState() == GUIFadingState.FadingOut)
				windowQuiz.Show();
			
			// checks whether a feedback name is set on the current node, only relevant if there are multiple feedbacks on the game object
			if (currentNode.HasAttribute("nolang_feedback")) feedbackName = currentNode.attributes["nolang_feedback"];
			
			// if an explanation is preset, then autocontinue should be stopped, 
			// so the window is stil visible when the answer is right, it can close it after having a break,
			// those changes are temporary and have to be cleaned after the question is answered 
			if (currentNode.HasAttribute("explanation"))
			{
			    if (logicControl != null)
			    {
			        logicControl.maxWrongScore = 99999; // kind of hack
			        logicControl.autoContinueTime = 99999; // kind of hack
			    }
			    windowQuiz.SetExplanation(currentNode.attributes["explanation"]);
			}
			else
			{
			    windowQuiz.SetExplanation(String.Empty);
			}
		}
		
		// Feedback is prepared even when the window was not filled; a named feedback is used only
		// when nolang_feedback was set.
		if(feedback)
			if(kUtils.StringEmpty(feedbackName)) feedback.PrepareFeedback();
			else feedback.PrepareFeedback(feedbackName);
	}
	
	/// <summary>
	/// Reads scores through logicControl, so that reference must be set before scores are shown.
	/// </summary>
	public virtual void  DoShowScore (){
		if(windowQuiz)
			windowQuiz.SetScores((int)logicControl.scores.scoreRight, (int)logicControl.scores.scoreWrong, logicControl.scores.current, logicControl.scores.maxQuestion);
	}
	
	/// <summary>
	/// Resends quiz items with updateButton true and redraws the question only while active and
	/// visible.
	/// </summary>
	public override void  OnLanguageChanged (){
	
		base.OnLanguageChanged();
		SendQuizItems(true);
		if(isActive && windowQuiz && windowQuiz.enabled)
			DoShowQuestion();
	}
	
	
	public override bool IsDebugLogicWindow (){
		return debugLogicWindow;
	}
	
	public override void  EnableDebugLogicWindow (){
		DebugLogicWindow(true);
	}
	
	public override void  DisableDebugLogicWindow (){
		DebugLogicWindow(false);
	}
	
	public override void  DebugLogicWindow (){
		DebugLogicWindow(true);
	}
	
	/// <summary>
	/// Turning debug on pauses the logic, resets data and the shared scores, disables the window
	/// buttons, reloads the questions and sets maxQuestion to the node count so all of them can be
	/// browsed.
	/// </summary>
	public override void  DebugLogicWindow ( bool debug  ){
		if(windowQuiz)
			if(debug){
				DoBreakLogic();
				ResetData();
				logicControl.ResetScores();
				windowQuiz.Show();
				windowQuiz.SetButtonsEnabled(false);
				debugLogicWindow = true;
				DoGetQuestions();
				logicControl.scores.maxQuestion = allNodes.children.Length;
			}else{
				windowQuiz.Hide();
				windowQuiz.SetButtonsEnabled(true);
				debugLogicWindow = false;
			}
	}

	/// <summary>
	/// hasGivenIds counts questions already shown, so more remain while it is below the child
	/// count.
	/// </summary>
	public override bool HasNextQuestion () {
	    return allNodes.children.Length > hasGivenIds.Length;
	}

	public override bool HasPreviousQuestion () {
	    return hasGivenIds.Length > 1;
	}
	
	/// <summary>
	/// Shows the child at position hasGivenIds.Length and passes that position as a string to
	/// SetObjectIdToGiven; scores.current then takes the new hasGivenIds.Length. E.g. with 2 given
	/// it shows child 2.
	/// </summary>
	public override void ButtonClickNext () {
	    var find = false;
	    currentNode = allNodes.children[hasGivenIds.Length];
		SetObjectIdToGiven(hasGivenIds.Length + "");
		find = true;
		if(hasGivenIds.Length == 0)
		{
			if(allNodes.children.Length > hasGivenIds.Length)
			{
				currentNode = allNodes.children[hasGivenIds.Length];
				SetObjectIdToGiven(hasGivenIds.Length + "");
				find = true;
			}
		}

		if(find)
		{
			logicControl.scores.current = hasGivenIds.Length;
			StartCoroutine(DoShowQuestion(0));
		}
	}
	
	/// <summary>
	/// Shows the child before the last given one and drops the last id, e.g. with 3 given it shows
	/// child 1 and keeps 2 ids, which becomes scores.current.
	/// </summary>
	public override void ButtonClickPrevious () {
	    var find = false;
	    currentNode = allNodes.children[hasGivenIds.Length - 2];
	    var newGiven = new string[]{};
	    for (var i=0; i<(hasGivenIds.Length - 1); i++)
			newGiven = newGiven.Concat(new string[]{hasGivenIds[i]}).ToArray();
	    hasGivenIds = newGiven;
	    find = true;
	    
	    if(hasGivenIds.Length == 0)
		{
			if(allNodes.children.Length > hasGivenIds.Length)
			{
				currentNode = allNodes.children[hasGivenIds.Length];
				SetObjectIdToGiven(hasGivenIds.Length + "");
				find = true;
			}
		}
		
	    if(find)
		{
			logicControl.scores.current = hasGivenIds.Length;
			StartCoroutine(DoShowQuestion(0));
		}
	}
	
	public override void  OnGUI (){
	}
	
	/// <summary>
	/// Board game items go to the window only when there is at least one.
	/// </summary>
	protected override void  SendQuizItems ( bool updateButton ){
		base.SendQuizItems(updateButton);
		if(windowQuiz != null){
			windowQuiz.SetQuizItems(quizItems);
			if(quizItems.Length > 0)
				windowQuiz.SetBoardGameQuizItems(quizItems, updateButton);
		}
	}
}
