/*
 * Runs a painting quiz. While the quiz is active, each left click is raycast from the current
 * camera, and the nearest hit object in objects is painted with the brush colour selected in the
 * window. Awake calls GetReferences, which records each object's original material colour.
 * ResetObjects restores those colours on enter, exit and continue. The first colour painted onto
 * an object with an unset solution colour becomes its solution colour, which ShowSolution repaints
 * together with the solution text. The title, question text and answers come from the single XML
 * node chosen in DoGetQuestions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;

using UnityEngine.UI;

// KOCKA - KIFESTESE - elem szine
[System.Serializable]
public class LogicKockaKifestese : LogicQuiz {

	/// <summary>
	/// When set to true, Update calls ShowSolution on the next active frame and then clears the
	/// flag.
	/// </summary>
	public bool showSolution;

	public Color brushColor;

	public GameObject[] objects;
	/// <summary>
	/// Parallel to objects: the colour each object's material had when GetReferences ran, read by
	/// index in ResetObjects.
	/// </summary>
	public Color[] objectColors;
	
	/// <summary>
	/// Parallel to objects; an entry equal to Color.clear counts as unset and is filled by the
	/// first colour painted on that object.
	/// </summary>
	public Color[] solutionColors;

	/// <summary>
	/// Read from the node's solution attribute and shown in the window by ShowSolution.
	/// </summary>
	protected string solution;

	protected WindowKockaKifestese windowKockaKifestese;

	protected CommonClickHandler commonClickHandler;

	public LogicKockaKifestese () {
		objects = new GameObject[0];
		objectColors = new Color[0];
		solutionColors = new Color[0];
		solution = string.Empty;
	}
	
	public override void DoEnterLogic (bool needReset) {
		base.DoEnterLogic (needReset);
		
		ResetObjects();
	}
	
	public override void DoExitLogic (bool needReset) {
		base.DoExitLogic (needReset);
		
		ResetObjects();
	}
	
	public override void DoContinueLogic ()  {
		base.DoContinueLogic ();
		
		ResetObjects();
	}
	
	public override void DoStartCurrentQuestion () {
		base.DoStartCurrentQuestion ();
	}

	public override void Awake () {
		base.Awake ();
		
		GetReferences ();
	}

	public override void ResetObjects () {
		for (int i = 0; i < objects.Length; i++) {
			if (objects[i] && objects[i].GetComponent<Renderer>() && objects[i].GetComponent<Renderer>().material)
				objects[i].GetComponent<Renderer>().material.color = objectColors[i];
		}
	}

	// Getting required objects, components, and references
	public override void GetReferences () {
		windowKockaKifestese = (WindowKockaKifestese)windowQuiz.GetComponent(typeof(WindowKockaKifestese));
		
		commonClickHandler = new CommonClickHandler(10, 0.025f);
		
		for (int i = 0; i < objects.Length; i++) {
			Color color = Color.clear;
			if (objects[i] && objects[i].GetComponent<Renderer>() && objects[i].GetComponent<Renderer>().material)
				color = objects[i].GetComponent<Renderer>().material.color;
			// Appends one entry per object, even for objects with no renderer (they store
			// Color.clear), so indices stay aligned with objects.
			objectColors = (Color[]) RuntimeServices.AddArrays(typeof(Color), objectColors, new Color[]{color});
		}
		
		if (solutionColors.Length == 0) {
			// A new Color array holds (0,0,0,0), which equals Color.clear, so every entry starts
			// unset.
			solutionColors = new Color[objects.Length];
		}
	}

	// Initialization
	public override void Start () {
		base.Start ();
	}

	// Show solution
	public override void ShowSolution () {
		if (windowKockaKifestese)
			windowKockaKifestese.SetQuestion(solution);
		
		for (int i = 0; i < objects.Length; i++) {
			// Assumes solutionColors has at least as many entries as objects.
			SetColor(objects[i], solutionColors[i]);
		}
	}

	// Update when idle
	public override void Update () {
		base.Update ();
		
		if (isActive)  {
			if (showSolution) {
				ShowSolution();
				// Cleared so the solution is applied once per request rather than on every frame.
				showSolution = false;
			}
			if (windowKockaKifestese)
				brushColor = windowKockaKifestese.brushColors[windowKockaKifestese.colorIndex].color;
				
			commonClickHandler.Update();
			if (commonClickHandler.leftButton.click) {
				kCameraControl cameraControl = k.cameraManager.GetCurrentCamera();
				
				RaycastHit[] rayHits = null;
				rayHits = Physics.RaycastAll(cameraControl.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition),
				                             Mathf.Infinity, cameraControl.GetComponent<Camera>().cullingMask);
				// RaycastAll gives no guaranteed order, so the closest hit is searched for; with
				// hits at 3.2 and 1.5, the hit at 1.5 wins.
				float minDistance = Mathf.Infinity;
				int minRayIndex = -1;
				for (int i = 0; i < rayHits.Length; i++) {
					RaycastHit rayHit = (RaycastHit)rayHits[i];
					if (rayHit.collider) {
						if (rayHit.distance < minDistance) {
							minDistance = rayHit.distance;	
							minRayIndex = i;
						}
					}
				}

				if (minRayIndex > -1) {
					Collider col = rayHits[minRayIndex].collider;
	
					for (int i = 0; i < objects.Length; i++) {
						if ((Collider)objects[i].GetComponent<Collider>() == col) {
							SetColor(objects[i], brushColor);
							// Only the first paint on an unset entry fixes the solution colour;
							// later repaints leave it unchanged.
							if (solutionColors[i] == Color.clear) {
								solutionColors[i] = brushColor;
							}
							break;
						}
					}
				}
			}
			commonClickHandler.Reset ();
		}
	}
	
	public override void SetColor (GameObject go, Color color) {
		// Only RGB is replaced and the material keeps its existing alpha, so the alpha of the
		// brush colour has no effect.
		if (go && go.GetComponent<Renderer>() && go.GetComponent<Renderer>().material) {
			Color current = go.GetComponent<Renderer>().material.color;
			current.r = color.r;
			current.g = color.g;
			current.b = color.b;
			go.GetComponent<Renderer>().material.color = current;
		}
	}
	
	// Getting nodes
	public override void DoGetQuestions () {
		if (kData.language.dataXML != null) {
			allNodes = kData.language.dataXML.children[xmlChildIndex];
			gotNodes = true;
		}
		else
			Debug.LogWarning("("+this.GetType()+") No k.data.language.dataXML ");
	}
	
	// Get a single node
	public override void DoGetCurrentQuestion () {
		answerRating = QuizRating.Pending;
		
		if (allNodes!= null) {
			// The whole node picked in DoGetQuestions serves as the single question.
			currentNode = allNodes;
			if (currentNode == null)
				Debug.LogWarning("("+this.GetType()+") No question node");
		}
	}


	public override IEnumerator DoShowQuestion (int shuffle)  {
		int i;
		string title = string.Empty;

		// Polls every half second until currentNode has been set.
		while (currentNode == null) {
			yield return new WaitForSeconds(0.5f);
			Debug.Log("!currentNode");
		}

		if (windowQuiz && gotNodes && currentNode != null) {
			string question = string.Empty;
			if (currentNode.HasAttribute("cim"))
				title = currentNode.attributes["cim"];

			if (currentNode.HasAttribute("kerdes"))
				question = question + currentNode.attributes["kerdes"];
			
			if (currentNode.HasAttribute("solution"))
				solution = currentNode.attributes["solution"];

			windowKockaKifestese.SetWindowTitle(title);
			windowQuiz.SetQuestion(question);
			windowQuiz.ClearAnswers();
			if (currentNode.HasAttribute("nolang_helyes")) {
				// Holds comma-separated numbers of the valaszN attributes that are correct,
				// counted from 1.
				string[] rightAnswers = currentNode.attributes["nolang_helyes"].Split(new char[]{','});
				int[] rightAnswersInt = new int[rightAnswers.Length];
				for (i = 0; i < rightAnswers.Length; i++)
					rightAnswersInt[i] = int.Parse(rightAnswers[i]);
					
				int addedCount = 0;
				// Scans valasz1 upward, stopping at the first missing number or at 99.
				for (i = 1; i < 100; i++)  {
					string attributeName = "valasz"+i;
					if (currentNode.HasAttribute(attributeName))  {
						string text = currentNode.attributes[attributeName];
						if (!string.IsNullOrEmpty(text) && text.Trim()!=string.Empty) {
							bool right = IsIntInArray(i, rightAnswersInt);
							windowQuiz.AddAnswer(text);
							if (right)
								windowQuiz.SetCorrectAnswer(addedCount);
							addedCount++;
						}
					}  else  {
						break;
					}
				}
			}
			if (shuffle > 0)
				windowQuiz.ShuffleAnswers (shuffle);
			DoShowScore ();
			// Shows the window only when it is disabled or fading out.
			if (!windowQuiz.enabled || windowQuiz.GetFadingState() == GUIFadingState.FadingOut)
				windowQuiz.Show ();
		}
		if (feedback)
			feedback.PrepareFeedback ();
		yield break;
	}

	public override void ResetLogic () {
		base.ResetLogic ();
	}
	
	public override void ResetData () {
		base.ResetData ();
	}
	
	public override void ResetWindows () {
		base.ResetWindows ();
	}
	
	public override void ResetWindowQuiz () {
		base.ResetWindowQuiz ();
	}
}
