/*
 * Runs a word-spelling drag-and-drop round. It picks question words from the current game data's
 * restriction, and for each word builds a pool of letter cubes: the word's own letters plus
 * shuffled filler letters up to a cap. Each pool cube is copied into a visible mesh parent and an
 * invisible clickable parent, and a row of tray slots is laid out for the word's letters. Building
 * a word is one chained call: GetCurrentQuestionCubes → CreateGamePool →
 * CreateRandomCubesToGamePool → InstantiateGamePoolElementsToGameReferences → CreateTray →
 * SetCubesOriginalPositionToBounds → DestroyMeshObjectColliders → SetCameraPosition, so entering
 * mid-chain skips the earlier steps. questionIndex is shared by all of these, and
 * RemovePreviousWord drops each asked word from the word pools.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[Serializable]
public class LogicDragAndDropAlphabet : Logic
{
	public DragAndDropGameType gameType = DragAndDropGameType.None;
	
	public Camera menuGameCamera;
	public Camera puzzleFeladatGameCamera;
	public Camera kezdoBetukGameCamera;
	
	public GameDataManagerAlphabet gameDataManager;
	public GameDataAlphabet gameData;

	public WindowQuizAlphabet windowQuizAlphabet;
	public DragAndDropHierarchy dragAndDropHierarchy;
	public LogicControlDragAndDropAlphabet logicControlDragAndDrop;
	public LogicBetuKeresoAlphabet logicBetuKeresoAlphabet;
	
	public WindowQuizAlphabet windowQuiz;
	
	public GameObject gamePool;
	public GameObject gameReferences;
	public GameObject trayContainer;
	public GameObject tray;
	public GameObject cubePrototype;
	public Animation boundsAnimation;
	
	public kCameraOrbit camera1;
	
	public bool testMode;
	
	/// <summary>
	/// availableWords/availableWordIndexes and randomWords/randomWordIndexes are parallel pairs:
	/// entry j of one array belongs to entry j of the other, as built in GetQuestions.
	/// </summary>
	public GameDataAlphabetWordClass[] availableWords = new GameDataAlphabetWordClass[0];
	public int[] availableWordIndexes = new int[0];
	public GameDataAlphabetWordClass[] randomWords = new GameDataAlphabetWordClass[0];
	public int[] randomWordIndexes = new int[0];
	
	/// <summary>
	/// Words chosen for the current round, read at position questionIndex; outside test mode this
	/// is a run of five consecutive entries of randomWords.
	/// </summary>
	public GameDataAlphabetWordClass[] randomQuestionWords = new GameDataAlphabetWordClass[0];
	public int[] randomQuestionWordIndexes = new int[0];
	
	
	/// <summary>
	/// Replaced by the total word count in test mode when StartGame runs.
	/// </summary>
	public int maxQuestion = 5;
	public int questionIndex;
	
	/// <summary>
	/// Cap on the total cubes in the pool, the word's own letters included; filler letters stop
	/// being added once it is reached.
	/// </summary>
	public int allGamePoolCharacters = 18;
	
	/// <summary>
	/// Letter prefabs of the current word in spelling order; tray slot i and
	/// trayContainerElements[i] belong to entry i.
	/// </summary>
	public GameObject[] thisCubePoolObjects = new GameObject[0];
	public GameObject[] currentQuestionCubes = new GameObject[0];
	public GameObject[] trayContainerElements = new GameObject[0];
	
	/// <summary>
	/// Starts high so a shorter word lowers it; GetMinMaxWordLength never resets either bound, so
	/// they only widen across calls.
	/// </summary>
	public int minWordLength = 100;
	public int maxWordLength;
	
	public int currentWordGoodCharNumber;
	/// <summary>
	/// Counts tray slots hidden because their letter is named "space"; reset for each word.
	/// </summary>
	public int spaceNumber;
	
	public int selectedCubeIndex;

	private int debugIndex;
	
	/// <summary>
	/// The game data object the available word lists were last built from in GetQuestions; a
	/// mismatch with the current data forces a rebuild.
	/// </summary>
	private GameDataAlphabet questionsGameData;
	
	public override void Start()
	{}
	
	public override void Update()
	{}
	
	/// <summary>
	/// Enters only if the current game data has non-empty order and restriction lists. Data index 0
	/// shows the menu camera. Any other index enters and starts a round only when a control button
	/// with id "Feladat" is in state true.
	/// </summary>
	public override void DoEnterLogic(bool needReset)
	{
		bool state = true;
		windowQuizAlphabet.AwakeEditor();
		windowQuizAlphabet.Hide();
		if (gameDataManager.GetCurrentGameData() == null || gameDataManager.GetCurrentGameData().order == null || 
			gameDataManager.GetCurrentGameData().order.Length == 0 || gameDataManager.GetCurrentGameData().restrictionList == null ||
			gameDataManager.GetCurrentGameData().restrictionList.Length == 0)
			return;
		
		if(gameDataManager.gameDataIndex == 0)
		{
			StartCoroutine(DoSwitchCamera(menuGameCamera.gameObject.name, 0f));
			base.DoEnterLogic(true);
		}
		else
		{
			for(int i = 0; i < kControlButtons.buttons.Length; i++)
			{
				if(kControlButtons.buttons[i].id == "Feladat" && kControlButtons.buttons[i].state == state)
				{
					base.DoEnterLogic(true);
					// Uses the restriction at position order.Length - 1, so restrictionList needs
					// at least order.Length entries.
					gameDataManager.GetCurrentGameData().restriction = gameDataManager.GetCurrentGameData().restrictionList[gameDataManager.GetCurrentGameData().order.Length - 1];
					StartGame();
					break;
				}
			}
		}
	}
	
	public override void DoExitLogic(bool needReset)
	{
		windowQuizAlphabet.Hide();
		base.DoExitLogic(needReset);
	}
	
	public override void DebugLogicWindow()
	{
		DebugLogicWindow(true);
	}
	
	public override void DebugLogicWindow(bool debug)
	{
		// Test mode makes StartGame ask every word, in stored order and unshuffled.
		testMode = true;
		DoGetQuestions();
	}
	
	public override void GetMinMaxWordLength()
	{
		for (int i = 0; i < gameData.words.Length; i++)
		{
			if(gameData.words[i].letterObjects.Length > maxWordLength)
				maxWordLength = gameData.words[i].letterObjects.Length;
			else if(gameData.words[i].letterObjects.Length < minWordLength)
				minWordLength = gameData.words[i].letterObjects.Length;
		}
	}
	
	/// <summary>
	/// Runs the round only while this logic is active. Otherwise, when the letter-search logic is
	/// active on data index 0, it is handed the stored selected index instead.
	/// </summary>
	public override void StartGame()
	{
		if(IsActive())
		{
			gameData = gameDataManager.GetCurrentGameData();
			
			if(testMode)
				maxQuestion = gameData.words.Length;
			
			// A finished earlier round leaves questionIndex one past its last shown word, so that
			// word is dropped from the pools before new questions are picked.
			if(randomQuestionWords.Length > 0)
				RemovePreviousWord(questionIndex - 1);

			questionIndex = 0;
			currentWordGoodCharNumber = 0;
			spaceNumber = 0;
			windowQuizAlphabet.SetScores(questionIndex + 1, 0, questionIndex, maxQuestion);
			windowQuizAlphabet.SetButtonState(QuizButtonState.None);
			GetMinMaxWordLength();
			DestroyElements();
			
			// GetQuestions may leave randomQuestionWords empty when no five-word run has enough
			// images; the round then stops before the camera switch.
			GetQuestions();
			if (randomQuestionWords.Length == 0)
				return;
			StartCoroutine(DoSwitchCamera(puzzleFeladatGameCamera.gameObject.name, 0f));
			logicControlDragAndDrop.DoEnterLogic(false);
			SetImageName();
			// Incremented after SetImageName has read position 0; from here questionIndex is both
			// the count of words shown and the position of the next one.
			questionIndex++;
			windowQuizAlphabet.Show();
		}
		else if(logicBetuKeresoAlphabet.IsActive() && gameDataManager.gameDataIndex == 0)
		{
			selectedCubeIndex = gameDataManager.GetCurrentGameData().selectedIndex;
			logicBetuKeresoAlphabet.BetuKeresoStartGame(selectedCubeIndex);
		}
	}
	
	/// <summary>
	/// After a 1.5 s pause, either sets up the word at questionIndex or ends the round. With
	/// maxQuestion 5, words 0–4 are shown; after the fifth, questionIndex is 5, so the else branch
	/// drops word 4 and switches to the Evaluate button. RemovePreviousWord leaves
	/// randomQuestionWords untouched, so later positions stay valid.
	/// </summary>
	public override IEnumerator StartNextWordGame()
	{
		yield return new WaitForSeconds(1.5f);
		
		if (questionIndex < maxQuestion)
		{
			currentWordGoodCharNumber = 0;
			spaceNumber = 0;
			DestroyElements();
			
			if (questionIndex != 0)
				RemovePreviousWord(questionIndex - 1);
			
			GetCurrentQuestionCubes();
			logicControlDragAndDrop.DoEnterLogic(false);
			SetImageName();
			// Called before the increment, so the first value is the 1-based number of the word
			// now shown.
			windowQuizAlphabet.SetScores(questionIndex + 1, 0, questionIndex, maxQuestion);
			questionIndex++;
		}
		else
		{
			RemovePreviousWord(questionIndex - 1);
			windowQuizAlphabet.SetButtonState(QuizButtonState.Evaluate);
			windowQuizAlphabet.UpdateTexts();
		}
	}
	
	public override void DestroyElements()
	{
		DestroyGamePoolElements();
		DestroyTrayContainerElements();
	}
	
	public override void SetImageName()
	{
		string thisWordName = randomQuestionWords[questionIndex].name;//This should be the name of the word, not the question (it may be different)
		windowQuizAlphabet.GetAllExternalAudio();
		windowQuizAlphabet.LoadCurrentQuestionImage(thisWordName);
	}
	
	/// <summary>
	/// Shuffles in place with array.Length swaps of two distinct random positions and returns the
	/// same array. The length guard matters because with one element the distinct-position loop
	/// could never end.
	/// </summary>
	public override int[] Randomize(int[] array)
	{
		if(array.Length > 1)
		{
			for(int i = 0; i < array.Length; i++)
			{
				int rnd1 = UnityEngine.Random.Range(0, array.Length);
				int rnd2 = UnityEngine.Random.Range(0, array.Length);
				while(rnd1 == rnd2)
				{
					rnd2 = UnityEngine.Random.Range(0, array.Length);
				}
				int value = array[rnd1];
				array[rnd1] = array[rnd2];
				array[rnd2] = value;
			}
		}
		return array;
	}
	
	public override void DestroyGamePoolElements()
	{
		for(int i = 0; i < currentQuestionCubes.Length; i++)
			Destroy(currentQuestionCubes[i]);
		// Reset to an empty array so the next Add calls start fresh instead of keeping destroyed
		// objects.
		currentQuestionCubes = new GameObject[0];
	}
	
	public override void DestroyTrayContainerElements()
	{
		for(int i = 0; i < trayContainerElements.Length; i++)
			Destroy(trayContainerElements[i]);
		trayContainerElements = new GameObject[0];
	}
	
	public override void GetQuestions()
	{
		// Rebuilds the available lists when they are empty, when the game data changed, or
		// (outside test mode) when fewer than 10 words remain; otherwise it keeps what
		// RemovePreviousWord left.
		if(availableWords == null || availableWords.Length == 0 || questionsGameData != gameDataManager.GetCurrentGameData() || 
			(!testMode && availableWords.Length < 10) || (testMode && availableWords.Length == 0))
		{
			gameData = gameDataManager.GetCurrentGameData();
			questionsGameData = gameData;
			availableWords = new GameDataAlphabetWordClass[0];
			availableWordIndexes = new int[0];
			for(int i = 0; i < gameData.restriction.words.Length; i++)
			{
				availableWords = availableWords.Add(gameData.restriction.words[i]);
			}
				
			
			// In test mode the indexes are plain positions 0..n-1 rather than the restriction's
			// stored word indexes.
			if (testMode)
			{
				for(int i = 0; i < gameData.restriction.wordIndexes.Length; i++)
					availableWordIndexes = availableWordIndexes.Add(i);
			}
			else
			{
				for(int i = 0; i < gameData.restriction.wordIndexes.Length; i++)
					availableWordIndexes = availableWordIndexes.Add(gameData.restriction.wordIndexes[i]);
			}
		}
		
		randomWordIndexes = new int[0];
		randomWords = new GameDataAlphabetWordClass[0];
		
		randomQuestionWordIndexes = new int[0];
		randomQuestionWords = new GameDataAlphabetWordClass[0];
		
		for(int i = 0; i < availableWordIndexes.Length; i++)
			randomWordIndexes = randomWordIndexes.Add(availableWordIndexes[i]);
		
		if(!testMode)
			randomWordIndexes = Randomize(randomWordIndexes);
		
		// Maps each shuffled index back to its word by finding its position in
		// availableWordIndexes, keeping randomWords aligned with randomWordIndexes; a repeated
		// index value maps to its first match.
		for(int i = 0; i < randomWordIndexes.Length; i++)
		{
			for(int j = 0; j < availableWordIndexes.Length; j++)
			{
				if(availableWordIndexes[j] == randomWordIndexes[i])
				{
					randomWords = randomWords.Add(availableWords[j]);
					break;
				}
			}
		}
		
		GetRandomQuestionsWithEnoughImages();
	}
	
	/// <summary>
	/// Outside test mode, slides a five-word window over the shuffled list and takes the first
	/// window in which at least three words have imageFlags equal to 1. For example, with indexes
	/// [7,2,9,4,1,3] and flags set only at 2 and 4, every window counts two, so nothing is chosen
	/// and no cubes are built. Fewer than five words also means no window.
	/// </summary>
	public override void GetRandomQuestionsWithEnoughImages()
	{
		int rndWordIndex = 0;
		int rndWordIndexIndex = 0;
		int indexOfItemInArray = 0;
		int availableQuestion = 0;
		
		if (testMode)
		{
			for(rndWordIndexIndex = 0; rndWordIndexIndex < randomWordIndexes.Length; rndWordIndexIndex++)
			{
				randomQuestionWordIndexes = randomQuestionWordIndexes.Add(randomWordIndexes[rndWordIndexIndex]);
				randomQuestionWords = randomQuestionWords.Add(randomWords[rndWordIndexIndex]);
			}
			GetCurrentQuestionCubes();
		}
		else
		{
			for (rndWordIndex = 0; rndWordIndex + 5 <= randomWordIndexes.Length; rndWordIndex++)
			{
				for(rndWordIndexIndex = rndWordIndex; rndWordIndexIndex < rndWordIndex + 5; rndWordIndexIndex++)
				{
					for(indexOfItemInArray = 0; indexOfItemInArray < gameData.imageFlags.Length; indexOfItemInArray++)
					{
						// A word counts only when its index falls inside imageFlags and the flag
						// there is 1.
						if(randomWordIndexes[rndWordIndexIndex] == indexOfItemInArray && gameData.imageFlags[indexOfItemInArray] == 1)
						{
							availableQuestion++;
							if (availableQuestion > 2)
							{
								break;
							}
						}
					}
					if (availableQuestion > 2)
					{
						break;
					}
				}
				
				if (availableQuestion > 2)
				{
					for(rndWordIndexIndex = rndWordIndex; rndWordIndexIndex < rndWordIndex + 5; rndWordIndexIndex++)
					{
						randomQuestionWordIndexes = randomQuestionWordIndexes.Add(randomWordIndexes[rndWordIndexIndex]);
						randomQuestionWords = randomQuestionWords.Add(randomWords[rndWordIndexIndex]);
					}
					break;
				}
				else
					availableQuestion = 0;
			}
			
			if (availableQuestion > 2)
				GetCurrentQuestionCubes();
		}
	}
	
	/// <summary>
	/// Reads the word at questionIndex, so randomQuestionWords must hold more than questionIndex
	/// entries.
	/// </summary>
	public override void GetCurrentQuestionCubes()
	{
		thisCubePoolObjects = new GameObject[randomQuestionWords[questionIndex].letterObjects.Length];
		for (int i = 0; i < randomQuestionWords[questionIndex].letterObjects.Length; i++)
		{
			GameObject cubeInThePool = randomQuestionWords[questionIndex].letterObjects[i];
			thisCubePoolObjects[i] = cubeInThePool;
		}
		
		CreateGamePool();
	}
	
	/// <summary>
	/// Skips null letter entries. The word's cubes go first in currentQuestionCubes, ahead of any
	/// fillers.
	/// </summary>
	public override void CreateGamePool()
	{
		for (int i = 0; i < thisCubePoolObjects.Length; i++)
	    {
			if (thisCubePoolObjects[i])
			{
				GameObject newCube = (GameObject)Instantiate(thisCubePoolObjects[i]);
				newCube.transform.parent = gamePool.transform;
	    		newCube.transform.localScale = cubePrototype.transform.localScale;
		    	// Prefixed with the letter's position, so position 2 with prefab "A" becomes "2A";
		    	// SetCubesOnTray matches parents named position + name + "_p".
		    	newCube.name = i + thisCubePoolObjects[i].name;//DO NOT CHANGE THE NAME CONVENTION
				
				currentQuestionCubes = currentQuestionCubes.Add(newCube);
			}
    	}
		
		CreateRandomCubesToGamePool();
	}

	/// <summary>
	/// Adds letters from gameData.letters in shuffled order, skipping any whose object is already
	/// in the word, until the pool reaches allGamePoolCharacters. A 5-letter word with a cap of 18
	/// gets up to 13 fillers. Filler names carry no position prefix, so no tray slot matches them.
	/// </summary>
	public override void CreateRandomCubesToGamePool()
	{
		int cubePoolIndex = 0;
		
		int[] gamePoolIndexes = new int[0];
		for(cubePoolIndex = 0; cubePoolIndex < gameData.letters.Length; cubePoolIndex++)
			gamePoolIndexes = gamePoolIndexes.Add(cubePoolIndex);
		gamePoolIndexes = Randomize(gamePoolIndexes);
		
		for (cubePoolIndex = 0; cubePoolIndex < gameData.letters.Length && currentQuestionCubes.Length < allGamePoolCharacters; cubePoolIndex++)
	    {
			bool include = false;
			for(int thisCPIndex = 0; thisCPIndex < thisCubePoolObjects.Length; thisCPIndex++)
				if(gameData.letters[gamePoolIndexes[cubePoolIndex]].@object == thisCubePoolObjects[thisCPIndex])
					include = true;
			
			if (!include)
			{
				GameObject newCube = (GameObject)Instantiate(gameData.letters[gamePoolIndexes[cubePoolIndex]].@object);
				newCube.transform.parent = gamePool.transform;
	    		newCube.transform.localScale = cubePrototype.transform.localScale;
		    	newCube.name = gameData.letters[gamePoolIndexes[cubePoolIndex]].@object.name;//DO NOT CHANGE THE NAME CONVENTION
				
				currentQuestionCubes = currentQuestionCubes.Add(newCube);
			}
    	}
		
		InstantiateGamePoolElementsToGameReferences();
	}
	
	/// <summary>
	/// Replaces the hierarchy's previous parents with two new copies of every pool cube. meshParent
	/// copies lose their colliders and stay visible; clickParent copies keep their colliders but
	/// have their renderers turned off. Each copy takes its local y from the source cube.
	/// </summary>
	public override void InstantiateGamePoolElementsToGameReferences()
	{
		if (dragAndDropHierarchy)
		{
			dragAndDropHierarchy.EmptyReferences();
			Destroy(dragAndDropHierarchy.meshParent);
			Destroy(dragAndDropHierarchy.clickParent);
		}
	
    	//Add meshParent
		GameObject mesh = new GameObject("meshParent");
		mesh.transform.parent = gameReferences.transform;
		dragAndDropHierarchy.meshParent = mesh;
    
		//Instantiate current cubepool's objects to the meshParent
		for (int i = 0; i < currentQuestionCubes.Length; i++)
   		{
			GameObject cube1 = (GameObject)Instantiate(currentQuestionCubes[i]);
			cube1.transform.parent = mesh.transform;
			Vector3 cube1Position = cube1.transform.localPosition;
    		cube1Position.y = currentQuestionCubes[i].transform.localPosition.y;
			cube1.transform.localPosition = cube1Position;
			cube1.name = currentQuestionCubes[i].name;
    	}

		//Destroy mesh colliders in mesh parent's children
		Component[] transforms = dragAndDropHierarchy.meshParent.GetComponentsInChildren(typeof(Transform));
		foreach (Transform trans in transforms)
    	{
			Destroy(trans.GetComponent<Collider>());
    	}
    
		//Add clickParent
		GameObject click = new GameObject("clickParent");
		click.transform.parent = gameReferences.transform;
		dragAndDropHierarchy.clickParent = click;
    
    	//Instantiate current cubepool's objects to the clickParent
		for (int i = 0; i < currentQuestionCubes.Length; i++)
    	{
			GameObject cube2 = (GameObject)Instantiate(currentQuestionCubes[i]);
			cube2.transform.parent = click.transform;
			Vector3 cube2Position = cube2.transform.localPosition;
			cube2Position.y = currentQuestionCubes[i].transform.localPosition.y;
			cube2.transform.localPosition = cube2Position;
			cube2.name = currentQuestionCubes[i].name;
    	}

		//Disable mesh renderer of click parent's children
		Component[] clicks = dragAndDropHierarchy.clickParent.GetComponentsInChildren(typeof(Transform));
		foreach (Transform clicki in clicks)
		{
			// Turns off only the renderer, so the click copy is invisible but keeps its collider.
			DeactivateChildren(clicki.gameObject.GetComponent<Renderer>());
		}
		
		//Tell DragAndDrop about the newly created references
		if (dragAndDropHierarchy)
		{
			// References must be rebuilt before the control logic receives the hierarchy, because
			// CreateTray and later steps read clickObjects and meshObjects.
			dragAndDropHierarchy.CreateReferences();
			logicControlDragAndDrop.SetDragAndDropHierarchy(dragAndDropHierarchy);
		}
		CreateTray();
	}
	
	public override void DeactivateChildren(Renderer g)
	{
		if ((g))
		{
			g.enabled = false;
		}
	}
	
	/// <summary>
	/// Centres the slots on the prototype tray with a gap of 10% of a slot's width. With width 1
	/// and 4 letters: 4·1 + 3·0.1 = 4.3, halved to 2.15, minus 0.5 gives 1.65, so the offsets are
	/// −1.65, −0.55, 0.55 and 1.65.
	/// </summary>
	public override void CreateTray()
	{
		DestroyTrayContainerElements();
		
		float trayPos = 0;
		float traySize = thisCubePoolObjects.Length * tray.GetComponent<Renderer>().bounds.size.x + (thisCubePoolObjects.Length - 1) * (tray.GetComponent<Renderer>().bounds.size.x * 0.1f);
		traySize /= 2;
		traySize -= tray.GetComponent<Renderer>().bounds.size.x / 2;
		for (int i = 0; i < thisCubePoolObjects.Length; i++)
		{
			GameObject newTray = (GameObject)Instantiate(tray);
			newTray.transform.parent = trayContainer.transform;
			newTray.transform.localPosition = (tray.transform.localPosition + new Vector3((-traySize + trayPos), 0, 0));
			newTray.name = tray.name + (i + 1);
			newTray.SetActive(true);
			
			trayContainerElements = trayContainerElements.Add(newTray);
			
			trayPos += tray.GetComponent<Renderer>().bounds.size.x + tray.GetComponent<Renderer>().bounds.size.x * 0.1f;
			
			// Space slots are still created but hidden, so slot positions stay aligned with letter
			// positions.
			if(thisCubePoolObjects[i].name == "space")
			{
				spaceNumber++;
				newTray.SetActive(false);
			}
		}
		
		SetCubesOriginalPositionToBounds();
	}
	
	/// <summary>
	/// Moves each click object's parent onto the tray slot whose position its name encodes. It
	/// zeroes the rotation quaternion's y component, not the Euler y angle.
	/// </summary>
	public override void SetCubesOnTray()
	{
		for (int i = 0; i < dragAndDropHierarchy.clickObjects.Length; i++)
		{
			for (int j = 0; j < thisCubePoolObjects.Length; j++)
			{
				if(dragAndDropHierarchy.clickObjects[i].transform.parent.name == j + thisCubePoolObjects[j].name + "_p")
				{
					dragAndDropHierarchy.clickObjects[i].transform.parent.position = trayContainerElements[j].transform.position;
					
					float y = 0;
					Quaternion newRotation = dragAndDropHierarchy.clickObjects[i].transform.parent.rotation;
					newRotation.y = y;
					dragAndDropHierarchy.clickObjects[i].transform.parent.rotation = newRotation;
				}
			}
		}
	}
	
	/// <summary>
	/// Pairs click object k with tray slot k by position. Every other slot holding the same letter
	/// prefab is added as an alternative original position, so repeated letters can go to either
	/// slot. Click objects at hidden space slots are deactivated.
	/// </summary>
	public override void SetCubesOriginalPositionToBounds()
	{
		int cubePoolIndex = 0;
		int cPIndex2 = 0;
		
		for (cubePoolIndex = 0; cubePoolIndex < thisCubePoolObjects.Length; cubePoolIndex++)
		{
			if (trayContainerElements[cubePoolIndex] && dragAndDropHierarchy.clickObjects != null && dragAndDropHierarchy.clickObjects.Length > cubePoolIndex && dragAndDropHierarchy.clickObjects[cubePoolIndex])
			{
				dragAndDropHierarchy.clickObjects[cubePoolIndex].SetOriginalPosition(trayContainerElements[cubePoolIndex].transform.position);
				
				for (cPIndex2 = 0; cPIndex2 < thisCubePoolObjects.Length; cPIndex2++)
				{
					if (thisCubePoolObjects[cubePoolIndex] == thisCubePoolObjects[cPIndex2] && cubePoolIndex != cPIndex2)
						dragAndDropHierarchy.clickObjects[cubePoolIndex].AddOriginalPosition(trayContainerElements[cPIndex2].transform.position);
				}
				if (!trayContainerElements[cubePoolIndex].activeInHierarchy)
					dragAndDropHierarchy.clickObjects[cubePoolIndex].gameObject.SetActive(false);
			}
		}
		
		// Runs after the original positions are stored, so slots drop by half their paired cube's
		// height while the stored positions keep the unlowered height.
		for (cubePoolIndex = 0; cubePoolIndex < trayContainerElements.Length; cubePoolIndex++)
		{
			if (trayContainerElements[cubePoolIndex] && dragAndDropHierarchy.clickObjects != null && dragAndDropHierarchy.clickObjects.Length > cubePoolIndex && dragAndDropHierarchy.clickObjects[cubePoolIndex])
				trayContainerElements[cubePoolIndex].transform.position = (trayContainerElements[cubePoolIndex].transform.position + new Vector3(0, -dragAndDropHierarchy.clickObjects[cubePoolIndex].GetComponent<Renderer>().bounds.size.y / 2, 0));
		}
		DestroyMeshObjectColliders();
	}
	
	public override void DestroyMeshObjectColliders()
	{
		for (int i = 0; i < dragAndDropHierarchy.meshObjects.Length; i++)
			Destroy(dragAndDropHierarchy.meshObjects[i].GetComponent<Collider>());
		
		SetCameraPosition();
	}
	
	/// <summary>
	/// Maps zoomDistance onto 0–1 between the zoom limits; for example min 5, max 15 and distance
	/// 10 give 0.5.
	/// </summary>
	public override void SetCameraPosition()
	{
		float distance = (camera1.zoomPositionMaximum - (camera1.zoomPositionMinimum));
		float distanceInPercent = ((camera1.zoomDistance - camera1.zoomPositionMinimum) / distance);
		SetBoundAnimation(distanceInPercent);
	}
	
	/// <summary>
	/// Freezes the bounds animation at that fraction of its clip, so 0.5 of a 2 s clip sets time to
	/// 1 s. Speed 0 holds the pose, and Sample applies it at once.
	/// </summary>
	public override void SetBoundAnimation(float zoomScale)
	{
		if(boundsAnimation)
		{
			boundsAnimation[boundsAnimation.clip.name].time = boundsAnimation[boundsAnimation.clip.name].length * zoomScale;
			boundsAnimation[boundsAnimation.clip.name].speed = 0;
			
			boundsAnimation.Play();
			boundsAnimation.Sample();
		}
	}
	
	/// <summary>
	/// Rebuilds the available lists from the restriction's stored indexes, even in test mode. It
	/// leaves questionsGameData as it was, so GetQuestions rebuilds again if the current data
	/// object differs.
	/// </summary>
	public override void OnLanguageChanged()
	{
		gameData = gameDataManager.GetCurrentGameData();
		availableWords = new GameDataAlphabetWordClass[0];
		availableWordIndexes = new int[0];
		
		for(int i = 0; i < gameData.restriction.words.Length; i++)
			availableWords = availableWords.Add(gameData.restriction.words[i]);
		
		for(int i = 0; i < gameData.restriction.wordIndexes.Length; i++)
			availableWordIndexes = availableWordIndexes.Add(gameData.restriction.wordIndexes[i]);
		
		DoExitLogic(true);
		windowQuizAlphabet.AwakeEditor();
		DoGetQuestions();
	}
	
	/// <summary>
	/// Drops the question word at index from the shuffled and available lists. Once fewer than 10
	/// words remain, GetQuestions refills them. Words and indexes are removed by first match, and
	/// availableWords is matched by name.
	/// </summary>
	private void RemovePreviousWord(int index)
	{
		List<GameDataAlphabetWordClass> randomWordsList = new List<GameDataAlphabetWordClass>(randomWords);
		randomWordsList.Remove(randomQuestionWords[index]);
		randomWords = randomWordsList.ToArray();
		
		List<int> randomWordsIndexList = new List<int>(randomWordIndexes);
		randomWordsIndexList.Remove(randomQuestionWordIndexes[index]);
		randomWordIndexes = randomWordsIndexList.ToArray();
		
		List<GameDataAlphabetWordClass> availableWordsList = new List<GameDataAlphabetWordClass>(availableWords);

		foreach(GameDataAlphabetWordClass var in availableWordsList)
		{
			if(var.name == randomQuestionWords[index].name)
			{
				// Breaks at once because changing a List during foreach throws on the next step.
				availableWordsList.Remove(var);
				break;
			}
		}

		availableWords = availableWordsList.ToArray();

		List<int> availableWordsIndexList = new List<int>(availableWordIndexes);
		availableWordsIndexList.Remove(randomQuestionWordIndexes[index]);
		availableWordIndexes = availableWordsIndexList.ToArray();
	}
}
