/*
 * Runs a click quiz that shows one correct molecule object and up to three wrong ones at shuffled
 * slot transforms; answering plays a cube animation and reveals extra objects. Awake strips name
 * prefixes and hides every click object and slot marker. DoShowQuestion reads the current XML
 * node, picks one correct name at random and fills rightClickObjects. SetObjectVisibility then
 * uses that list on enter and continue to split right from wrong objects and place them. Every
 * right, wrong or flash outcome goes through StartAnim, while enter, continue and exit hide the
 * extra objects again.
 */
using System;
using System.Collections;

using Boo.Lang.Runtime;

using UnityEngine;


[Serializable]
[ExecuteInEditMode()]
public class LogicQuizClickMolekulaFeladatok : LogicQuizClick
{
	/// <summary>
	/// Objects kept inactive until StartAnim reveals them after an answer.
	/// </summary>
	public GameObject[] hiddenObjects = new GameObject[0];
	/// <summary>
	/// Slot transforms that SetObjectVisibility shuffles in place; it needs at least four, since
	/// the right object goes to index 3.
	/// </summary>
	public Transform[] positions = new Transform[0];
	/// <summary>
	/// Rebuilt by SetObjectVisibility from the clickObjects that are not in rightClickObjects.
	/// </summary>
	public LogicQuizClickObjectData[] allWrongObjects;
	public Animation cubeAnim;
	public string rightClickName;
	public string rightClickTitle;
	/// <summary>
	/// Random index chosen in DoShowQuestion; it selects rightClickName, rightClickTitle and which
	/// entry of rightClickObjects is shown.
	/// </summary>
	protected int clickNameFieldIndex;

	public override void Awake()
	{
		base.Awake();
		// The class also runs in edit mode, so the scene is only changed while playing.
		if (Application.isPlaying)
		{
			int index;
			index = 0;
			while (index < clickObjects.Length)
			{
				// Replace removes every occurrence of the prefix, so click names can be compared
				// with the plain names in the XML attributes.
				if (clickObjects[index].@object.name.IndexOf("molekula_") > -1) clickObjects[index].@object.name = clickObjects[index].@object.name.Replace("molekula_", string.Empty);
				if (clickObjects[index].click.name.IndexOf("molekula_") > -1) clickObjects[index].click.name = clickObjects[index].click.name.Replace("molekula_", string.Empty);
				Component[] renderers;
				renderers = clickObjects[index].@object.GetComponentsInChildren(typeof(Renderer));
				{
					int i;
					i = 0;
					Component[] rendererList;
					rendererList = renderers;
					for (int count = rendererList.Length; i < count; i++)
					{
						// Child renderers whose name contains this marker are switched off at
						// start.
						if (((Renderer)rendererList[i]).name.IndexOf("nagy_") > -1) ((Renderer)rendererList[i]).enabled = false;
					}
				}
				clickObjects[index].@object.gameObject.SetActive(false);
				clickObjects[index].click.gameObject.SetActive(false);
				index++;
			}
			index = 0;
			while (index < positions.Length)
			{
				// Slot markers are used only for their positions; their renderer and collider are
				// turned off if present.
				if ((bool)positions[index].GetComponent<Renderer>()) positions[index].GetComponent<Renderer>().enabled = false;
				if ((bool)positions[index].GetComponent<Collider>()) positions[index].GetComponent<Collider>().enabled = false;
				index++;
			}
		}
	}

	public override IEnumerator DoShowQuestion(int shuffle)
	{
		int i;
		int j;
		// Polls every half second until a node is set, logging each wait.
		while (RuntimeServices.EqualityOperator(currentNode, null))
		{
			yield return new WaitForSeconds(0.5f);
			UnityEngine.Debug.Log("!currentNode");
		}
		if ((bool)windowQuiz && gotNodes && currentNode != null)
		{
			windowQuiz.SetQuestion(RuntimeServices.op_Addition(RuntimeServices.op_Addition(!verticalSpace ? string.Empty : "\n", GetQuestion(allNodes, currentNode)), !verticalSpace ? string.Empty : "\n"));
			rightClickObjects = new LogicQuizClickObjectData[0];
			if (currentNode.HasAttribute(clickAttributeName))
			{
				string clickName;
				clickName = (string)currentNode.attributes[clickAttributeName];
				string[] clickNameFields;
				// Only the first character of the delimiter string is used. Name and title fields
				// are paired by index, so the title attribute needs at least as many fields as the
				// name attribute. For "a;b;c" the random index is 0, 1 or 2.
				clickNameFields = clickName.Split(new char[] { clickAttributeNameDelimiter[0] });
				string clickTitle;
				clickTitle = (string)currentNode.attributes[clickTitleAttributeName];
				string[] clickTitleFields;
				clickTitleFields = clickTitle.Split(new char[] { clickAttributeNameDelimiter[0] });
				clickNameFieldIndex = UnityEngine.Random.Range(0, clickNameFields.Length);
				rightClickName = clickNameFields[clickNameFieldIndex];
				rightClickTitle = clickTitleFields[clickNameFieldIndex];
				j = 0;
				while (j < clickNameFields.Length)
				{
					i = 0;
					while (i < clickObjects.Length)
					{
						// Only the first click object matching each name field is added, so
						// rightClickObjects follows the order of the name fields; a name with no
						// match adds nothing.
						if (clickObjects[i] != null && (bool)clickObjects[i].click && clickObjects[i].click.name == clickNameFields[j])
						{
							rightClickObjects = (LogicQuizClickObjectData[])RuntimeServices.AddArrays(typeof(LogicQuizClickObjectData), rightClickObjects, new LogicQuizClickObjectData[] { clickObjects[i] });
							break;
						}
						i++;
					}
					j++;
				}
			}
			else
			{
				// Without a plain click attribute, numbered attributes (name + "1", name + "2", up
				// to 99) are read until the first missing one. Each becomes one step of a single
				// queued right object.
				LogicQuizClickObjectData queueClickObject;
				queueClickObject = new LogicQuizClickObjectData();
				queueClickObject.queue = true;
				i = 1;
				while (i < 100)
				{
					if (currentNode.HasAttribute(RuntimeServices.op_Addition(clickAttributeName, i)))
					{
						string queuedClickName;
						queuedClickName = (string)currentNode.attributes[RuntimeServices.op_Addition(clickAttributeName, i)];
						string[] queuedClickNameFields;
						queuedClickNameFields = queuedClickName.Split(new char[] { clickAttributeNameDelimiter[0] });
						queueClickObject.queueIndexes = (LogicQuizClickObjectQueueIndexData[])RuntimeServices.AddArrays(typeof(LogicQuizClickObjectQueueIndexData), queueClickObject.queueIndexes, new LogicQuizClickObjectQueueIndexData[] { new LogicQuizClickObjectQueueIndexData() });
						j = 0;
						while (j < clickObjects.Length)
						{
							// Each step lists the indexes of every click object whose name appears
							// among that attribute's fields.
							if ((bool)clickObjects[j].click && IsStringInArray(clickObjects[j].click.name, queuedClickNameFields)) queueClickObject.queueIndexes[queueClickObject.queueIndexes.Length - 1].list = (int[])RuntimeServices.AddArrays(typeof(int), queueClickObject.queueIndexes[queueClickObject.queueIndexes.Length - 1].list, new int[] { j });
							j++;
						}
						i++;
						continue;
					}
					break;
				}
				rightClickObjects = (LogicQuizClickObjectData[])RuntimeServices.AddArrays(typeof(LogicQuizClickObjectData), rightClickObjects, new LogicQuizClickObjectData[] { queueClickObject });
			}
			DoShowScore();
			if (!windowQuiz.enabled || windowQuiz.GetFadingState() == GUIFadingState.FadingOut)
			{
				windowQuiz.Show();
			}
		}
		if ((bool)feedback)
		{
			feedback.PrepareFeedback();
		}
	}

	public override string GetQuestion(XMLNode allNodes, XMLNode currentNode, bool includeClickTitle, int[] queueIndexes)
	{
		string question;
		question = string.Empty;
		// The shared question text from the root node comes first, then the current node's own
		// text.
		if (allNodes.HasAttribute(questionAttributeName)) question = RuntimeServices.op_Addition(question, allNodes.attributes[questionAttributeName]);
		if (currentNode.HasAttribute(questionAttributeName)) question = RuntimeServices.op_Addition(question, currentNode.attributes[questionAttributeName]);
		// queueIndexes is not read here. The title is the one chosen in DoShowQuestion, appended
		// after a blank line, with a trailing newline when verticalSpace is off.
		if (includeClickTitle && rightClickTitle != string.Empty)
		{
			string clickTitle;
			clickTitle = "\n\n";
			clickTitle = RuntimeServices.op_Addition(clickTitle, rightClickTitle);
			if (!verticalSpace) clickTitle = RuntimeServices.op_Addition(clickTitle, "\n");
			question = RuntimeServices.op_Addition(question, clickTitle);
		}
		return question;
	}

	public override void DoEnterLogic(bool needReset)
	{
		// Placement runs first; then the animation is frozen and the extra objects are hidden for
		// the new question.
		base.DoEnterLogic(needReset);
		SetObjectVisibility();
		ResetAnim();
		HideHiddenObjects();
	}

	public override void DoExitLogic(bool needReset)
	{
		base.DoExitLogic(needReset);
		HideHiddenObjects();
	}

	public override void DoContinueLogic()
	{
		base.DoContinueLogic();
		SetObjectVisibility();
		ResetAnim();
		HideHiddenObjects();
	}

	public override void SetObjectVisibility()
	{
		// Membership is tested with IsClickObjectInArray, so the wrong objects are whatever
		// clickObjects are not in the right list.
		allWrongObjects = new LogicQuizClickObjectData[0];
		int i;
		i = 0;
		while (i < clickObjects.Length)
		{
			if (!IsClickObjectInArray(clickObjects[i], rightClickObjects))
			{
				allWrongObjects = (LogicQuizClickObjectData[])RuntimeServices.AddArrays(typeof(LogicQuizClickObjectData), allWrongObjects, new LogicQuizClickObjectData[] { clickObjects[i] });
			}
			i++;
		}
		// Both arrays are shuffled in place before placement, so which transform sits at
		// positions[3] and which wrong objects come first change each time.
		ShuffleObjects(30);
		ShufflePositions(30);
		i = 0;
		while (i < clickObjects.Length)
		{
			clickObjects[i].click.gameObject.SetActive(false);
			i++;
		}
		// The right object is shown only if the list is long enough to hold clickNameFieldIndex.
		if (rightClickObjects.Length > clickNameFieldIndex)
		{
			rightClickObjects[clickNameFieldIndex].click.gameObject.SetActive(true);
			rightClickObjects[clickNameFieldIndex].click.transform.position = positions[3].position;
		}
		int n;
		n = 0;
		i = 0;
		// At most three wrong objects are shown, each at the slot with the same index as its place
		// in allWrongObjects.
		while (n < 3 && i < allWrongObjects.Length)
		{
			if (!IsClickObjectInArray(allWrongObjects[i], rightClickObjects))
			{
				allWrongObjects[i].click.gameObject.SetActive(true);
				allWrongObjects[i].click.transform.position = positions[i].position;
				n++;
			}
			i++;
		}
		HideHiddenObjects();
	}

	/// <summary>
	/// Performs the given number of random pair swaps in place. Random.Range with int bounds
	/// excludes the upper bound, and an empty array with times above zero throws because Range(0,
	/// 0) returns 0.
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

	public override void DoRight(LogicQuizClickObjectData[] rightClickObjects)
	{
		base.DoRight(rightClickObjects);
		// Right, flash and wrong outcomes all play the animation and reveal the hidden objects.
		StartAnim();
	}

	public override void FlashRight(LogicQuizClickObjectData[] rightClickObjects)
	{
		base.FlashRight(rightClickObjects);
		StartAnim();
	}

	public override void DoWrong(LogicQuizClickObjectData[] rightClickObjects, LogicQuizClickObjectData wrongClickObject)
	{
		base.DoWrong(rightClickObjects, wrongClickObject);
		StartAnim();
	}

	public override void DoRight(int clickObjectRight)
	{
		base.DoRight(clickObjectRight);
		StartAnim();
	}

	public override void DoWrong(int clickObjectRight, int clickObjectWrong)
	{
		base.DoWrong(clickObjectRight, clickObjectWrong);
		StartAnim();
	}

	/// <summary>
	/// Playing the clip and then setting speed 0 at time 0 holds it on its first frame until
	/// StartAnim.
	/// </summary>
	public override void ResetAnim()
	{
		if ((bool)cubeAnim)
		{
			cubeAnim.Play();
			cubeAnim[cubeAnim.clip.name].time = 0;
			cubeAnim[cubeAnim.clip.name].speed = 0;
		}
	}

	/// <summary>
	/// Restarts the clip from its first frame at normal speed.
	/// </summary>
	public override void StartAnim()
	{
		if ((bool)cubeAnim)
		{
			cubeAnim.Play();
			cubeAnim[cubeAnim.clip.name].time = 0;
			cubeAnim[cubeAnim.clip.name].speed = 1;
		}
		RevealHiddenObjects();
	}

	public override void RevealHiddenObjects()
	{
		int i;
		i = 0;
		while (i < hiddenObjects.Length)
		{
			if ((bool)hiddenObjects[i]) hiddenObjects[i].gameObject.SetActive(true);
			i++;
		}
	}

	public override void HideHiddenObjects()
	{
		int i;
		i = 0;
		while (i < hiddenObjects.Length)
		{
			if ((bool)hiddenObjects[i]) hiddenObjects[i].gameObject.SetActive(false);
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

	/// <summary>
	/// Swaps entries of the caller's array in place, using the same random-swap scheme as
	/// ShuffleObjects.
	/// </summary>
	public override void ShuffleNames(string[] names, int times)
	{
		int i;
		i = 0;
		while (i < times)
		{
			int randomIndex1;
			randomIndex1 = UnityEngine.Random.Range(0, names.Length);
			int randomIndex2;
			randomIndex2 = UnityEngine.Random.Range(0, names.Length);
			string temp;
			temp = names[randomIndex1];
			names[randomIndex1] = names[randomIndex2];
			names[randomIndex2] = temp;
			i++;
		}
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
