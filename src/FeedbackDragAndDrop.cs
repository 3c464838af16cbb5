/*
 * Shows a right or wrong state on the quiz window's button for waitingTime seconds, then returns
 * the button to waiting and ends the feedback. DoFeedbackRight and DoFeedbackWrong start the
 * matching coroutine by name and return an empty enumerator at once, so the caller does not wait.
 * ResetFeedback can stop those coroutines only because they were started by string name.
 * Initialize requires the logic to be a LogicDragAndDrop to fetch its quiz window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// \cond
/// <summary>
/// Feedback drag and drop class
/// </summary>
[System.Serializable]
public class FeedbackDragAndDrop : Feedback {

	/// <value>Waiting time in sec. before showing another block</value>
	public float waitingTime = 2.0f;

	private WindowQuiz windowQuiz;

	/// \cond
	public override void SetLogic (Logic _logic) {
		base.SetLogic (_logic);
	}
	/// \endcond

	/// \cond
	public override void Initialize () {
		// The cast requires the logic passed to SetLogic to be a LogicDragAndDrop.
		windowQuiz = ((LogicDragAndDrop)logic).windowQuiz;

		initialized = true;
	}
	/// \endcond

	/// \cond
	public override void PrepareFeedback () {
		if(windowQuiz)
			windowQuiz.SetButtonState(QuizButtonState.Waiting);
	}
	/// \endcond

	/// \cond
	public override void StartFeedback (QuizRating rating) {
		base.StartFeedback (rating);
	}
	/// \endcond

	/// \cond
	public override void Update () {
		if(Application.isPlaying && initialized) {

			if(isActive) {

			}

		}
	}
	/// \endcond

	/// \cond
	public override void ResetFeedback () {
		StopCoroutine ("FeedbackRight");
		StopCoroutine ("FeedbackWrong");
	}
	/// \endcond

	/// \cond
	public override IEnumerator DoFeedbackRight () {
		StartCoroutine ("FeedbackRight");

		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}
	/// \endcond

	/// \cond
	public override IEnumerator DoFeedbackWrong () {
		StartCoroutine ("FeedbackWrong");

		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}
	/// \endcond

	/// \cond
	public virtual IEnumerator FeedbackRight () {

		if(windowQuiz) {
			windowQuiz.SetButtonState(QuizButtonState.Correct);
			
			yield return new WaitForSeconds(waitingTime);

			windowQuiz.SetButtonState(QuizButtonState.Waiting);
		}

		// Without a quiz window, the feedback ends in the same frame.
		EndFeedback ();
	}
	/// \endcond

	/// \cond
	public virtual IEnumerator FeedbackWrong () {
		if(windowQuiz) {
			windowQuiz.SetButtonState(QuizButtonState.Wrong);

			yield return new WaitForSeconds(waitingTime);

			windowQuiz.SetButtonState(QuizButtonState.Waiting);
		}

		EndFeedback ();
	}
	/// \endcond

}
/// \endcond
