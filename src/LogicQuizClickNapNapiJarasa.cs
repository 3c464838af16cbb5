/*
 * Runs a click quiz that shows the first correct object at a shuffled slot and fills the other
 * slots with randomly chosen wrong objects. It also builds question text that can append click
 * titles. SetObjectVisibility runs on enter and continue, after the base class has prepared
 * rightClickObjects. GetQuestion appends titles either for the given queue indexes or from a
 * single title attribute.
 */
using System;

using Boo.Lang.Runtime;

using UnityScript.Lang;

using UnityEngine;


[Serializable]
[ExecuteInEditMode()]
public class LogicQuizClickNapNapiJarasa : LogicQuizClick
{
	/// <summary>
	/// Slot transforms, shuffled in place; after shuffling, index 0 receives the right object.
	/// </summary>
	public Transform[] positions = new Transform[0];
	public LogicQuizClickObjectData[] allWrongObjects;
	/// <summary>
	/// When set, click titles are appended even if the caller did not ask for them.
	/// </summary>
	public bool forceClickTitle;

	public override void Awake()
	{
		base.Awake();
	}

	public override void DoEnterLogic(bool needReset)
	{
		base.DoEnterLogic(needReset);
		SetObjectVisibility();
	}

	public override void DoContinueLogic()
	{
		base.DoContinueLogic();
		SetObjectVisibility();
	}

	public override void SetObjectVisibility()
	{
		allWrongObjects = new LogicQuizClickObjectData[0];
		int i;
		int j;
		i = 0;
		while (i < clickObjects.Length)
		{
			bool alreadyRightObject;
			alreadyRightObject = false;
			j = 0;
			while (j < rightClickObjects.Length)
			{
				// Entries are compared by their @object, so a click object counts as right if it
				// shares the object of any right entry.
				if (clickObjects[i].@object == rightClickObjects[j].@object) alreadyRightObject = true;
				j++;
			}
			if (!alreadyRightObject) allWrongObjects = (LogicQuizClickObjectData[])RuntimeServices.AddArrays(typeof(LogicQuizClickObjectData), allWrongObjects, new LogicQuizClickObjectData[] { clickObjects[i] });
			i++;
		}
		// Shuffling both arrays randomizes which wrong objects appear and where the right one
		// lands.
		ShuffleObjects(30);
		ShufflePositions(30);
		i = 0;
		while (i < clickObjects.Length)
		{
			clickObjects[i].click.gameObject.SetActive(false);
			i++;
		}
		// Only the first right object is shown; any others stay inactive.
		if (rightClickObjects.Length > 0)
		{
			rightClickObjects[0].click.gameObject.SetActive(true);
			rightClickObjects[0].click.transform.position = positions[0].position;
		}
		// Wrong objects fill positions from index 1, taking allWrongObjects from index 0; with 4
		// positions and 1 right object, positions 1 to 3 are used, so allWrongObjects needs at
		// least 3 entries.
		i = 1;
		while (i <= positions.Length - rightClickObjects.Length)
		{
			allWrongObjects[i - 1].click.gameObject.SetActive(true);
			allWrongObjects[i - 1].click.transform.position = positions[i].position;
			i++;
		}
	}

	/// <summary>
	/// Performs the given number of random pair swaps in place; an empty array with times above
	/// zero throws because Range(0, 0) returns 0.
	/// </summary>
	public override void ShuffleObjects(int times)
	{
		int i;
		i = 0;
		while (i < times)
		{
			int randomIndex1;
			randomIndex1 = UnityEngine.Random.Range(0, allWrongObjects.Length);
			int randomIndex2;
			randomIndex2 = UnityEngine.Random.Range(0, allWrongObjects.Length);
			LogicQuizClickObjectData temp;
			temp = allWrongObjects[randomIndex1];
			allWrongObjects[randomIndex1] = allWrongObjects[randomIndex2];
			allWrongObjects[randomIndex2] = temp;
			i++;
		}
	}

	public override void ShufflePositions(int times)
	{
		int i;
		i = 0;
		while (i < times)
		{
			int randomIndex1;
			randomIndex1 = UnityEngine.Random.Range(0, positions.Length);
			int randomIndex2;
			randomIndex2 = UnityEngine.Random.Range(0, positions.Length);
			Transform temp;
			temp = positions[randomIndex1];
			positions[randomIndex1] = positions[randomIndex2];
			positions[randomIndex2] = temp;
			i++;
		}
	}

	public override string GetQuestion(XMLNode allNodes, XMLNode currentNode, bool includeClickTitle, int[] queueIndexes)
	{
		int i;
		string question;
		question = string.Empty;
		if (allNodes.HasAttribute(questionAttributeName)) question = RuntimeServices.op_Addition(question, allNodes.attributes[questionAttributeName]);
		if (currentNode.HasAttribute(questionAttributeName)) question = RuntimeServices.op_Addition(question, currentNode.attributes[questionAttributeName]);
		if (includeClickTitle || forceClickTitle)
		{
			bool clickTitleJoined;
			clickTitleJoined = false;
			string clickTitle;
			clickTitle = "\n\n";
			// With queue indexes, the title attribute for each index is added with a newline
			// between entries, even when one is missing. For indexes 1 and 2 the text is "\n\n" +
			// title1 + "\n" + title2.
			if (queueIndexes.Length > 0)
			{
				i = 0;
				while (i < queueIndexes.Length)
				{
					if (currentNode.HasAttribute(RuntimeServices.op_Addition(clickTitleAttributeName, queueIndexes[i])))
					{
						clickTitleJoined = true;
						clickTitle = RuntimeServices.op_Addition(clickTitle, currentNode.attributes[RuntimeServices.op_Addition(clickTitleAttributeName, queueIndexes[i])]);
					}
					if (i < queueIndexes.Length - 1) clickTitle = RuntimeServices.op_Addition(clickTitle, "\n");
					i++;
				}
			}
			else if (currentNode.HasAttribute(clickTitleAttributeName))
			{
				clickTitleJoined = true;
				clickTitle = RuntimeServices.op_Addition(clickTitle, currentNode.attributes[clickTitleAttributeName]);
			}
			// The titles are appended only if at least one attribute was found, so no blank lines
			// are added otherwise.
			if (clickTitleJoined) question = RuntimeServices.op_Addition(question, clickTitle);
		}
		return question;
	}

	/// <summary>
	/// These overrides only forward to the base class.
	/// </summary>
	public override void DoGetCurrentQuestion()
	{
		base.DoGetCurrentQuestion();
	}

	public override void DoStartCurrentQuestion()
	{
		base.DoStartCurrentQuestion();
	}

	public override void Update()
	{
		base.Update();
	}

	public override void ResetLogic()
	{
		base.ResetLogic();
	}

	public override void ResetData()
	{
		base.ResetData();
	}

	public override void ResetWindows()
	{
		base.ResetWindows();
	}

	public override void ResetWindowQuiz()
	{
		base.ResetWindowQuiz();
	}

	/// <summary>
	/// Left empty, so nothing runs here.
	/// </summary>
	public override void Main()
	{
	}
}
