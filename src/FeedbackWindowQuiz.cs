/*
 * Shows answer feedback on the quiz window's buttons and ends the feedback after a delay. A right
 * or wrong answer sets the button state and arms feedbackEndTime. Update then waits until that
 * time has passed and the camera manager is neither flying nor fading. It then sets the button to
 * Next if the logic is still active and calls EndFeedback. Initialize must run first, since it
 * fetches the window from the LogicQuiz logic.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityScript.Lang;

[Serializable]
public class FeedbackWindowQuiz : Feedback
{
	public float waitingTime = 2.0f;
	protected WindowQuiz windowQuiz;
	/// <summary>
	/// Time at which the feedback ends, with 0 meaning none is pending: with waitingTime 2 and an
	/// answer at 10 s, it is 12.
	/// </summary>
	protected float feedbackEndTime;
	// INITIALIZE
	public override void SetLogic (Logic _logic)
	{
		base.SetLogic(_logic);
	}
	
	public override void Initialize ()
	{
		windowQuiz = (logic as LogicQuiz).windowQuiz;
		initialized = true;
	}
		
	// FEEDBACK
	public override void PrepareFeedback ()
	{
		if (windowQuiz)
			windowQuiz.SetButtonState(QuizButtonState.Waiting);
	}
	
	public override void StartFeedback (QuizRating rating)
	{
		base.StartFeedback(rating);
	}

	// UPDATE
	public override void Update ()
	{
		if (Application.isPlaying && initialized && isActive)
		{
			if (feedbackEndTime>0 && Time.time>feedbackEndTime && !k.cameraManager.IsFlying() && !k.cameraManager.IsFading()) {
				if (logic.IsActive())
					windowQuiz.SetButtonState(QuizButtonState.Next);
				EndFeedback();
				// Clearing it keeps EndFeedback from firing again on later frames.
				feedbackEndTime = 0;
			}
		}
	}
	
	// RESET
	public override void ResetFeedback ()
	{
		feedbackEndTime = 0;
	}
	

	// Feedback
	public override IEnumerator DoFeedbackRight ()
	{
		FeedbackRight();
		return UnityRuntimeServices.EmptyEnumerator;
	}
	
	public override IEnumerator DoFeedbackWrong ()
	{
		FeedbackWrong();
		return UnityRuntimeServices.EmptyEnumerator;
	}
	
	public override void FeedbackRight ()
	{
		if (windowQuiz) {
			windowQuiz.SetButtonState(QuizButtonState.Correct);
			feedbackEndTime = Time.time + waitingTime;
		}
	}
	
	public override void FeedbackWrong ()
	{
		if (windowQuiz) {
			windowQuiz.SetButtonState(QuizButtonState.Wrong);
			feedbackEndTime = Time.time + waitingTime;
		}
	}
}
