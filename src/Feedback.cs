/*
 * Provides the base behaviour for showing quiz answer feedback on a game object. SetLogic stores
 * the logic and marks the component initialized, which StartFeedback requires. A Right or Wrong
 * rating then starts a coroutine that logs, waits one second and calls EndFeedback. EndFeedback
 * reports completion to the logic through OnFeedbackDone and resets, while StopFeedback resets
 * without reporting. isActive is the shared state that IsActive exposes between start and end. The
 * remaining virtual methods are empty hooks that subclasses override.
 */
using System;
using System.Collections;

using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class Feedback : MonoBehaviour 
{
	/// <summary>
	/// Set only through Initialize. Until then, StartFeedback ends at once and EndFeedback does not
	/// call the logic.
	/// </summary>
	protected bool		initialized=false;
	protected bool		isActive=false;
	
	protected Logic		logic;
	protected LogicControl		logicControl;
	
	/// <summary>
	/// Storing the logic is what enables feedback, because Initialize runs right after it.
	/// </summary>
	public virtual void SetLogic(Logic _logic)
	{
		logic = _logic;
		Initialize();
	}
	
	public virtual void SetLogicControl(LogicControl _logicControl)
	{
		logicControl = _logicControl;	
	}
	
	public virtual void StartFeedback(QuizRating rating)
	{
		// Without a logic set, feedback ends at once so the flow does not stall.
		if(initialized)
		{
			if(rating==QuizRating.Right)
				StartCoroutine(DoFeedbackRight());
			else if(rating==QuizRating.Wrong)
				StartCoroutine(DoFeedbackWrong());
				
			// Marked active even for a rating that is neither Right nor Wrong, where no coroutine
			// starts.
			isActive = true;
		}
		else
			EndFeedback();
	}
	
	/// <summary>
	/// Called by both feedback coroutines when their wait finishes, and directly by StartFeedback
	/// when not initialized.
	/// </summary>
	public virtual void EndFeedback()
	{
		// The logic is only notified once initialized, since before SetLogic it is not set.
		if(initialized)
			logic.OnFeedbackDone();
		
		isActive = false;
		ResetFeedback();
	}
	
	/// <summary>
	/// Clears state like EndFeedback but never calls OnFeedbackDone on the logic.
	/// </summary>
	public virtual void StopFeedback()
	{
		isActive = false;
		ResetFeedback();
	}
	
	public virtual bool IsActive()
	{
		return isActive;	
	}
	
	public virtual void Initialize()
	{
		initialized = true;	
	}
	
	/// <summary>
	/// The name is ignored here. Both overloads end in the parameterless one, which subclasses fill
	/// in.
	/// </summary>
	public virtual void PrepareFeedback(string feedbackName)
	{
		PrepareFeedback();
	}
	
	public virtual void PrepareFeedback()
	{
		
	}
	
	public virtual void Awake()
	{}
	
	public virtual void Start()
	{}
	
	public virtual void OnEnterLogic()
	{}
	
	public virtual void OnExitLogic()
	{}
	
	public virtual void OnStartCurrentQuestion()
	{             
		
	}
	
	public virtual void Update()
	{
		if(!Application.isPlaying)
			return;
		
		if(!initialized)
			return;
		
		if(!isActive)
			return;
	}

	public virtual void ResetFeedback()
	{

	}
	
	public virtual IEnumerator DoFeedbackRight()
	{
		Debug.Log(gameObject.name+" - RIGHT");
		yield return new WaitForSeconds(1f);
		// Ends the feedback after one second, which notifies the logic.
		EndFeedback();
	}
	
	/// <summary>
	/// Mirrors DoFeedbackRight and differs only in the logged word.
	/// </summary>
	public virtual IEnumerator DoFeedbackWrong()
	{
		Debug.Log(gameObject.name+" - WRONG");
		yield return new WaitForSeconds(1f);
		EndFeedback();
	}
	
	// Methods that subclasses override (their UnityScript sources made every method virtual), empty here.
	public virtual GameObject CreateOriginalCameraTransform (kCameraControl characterCamera) { return default; }
	public virtual void DoAnimation (QuizRating rating) { }
	public virtual IEnumerator DoIdleAnimation (float seconds) { yield break; }
	public virtual void FeedbackRight () { }
	public virtual void FeedbackWrong () { }
	public virtual GameObject GetEyeBaseObject () { return default; }
	public virtual LookAtTheCamera[] GetEyes () { return default; }
	public virtual LookAtTheCamera GetNeck () { return default; }
	public virtual GameObject GetRootObject () { return default; }
	public virtual void InitAnimation () { }
	public virtual void MoveBaseUnderParent (Transform t) { }
	public virtual void NextCharacter () { }
	public virtual void OnBeforeCameraChange (object[] _params) { }
	public virtual void OnCameraChanged (object[] _params) { }
	public virtual void ResetAnimations () { }
	public virtual void ResetCharacterQueue () { }
	public virtual void ResetLookAt () { }
	public virtual void SetEyesEnabled (bool eyesEnabled) { }
	public virtual void SetNeckEnabled (bool neckEnabled) { }
	public virtual void SetNextFeedback (bool _reset) { }
	public virtual void SetupCharacter () { }
	public virtual void SetupCharacter (int _characterIndex) { }
	public virtual void SetupClips () { }
	public virtual void SetupLookAt () { }
}
