/*
 * Adds sounds to the quiz window feedback: each answer plays its own AudioSource and stops the
 * other so the two never overlap, while the button state and end timer work as in the base class.
 */
using UnityEngine;
using System;
using UnityScript.Lang;

[Serializable]
public class FeedbackWindowQuizSound : FeedbackWindowQuiz
{
	public AudioSource rightSound;
	public AudioSource wrongSound;
	
	// Feedback
	public override void FeedbackRight ()
	{
		if (windowQuiz) {
			windowQuiz.SetButtonState(QuizButtonState.Correct);
			feedbackEndTime = Time.time + waitingTime;
		}
		if (rightSound)
			rightSound.Play();
		if (wrongSound)
			wrongSound.Stop();
	}
	
	public override void FeedbackWrong ()
	{
		if (windowQuiz) {
			windowQuiz.SetButtonState(QuizButtonState.Wrong);
			feedbackEndTime = Time.time + waitingTime;
		}
		
		if (wrongSound)
			wrongSound.Play();
		if (rightSound)
			rightSound.Stop();
	}
}
