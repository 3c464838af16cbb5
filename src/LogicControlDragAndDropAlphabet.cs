/*
 * Runs a drag-and-drop spelling round of letter cubes on top of LogicDragAndDrop. InitRandomItems
 * shuffles the items, spreads them over the bounds in proportion to bound volume, and fills
 * cubeShift. SelectItem then lifts the picked cube once by its shift and plays its letter sound.
 * UpdateSelectedItem snaps the cube when it is dropped near one of its original positions, and
 * plays the word sound and starts the next word when the last letter lands. The methods share
 * selectedItem, items and cubeShift, so InitRandomItems must run before any selection reads
 * cubeShift.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

[Serializable]
public class LogicControlDragAndDropAlphabet : LogicDragAndDrop
{
	public LogicDragAndDropAlphabet logicDragAndDropAlphabet;
    public GameDataManagerAlphabet gameDataManager;

    /// <summary>
    /// Indexed by gameDataManager.gameDataIndex; the children of the chosen entry are searched by
    /// name for the letter sound objects.
    /// </summary>
    public GameObject[] soundObjectsParent = null;
    /// <summary>
    /// Indexed by gameDataManager.gameDataIndex like soundObjectsParent; its children hold the
    /// whole-word sound objects.
    /// </summary>
    public GameObject[] szavakAllExternal = null;

	/// <summary>
	/// Tint applied to every cube while it is hidden before the start-up popup, when
	/// itemsPopupOnStartInterval is positive.
	/// </summary>
	public Color startHighlightColor = Color.black;
	
	/// <summary>
	/// Per-item vertical offset, filled in InitRandomItems and consumed once by SelectItem, which
	/// resets the entry to 0 after applying it.
	/// </summary>
	float[] cubeShift;
	
	public LogicControlDragAndDropAlphabet() : base()
	{		
	}
	
	public override void Awake()
	{
		base.Awake();
	}
	
	public override void Start()
	{
		base.Start();
	}
	
	public override void Update()
	{
		base.Update();
	}
	
	public override void DoEnterLogic(bool needReset)
	{
		// References are built before the base entry logic runs, and base is entered with false
		// whatever needReset holds.
		CreateReferences();
		base.DoEnterLogic(false);
	}
	
	public override void DoExitLogic(bool needReset)
	{
		base.DoExitLogic(needReset);
	}

	public override void DoContinueLogic()
	{
		base.DoContinueLogic();
	}

	public override void DoShowQuestion()
	{
	}

	public override void DoWhatNext()
	{
	}

	/// <summary>
	/// Drops from every other item any original position equal to the selected item's position at
	/// index, so two cubes cannot claim the same slot. Vector3 == is approximate in Unity, so
	/// nearly equal positions also count.
	/// </summary>
	public override void DoWhatNext(int index)
	{
		for (int i = 0; i < items.Length; i++)
		if (items[i] != null)
		{		
			// Positions are walked from the end, so removing one only shifts positions already checked.
			int length = items[i].GetOriginalPositionsLength();
			for (int j = length - 1; j >= 0; j --)
			{
				Vector3 position = items[i].GetOriginalPosition(j);
				// it can happen that two items stays on the same original position
				// so removing one of these positions
				if ((selectedItem.GetOriginalPosition(index) == position) && (selectedItem.name != items[i].name))
				{
					items[i].RemoveOriginalPosition(j);
				}
			}
		}
	}

	public override void DoGetCurrentQuestion()
	{
		// Draws random child indices until one whose key is not yet given turns up.
		answerRating = QuizRating.Pending;
		if (allNodes != null)
		{
			currentNode = null;
			int index;
			string key = string.Empty;
			int counter = 0;
			int size = allNodes.children.Length;
			while (true)
			{
				index = Random.Range(0, allNodes.children.Length);
				key = index + string.Empty;
				if (!HasObjectIdGiven(key)) break;
				// Gives up after size + 2 draws and uses the last index even if it was already
				// given, so an exhausted pool repeats a question instead of looping forever.
				if (counter > size) break;
				counter ++;
			}
			SetObjectIdToGiven(key);

			// With no children, the length check leaves currentNode null and the warning below is
			// logged.
			if (allNodes.children.Length > index) currentNode = allNodes.children[index];
			if (currentNode == null) Debug.LogWarning("(" + GetType() + ") No question node");
		}
	}

	public override void DoStartDragAndDrop()
	{
		base.DoStartDragAndDrop();
	}

	public override void ResetClicks()
	{
		base.ResetClicks();
	}
	
	public override void CreateReferences()
	{
		base.CreateReferences();
	}
	
	public override void ResetCamera()
	{
		base.ResetCamera();
	}
	
	public override bool IsClickInArray(DragAndDropClick click, DragAndDropClick[] array)
	{
		// Linear scan using the Unity object == operator; an empty array returns false.
		for (int i = 0; i < array.Length; i++)	if (array[i] == click) return true;
		return false;
	}
	
	public override bool IsIntInArray(int[] array, int index)
	{
		for (int i = 0; i < array.Length; i++) if (array[i] == index) return true;
		return false;	
	}
	
	public override void InitRandomItems()
	{
		// reset			
		randomItems = new DragAndDropClick [0];
		int totalAllowance = 0;
		int[] randomIndices = new int[0];

		// When the alphabet logic is assigned, the item count follows the current word's cube
		// count.
		if (logicDragAndDropAlphabet)
		settings.itemCount = logicDragAndDropAlphabet.currentQuestionCubes.Length;

		cubeShift = new float[settings.itemCount];

		// Gives each cube a tiny distinct lift, for example 3 cubes get 0, 0.0001 and 0.0002.
		for (int i = 0; i < settings.itemCount; i ++) cubeShift[i] = i*1f/10000;

		for (int i = 0; i < items.Length; i ++)
		{
			randomIndices = Arrays.AddArrays(randomIndices, new int[]{i});
		}
		randomIndices = logicDragAndDropAlphabet.Randomize(randomIndices);
		
		for (int i = 0; i < randomIndices.Length; i ++)
		{
			randomItems = Arrays.AddArrays(randomItems, new DragAndDropClick[]{items[randomIndices[i]]});
		}

		float [] binSizes = new float[0];
		float binSizeSum = 0;
		int [] itemsCount = new int [0];
		
		for (int i = 0; i < settings.bounds.Length; i ++)
		{
			// A bound's weight is the product of its local scale axes, treated as its volume.
			float size = settings.bounds[i].transform.localScale.x*
						 settings.bounds[i].transform.localScale.y*
						 settings.bounds[i].transform.localScale.z;
			binSizes = Arrays.AddArrays(binSizes, new float[]{size});
			binSizeSum += size;
		}
		
		for (int i = 0; i < settings.bounds.Length; i ++)
		{
			// Share of cubes per bound, for example volumes 1 and 3 with 8 cubes give round(2)=2
			// and round(6)=6; totalAllowance is 0, so only the item count matters.
			int count = (int)Mathf.Round(binSizes[i]/binSizeSum*(randomItems.Length+totalAllowance));
			itemsCount = Arrays.AddArrays(itemsCount, new int[]{count});
		}
			
		int indSize = 0;
		DragAndDropClick[] itemToAdd = new DragAndDropClick[0];
		int ind = 0;
		for (int i = 0; i < randomItems.Length; i ++) if (randomItems[i] != null)
		{
			itemToAdd = Arrays.AddArrays(itemToAdd, new DragAndDropClick[]{randomItems[i]});
			ind ++;
			// Cubes fill one bound until its share is reached; the last bound takes all remaining
			// cubes, and a zero share still takes one cube before moving on.
			if ((indSize < itemsCount.Length - 1) && (ind >= itemsCount[indSize]))
			{
				// Shown with 8 cubes and shares 2 and 6: the first bound gets cubes 1–2, and the
				// rest are handed over after the loop.
				settings.bounds[indSize].AddItems(itemToAdd);
				itemToAdd = new DragAndDropClick[0];
				indSize ++;
				ind = 0;
			}
		}
		// Hands the leftover cubes to the current bound, guarded so an empty bounds list adds
		// nothing.
		if ((itemToAdd.Length > 0) && (indSize < settings.bounds.Length)) settings.bounds[indSize].AddItems(itemToAdd);
		for (int i = 0; i < randomItems.Length; i ++) if (randomItems[i] != null)
		{
			randomItems[i].SetOcclusion(true);
			randomItems[i].ShowXRayObject();
		}
				
		// Each bound rotates its items before arranging them.
		for (int i = 0; i < settings.bounds.Length; i ++)
		{
			settings.bounds[i].RotateItems();
			settings.bounds[i].ArrangeItems();
		}

		// Cubes start tinted and hidden, and the coroutine reveals them at the configured
		// interval.
		if (settings.itemsPopupOnStartInterval > 0)
		{
			for (int i = 0; i < randomItems.Length; i ++) if (randomItems[i] != null)
			{
				randomItems[i].SetMeshColor(startHighlightColor);
				randomItems[i].SetMeshVisible(false);
			}
			StartCoroutine(ItemsPopupOnStart(settings.itemsPopupOnStartInterval, startHighlightColor));
		}
	}

	public override void SelectItem(DragAndDropClick item, bool checkSelectionTime)
	{
		// With checkSelectionTime set, an item is only selected if its last selection is older
		// than selectionTimeGap.
		if (!checkSelectionTime || (item.GetSelectionTime() < Time.time - settings.selectionTimeGap))
		{			
			if (settings.debug.log) Debug.Log("select - " + item.name);
			
			int scrambleNumber = -1;
			for(int i=0; i< logicDragAndDropAlphabet.currentQuestionCubes.Length; i++)
			{
				if(logicDragAndDropAlphabet.currentQuestionCubes[i].name.Contains("space"))
				{
					scrambleNumber = i;
					break;
				}
			}

            // Selects the matching item and clears the selection on all others.
            for (int i = 0; i < items.Length; i++)
                if (items[i] != null)
                    if (items[i] == item)
                    {
                        items[i].SetSelection(true);
                        // The item and each child of its parent are raised by cubeShift[i];
                        // zeroing the entry afterwards means later selections do not lift again.
                        float h = (items[i].transform.position.y + cubeShift[i]);
                        Vector3 g = items[i].transform.position;
                        g.y = h;
                        items[i].transform.position = g;
                        Transform tr = items[i].transform.parent;
                        for (int k = 0; k < tr.childCount; k++)
                        {
                            float j = (tr.GetChild(k).position.y + cubeShift[i]);
                            Vector3 l = tr.GetChild(k).position;
                            l.y = j;
                            tr.GetChild(k).position = l;
                        }
                        cubeShift[i] = 0;

                        selectedItem = items[i];

                        // Letter sounds come from the children of the current language entry; the
                        // first child whose name matches is played.
                        Component[] gameObjects = soundObjectsParent[gameDataManager.gameDataIndex].GetComponentsInChildren(typeof(Transform));

                        for (int j = 0; j < gameObjects.Length; j++)
                        {
                            // Uses the pool object's name for i inside thisCubePoolObjects, and
                            // otherwise the question cube's name at the same index.
                            if (i < logicDragAndDropAlphabet.thisCubePoolObjects.Length)
                            {
                                if (gameObjects[j].name == logicDragAndDropAlphabet.thisCubePoolObjects[i].name)
                                {
                                    PlayAudio(gameObjects[j].transform.gameObject);
                                    break;
                                }
                            }
                            else if (gameObjects[j].name == logicDragAndDropAlphabet.currentQuestionCubes[i].name)
                            {
                                PlayAudio(gameObjects[j].transform.gameObject);
                                break;
                            }
                        }

                    }
                    else items[i].SetSelection(false);

            if (feedback != null && feedback.IsActive()) feedback.EndFeedback();

			// In test mode, any selection puts the cubes on the tray and starts the next word at
			// once.
			if (logicDragAndDropAlphabet.testMode)
			{
				logicDragAndDropAlphabet.SetCubesOnTray();
				StartCoroutine(logicDragAndDropAlphabet.StartNextWordGame());
			}
            
            DoShowQuestion();
		}
	}

    public override void PlayAudio(GameObject characterSound)
	{
		characterSound.GetComponent<AudioSource>().Play();
	}

	protected override void UpdateHitplane()
	{
		UpdateHitplane (selectedItem);
	}
	
	protected override void UpdateHitplane(DragAndDropClick referenceItem)
	{
		// Runs only with a hit plane, minIndex above -1, a reference item, an active camera and
		// the mouse on screen.
		if (settings.hitPlane && (minIndex > -1) && referenceItem && activeCamera)
		if (IsMouseOnScreen())
		{
			// first, setting up the plane position
			Vector3 camDir = activeCamera.transform.position - referenceItem.transform.position;
			Vector3 m;
			
			Vector3 pos = settings.hitPlane.transform.position;
			// Only x and z follow the reference item's parent; the plane keeps its own height.
			pos.x = referenceItem.transform.parent.position.x;
			settings.hitPlane.transform.position = pos;
			pos = settings.hitPlane.transform.position;
			pos.z = referenceItem.transform.parent.position.z;
			settings.hitPlane.transform.position = pos;
			m = referenceItem.GetOriginalPosition() - referenceItem.transform.parent.position;
			if (m != Vector3.zero)
			{
			}			
		}
	}
    
	protected override void UpdateSelectedItem()
	{
		if (selectedItem)
		{
			int count = selectedItem.GetOriginalPositionsLength();
			Vector3[] disp = new Vector3[0];
			Vector3[] displine = new Vector3[0];
			bool[] dist = new bool[0];
			bool[] distresult = new bool[0];
			bool[] checkresult = new bool[0];

            Component[] gameObjects = null;

            // Each original position is tested in turn: both the parent's position and the desired
            // position must be within itemCorrectDistance of it.
            for (int i = 0; i < count; i ++)
			{	
				disp = Arrays.AddArrays(disp, new Vector3[]{selectedItem.transform.parent.position - selectedItem.GetOriginalPosition(i)});
				displine = Arrays.AddArrays(displine, new Vector3[]{selectedItem.GetDesiredPosition() - selectedItem.GetOriginalPosition(i)});
				dist = Arrays.AddArrays(dist, new bool[]{disp[i].magnitude < settings.itemCorrectDistance});
				distresult = Arrays.AddArrays(distresult, new bool[]{displine[i].magnitude < settings.itemCorrectDistance});	
				
				// checking that the user release the mouse or not
				checkresult = Arrays.AddArrays(checkresult, 
				                                   new bool[]{!settings.itemCheckOnRelease || (settings.itemCheckOnRelease && !commonClickHandler.leftButton.buttonDown)});
				if (checkresult[i] && dist[i] && distresult[i] && (selectedItem.GetPositionState() ==  DragAndDropClickPositionState.Wrong))
				{
					selectedItem.HideXRayObject();
					selectedItem.SetPositionState(DragAndDropClickPositionState.Correct);
					selectedItem.SetSelection(false);
					selectedItem.SetOcclusion(false);
					selectedItem.Highlight();
					selectedItem.ResetPosition(i);
					selectedItem.ResetRotation();
					// Other cubes lose this slot before selectedItem is cleared, because
					// DoWhatNext reads selectedItem.
					DoWhatNext(i);
					selectedItem = null;

                    DoRight();

                    // The count is taken before the increment, so the last letter is detected when
                    // earlier correct letters plus spaces reach pool length minus 1. For example,
                    // a pool of 5 with 1 space triggers when 3 letters are already correct.
                    if (logicDragAndDropAlphabet.currentWordGoodCharNumber + logicDragAndDropAlphabet.spaceNumber == logicDragAndDropAlphabet.thisCubePoolObjects.Length - 1)
					{
                        if (gameDataManager.gameDataIndex == 0)//ENG
                        {
                            gameObjects = szavakAllExternal[gameDataManager.gameDataIndex].GetComponentsInChildren(typeof(Transform));

                            // The j + 1 offset skips the first entry, the parent's own Transform
                            // that GetComponentsInChildren includes. The word compared is the one
                            // at questionIndex - 1.
                            for (int j = 0; j < gameObjects.Length - 1; j++)
                            {
                                if (gameObjects[j+1].name == logicDragAndDropAlphabet.randomQuestionWords[logicDragAndDropAlphabet.questionIndex - 1].name)
                                {
                                    PlayAudio(gameObjects[j+1].transform.gameObject);
                                    break;
                                }
                            }
                        }
                        else //HUN
                        {
                            MultiLanguageLoaderAlphabet MLLA = (MultiLanguageLoaderAlphabet)szavakAllExternal[gameDataManager.gameDataIndex].GetComponent(typeof(MultiLanguageLoaderAlphabet));
                            gameObjects = szavakAllExternal[gameDataManager.gameDataIndex].GetComponentsInChildren(typeof(Transform));

                            for (int k = 0; k < MLLA.wordTranslates.Length; k++)
                            {
                                // Each entry is split on ';'. Field 1 is matched to the word name,
                                // ignoring case and surrounding spaces, and field 0 names the
                                // sound object, so entries need at least two fields.
                                string[] tranferredWordTranslates = MLLA.wordTranslates[k].Split(";"[0]);
                                if (tranferredWordTranslates[1].Trim().ToLower() == logicDragAndDropAlphabet.randomQuestionWords[logicDragAndDropAlphabet.questionIndex - 1].name.ToLower())
                                {
                                    for (int j = 0; j < gameObjects.Length - 1; j++)
                                    {
                                        if (gameObjects[j + 1].name == tranferredWordTranslates[0].Trim())
                                        {
                                            PlayAudio(gameObjects[j + 1].transform.gameObject);
                                            break;
                                        }
                                    }

                                    break;
                                }
                            }
                        }

                        StartCoroutine(logicDragAndDropAlphabet.StartNextWordGame());
					}
					else
						logicDragAndDropAlphabet.currentWordGoodCharNumber++;
					// Leaves the loop because selectedItem is now null and the remaining checks
					// would dereference it.
					break;
				}
				// refreshing the display state
				if ((disp[i].magnitude > settings.itemCorrectDistance) && (selectedItem.GetPositionState() == DragAndDropClickPositionState.Correct))
				{
					selectedItem.ShowXRayObject();
					selectedItem.SetPositionState(DragAndDropClickPositionState.Wrong);
				}
			}
		}
	}
	
	public override void ResetWindows()
	{ 
		base.ResetWindows();
	}
	
	public override void ResetWindowQuiz()
	{
		base.ResetWindowQuiz();
	}
	
	public override void ResetLogic()
	{
		base.ResetLogic();
	}
	
	public override void ResetData()
	{
		base.ResetData();
	}

	public override void OnLanguageChanged()
	{	
		// The current logic is left with a reset and questions are reloaded for the new language
		// before any visible question is shown again.
		DoExitLogic(true);
		DoGetQuestions();
		// in case of the question is displayed during language change
		// reloading the question data for that language
		if (isActive && windowQuiz && windowQuiz.enabled) DoShowQuestion();
	}
}
