/*
 * Runs a click quiz that shows four objects at a time: the first right object plus three wrong
 * ones, each placed at a randomly shuffled position. Entering or continuing re-rolls that layout
 * and freezes the cube animation on its first frame. Every right or wrong answer replays the
 * animation from the start at normal speed.
 */
using UnityEngine;

using System;
using System.Linq;

[Serializable]
[ExecuteInEditMode]
public class LogicQuizClickKockaHaloi : LogicQuizClick {
	
	public Transform[] positions = new Transform[0];
	
	public LogicQuizClickObjectData[] allWrongObjects;
	
	public Animation cubeAnim;
  
	#region constructor
  
	public override void Awake () {
		base.Awake();
	}
	
	#endregion
  
	#region entering / exiting
  
	public override void DoEnterLogic (bool needReset) {
		base.DoEnterLogic(needReset);
		
		SetObjectVisibility();
		
		ResetAnim();
	}
	
	public override void DoContinueLogic () {
		base.DoContinueLogic();
		
		SetObjectVisibility();
		
		ResetAnim();
	}
	
	/// <summary>
	/// Requires at least four positions and at least three wrong objects. An object counts as wrong
	/// when its click name does not contain "jo".
	/// </summary>
	public override void SetObjectVisibility () {
		allWrongObjects = new LogicQuizClickObjectData[0];
		
		for (var a = 0; a < clickObjects.Length; a++) {
			if (clickObjects[a].click.name.IndexOf("jo") < 0) {	// not right object
				allWrongObjects = allWrongObjects.Concat(new LogicQuizClickObjectData[] { clickObjects[a] }).ToArray();
			}
		}
		
		ShuffleObjects(30);
		ShufflePositions(30);
		
		// Every object is hidden first, so only the four chosen below stay visible.
		for (var a = 0; a < clickObjects.Length; a++) {
			clickObjects[a].click.gameObject.SetActive(false);
		}
		
		if (rightClickObjects.Length > 0) {
			rightClickObjects[0].click.gameObject.SetActive(true);
			// The right object takes slot 3 while the wrong ones take 0 to 2. Because positions
			// were just shuffled, where slot 3 appears on screen is random.
			rightClickObjects[0].click.transform.position = positions[3].position;
		}
		
		for (var a = 0; a < 3; a++) {
			allWrongObjects[a].click.gameObject.SetActive(true);
			allWrongObjects[a].click.transform.position = positions[a].position;
		}
	}
	
	/// <summary>
	/// Performs random pair swaps; Random.Range with ints excludes the upper bound, and a swap may
	/// pick the same index twice and do nothing.
	/// </summary>
	public override void ShuffleObjects (int times) {
		for (var a = 0; a < times; a++) {
	    var index1 = UnityEngine.Random.Range(0, allWrongObjects.Length);
	    var index2 = UnityEngine.Random.Range(0, allWrongObjects.Length);
	    
	    var temp = allWrongObjects[index1];
	    allWrongObjects[index1] = allWrongObjects[index2];
	    allWrongObjects[index2] = temp;
	  }
	}
	
	#endregion
	
	#region do right wrong ok
	
	public override void DoRight (LogicQuizClickObjectData[] rightClickObjects) {
		base.DoRight(rightClickObjects);
		
		StartAnim();
	}
	
	public override void FlashRight (LogicQuizClickObjectData[] rightClickObjects) {
	  base.FlashRight(rightClickObjects);
		
		StartAnim();
	}
	
	public override void DoWrong (
		LogicQuizClickObjectData[] rightClickObjects,
		LogicQuizClickObjectData wrongClickObject
	) {
		base.DoWrong(rightClickObjects, wrongClickObject);
		
		StartAnim();
  }
	
  public override void DoRight (int clickObjectRight) {
    base.DoRight(clickObjectRight);
		
		StartAnim();
  }
  
  public override void DoWrong (int clickObjectRight, int clickObjectWrong) {
    base.DoWrong(clickObjectRight, clickObjectWrong);
		
		StartAnim();
  }
  
  /// <summary>
  /// Playing and then setting speed to 0 holds the clip on its first frame, in contrast to
  /// StartAnim, which sets speed to 1.
  /// </summary>
  public override void ResetAnim () {
  	if (cubeAnim) {
			cubeAnim.Play();
			
			cubeAnim[cubeAnim.clip.name].time = 0.0f;
			cubeAnim[cubeAnim.clip.name].speed = 0.0f;
		}
  }
	
	public override void StartAnim () {
		if (cubeAnim) {
			cubeAnim.Play();
			
			cubeAnim[cubeAnim.clip.name].time = 0.0f;
			cubeAnim[cubeAnim.clip.name].speed = 1.0f;
		}
	}
  
  #endregion
	
  #region virtual method
  
  /// <summary>
  /// Reorders the shared positions array in place, so each call builds on the previous order.
  /// </summary>
  public override void ShufflePositions (int times) {
  	for (var a = 0; a < times; a++) {
	    var index1 = UnityEngine.Random.Range(0, positions.Length);
	    var index2 = UnityEngine.Random.Range(0, positions.Length);
	    
	    var temp = positions[index1];
	    positions[index1] = positions[index2];
	    positions[index2] = temp;
	  }
  }
  
  #endregion
  
  #region get question, start current question
  
  public override void DoGetCurrentQuestion () {
    base.DoGetCurrentQuestion();
  }
  
  public override void DoStartCurrentQuestion () {
    base.DoStartCurrentQuestion();
  }
  
  #endregion
	
	#region update
	
  public override void Update () {
    base.Update();
  }
	
	#endregion
	
	#region reset
	
	public override void ResetLogic () {
		base.ResetLogic();
	}

	public override void ResetData () {
		base.ResetData();
	}

	public override void ResetWindows () {
		base.ResetWindows();
	}

	public override void ResetWindowQuiz () {
		base.ResetWindowQuiz();
	}
	
	#endregion
}
