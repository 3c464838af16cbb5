/*
 * Runs a click quiz where each click object is tied to a 3D text. After the questions load,
 * GetTexts maps click-object indexes to text indexes by matching each question node's click name
 * against the node's text-object name or its question text. Texts are hidden on enter and
 * continue. On each answer the flashes are shown together with the texts of the right object and,
 * for a wrong answer, the clicked object. DoShowQuestion builds rightClickObjects only from the
 * delimited click attribute. Language changes reload the texts that are marked as loaded from
 * data.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class LogicQuizClickFold : LogicQuizClick
{

	public kText3D[] texts;

	/// <summary>
	/// Indexed by click-object index and holding a texts index; entries that were never matched
	/// keep the default 0.
	/// </summary>
	public int[] clickObjectTextIndexes;

	public String textAttributeName;

	public LogicQuizClickFold()
	{
		texts = new kText3D[0];
		clickObjectTextIndexes = new int[0];
		textAttributeName = "nolang_textobj";
	}

	public override void ShowText(int textIndex)
	{
		// Takes a click-object index, not a text index, and goes through clickObjectTextIndexes.
		texts[clickObjectTextIndexes[textIndex]].SetActive(true);
	}

	public override void HideTexts()
	{
		int i;

		i = 0;
		while (i < texts.Length)
		{
			texts[i].SetActive(false);
			i++;
		}
	}

	public override void GetTexts()
	{
		// Built only while empty; a non-empty array, whether set earlier or serialized, is kept as
		// it is.
		if (clickObjectTextIndexes.Length == 0)
		{
			clickObjectTextIndexes = new int [clickObjects.Length];
			int nodeIndex;
			int textIndex;

			nodeIndex = 0;
			while (nodeIndex < allNodes.children.Length)
			{
				string n = string.Empty;
				string t = string.Empty;
				String click = null;

				if (allNodes.children[nodeIndex].HasAttribute(clickAttributeName)) click = (String)allNodes.children[nodeIndex].attributes[clickAttributeName];
				if (allNodes.children[nodeIndex].HasAttribute(textAttributeName)) n = (String)allNodes.children[nodeIndex].attributes[textAttributeName];
				if (allNodes.children[nodeIndex].HasAttribute("kerdes")) t = (String)allNodes.children[nodeIndex].attributes["kerdes"];
				// Newlines are taken out here and from each text's raw text below, so line breaks
				// don't block a match.
				t = t.Replace("\n", string.Empty);

				int click_index = -1;
				textIndex = 0;
				while (textIndex < clickObjects.Length)
				{
					// The first click object whose collider name equals the node's click attribute
					// wins.
					if (clickObjects[textIndex].click.name == click)
					{
						click_index = textIndex;
						break;
					}
					textIndex++;
				}

				int text_index = -1;
				textIndex = 0;
				while (textIndex < texts.Length)
				{
					// For each text, the name check runs before the raw-text check, and the first
					// text that passes either one is taken. For example, n "map" matches a text
					// named "text_map".
					if ((n != string.Empty) && (texts[textIndex].name.IndexOf(n) > -1))
					{
						text_index = textIndex;
						break;
					}
					if ((t != string.Empty) && (texts[textIndex].GetRawText().Replace("\n", string.Empty).IndexOf(t) > -1))
					{
						text_index = textIndex;
						break;
					}
					textIndex++;
				}

				// Recorded only when both sides matched; a later node with the same click object
				// overwrites an earlier one.
				if ((text_index > -1) && (click_index > -1)) clickObjectTextIndexes[click_index] = text_index;
				nodeIndex ++;
			}
		}
	}

	public override void DoGetQuestions()
	{
		base.DoGetQuestions();

		// Runs after the base loading because it reads allNodes and clickObjects.
		GetTexts();
	}

	public override void DoEnterLogic(bool needReset)
	{
		base.DoEnterLogic(needReset);
		
		HideTexts();
	}

	public override void DoExitLogic(bool needReset)
	{
		base.DoExitLogic(needReset);
	}

	public override void DoContinueLogic()
	{
		base.DoContinueLogic();
		
		HideTexts();
	}

	public override void DoGetCurrentQuestion()
	{
		base.DoGetCurrentQuestion();
	
	}
	public override void DoStartCurrentQuestion()
	{
		base.DoStartCurrentQuestion();

	}

	public override void Awake()
	{
		base.Awake();
	
	}

	public override void OnReady()
	{
		kTextManager textManager = (kTextManager)UnityEngine.Object.FindObjectOfType(typeof(kTextManager));
		if (textManager != null)
		{
			// Removes these texts from the scene's kTextManager references; nothing happens if
			// there is no manager.
			textManager.RemoveTextReference(texts);
		}
	}

    public override void OnLanguageChanged(params object[] @params)
    {
    	UpdateText3DTexts();
    }

	private void UpdateText3DTexts()
	{
		{
			kText3D uaa;
		kText3D[] uab = texts; for (int uac=0; uac<uab.Length; uac++) { uaa=uab[uac];
			// Only texts flagged loadFromDataFile are reloaded. JSON texts come from
			// kData.language.dbinit by group, id and index, and XML texts from dataXML by parent
			// and child index.
			if (uaa.loadFromDataFile)
			{
				TextData textData = null;
				DataType dataType = uaa.dataType;
				if (dataType == DataType.Json)
				{
					textData = k.textManager.GetTextData(kData.language.dbinit, uaa.jsonDataGroupId, uaa.jsonDataId, uaa.jsonDataIndex);
				}
				else if (dataType == DataType.XML)
				{
					textData = k.textManager.GetTextData(kData.language.dataXML, uaa.xmlParentIndex, uaa.xmlChildIndex);
				}
				uaa.SetText(textData.text);
				uaa.SetHint(textData.hint);
			}
		}}
	}

	public override void Start()
	{
		base.Start();
	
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

	public override IEnumerator DoShowQuestion(int shuffle)
	{
		int clickObjectIndex;

		while (currentNode == null)
		{
			yield return new WaitForSeconds(0.5F);
            UnityEngine.Debug.Log("!currentNode");
		}
		
		if ((windowQuiz != null) && (gotNodes) && (currentNode != null))
		{
			windowQuiz.SetQuestion(string.Concat((!verticalSpace) ? string.Empty : "\n", GetQuestion(allNodes, currentNode), (!verticalSpace) ? string.Empty : "\n" + string.Empty));
			rightClickObjects = new LogicQuizClickObjectData[0];
			// With no click attribute, rightClickObjects stays empty; this class has no
			// numbered-queue fallback.
			if (currentNode.HasAttribute(clickAttributeName))
			{
				string clickName = (String)currentNode.attributes[clickAttributeName];
				string[] clickNameFields = clickName.Split(new char[] { clickAttributeNameDelimiter[0] });
				
				clickObjectIndex = 0;
				while (clickObjectIndex < clickObjects.Length)
				{
					LogicQuizClickObjectData clickObject = clickObjects[clickObjectIndex];
					if ((clickObject != null) && (clickObject.click != null) && (IsStringInArray(clickObject.click.name, clickNameFields)))
					{
						rightClickObjects = (LogicQuizClickObjectData[])RuntimeServices.AddArrays (typeof (LogicQuizClickObjectData), rightClickObjects, new LogicQuizClickObjectData [] { clickObject });
					}
					clickObjectIndex++;
				}
			}
			
			DoShowScore();
									
			if ((!windowQuiz.enabled) || (windowQuiz.GetFadingState() == GUIFadingState.FadingOut)) windowQuiz.Show();
		}
		
		if (feedback != null) feedback.PrepareFeedback();
	}

	public override void DoRight(LogicQuizClickObjectData[] rightClickObjects)
	{
		base.DoRight();
		
		FlashRight(rightClickObjects);
		
		HideTexts();
		// Shows the text of the first right object only, going from its collider to its click
		// index and then to its text.
		ShowText(GetClickObjectIndexByCollider(rightClickObjects[0].click));
	}

	public override void DoWrong(LogicQuizClickObjectData[] rightClickObjects, LogicQuizClickObjectData wrongClickObject)
	{
		base.DoWrong();
		
		FlashRight(rightClickObjects);
		
		if (wrongClickObject.click != null) FlashObject(wrongClickObject, wrongColor, GetClickObjectIndexByCollider(wrongClickObject.click));
		
		HideTexts();
		ShowText(GetClickObjectIndexByCollider(rightClickObjects[0].click));
		// The right and the wrong object's texts are shown together so the player can compare
		// them.
		ShowText(GetClickObjectIndexByCollider(wrongClickObject.click));
	}

	
	public override void DoRight(int clickObjectRight)
	{
		base.DoRight();
		
		FlashObject(clickObjects[clickObjectRight], rightColor, clickObjectRight);
		
		HideTexts();
		ShowText(clickObjectRight);
	}
	
	public override void DoWrong(int clickObjectRight, int clickObjectWrong)
	{
		base.DoWrong();
		
		FlashObject(clickObjects[clickObjectRight], rightColor, clickObjectRight);
		FlashObject(clickObjects[clickObjectWrong], wrongColor, clickObjectWrong);
		
		HideTexts();
		ShowText(clickObjectRight);
		ShowText(clickObjectWrong);
	}
}

/// <summary>
/// Serializable pairing of a collider with an audio source.
/// </summary>
[Serializable]
public class ColliderSounds
{
	public Collider click;

	public AudioSource sound;

	public ColliderSounds()
	{
	}
}
