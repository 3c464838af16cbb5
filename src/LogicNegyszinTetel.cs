/*
 * Runs a map-colouring quiz in which each collider under clickParent is a clickable region, XML
 * links regions to their neighbours and to a solution id, and the player paints regions so that no
 * two neighbours share a colour. Awake builds the region array, DoGetQuestions reads the XML and
 * wires the neighbour lists, and Update drives hover highlighting, clicks, the completion check
 * and an optional animated solution. Index 0 of colors means uncoloured, and indices from 1 up are
 * paint colours. The playing flag gates input and the completion check, and ShowSolution clears
 * it.
 */
using System.Collections; 


[System.Serializable]
public class LogicNegyszinTetel : LogicQuiz
{
	public  bool testMode;
	public  bool showSolution;
	/// <summary>
	/// Seconds ShowSolution waits after painting each region.
	/// </summary>
	public  float solutionDelay = 0.1f;
	/// <summary>
	/// Current brush index into colors, used both for painting and for the hover highlight.
	/// </summary>
	public  int colorId;
	public  UnityEngine.Color[] colors = new UnityEngine.Color[0];
	public  UnityEngine.GameObject clickParent;
	/// <summary>
	/// One entry per collider found in Awake; GetClickStruct and the neighbour wiring search it
	/// linearly.
	/// </summary>
	public  LogicNegyszinTetelClickStruct[] clicks = new LogicNegyszinTetelClickStruct[0];
	/// <summary>
	/// Scratch list filled by GetClicksList during ShowSolution, in the order the regions get
	/// painted.
	/// </summary>
	public  LogicNegyszinTetelClickStruct[] clicksList;
	protected  CommonClickHandler commonClickHandler;
	public  bool playing;

	private string doneMessage;
	private string solutionMessage;

	/// <summary>
	/// Parallel with registeredSolutionColorIds: the entry at index j holds the colour chosen for
	/// the solution id at the same index.
	/// </summary>
	public  string[] registeredSolutionIds;
	public  int[] registeredSolutionColorIds;

	public override  void DoEnterLogic(bool needReset)
	{
		base.DoEnterLogic(needReset);
		// Clears leftover paint before playing resumes, so old colours cannot count toward
		// completion.
		ResetColors();
		playing = true;
		if (windowQuiz)
		{
			(windowQuiz as WindowQuizNegyszinTetel).logic = this;
			(windowQuiz as WindowQuizNegyszinTetel).brushIndex = 0;
			colorId = 0;
		}
	}
	public override  void DoExitLogic(bool needReset)
	{
		base.DoExitLogic(needReset);
	}
	public override  void DoContinueLogic()
	{
		base.DoContinueLogic();
		playing = true;
	}
	public override  void DoGetQuestions()
	{
		base.DoGetQuestions();
		// Uses clicks, so it relies on Awake having already built the region array.
		CreateClickNeighbourhood(allNodes);
	}
	public override  void DoGetCurrentQuestion()
	{
		base.DoGetCurrentQuestion();
	}
	public override  void DoStartCurrentQuestion()
	{
		base.DoStartCurrentQuestion();
	}
	public override  void Awake()
	{
		base.Awake();
		if (clickParent)
		{
			{
				clicks = new LogicNegyszinTetelClickStruct[0];
				// Unity's GetComponentsInChildren also returns a collider on clickParent itself.
				UnityEngine.Component[]  colliders = clickParent.GetComponentsInChildren(typeof(UnityEngine.Collider));
				for (int i=0; i<colliders.Length; i++)
				{
					UnityEngine.Component collider = colliders[i];
					clicks = (LogicNegyszinTetelClickStruct[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicNegyszinTetelClickStruct), clicks, new LogicNegyszinTetelClickStruct[]{new LogicNegyszinTetelClickStruct((UnityEngine.Collider)collider)});
				}
			}
		}
		commonClickHandler = new CommonClickHandler(10, 0.025f);
	}
	public override  void CreateClickNeighbourhood(XMLNode allNodes)
	{
		string quizText = null;
		if (allNodes.HasAttribute("feladat"))
		{
			quizText = allNodes.attributes["feladat"];
		}
		string title = null;
		if (allNodes.HasAttribute("cim"))
		{
			title = allNodes.attributes["cim"];
		}
		if (allNodes.HasAttribute("kesz"))
		{
			doneMessage = allNodes.attributes["kesz"];
		}
		if (allNodes.HasAttribute("megoldas"))
		{
			solutionMessage = allNodes.attributes["megoldas"];
		}
		string solutionTitle = null;
		if (allNodes.HasAttribute("cim_megoldas"))
		{
			solutionTitle = allNodes.attributes["cim_megoldas"];
		}
		if (windowQuiz)
		{
			(windowQuiz as WindowQuizNegyszinTetel).SetSolutionLabel(solutionTitle);
		}
		if (windowQuiz)
		{
			windowQuiz.SetQuestion(quizText);
			(windowQuiz as WindowQuizNegyszinTetel).SetTitle(title);
		}
		{
			// Each child node describes one region: nolang_obj names its collider,
			// nolang_szomszedok is a semicolon list of neighbour names, and nolang_megoldas is its
			// solution id.
			XMLNode[]  jj = allNodes.children;
			for (int n=0; n<jj.Length; n++)
			{
				XMLNode item = jj[n];
				string nolang_obj = null;
				if (item.HasAttribute("nolang_obj"))
				{
					nolang_obj = item.attributes["nolang_obj"];
				}
				string[] nolang_neighbours = null;
				// For example "A;B" splits to {"A","B"}, so colliders named A and B are added as
				// neighbours of this region.
				nolang_neighbours = item.attributes["nolang_szomszedok"].Split(new char[]{';'});
				string nolang_solution = null;
				if (item.HasAttribute("nolang_megoldas"))
				{
					nolang_solution = item.attributes["nolang_megoldas"];
				}
				int i;
				int j;
				// Only the first collider with a matching name receives the data because of the
				// break, and a node that matches no collider is ignored.
				for (i=0; i<clicks.Length; i++)
				{
					if (clicks[i].collider.name == nolang_obj)
					{
						j = 0;
						while (j<clicks.Length)
						{
							// Skips the region itself even if its own name appears in its
							// neighbour list.
							if (i != j)
							{
								if (IsStringInArray(clicks[j].collider.name, nolang_neighbours))
								{
									clicks[i].neighbours = (UnityEngine.Collider[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.Collider), clicks[i].neighbours, new UnityEngine.Collider[]{clicks[j].collider});
								}
							}
							j++;
						}
						clicks[i].solutionId = nolang_solution;
						break;
					}
				}
			}
		}
	}
	public override  bool IsClickStructInArray(LogicNegyszinTetelClickStruct cs, LogicNegyszinTetelClickStruct[] array)
	{
		foreach (LogicNegyszinTetelClickStruct item in array)
		{
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(item, cs))
			{
				return true;
			}
		}
		return false;
	}
	public override  bool IsStringInArray(string s, string[] array)
	{
		foreach (string item in array)
		{
			if (item == s)
			{
				return true;
			}
		}
		return false;
	}
	public override  bool IsIntInArray(int i, int[] array)
	{
		foreach (int item in array)
		{
			if (item == i)
			{
				return true;
			}
		}
		return false;
	}
	public override  void Start()
	{
		base.Start();
	}
	public override  void Update()
	{
		base.Update();
		if (isActive)
		{
			UpdateClick();
			UpdateSolutionProgress();
			// One-shot trigger: it is cleared right after the coroutine starts, so setting it once
			// starts one animation.
			if (showSolution)
			{
				StartCoroutine_Auto(ShowSolution());
				showSolution = false;
			}
		}
	}
	public override  void UpdateSolutionProgress()
	{
		int i;
		if (playing)
		{
			bool solved = true;
			for (i=0; i<clicks.Length; i++)
			{
				// Regions without neighbours are skipped, so an isolated collider never blocks
				// completion.
				if ((clicks[i].neighbours).Length > 0)
				{
					// Only checks that every region is coloured; SetColor's CheckColor is what
					// keeps neighbours from sharing a colour.
					if (clicks[i].colorId == 0)
					{
						solved = false;
						break;
					}
				}
			}
			if (solved)
			{
				AllDone();
			}
		}
	}
	public override  void AllDone()
	{
		// Counts the distinct non-zero colours. For example, colorIds {1,2,1,3,0} give {1,2,3}, so
		// doneMessage is followed by " 3".
		int[] usedColors = new int[0];
		{
			int i;
			for (i=0; i<clicks.Length; i++)
			{
				if (!(IsIntInArray(clicks[i].colorId, usedColors)) && (clicks[i].colorId > 0))
				{
					usedColors = (int[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), usedColors, new int[]{clicks[i].colorId});
				}
			}
		}
		if (windowQuiz)
		{
			windowQuiz.SetQuestion(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(doneMessage, " "), usedColors.Length));
		}
		DoExitLogic(false);
		UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("űgyes vagy no! há egyem a májadat! ", usedColors.Length));
	}
	public virtual  IEnumerator ShowSolution()
	{
		// Stops clicks and completion checks while the solution is being painted.
		playing = false;
		{
			int i;
			ResetColors();
			// A depth-first walk from a random region collects its connected group; the remaining
			// regions are walked next so that unconnected groups are painted too.
			int randomIndex = UnityEngine.Random.Range(0, clicks.Length);
			clicksList = new LogicNegyszinTetelClickStruct[0];
			GetClicksList(clicks[randomIndex]);
			LogicNegyszinTetelClickStruct[] remainingClicks = new LogicNegyszinTetelClickStruct[0];
			for (i=0; i<clicks.Length; i++)
			{
				if (!(IsClickStructInArray(clicks[i], clicksList)))
				{
					remainingClicks = (LogicNegyszinTetelClickStruct[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicNegyszinTetelClickStruct), remainingClicks, new LogicNegyszinTetelClickStruct[]{clicks[i]});
				}
			}
			if ((remainingClicks).Length > 0)
			{
				for (i=0; i<remainingClicks.Length; i++)
				{
					GetClicksList(remainingClicks[i]);
				}
			}
			// Cleared on each run, so every solution id gets a freshly chosen random colour.
			registeredSolutionIds = new string[0];
			registeredSolutionColorIds = new int[0];
			{
				int i1;
				LogicNegyszinTetelClickStruct[] jj = clicksList;
				int aj = jj.Length;
				for (i1=0; i1<aj; i1++)
				{
					LogicNegyszinTetelClickStruct item = jj[i1];
					// item is the same object stored in clicks, so this colorId updates the region
					// itself, and regions that share a solution id share a colour.
					item.colorId = GetColorBySolutionId(item.solutionId);
					item.SetColor(colors[item.colorId]);
					// Pauses solutionDelay seconds between regions, which animates the fill one
					// region at a time.
					yield return new UnityEngine.WaitForSeconds(solutionDelay);
				}
			}
			// If something set playing back to true during the animation, for example
			// DoContinueLogic, the solution message and the exit are skipped.
			if (!playing)
			{
				if (windowQuiz)
				{
					windowQuiz.SetQuestion(solutionMessage);
				}
				DoExitLogic(false);
			}
		}
	}
	public override  int GetColorBySolutionId(string solutionId)
	{
		int j;
		for (j=0; j<registeredSolutionIds.Length; j++)
		{
			if (registeredSolutionIds[j] == solutionId)
			{
				return registeredSolutionColorIds[j];
			}
		}
		// The first request for an id registers it together with a newly picked colour.
		registeredSolutionIds = (string[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), registeredSolutionIds, new string[]{solutionId});
		int id = GetUnregisteredColorId();
		registeredSolutionColorIds = (int[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), registeredSolutionColorIds, new int[]{id});
		return id;
	}
	public override  int GetUnregisteredColorId()
	{
		int MAX_ATTEMPTS_FOR_NOT_USED_COLOR = 100;
		int i;
		for (i=0; i<MAX_ATTEMPTS_FOR_NOT_USED_COLOR; i++)
		{
			// Random.Range with ints excludes the upper bound, so 5 colours give 1 to 4 and never
			// 0. It makes up to 100 tries for a colour not yet assigned and returns -1 if none is
			// found.
			int temp = UnityEngine.Random.Range(1, colors.Length);
			if (!(IsIntInArray(temp, registeredSolutionColorIds)))
			{
				return temp;
			}
		}
		return -1;
	}
	public override  void GetClicksList(LogicNegyszinTetelClickStruct clickStruct)
	{
		// The membership check before each recursion stops endless loops on cyclic neighbour
		// graphs, and recursion depth can grow with the number of regions.
		if (!(IsClickStructInArray(clickStruct, clicksList)))
		{
			clicksList = (LogicNegyszinTetelClickStruct[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicNegyszinTetelClickStruct), clicksList, new LogicNegyszinTetelClickStruct[]{clickStruct});
		}
		UnityEngine.Collider[] neighbours = clickStruct.neighbours;
		for (int i=0; i<neighbours.Length; i++)
		{
			UnityEngine.Collider item = neighbours[i];
			LogicNegyszinTetelClickStruct nClickStruct = GetClickStruct(item);
			if (!(IsClickStructInArray(nClickStruct, clicksList)))
			{
				GetClicksList(nClickStruct);
			}
		}
	}
	public override  void ResetLogic()
	{
		base.ResetLogic();
	}
	public override  void ResetData()
	{
		base.ResetData();
	}
	public override  void ResetWindows()
	{
		base.ResetWindows();
	}
	public override  void UpdateClick()
	{
		if (isActive && playing)
		{
			UnityEngine.Collider hitCollider = null;
			kCameraControl cameraManager = k.cameraManager.GetCurrentCamera();
			UnityEngine.RaycastHit[] hits = null;
			// Casts through every collider visible to the current camera's culling mask, and the
			// loop below keeps the nearest hit.
			hits = UnityEngine.Physics.RaycastAll(cameraManager.GetComponent<UnityEngine.Camera>().ScreenPointToRay(UnityEngine.Input.mousePosition), UnityEngine.Mathf.Infinity, cameraManager.GetComponent<UnityEngine.Camera>().cullingMask);
			float minDistance = UnityEngine.Mathf.Infinity;
			int i = -1;
			{
				int j;
				for (j=0; j<hits.Length; j++)
				{
					UnityEngine.RaycastHit item = hits[j];
					// The strict comparison keeps the first of hits at equal distance.
					if (item.collider) if (!(item.distance >= minDistance))
					{
						minDistance = item.distance;
						i = j;
					}
				}
			}
			if (i > -1)
			{
				hitCollider = hits[i].collider;
			}
			LogicNegyszinTetelClickStruct clickStruct = null;
			// Update and the Reset at the end bracket this frame's reading of the click state.
			commonClickHandler.Update();
			if (commonClickHandler.leftButton.click)
			{
				if (hitCollider)
				{
					// Diagnostic mode paints the neighbours with the brush colour and the clicked
					// region with the next colour, bypassing CheckColor, to show the adjacency.
					if (testMode)
					{
						ResetColors();
						clickStruct = GetClickStruct(hitCollider);
						{
							int j;
							UnityEngine.Collider[] jj = clickStruct.neighbours;
							for (j=0; j<jj.Length; j++)
							{
								UnityEngine.Collider item = jj[j];
								item.GetComponent<UnityEngine.Renderer>().material.color = colors[colorId];
								GetClickStruct(item).colorId = colorId;
							}
						}
						if (clickStruct != null)
						{
							clickStruct.collider.GetComponent<UnityEngine.Renderer>().material.color = colors[colorId + 1];
							clickStruct.colorId = colorId + 1;
							UnityEngine.Debug.Log(clickStruct.collider.name);
						}
					}
					else
					{
						// Goes through SetColor, which checks the range and the neighbour
						// conflict; painting with 0 erases.
						SetColor(GetClickStruct(hitCollider), colorId);
					}
				}
			}
			else if (hitCollider)
			{
				// On hover, uncoloured regions lose their highlight and the region under the
				// cursor is highlighted in the brush colour.
				ResetHighlights();
				clickStruct = GetClickStruct(hitCollider);
				if (clickStruct != null)
				{
					clickStruct.Highlight(colors[colorId]);
				}
			}
			commonClickHandler.Reset();
		}
	}
	public override  LogicNegyszinTetelClickStruct GetClickStruct(UnityEngine.Collider collider)
	{
		foreach (LogicNegyszinTetelClickStruct item in clicks)
		{
			if ((item.collider == collider))
			{
				return item;
			}
		}
		// Returns null when the collider is not a registered region.
		return null;
	}
	public override  void SetColor(LogicNegyszinTetelClickStruct clickStruct, int colorId)
	{
		// Silently ignores a null region, an out-of-range index or a conflicting colour.
		if (clickStruct != null && colorId > -1 && colorId < colors.Length && CheckColor(clickStruct, colorId))
		{
			clickStruct.SetColor(colors[colorId]);
			clickStruct.colorId = colorId;
		}
	}
	public override  bool CheckColor(LogicNegyszinTetelClickStruct clickStruct, int colorId)
	{
		// Colour 0 is always allowed, so erasing is never blocked. If a neighbour already has
		// colorId 2, trying 2 returns false.
		if (colorId > 0)
		{
			LogicNegyszinTetelClickStruct item;
			UnityEngine.Collider[] neighbours = clickStruct.neighbours;
			foreach (UnityEngine.Collider neighbour in neighbours)
			{
				item = GetClickStruct(neighbour);
				if (item.colorId == colorId)
				{
					return false;
				}
			}
		}
		return true;
	}
	public override  void ResetColors()
	{
		foreach (LogicNegyszinTetelClickStruct item in clicks)
		{
			// With an empty colors array nothing is reset.
			if (colors.Length > 0)
			{
				item.colorId = 0;
				item.SetColor(colors[0]);
			}
		}
	}
	public override  void ResetHighlights()
	{
		foreach (LogicNegyszinTetelClickStruct item in clicks)
		{
			// Repaints only uncoloured regions, so the hover highlight goes away without wiping
			// the player's paint.
			if (colors.Length > 0 && item.colorId == 0)
			{
				item.SetColor(colors[0]);
			}
		}
	}
}
