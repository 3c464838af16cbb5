/*
 * Steps through a shuffled order of the entries in data and shows one entry at a time by switching
 * to that entry's camera and hiding or revealing its text as the solution. Update builds the order
 * when needed and turns prev/next flags and corner-button presses into moves of testIndexPointer,
 * with wrap-around. It calls Switch only when the selected entry changes. Switch turns the
 * solution off before the camera change, and the camera-change callbacks hide all texts, then
 * restore them from the solution flag. OnGUI draws its own arrow buttons only when Awake found no
 * corner buttons.
 */
using System;
using UnityEngine;

[System.Serializable]
public class LogicColorTest : Logic
{
	public bool solution;
	public int testIndex;
	/// <summary>
	/// Shuffled order of positions in data; testIndexPointer indexes this array, not data itself.
	/// </summary>
	public int[] testIndexes = new int[0];

	public int testIndexPointer;

	public bool prev;

	public bool next;

	public LogicColorTestData[] data = new LogicColorTestData[0];

	public float buttonPadding = 10f;

	public float buttonSize = 1f;

	public Texture2D leftButton;

	public Texture2D rightButton;

	public TemplateEvent solutionActive;

	public TemplateEvent solutionInactive;

	/// <summary>
	/// Entry last passed to Switch; DoEnterLogic sets it to -1 so the next selected entry is
	/// switched to again.
	/// </summary>
	private int lastTestIndex;

	private CornerButton cornerButtonLeft;

	private CornerButton cornerButtonRight;

	public override void DoEnterLogic(bool needReset)
	{
		lastTestIndex = -1;
		base.DoEnterLogic(needReset);
	}

	public override void DoExitLogic(bool needReset)
	{
		base.DoExitLogic(needReset);
	}

	public override void DoContinueLogic()
	{
		base.DoContinueLogic();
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
		CornerButton[] cornerButtons = (CornerButton[])GameObject.FindObjectsOfType(typeof(CornerButton));
		int i = 0;
		for (int length = cornerButtons.Length; i < length; i++)
		{
			// Matches by substring in the object name, so a name holding both words fills both
			// fields, and among several matches the last one found wins.
			if (cornerButtons[i].name.IndexOf("left") > -1)
			{
				cornerButtonLeft = cornerButtons[i];
			}
			if (cornerButtons[i].name.IndexOf("right") > -1)
			{
				cornerButtonRight = cornerButtons[i];
			}
		}
	}

	public override void Start()
	{
		base.Start();
	}

	public override void GetTestIndexes()
	{
		// Rebuilds the order as 0..data.Length-1 and shuffles it; testIndexPointer is left as it
		// was, and lastTestIndex is set to the first entry, so landing on that entry does not call
		// Switch.
		testIndexes = new int[0];
		for (int index = 0; index < data.Length; index++)
		{
			System.Array.Resize(ref testIndexes, testIndexes.Length + 1);
			testIndexes[testIndexes.Length - 1] = index;
		}
		ShuffleIndexes(30);
		testIndex = testIndexes[0];
		lastTestIndex = testIndexes[0];
	}

	public override void ShuffleIndexes(int count)
	{
		for (int n = 0; n < count; n++)
		{
			// Random.Range with int bounds excludes the upper bound, so a and b are valid
			// positions; when a equals b that pass simply swaps nothing.
			int a = UnityEngine.Random.Range(0, data.Length);
			int b = UnityEngine.Random.Range(0, data.Length);
			if (a != b)
			{
				int c = testIndexes[a];
				testIndexes[a] = testIndexes[b];
				testIndexes[b] = c;
			}
		}
	}

	public override void Update()
	{
		base.Update();
		// Covers the initial empty array and data growing after the order was built.
		if (testIndexes.Length < data.Length)
		{
			GetTestIndexes();
		}
		if (prev)
		{
			testIndexPointer--;
			prev = false;
		}
		if (next)
		{
			testIndexPointer++;
			next = false;
		}
		if (cornerButtonLeft != null)
		{
			cornerButtonLeft.visible = isActive;
		}
		if (cornerButtonRight != null)
		{
			cornerButtonRight.visible = isActive;
		}
		// A press is consumed by clearing state, so each press moves exactly one step.
		if (cornerButtonLeft != null && cornerButtonLeft.state)
		{
			testIndexPointer--;
			cornerButtonLeft.state = false;
		}
		if (cornerButtonRight != null && cornerButtonRight.state)
		{
			testIndexPointer++;
			cornerButtonRight.state = false;
		}
		// Wraps in both directions: with 4 entries, -1 becomes 3 and 4 becomes 0.
		if (testIndexPointer < 0)
		{
			testIndexPointer = data.Length - 1;
		}
		if (testIndexPointer > data.Length - 1)
		{
			testIndexPointer = 0;
		}
		testIndex = testIndexes[testIndexPointer];
		// Switch runs only when the entry changes, not every frame.
		if (lastTestIndex != testIndex)
		{
			Switch(testIndex);
			lastTestIndex = testIndex;
		}
	}

	public override void Switch(int testIndex)
	{
		SolutionOff();
		// Out-of-range or null entries, or entries without a camera, only turn the solution off.
		if (testIndex >= 0 && testIndex < data.Length && data[testIndex] != null && data[testIndex].camera)
		{
			DoSwitchCamera(data[testIndex].camera.name);
		}
	}

	public override void ResetLogic()
	{
		base.ResetLogic();
	}

	public override void ResetData()
	{
		base.ResetData();
	}

	public override void OnBeforeCameraChange(object @params)
	{
		// Texts stay hidden during the camera transition; OnCameraChange shows the current one
		// again only if the solution is on.
		SetTextVisibility(false);
	}

	public override void OnCameraChange(object @params)
	{
		SetTextVisibility(solution);
	}

	public override void SetTextVisibility(bool visible)
	{
		for (int index = 0; index < data.Length; index++)
		{
			if (data[index] != null && data[index].text)
			{
				// With visible true only the entry at testIndex is shown; with false every text is
				// hidden. For example, testIndex 2 and visible true shows entry 2 and hides all
				// others.
				data[index].text.visible = (visible ? testIndex == index : visible);
			}
		}
	}

	public override void SolutionOn()
	{
		solution = true;
		SetTextVisibility(true);
		if (solutionActive)
		{
			solutionActive.StartEvent();
		}
	}

	public override void SolutionOff()
	{
		solution = false;
		SetTextVisibility(false);
		if (solutionInactive)
		{
			solutionInactive.StartEvent();
		}
	}

	public override void OnGUI()
	{
		// Fallback arrows, drawn only when neither corner button exists.
		if (isActive && cornerButtonLeft == null && cornerButtonRight == null && k.screen)
		{
			int height = 50;
			int width = 25;
			if (leftButton && rightButton)
			{
				// Size is the left texture's size scaled by skinSize and buttonSize; without both
				// textures it stays 25 wide and 50 high.
				width = (int)((float)leftButton.width * (float)kGlobals.skinSize * (float)buttonSize);
				height = (int)((float)leftButton.height * (float)kGlobals.skinSize * (float)buttonSize);
			}
			// Both buttons are centred vertically in the screen rect and inset by the scaled
			// buttonPadding from the left and right edges.
			Rect leftRect = new Rect(kScreen.rect.left + buttonPadding * (float)kGlobals.skinSize, (kScreen.rect.top + kScreen.rect.bottom) * 0.5f - (float)height * 0.5f, (float)width, (float)height);
			Rect rightRect = new Rect(kScreen.rect.right - (float)width - buttonPadding * (float)kGlobals.skinSize, (kScreen.rect.top + kScreen.rect.bottom) * 0.5f - (float)height * 0.5f, (float)width, (float)height);
			GUIStyle style = new GUIStyle();
			// OR-ing keeps a click until Update consumes and clears the flag; the empty GUIStyle
			// draws only the texture or the fallback text.
			prev |= GUI.Button(leftRect, (!leftButton ? new GUIContent("<<") : new GUIContent(leftButton)), style);
			next |= GUI.Button(rightRect, (!rightButton ? new GUIContent(">>") : new GUIContent(rightButton)), style);
		}
	}
}
