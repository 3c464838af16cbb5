/*
 * Runs a clock-reading click quiz: it can let a difficulty window pick a level, filters the
 * question XML to that level, and then shows each question on a set of clocks. DoEnterLogic either
 * shows windowDifficulty, or sets difficulty to -1 and starts at once. SetDifficulty stores the
 * chosen level and also starts the quiz. DoGetQuestions trims allNodes to the level.
 * DoShowQuestion draws each clock with one of two meshes picked at random, shows the hands the
 * question names and records which click objects count as right. SetCollidersEnabled reads the
 * mesh choice made by the latest DoShowQuestion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class LogicQuizClickMennyiAzIdo : LogicQuizClick {
	public Animations animations;
	public float blinkingSpeed = 1f;
	public GameObject clicksParent;
	public GameObject clocksParent;
	public Color colorRight = new Color(0,1,0,1);
	public Color colorWrong = new Color(1,0,0,1);
	public GameType gameType = GameType.None;
	public GameDifficulty gameDifficulty = GameDifficulty.Easy;
	public string difficultyLevelAttribute = string.Empty;
	public int maxQuestion = 5;
	public Animation rollTop;
	public float rollTopSpeed = 1;
	public bool testMode = false;
	public Texture2D textureNextButton; // because static doesnt work inside component
	public Texture2D textureStartButton; // because static doesnt work inside component
	public GUISkin skin;
	public float autoContinueTime = 2f;
	public int XMLChildNum;
	public int difficulty = 0;
	public WindowDifficulty windowDifficulty;
	/// <summary>
	/// Each clock pairs a parent mesh with an altMesh and owns hand children; DoShowQuestion sets
	/// useAltMesh on every clock for each question.
	/// </summary>
	public Clock[] clocks = new Clock[0];

	public override void DoGetQuestions () {
		base.DoGetQuestions ();
		XMLNode xmlNode;
		int i;
		// A difficulty of -1, which DoEnterLogic sets when there is no difficulty window, skips
		// filtering so every child stays.
		if ((difficulty > -1)) {
			xmlNode = new XMLNode();
			xmlNode.attributes = allNodes.attributes;
			xmlNode.attributeNames = allNodes.attributeNames;
			for (i = 0; (i < allNodes.children.Length); i++) {
				// Children without the level attribute are kept at every level; those with it are
				// kept only when its text equals the level, e.g. difficulty 2 keeps a child whose
				// attribute is "2" but drops one whose attribute is "1".
				if (allNodes.children[i].HasAttribute(difficultyLevelAttribute)) {
					if ((RuntimeServices.op_Addition(difficulty, string.Empty) == allNodes.children[i].attributes[difficultyLevelAttribute])) {
						xmlNode.children = ((XMLNode[])(RuntimeServices.AddArrays(typeof(XMLNode), xmlNode.children, new XMLNode[] {allNodes.children[i]})));
					}
				}
				else {
					xmlNode.children = ((XMLNode[])(RuntimeServices.AddArrays(typeof(XMLNode), xmlNode.children, new XMLNode[] {allNodes.children[i]})));
				}
			}
			// The filtered copy replaces allNodes and keeps the root's attributes, so later
			// question lookups see only the chosen level.
			allNodes = xmlNode;
		}
	}
	
	public override void  DoEnterLogic (bool needReset)
	{
		// With a difficulty window, entry is deferred: the window gets this logic and is shown,
		// and play begins only when DoEnterLogicByDifficulty runs, as SetDifficulty does.
		if (windowDifficulty) {
			windowDifficulty.logic = this;
			windowDifficulty.Show();
		} else {
			difficulty = -1;
			DoEnterLogicByDifficulty();
		}
	}

	public override void DoEnterLogicByDifficulty() {
		DoEnterLogicByDifficulty(true);
	}
	
	public override void  DoEnterLogicByDifficulty (bool needReset)
	{
		// Calls the base DoEnterLogic rather than this class's override, which would show the
		// difficulty window again.
		base.DoEnterLogic(needReset);
		if (rollTop != null){
			rollTop[rollTop.clip.name].speed = rollTopSpeed;
			// A negative clip time is reset to zero before playing, so the roll starts from its
			// first frame.
			if (rollTop[rollTop.clip.name].time < 0)
				rollTop[rollTop.clip.name].time = 0;
			rollTop.Play();
		}
	}

	
	public override void  SetDifficulty (object[] @params)
	{
		// Only the first element is read; it becomes the level that DoGetQuestions filters by.
		difficulty = RuntimeServices.UnboxInt32(@params[0]);
		DoEnterLogicByDifficulty();
	}
	
	public override void SetDifficulty(int[] @params)
	{
		difficulty = @params[0];
		DoEnterLogicByDifficulty();
	}

	public override IEnumerator  DoShowQuestion (int shuffle)
	{
		// The coroutine polls every half second until a current question node exists, logging each
		// wait.
		while (currentNode == null) {
			yield return new WaitForSeconds(.5f);
			Debug.Log("!currentNode");
		}

		if (windowQuiz && gotNodes && currentNode != null) {
			windowQuiz.SetQuestion((RuntimeServices.op_Addition(RuntimeServices.op_Addition((verticalSpace?"\n":string.Empty), GetQuestion(allNodes, currentNode)), (verticalSpace?"\n":string.Empty))));
			int i;
			int j;
			int z;
			rightClickObjects = new LogicQuizClickObjectData[0];
			if (currentNode.HasAttribute(clickAttributeName)) {
				string clickedObjectNames = currentNode.attributes[clickAttributeName];
				// Only the first character of the delimiter string splits the list of hand names.
				string[] clickedSplit = clickedObjectNames.Split(new char[] { clickAttributeNameDelimiter[0] });
				bool[] matched = new bool[clocks.Length];
				for (i = 0; i < clocks.Length; i++) {
					// Random.Range with int bounds excludes the upper bound, so each clock picks
					// its alternate mesh with even odds; the click objects of the hidden mesh lose
					// their renderer.
					clocks[i].useAltMesh = (UnityEngine.Random.Range(0, 2)) > 0;
					if (clocks[i].useAltMesh) {
						for (j = 0; j < clickObjects.Length; j++) {
							if (clickObjects[j].@object == clocks[i].altMesh)
								clickObjects[j].click.GetComponent<Renderer>().enabled = true;
							if (clickObjects[j].@object == clocks[i].parent)
								clickObjects[j].click.GetComponent<Renderer>().enabled = false;
						}
						clocks[i].altMesh.GetComponent<Renderer>().enabled = true;
						clocks[i].parent.GetComponent<Renderer>().enabled = false;
					} else {
						for (j = 0; j < clickObjects.Length; j++) {
							if (clickObjects[j].@object == clocks[i].parent)
								clickObjects[j].click.GetComponent<Renderer>().enabled = true;
							if (clickObjects[j].@object == clocks[i].altMesh)
								clickObjects[j].click.GetComponent<Renderer>().enabled = false;
						}
						clocks[i].parent.GetComponent<Renderer>().enabled = true;
						clocks[i].altMesh.GetComponent<Renderer>().enabled = false;
					}
					for (z = 0; z < clocks[i].children.Length; z++) {
						if (IsStringInArray(clocks[i].children[z].name, clickedSplit)) {
							// Every clock holding a matching hand is remembered, so each of them
							// skips the random hands below.
							matched[i] = true;
							// The right click object is the one attached to whichever mesh is
							// visible for this clock.
							GameObject activeParent = !clocks[i].useAltMesh ? clocks[i].parent : clocks[i].altMesh;
							for (j = 0; j < clickObjects.Length; j++) {
								if (clickObjects[j].@object == activeParent)
									rightClickObjects = (LogicQuizClickObjectData[])RuntimeServices.AddArrays(typeof(LogicQuizClickObjectData), rightClickObjects, new LogicQuizClickObjectData[] { clickObjects[j] });
							}
							clocks[i].children[z].GetComponent<Renderer>().enabled = true;
						} else {
							clocks[i].children[z].GetComponent<Renderer>().enabled = false;
						}
					}
				}
				// Clocks with no named hand get one random hand enabled, because all of their
				// hands were hidden above.
				for (i = 0; i < clocks.Length; i++) {
					if (!matched[i]) {
						clocks[i].children[UnityEngine.Random.Range(0, clocks[i].children.Length)].GetComponent<Renderer>().enabled = true;
					}
				}
			} else {
				LogicQuizClickObjectData queueRightClickObjectData = new LogicQuizClickObjectData();
				queueRightClickObjectData.queue = true;
				// Queue mode: numbered attributes form one step each, stopping at the first gap or
				// at 99. For example, name1="a,b" and name2="c" give two steps: the indexes of the
				// click objects named a or b, then c.
				for (i = 1; i < 100; i++) {
					if (currentNode.HasAttribute(RuntimeServices.op_Addition(clickAttributeName, i))) {
						string clickedObjectNames = currentNode.attributes[RuntimeServices.op_Addition(clickAttributeName, i)];
						string[] clickedSplit = clickedObjectNames.Split(new char[] { clickAttributeNameDelimiter[0] });
						queueRightClickObjectData.queueIndexes = (LogicQuizClickObjectQueueIndexData[])RuntimeServices.AddArrays(typeof(LogicQuizClickObjectQueueIndexData), queueRightClickObjectData.queueIndexes, new LogicQuizClickObjectQueueIndexData[] { new LogicQuizClickObjectQueueIndexData() });
						for (j = 0; j < clickObjects.Length; j++) {
							if ((clickObjects[j].click) && IsStringInArray(clickObjects[j].click.name, clickedSplit))
								queueRightClickObjectData.queueIndexes[queueRightClickObjectData.queueIndexes.Length - 1].list = (int[])RuntimeServices.AddArrays(typeof(int), queueRightClickObjectData.queueIndexes[queueRightClickObjectData.queueIndexes.Length - 1].list, new int[] { j });
						}
					} else
						break;
				}
				// All steps go into a single right entry marked as a queue.
				rightClickObjects = (LogicQuizClickObjectData[])RuntimeServices.AddArrays(typeof(LogicQuizClickObjectData), rightClickObjects, new LogicQuizClickObjectData[] { queueRightClickObjectData });
			}
			DoShowScore();
			if (!(windowQuiz.enabled) || windowQuiz.GetFadingState() == GUIFadingState.FadingOut)
				windowQuiz.Show();
		}
		// Feedback is prepared even when the quiz window or the nodes were missing.
		if (feedback)
			feedback.PrepareFeedback();
	}

	/// <summary>
	/// Click objects on each clock's visible mesh follow _enabled, while those on its hidden mesh
	/// are always disabled, so only the shown mesh can be clicked.
	/// </summary>
	public override void SetCollidersEnabled(bool _enabled)
	{
		for (int i = 0; i < clocks.Length; i++)
		{
			if (clocks[i].useAltMesh)
			{
				for (int j = 0; j < clickObjects.Length; j++)
				{
					if (clocks[i].altMesh == clickObjects[j].@object)
						clickObjects[j].click.enabled = _enabled;
					if (clocks[i].parent == clickObjects[j].@object)
						clickObjects[j].click.enabled = false;
				}
			}
			else
			{
				for (int j = 0; j < clickObjects.Length; j++)
				{
					if (clocks[i].parent == clickObjects[j].@object)
						clickObjects[j].click.enabled = _enabled;
					if (clocks[i].altMesh == clickObjects[j].@object)
						clickObjects[j].click.enabled = false;
				}
			}
		}
	}
}
