/*
 * Holds one language's alphabet game data and builds it in the editor from inspector flags.
 * SetWords turns translated strings into words whose characters map to letter objects in order.
 * SetLetters then records, for each letter object and character position, the words containing it.
 * UpdateGame uses those records to keep only the words spelled entirely from restriction's
 * letters. restrictionList stores one such result per growing prefix of the letters, and at play
 * time SetRestriction picks one by selectedIndex and starts the drag-and-drop game.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class GameDataAlphabetEditorClass
{
	public bool update;

	public bool createTable;
}

[Serializable]
public class GameDataAlphabetLetterClass
{
	public string name;

    public GameObject @object;

    /// <summary>
    /// One entry per character position, sized by maximumLetterCount in SetLetters; a null entry
    /// means the letter never occurs at that position.
    /// </summary>
    public GameDataAlphabetWordListClass[] wordList;
	
	public GameDataAlphabetLetterClass()
	{
		wordList = new GameDataAlphabetWordListClass[0];
	}

}
[Serializable]
public class GameDataAlphabetWordListClass
{
	public string name;

	public GameDataAlphabetWordClass[] words;

	public int[] wordIndexes;
	
	public GameDataAlphabetWordListClass()
	{
		words = new GameDataAlphabetWordClass[0];
		wordIndexes = new int[0];
	}
}

[Serializable]
public class GameDataAlphabetWordClass
{
	public string name;

	public GameObject[] letterObjects;

	public GameDataAlphabetLetterClass[] letters;

}
/// <summary>
/// A set of allowed letter objects and the words spelled only from them. update asks UpdateGame to
/// recompute the words, and ready marks a finished result waiting for StartGame or for storage in
/// restrictionList.
/// </summary>
[Serializable]
public class GameDataAlphabetLetterRestrictionClass
{
	public bool ready;

	public GameObject[] letters;

	public GameDataAlphabetWordClass[] words;

	public int[] wordIndexes;

	public bool update;
}

[Serializable]
public class GameDataAlphabetTableClass
{
	public GameObject horizontalObject;
	
	public GameObject verticalObject;

	public GameObject perpendicularObject;

	public GameObject cubeObject;

	public GameObject tableParent;

	public GameObject tableCenterPosition;

	public float tableGap;
	
	public GameDataAlphabetTableClass()
	{
		tableGap = 0.01f;
	}

}
[Serializable]
[ExecuteInEditMode]
public class GameDataAlphabet : MonoBehaviour
{
	public string id;

	/// <summary>
	/// Indexes externalSzavak in SetWords and restrictionList in play mode; a value of 0 makes
	/// SetWords stop with an empty word list.
	/// </summary>
	public int selectedIndex;

	public bool createRestrictionDatabase;

	public bool setRestrictionEnabled;

	public bool setAllWordsToMaxRestrictionEnabled;

	public bool setWordsEnabled;

	public bool setLettersEnabled;

	/// <summary>
	/// Letter objects are matched by exact name against each lowercased word character.
	/// GameDataManagerAlphabet also scales them using orderScale, which needs at least the same
	/// length.
	/// </summary>
	public GameObject[] order;

	public float[] orderScale;

	public float orderGap;

	public GameDataAlphabetEditorClass editor;

	public int[] imageFlags;

	public GameDataAlphabetWordClass[] words;

	public GameDataAlphabetLetterClass[] letters;

	public GameDataAlphabetTableClass table;

	public GameDataAlphabetLetterRestrictionClass restriction;

	public GameDataAlphabetLetterRestrictionClass[] restrictionList;

	public LogicDragAndDropAlphabet logicDragAndDropAlphabet;

	public GameObject objectsParent;

	public GameObject[] objects;

	public int xmlChildIndex;

	public TextAsset editorXML;

	public TextAsset letterMatchXML;

	/// <summary>
	/// Longest word length seen by SetWords. It is private, so Unity does not serialize it, and
	/// SetLetters needs SetWords to have run earlier in the same session to size its position
	/// lists.
	/// </summary>
	private int maximumLetterCount;

	private XMLNode editorXMLNode;

	private XMLNode letterMatchXMLNode;

	private XMLNode dataNode;

	public Hashtable wordTable;
	
	public GameDataAlphabet()
	{
		id = string.Empty;
		orderGap = 0.025f;
		editor = new GameDataAlphabetEditorClass();
		words = new GameDataAlphabetWordClass[0];
		letters = new GameDataAlphabetLetterClass[0];
		table = new GameDataAlphabetTableClass();
		restriction = new GameDataAlphabetLetterRestrictionClass();
		// Fixed at 22 slots: entry i holds the first i+1 restriction letters, so SetRestriction
		// and UpdateGame need restriction.letters to have at most 22 entries.
		restrictionList = new GameDataAlphabetLetterRestrictionClass[22];
		wordTable = new Hashtable();
	}

	public void Awake()
	{
		if (Application.isPlaying)
		{
			AwakeGame();
		}
		else
		{
			AwakeEditor();
		}
	}

	public void Update()
	{
		if (Application.isPlaying)
		{		
			UpdateGame();
		}
		else
		{
			// Builds the whole database. It saves the full letter set and creates the prefix
			// lists, then runs UpdateGame for each prefix from selectedIndex down to 0 so that
			// each prefix's words are stored. selectedIndex is decremented alongside i and ends at
			// -1, and the full letter set is restored afterwards.
			if (createRestrictionDatabase && !Application.isPlaying)
			{
				int i;
				GameObject[] allLetters = restriction.letters;
				SetRestriction();
				for (i = selectedIndex; i >= 0; i--)
				{
					restriction.letters = restrictionList[i].letters;
					restriction.update = true;
					selectedIndex--;
					UpdateGame();
				}
				restriction.letters = allLetters;
				createRestrictionDatabase = false;
			}
			if (setAllWordsToMaxRestrictionEnabled)
			{
				SetAllWordsToMaxRestriction();
				setAllWordsToMaxRestrictionEnabled = false;
			}
			// Words are built before letters, so ticking both flags in one frame gives SetLetters
			// the fresh words and maximumLetterCount.
			if (setWordsEnabled)
			{
				SetWords();
				setWordsEnabled = false;
			}
			if (setLettersEnabled)
			{
				SetLetters();
				setLettersEnabled = false;
			}
			UpdateEditor();
		}
	}

    public void AwakeEditor()
	{
		if ((bool)editorXML)
		{
			editorXMLNode = kXML.Parse(editorXML.text);
		}
		if (editor.update || words.Length == 0)
		{
			editor.update = false;
		}
	}

	public void SetLetters()
	{
		int i;
		int j;
		int k;
		letters = new GameDataAlphabetLetterClass[objects.Length];
		for (i = 0; i < letters.Length; i++)
		{
			letters[i] = new GameDataAlphabetLetterClass();
			letters[i].name = objects[i].name.Substring(0, objects[i].name.Length);
			letters[i].@object = objects[i];
			letters[i].wordList = new GameDataAlphabetWordListClass[maximumLetterCount];

			for (j = 0; j < words.Length; j++)
			{
				// Holds k underscores at position k, so the list name encodes the position: a
				// letter at position 2 gets a list named "__" followed by its object name.
				string charLetter = string.Empty;
				for (k = 0; k < words[j].letterObjects.Length; k++)
				{
					if (words[j].letterObjects[k] == letters[i].@object)
					{
						// The first word with this letter at position k creates the list, and
						// later words append their word and index.
						if (letters[i].wordList != null && letters[i].wordList[k] != null)
						{
							letters[i].wordList[k].words = (GameDataAlphabetWordClass[])RuntimeServices.AddArrays(typeof(GameDataAlphabetWordClass), letters[i].wordList[k].words, new GameDataAlphabetWordClass[] { words[j] });
							letters[i].wordList[k].wordIndexes = (int[])RuntimeServices.AddArrays(typeof(int), letters[i].wordList[k].wordIndexes, new int[] { j });
						}
						else
						{
							letters[i].wordList[k] = new GameDataAlphabetWordListClass();
							letters[i].wordList[k].name = charLetter + words[j].letterObjects[k].name.Substring(0, words[j].letterObjects[k].name.Length);
							letters[i].wordList[k].words = new GameDataAlphabetWordClass[1];
							letters[i].wordList[k].words[0] = words[j];
							letters[i].wordList[k].wordIndexes = new int[1];
							letters[i].wordList[k].wordIndexes[0] = j;
						}
					}
					charLetter += "_";
				}
			}
		}
	}

	/// <summary>
	/// In play mode, switches to the stored entry for selectedIndex and starts the game. In the
	/// editor, rebuilds the prefix lists: letters [a, b, c] give restrictionList[0] = [a], [1] =
	/// [a, b] and [2] = [a, b, c], then flags restriction for recomputation.
	/// </summary>
	public void SetRestriction()
	{
		int i;
		int j;
		if (Application.isPlaying)
		{
			restriction = restrictionList[selectedIndex];
			logicDragAndDropAlphabet.StartGame();
		}
		else
		{
			for (i = 0; i < restriction.letters.Length; i++)
			{
				restrictionList[i] = new GameDataAlphabetLetterRestrictionClass();
				restrictionList[i].letters = new GameObject[i + 1];
				for (j = 0; j <= i; j++)
				{
					restrictionList[i].letters[j] = restriction.letters[j];
				}
			}
			restriction.update = true;
		}
	}

	/// <summary>
	/// Puts every word into the last restrictionList slot. Each word is then mapped to the index of
	/// the editorXML child, under the node chosen by xmlChildIndex, whose nolang_obj attribute
	/// equals the word's name ignoring case. Words with no match keep index 0, and when several
	/// children match, the last one wins.
	/// </summary>
	public void SetAllWordsToMaxRestriction()
	{
		int i;
		int j;
		if (!Application.isPlaying)
		{
			restrictionList[restrictionList.Length - 1].words = words;
			restrictionList[restrictionList.Length - 1].wordIndexes = new int[restrictionList[restrictionList.Length - 1].words.Length];
			restriction.wordIndexes = new int[restrictionList[restrictionList.Length - 1].words.Length];
			if ((bool)editorXML)
			{
				editorXMLNode = kXML.Parse(editorXML.text);
			}
			if (editorXMLNode != null && xmlChildIndex < editorXMLNode.children.Length)
			{
				dataNode = editorXMLNode.children[xmlChildIndex];
				if (dataNode != null)
				{
					int m = ((ICollection)dataNode.children).Count;
					for (i = 0; i < m; i++)
					{
						for (j = 0; j < restrictionList[restrictionList.Length - 1].words.Length; j++)
						{
							if (restrictionList[restrictionList.Length - 1].words[j].name.ToLower().Equals(dataNode.children[i].attributes["nolang_obj"].ToLower()))
							{
								restrictionList[restrictionList.Length - 1].wordIndexes[j] = i;
								restriction.wordIndexes[j] = i;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds words from scratch. The first child of letterMatchXML maps nolang_original to
	/// nolang_gameobject, and a duplicate key makes Hashtable.Add throw. Each translation string is
	/// split on ';' and its second field becomes the word, so an entry without ';' throws and an
	/// empty second field is skipped.
	/// </summary>
	public void SetWords()
	{
		int i;
		int j;
		int k;
		PictureSoundDataAlphabet pictureSoundDataAlphabet = (PictureSoundDataAlphabet)UnityEngine.Object.FindObjectOfType(typeof(PictureSoundDataAlphabet));
		words = new GameDataAlphabetWordClass[0];
		Hashtable hashtable = new Hashtable();
		if ((bool)letterMatchXML)
		{
			letterMatchXMLNode = kXML.Parse(letterMatchXML.text);
		}
		if (!((!(bool)letterMatchXML) || letterMatchXMLNode == null) && letterMatchXMLNode.children != null)
		{
			dataNode = letterMatchXMLNode.children[0];
			if (dataNode != null)
			{
				int l = ((ICollection)dataNode.children).Count;
				for (i = 0; i < l; i++)
				{
					string key = dataNode.children[i].attributes["nolang_original"];
					string value = dataNode.children[i].attributes["nolang_gameobject"];
					hashtable.Add(key, value);
				}
			}
		}
        
        GameObject[] externalSzavak = ((WindowQuizAlphabet[])UnityEngine.Object.FindObjectsOfType(typeof(WindowQuizAlphabet)))[0].externalSzavak;
		if (selectedIndex == 0)
			return;
		string[] wordTranslates = ((MultiLanguageLoaderAlphabet)externalSzavak[selectedIndex].GetComponentInChildren(typeof(MultiLanguageLoaderAlphabet))).wordTranslates;
		for (i = 0; i < wordTranslates.Length; i++)
		{
			string[] fields = wordTranslates[i].Split(';');
			if (fields[1].Length > 0)
			{
				GameDataAlphabetWordClass gameDataAlphabetWordClass = new GameDataAlphabetWordClass();
				gameDataAlphabetWordClass.name = fields[1];
				if (gameDataAlphabetWordClass.name.Length > maximumLetterCount)
				{
					maximumLetterCount = gameDataAlphabetWordClass.name.Length;
				}
				gameDataAlphabetWordClass.letterObjects = new GameObject[gameDataAlphabetWordClass.name.Length];
				for (j = 0; j < gameDataAlphabetWordClass.name.Length; j++)
				{
					// Each character is lowercased and, if mapped, replaced by its mapped object
					// name before being matched against order names. When several order entries
					// match, the last one wins.
					string key2 = gameDataAlphabetWordClass.name[j].ToString().ToLower();
					if (hashtable.Contains(key2))
					{
						key2 = (string)hashtable[key2];
					}
					else
					{
						key2 = key2.ToLower();
					}
					for (k = 0; k < order.Length; k++)
					{
						if (order[k].name.Equals(key2))
						{
							gameDataAlphabetWordClass.letterObjects[j] = order[k];
						}
					}
				}
				words = (GameDataAlphabetWordClass[])RuntimeServices.AddArrays(typeof(GameDataAlphabetWordClass), words, new GameDataAlphabetWordClass[] { gameDataAlphabetWordClass });
			}
		}
	}

	/// <summary>
	/// Linear search by reference that returns the first matching index, or -1 if there is none.
	/// </summary>
	public int InArray(GameObject[] array, GameObject searchFor)
	{
		int i;
		for (i = 0; i < array.Length; i++)
		{
			if (array[i] == searchFor)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Replaces the character at index, so ("abc", 1, 'x') gives "axc"; an index at or past the end
	/// returns s unchanged.
	/// </summary>
	public string InsertCharacter(string s, int index, char character)
	{
		object result;
		if (index >= s.Length)
		{
			result = s;
		}
		else
		{
			result = s.Substring(0, index) + character + s.Substring(index + 1, s.Length - (index + 1));
		}
		return (string)result;
	}

	public void UpdateEditor()
	{
	}

	/// <summary>
	/// Reads the three underscore-separated integers inside the first parentheses and reorders
	/// them: "Cube (2_3_4)" gives (4, 2, 3), with the third number becoming x. A name lacking
	/// parentheses, two underscores or integer parts throws.
	/// </summary>
	public Vector3 GetIndexesFromName(string name)
	{
		int openIndex = name.IndexOf("(", 0);
		int closeIndex = name.IndexOf(")", 0);
		string inner = name.Substring(openIndex + 1, closeIndex - openIndex - 1);
		int firstUnderscore = inner.IndexOf("_", 0);
		int secondUnderscore = inner.IndexOf("_", firstUnderscore + 1);
		string firstPart = inner.Substring(0, firstUnderscore);
		string secondPart = inner.Substring(firstUnderscore + 1, secondUnderscore - firstUnderscore - 1);
		string thirdPart = inner.Substring(secondUnderscore + 1, inner.Length - secondUnderscore - 1);
		return new Vector3(int.Parse(thirdPart), int.Parse(firstPart), int.Parse(secondPart));
	}

	public void AwakeGame()
	{
	}

	public void UpdateGame()
	{
		int i;
		int j;
		int k;
		int l;
		if (restriction.update)
		{
			ArrayList arrayList = new ArrayList();
			int[] letterIndexes = new int[0];
			ArrayList wordIndexLists = new ArrayList();
			for (i = 0; i < restriction.letters.Length; i++)
			{
				for (j = 0; j < letters.Length; j++)
				{
					if (letters[j].@object == restriction.letters[i])
					{
						letterIndexes = (int[])RuntimeServices.AddArrays(typeof(int), letterIndexes, new int[] { j });
					}
				}
			}
			// Flattens each letter's word indexes across all character positions into one list; a
			// word repeats here if the letter occurs in it more than once.
			for (i = 0; i < letterIndexes.Length; i++)
			{
				int[] letterWordIndexes = new int[0];
				string indexText = string.Empty;
				for (j = 0; j < letters[letterIndexes[i]].wordList.Length; j++)
				{
					if (letters[letterIndexes[i]].wordList[j] == null)
					{
						continue;
					}
					for (k = 0; k < letters[letterIndexes[i]].wordList[j].wordIndexes.Length; k++)
					{
						letterWordIndexes = (int[])RuntimeServices.AddArrays(typeof(int), letterWordIndexes, new int[] { letters[letterIndexes[i]].wordList[j].wordIndexes[k] });
						indexText = indexText + letters[letterIndexes[i]].wordList[j].wordIndexes[k] + " ";
					}
				}
				if (letters[letterIndexes[i]].wordList.Length > 0)
				{
					wordIndexLists.Add(letterWordIndexes);
				}
			}
			Debug.Log("wordLists.Count = " + wordIndexLists.Count);
			if (wordIndexLists.Count > 0)
			{
				// With no lists this block is skipped, so restriction.words keeps its previous
				// value while wordIndexes below becomes empty.
				restriction.words = new GameDataAlphabetWordClass[0];
				restriction.wordIndexes = new int[0];
				for (j = 0; j < wordIndexLists.Count; j++)
				{
					bool hasUnlearnedLetter = false;
					int[] wordIndexList = (int[])wordIndexLists[j];
					// A word is kept only if every one of its letter objects is in
					// restriction.letters, and arrayList drops duplicates. For example, letters
					// [a, t] with the words "at" and "cat" keep only "at".
					for (k = 0; k < wordIndexList.Length; k++)
					{
						hasUnlearnedLetter = false;
						for (l = 0; l < words[wordIndexList[k]].letterObjects.Length; l++)
						{
							if (InArray(restriction.letters, words[wordIndexList[k]].letterObjects[l]) == -1)
							{
								hasUnlearnedLetter = true;
								break;
							}
						}
						if (!hasUnlearnedLetter && !arrayList.Contains(wordIndexList[k]))
						{
							arrayList.Add(wordIndexList[k]);
							restriction.words = (GameDataAlphabetWordClass[])RuntimeServices.AddArrays(typeof(GameDataAlphabetWordClass), restriction.words, new GameDataAlphabetWordClass[] { words[wordIndexList[k]] });
						}
					}
				}
			}
			restriction.wordIndexes = new int[arrayList.Count];
			for (j = 0; j < arrayList.Count; j++)
			{
				restriction.wordIndexes[j] = (int)arrayList[j];
			}
			restriction.update = false;
			restriction.ready = true;
		}
		if (setRestrictionEnabled)
		{
			SetRestriction();
			setRestrictionEnabled = false;
		}
		// Needs logicDragAndDropAlphabet to be assigned. In the editor the result is stored in the
		// slot for the current letter count, so an empty restriction.letters gives index -1 and
		// throws.
		if (restriction.ready && logicDragAndDropAlphabet)
		{
			if (Application.isPlaying)
			{
				logicDragAndDropAlphabet.StartGame();
			}
			else
			{
				restrictionList[restriction.letters.Length - 1] = new GameDataAlphabetLetterRestrictionClass();
				restrictionList[restriction.letters.Length - 1].letters = restriction.letters;
				restrictionList[restriction.letters.Length - 1].words = restriction.words;
				restrictionList[restriction.letters.Length - 1].wordIndexes = restriction.wordIndexes;
				Debug.Log("create restriction database #" + restriction.letters.Length + " : " + restriction.words.Length + " words");
			}
			restriction.ready = false;
		}
	}

	public void Main()
	{
	}
}
