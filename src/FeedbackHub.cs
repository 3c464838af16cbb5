/*
 * Routes every feedback call to one child feedback, chosen from the feedbacks array by
 * feedbackIndex, so one feedback slot can cycle through several feedbacks. PrepareFeedback picks
 * the child for the coming answer. A name passed in takes priority; otherwise SetNextFeedback
 * advances by feedbackOrder. When the child is a FeedbackCharacter, its animating object is
 * crossfaded to the child's default clip and the replaced clip is kept for restoring.
 * StartFeedback, EndFeedback, StopFeedback and IsActive all act on that same child, so
 * PrepareFeedback must come first, and ResetFeedback can rewind the choice to the index saved at
 * Awake.
 */
using UnityEngine;
using System;
using UnityScript.Lang;

[Serializable]
public class FeedbackHub : Feedback
{
	public Feedback[] feedbacks = new Feedback[0];
	public int feedbackIndex = 0;
	public FeedbackOrder feedbackOrder = FeedbackOrder.Loop;
	public bool resetFeedbackIndexAtStart = true;
	/// <summary>
	/// Index as configured when Awake ran; ResetFeedback returns here when
	/// resetFeedbackIndexAtStart is set.
	/// </summary>
	private int originalFeedbackIndex;
	/// <summary>
	/// PingPong direction, flipped at either end of the array.
	/// </summary>
	private bool feedbackOrderIncreasing = true;
	/// <summary>
	/// True initially and after a reset, so the next PrepareFeedback keeps the current index
	/// instead of advancing; PrepareFeedback clears it.
	/// </summary>
	private bool reseted = true;
	/// <summary>
	/// Clip the current FeedbackCharacter's animating object had before its default clip was
	/// swapped in; null when nothing needs restoring.
	/// </summary>
	private AnimationClip originalClip;
	/// <summary>
	/// Child requested by name; SetNextFeedback consumes and clears it.
	/// </summary>
	private Feedback nextFeedback;
	// INITIALIZE
	public override void SetLogic (Logic _logic) {
		// Only the children receive the logic; the hub does not pass it to its base.
		for (int i=0; i<feedbacks.Length; i++)
			feedbacks[i].SetLogic(_logic);
	}
	
	public override void SetLogicControl (LogicControl _logicControl) {
		base.SetLogicControl(_logicControl);
		for (int i=0; i<feedbacks.Length; i++)
			feedbacks[i].SetLogicControl(_logicControl);
	}
	
	public override void OnStartCurrentQuestion ()
	{
		base.OnStartCurrentQuestion();
	}
	
	// CORE FUNCTIONS
	public override void StartFeedback (QuizRating rating)
	{
		feedbacks[feedbackIndex].StartFeedback(rating);
	}
	
	public override void EndFeedback ()
	{
		feedbacks[feedbackIndex].EndFeedback();
	}
	
	public override void StopFeedback ()
	{
		feedbacks[feedbackIndex].StopFeedback();
	}
	
	public override bool IsActive ()
	{
		return feedbacks[feedbackIndex].IsActive();
	}
		
	// FEEDBACK
	public override void PrepareFeedback (string feedbackName)
	{
		for(int f=0; f<feedbacks.Length; f++) {
			// If no child matches, nextFeedback keeps its previous value and the normal order
			// applies.
			if (kUtils.StringsEqual(feedbacks[f].name, feedbackName)) {
				nextFeedback = feedbacks[f];
				break;
			}
		}
		PrepareFeedback();		
	}
	
	public override void PrepareFeedback ()
	{
		bool test = feedbacks[feedbackIndex] as FeedbackCharacter != null;
		
		// reset the AH before setting a new clip
		if (test && originalClip) {
			(feedbacks[feedbackIndex] as FeedbackCharacter).animatingObject.CrossFade(originalClip.name, 0.5f);
			(feedbacks[feedbackIndex] as FeedbackCharacter).animatingObject.clip = originalClip;
			originalClip = null;
		}
		
		// set the next fb
		SetNextFeedback(reseted);
		// Cleared only after the choice, so the first prepare after a reset uses the reset index
		// as it is.
		reseted = false;
		
		// set the AH clip
		test = feedbacks[feedbackIndex] as FeedbackCharacter != null;
		// Crossfade over 0.5 seconds to the default clip, remembering the replaced clip so the
		// next PrepareFeedback can restore it before switching children.
		if (test) {
			originalClip = (feedbacks[feedbackIndex] as FeedbackCharacter).animatingObject.clip;
			(feedbacks[feedbackIndex] as FeedbackCharacter).animatingObject.CrossFade((feedbacks[feedbackIndex] as FeedbackCharacter).defaultClip.name, 0.5f);
			(feedbacks[feedbackIndex] as FeedbackCharacter).animatingObject.clip = (feedbacks[feedbackIndex] as FeedbackCharacter).defaultClip;
		}
		
		feedbacks[feedbackIndex].PrepareFeedback();
	}
	
	public override void Awake ()
	{
		originalFeedbackIndex = feedbackIndex;
	}
	
	// UPDATE
	public override void Update ()
	{
		if (Application.isPlaying && initialized && isActive)
		{
		}
	}
	
	// RESET
	public override void ResetFeedback ()
	{
		// With the flag off, the hub keeps its place in the order across resets.
		if (resetFeedbackIndexAtStart) {
			reseted = true;
			feedbackIndex = originalFeedbackIndex;
		}
		feedbacks[feedbackIndex].ResetFeedback();
	}
	
	public override void SetNextFeedback (bool _reset)
	{
		// With a single child nothing moves, but that child still gets OnStartCurrentQuestion
		// below.
		if (feedbacks.Length>1) {
			switch (feedbackOrder) {
				case FeedbackOrder.Loop :
					if (nextFeedback) {
						for(int f=0; f<feedbacks.Length; f++) {
							if (feedbacks[f] == nextFeedback) {
								feedbackIndex = f;
								break;
							}
						}
						nextFeedback = null;
						break;
					}
				
					if (!reseted) {
						
						if (_reset) {
							feedbackIndex = originalFeedbackIndex;
						}
						else {
							// Loop wraps to 0: with 3 children the order is 0, 1, 2, 0, 1, and so
							// on.
							feedbackIndex++;
							if (feedbackIndex == feedbacks.Length)
								feedbackIndex = 0;
						}
					}
					break;
				case FeedbackOrder.PingPong :
					if (nextFeedback) {
						for(int f=0; f<feedbacks.Length; f++) {
							if (feedbacks[f] == nextFeedback) {
								feedbackIndex = f;
								break;
							}
						}
						nextFeedback = null;
						break;
					}
				
					if (!reseted) {
						if (_reset) {
							feedbackIndex = originalFeedbackIndex;
						}
						else {
							// PingPong bounces without repeating the ends: with 3 children the
							// order is 0, 1, 2, 1, 0, 1, 2. Reaching Length steps back to
							// Length-2, and reaching -1 steps to 1.
							if (feedbackOrderIncreasing) {
								feedbackIndex++;
								if (feedbackIndex == feedbacks.Length) {
									feedbackIndex -= 2;
									feedbackOrderIncreasing = false;
								}
							}
							else {
								feedbackIndex--;
								if (feedbackIndex == -1) {
									feedbackIndex += 2;
									feedbackOrderIncreasing = true;
								}
							}
						}
					}
					break;
				case FeedbackOrder.Random :
					if (nextFeedback) {
						for(int f=0; f<feedbacks.Length; f++) {
							if (feedbacks[f] == nextFeedback) {
								feedbackIndex = f;
								break;
							}
						}
						nextFeedback = null;
						break;
					}
				
					// Random ignores the reset flag and may pick the same child again; the int
					// overload of Range excludes the upper bound.
					feedbackIndex = UnityEngine.Random.Range(0,feedbacks.Length);
					break;
			}
		}
		// The chosen child is told a question is starting, even when the index did not change.
		feedbacks[feedbackIndex].OnStartCurrentQuestion();
	}
}
