/*
 * Drives language selection and the level menu of the alphabet games. Each frame, while the data
 * at index 0 is current, it casts a ray from the mouse through the current camera and enlarges the
 * hovered level button along with those before it. It also shows that level's word count and, on a
 * click, selects the level in the current GameDataAlphabet. SetLangId picks the data whose id
 * matches, switches menus, fires the language's event and notifies the three logic components.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class GameDataManagerAlphabet : MonoBehaviour
{
	public LogicDragAndDropAlphabet logicDragAndDropAlphabet;

	public LogicBetuKeresoAlphabet logicBetuKeresoAlphabet;

	public LogicKezdoBetukAlphabet logicKezdoBetukAlphabet;

	public GameDataAlphabet[] gameData;

	public kText2D menuText;

	public string langId;

	public int gameDataIndex;

	public GameObject[] menus;

	public TemplateEvent[] langChangeEvents;

	protected CommonClickHandler commonClickHandler;

	private kCameraControl activeCamera;

	private RaycastHit[] hits;

	private string[] availableLangs;
	
	public GameDataManagerAlphabet()
	{
		gameData = new GameDataAlphabet[0];
		langId = string.Empty;
		availableLangs = new string[0];
	}

	public void Awake()
	{
		commonClickHandler = new CommonClickHandler(10f, 0.025f);
	}

	public void Start()
	{
		if ((bool)menuText)
		{
			menuText.textColor.a = 0;
		}
		// Each menu's language code is the part of its name after the first '_', so a name without
		// '_' throws.
		for (int i = 0; i < menus.Length; i++)
		{
			if ((bool)menus[i])
			{
				availableLangs = (string[])RuntimeServices.AddArrays(typeof(string), availableLangs, new string[] { menus[i].name.Split('_')[1] });
			}
		}
	}

	public void OnReady()
	{
	}

	/// <summary>
	/// Activates the menu at index and deactivates all the others; null entries are skipped.
	/// </summary>
	public void MenuSwitch(int index)
	{
		int i;
		for (i = 0; i < menus.Length; i++)
		{
			if (i == index || !menus[i])
			{
				if ((bool)menus[i])
				{
					menus[i].SetActive(true);
				}
			}
			else if ((bool)menus[i])
			{
				menus[i].SetActive(false);
			}
		}
	}

	public GameDataAlphabet GetCurrentGameData()
	{
		return GetCurrentGameData(langId);
	}

	/// <summary>
	/// Returns the first entry whose id equals langId and, on every call, also sets gameDataIndex
	/// and switches menus. Returns null without changing gameDataIndex when nothing matches.
	/// </summary>
	public GameDataAlphabet GetCurrentGameData(string langId)
	{
		int i;
		for (i = 0; i < gameData.Length; i++)
		{
			if ((bool)gameData[i] && gameData[i].id == langId)
			{
				gameDataIndex = i;
				MenuSwitch(i);
				return gameData[i];
			}
		}
		return null;
	}

	public void Update()
	{
		// Runs only while gameDataIndex is 0, which GetCurrentGameData sets. The click handler is
		// updated first and reset last, so click state lasts a single frame.
		if (gameDataIndex == 0)
		{
			commonClickHandler.Update();
			activeCamera = k.cameraManager.GetCurrentCamera();
			hits = Physics.RaycastAll(activeCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), float.PositiveInfinity, activeCamera.GetComponent<Camera>().cullingMask);
			SetOrderScale();
			UpdateClick();
			SetMenuText();
			commonClickHandler.Reset();
		}
	}

	public void SetOrderScale()
	{
		int i;
		float growSpeed;
		int j;
		RaycastHit raycastHit;
		int hoveredLevel;
		int k;
		if ((bool)GetCurrentGameData())
		{
			for (i = 0; i < GetCurrentGameData().order.Length; i++)
			{
				growSpeed = 1f;
				// Growing toward a larger target uses ten times the speed of shrinking: at a
				// deltaTime of 0.02, one step covers 20% of the gap when growing and 2% when
				// shrinking.
				if (!(GetCurrentGameData().order[i].transform.localScale.x >= GetCurrentGameData().orderScale[i]))
				{
					growSpeed = 10f;
				}
				GetCurrentGameData().order[i].transform.localScale = Vector3.Lerp(GetCurrentGameData().order[i].transform.localScale, new Vector3(GetCurrentGameData().orderScale[i], GetCurrentGameData().orderScale[i], GetCurrentGameData().orderScale[i]), Time.deltaTime * growSpeed);
			}
			// Each hit overwrites every target, so the last hit in the array decides; a hit on a
			// non-level object sets all targets to 0.85.
			for (j = 0; j < hits.Length; j++)
			{
				raycastHit = hits[j];
				hoveredLevel = -1;
				for (k = 0; k < GetCurrentGameData().order.Length; k++)
				{
					if (raycastHit.collider.gameObject == GetCurrentGameData().order[k])
					{
						hoveredLevel = k;
						// Levels 0 to 6 are treated as 6, so hovering any of the first seven
						// buttons enlarges all seven together.
						if (hoveredLevel <= 6)
						{
							hoveredLevel = 6;
						}
						break;
					}
				}
				for (k = 0; k < GetCurrentGameData().order.Length; k++)
				{
					if (k <= hoveredLevel)
					{
						GetCurrentGameData().orderScale[k] = 1.2f;
					}
					else
					{
						GetCurrentGameData().orderScale[k] = 0.85f;
					}
				}
			}
			if (hits.Length == 0)
			{
				for (i = 0; i < GetCurrentGameData().order.Length; i++)
				{
					GetCurrentGameData().orderScale[i] = 0.85f;
				}
			}
		}
	}

	public void SetMenuText()
	{
		if ((bool)menuText)
		{
			menuText.textColor.a = Mathf.Lerp(menuText.textColor.a, (hits.Length <= 0) ? 0 : 1, Time.deltaTime);
		}
		if (!GetCurrentGameData())
		{
			return;
		}
		for (int i = 0; i < hits.Length; i++)
		{
			int hoveredLevel = -1;
			for (int j = 0; j < GetCurrentGameData().order.Length; j++)
			{
				if (hits[i].collider.gameObject == GetCurrentGameData().order[j])
				{
					hoveredLevel = j;
					if (hoveredLevel <= 6)
					{
						hoveredLevel = 6;
					}
					// Needs restrictionList filled for this level, because an empty slot throws
					// here; a level with no words leaves the previous text in place.
					int length = GetCurrentGameData().restrictionList[hoveredLevel].words.Length;
					if ((bool)menuText && length > 0)
					{
						menuText.SetText("(" + length + ")");
					}
					break;
				}
			}
		}
	}

	public void UpdateClick()
	{
		if (gameDataIndex == 0 && (bool)GetCurrentGameData())
		{
			float num = float.PositiveInfinity;
			for (int i = 0; i < hits.Length; i++)
			{
				RaycastHit raycastHit = hits[i];
				int hoveredLevel = -1;
				for (int j = 0; j < GetCurrentGameData().order.Length; j++)
				{
					if (raycastHit.collider.gameObject == GetCurrentGameData().order[j])
					{
						hoveredLevel = j;
						if (hoveredLevel <= 6)
						{
							hoveredLevel = 6;
						}
						break;
					}
				}
				// A click on a level stores it as selectedIndex and calls SetRestriction, which in
				// play mode loads that stored entry and starts the drag-and-drop game.
				if (commonClickHandler.leftButton.click && hoveredLevel != -1)
				{
					GetCurrentGameData().selectedIndex = hoveredLevel;
					GetCurrentGameData().SetRestriction();
				}
			}
		}
	}

	public void SetLangId(object[] @params)
	{
		string newLangId = (string)@params[0];
		langId = newLangId;
		GetCurrentGameData();
		if (k.dataSource.accessMode == DataAccessMode.Internal && (bool)GameObject.Find(kConstants.RENDERPLAYER_UNIQUE_NAME))
		{
			GameObject.Find(kConstants.RENDERPLAYER_UNIQUE_NAME).SendMessage("LoadNarration", new object[]
			{
				newLangId,
				false
			});
		}
        // Uses gameDataIndex as set by GetCurrentGameData above; if no data matched the new
        // language, the previous index's event fires.
        langChangeEvents[gameDataIndex].StartEventSpecific(new object[0]);
        logicDragAndDropAlphabet.OnLanguageChanged();
        logicBetuKeresoAlphabet.OnLanguageChanged();
        logicKezdoBetukAlphabet.OnLanguageChanged();
	}
}
