/*
 * Runs a click quiz in which each question can pick a camera and mark which clickable objects
 * count as right. Awake records every sound's starting audible range. Each time a question is
 * shown, DoShowQuestion builds rightClickObjects from the current node's attributes, switches the
 * camera, and then UpdateSounds makes only the sounds named like a right object audible. Exiting
 * restarts all sounds at their recorded ranges.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections;

[Serializable]
public class LogicQuizClickKeresztezodes : LogicQuizClick {
	public Camera[] cameras = new Camera[0];
	public string cameraName = string.Empty;
	
	public AudioSource[] sounds = new AudioSource[0];
	/// <summary>
	/// Parallel to sounds: entry a holds the maxDistance that sounds[a] had at Awake.
	/// </summary>
	public float[] soundMaxDistances = new float[0];
	
	public override void DoEnterLogic (bool needReset) {
		base.DoEnterLogic(needReset);
	}
	
	public override void DoExitLogic (bool needReset) {
		base.DoExitLogic(needReset);
		
		ResetSounds();
	}
	
	public override void DoContinueLogic () {
		base.DoContinueLogic();
	}
	
	public override void DoGetCurrentQuestion () {
		base.DoGetCurrentQuestion();
	}
	
	public override void DoStartCurrentQuestion () {
		base.DoStartCurrentQuestion();
	}
	
	public override void Awake () {
		base.Awake();
		
		soundMaxDistances = new float[0];
		
		for (var a = 0; a < sounds.Length; a++) {
			// Capturing the values here, before UpdateSounds changes them, is what lets
			// ResetSounds restore them later.
			soundMaxDistances = soundMaxDistances.Concat(new float[] { sounds[a].maxDistance }).ToArray();
		}
	}
	
	public override void SwitchCamera () {
		// The message carries the chosen camera name and a null second element.
		if (cameraLinkManager) cameraLinkManager.SendMessage("SwitchCamera", new string[] { cameraName, null });
	}
	
	public override void ResetSounds () {
		for (var a = 0; a < sounds.Length; a++) {
			sounds[a].Play();
			
			// Indexing assumes the sounds array still matches the one cached in Awake.
			sounds[a].maxDistance = soundMaxDistances[a];
		}
	}
	
	/// <summary>
	/// A sound whose name equals a right object's click name gets range 200, and any other sound
	/// gets 0. If rightClickObjects is empty, the inner loop never runs and ranges are left
	/// unchanged.
	/// </summary>
	public override void UpdateSounds ()
  {
		for (var a = 0; a < sounds.Length; a++) {
			for (var b = 0; b < rightClickObjects.Length; b++) {
				if (rightClickObjects[b].click && rightClickObjects[b].click.name == sounds[a].name) {
					sounds[a].maxDistance = 200.0f;
					
					break;
				}
				else {
					sounds[a].maxDistance = 0.0f;
				}
			}
		}
	}
	
	public override void Start () {
		base.Start();
	}
	
	public override void Update () {
		base.Update();
	}
	
	public override IEnumerator DoShowQuestion (int shuffle) {
		// Polls every half second until a current node is available.
		while (currentNode == null) {
			yield return new WaitForSeconds(0.5f);
			
			Debug.Log("!currentNode");
		}
		
		if (windowQuiz && gotNodes && currentNode != null) {
			windowQuiz.SetQuestion("\n" + GetQuestion(allNodes, currentNode) + "\n");
			
			rightClickObjects = new LogicQuizClickObjectData[0];
			
			if (currentNode.HasAttribute("nolang_camera")) cameraName = currentNode.attributes["nolang_camera"];
			
			for (var a = 0; a < cameras.Length; a++) {
				// A partial name match resolves to the first camera whose full name contains it.
				if (cameras[a].name.IndexOf(cameraName) > -1) {
					cameraName = cameras[a].name;
					
					break;
				}
			}
			
			if (currentNode.HasAttribute(clickAttributeName)) {
				var clickName = currentNode.attributes[clickAttributeName];
				// Only the first character of the delimiter string is used to split the names.
				var clickNameFields = clickName.Split(clickAttributeNameDelimiter[0]);
				
				for (var a = 0; a < clickObjects.Length; a++) {
					if (clickObjects[a] != null && clickObjects[a].click) {
						if (IsStringInArray(clickObjects[a].click.name, clickNameFields)) {
							rightClickObjects = rightClickObjects.Concat(new LogicQuizClickObjectData[] { clickObjects[a] }).ToArray();
						}
					}
				}
			}
			else {	// queue
				// Without the plain attribute, numbered attributes (the attribute name followed by
				// 1, 2, and so on up to 99) define ordered steps, and the first missing number
				// ends the sequence. For example, if steps 1 and 2 name two objects and one
				// object, queueIndexes becomes two lists of clickObjects indexes, of sizes two and
				// one.
				var queueClickObject = new LogicQuizClickObjectData();

				queueClickObject.queue = true;

				for (var b = 1; b < 100; b++) {
					if (currentNode.HasAttribute(clickAttributeName + b)) {
						var queuedClickName = currentNode.attributes[clickAttributeName + b];
						var queuedClickNameFields = queuedClickName.Split(clickAttributeNameDelimiter[0]);

						queueClickObject.queueIndexes = queueClickObject.queueIndexes.Concat(new LogicQuizClickObjectQueueIndexData[] { new LogicQuizClickObjectQueueIndexData() }).ToArray();

						for (var a = 0; a < clickObjects.Length; a++) {
							if (clickObjects[a].click) {
								if (IsStringInArray(clickObjects[a].click.name, queuedClickNameFields)) {
									queueClickObject.queueIndexes[queueClickObject.queueIndexes.Length - 1].list = queueClickObject.queueIndexes[queueClickObject.queueIndexes.Length - 1].list.Concat(new int[]{a}).ToArray();
								}
							}
						}
					}
					else {
						break;
					}
				}
				
				rightClickObjects = rightClickObjects.Concat(new LogicQuizClickObjectData[] { queueClickObject }).ToArray();
			}
			
			DoShowScore();
			
			// The window is re-shown if it is hidden or on its way out.
			if (!windowQuiz.enabled || windowQuiz.GetFadingState() == GUIFadingState.FadingOut) {
 	 			windowQuiz.Show();
            }
		}
		
		if (feedback) feedback.PrepareFeedback();

		// This runs after rightClickObjects is rebuilt, so the sound ranges follow the new
		// question.
		SwitchCamera();
		UpdateSounds();
	}
	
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
}
