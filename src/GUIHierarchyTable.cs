/*
 * Holds serializable settings for a table made of draft elements that are edited in the Unity
 * editor. The draft elements and the manager run in edit mode, and each of their Awake, Start and
 * Update methods returns at once while the game is playing. In the editor, each draft's Update
 * renames its GameObject from its type and index, so the hierarchy window shows where the draft
 * sits. Font entries and column widths are plain serializable classes kept in arrays on each
 * draft.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GUIHierarchyTableFontDataDraftStruct
{
    public string id;

    public int fontSize;

    public Color color;

    public FontStyle fontStyle;

    public TextAnchor alignment;

    /// <summary>
    /// A new font entry starts at size 14 in white, and its other fields keep their default values.
    /// </summary>
    public GUIHierarchyTableFontDataDraftStruct()
    {
        this.fontSize = 14;
        this.color = Color.white;
    }
}

[System.Serializable]
public class GUIHierarchyTableColumnWidthDraftStruct
{
    public string columnId;

    public int width;
}

[System.Serializable]
[ExecuteInEditMode]
public class GUIHierarchyTableElementDraft : MonoBehaviour
{

    public GUIHierarchyTableElementType type;

    public int index;

    public Sprite backgroundSprite;

    public Sprite gridSprite;

    public Color backgroundColor;

    public Color gridColor;

    public Color textColor;

    public float cellWidth;

    public float cellHeight;

    public GUIHierarchyTableElementDraft[] children;

    public int[] columnWidth;

    public GUIHierarchyTableColumnWidthDraftStruct[] columnWidthById;

    public GUIHierarchyTableFontDataDraftStruct[] fontData;

    public int[] titleXMLIndexes;

    public string fontId;

    public string columnId;

    public string constantLabel;

    public int[] xmlIndexes;

    public GUIHierarchyTableElementDraft parent;

    /// <summary>
    /// The arrays start empty rather than null, so code that loops over them needs no null check,
    /// and the colors start fully transparent.
    /// </summary>
    public GUIHierarchyTableElementDraft()
    {
        this.type = GUIHierarchyTableElementType.None;
        this.backgroundColor = Color.clear;
        this.gridColor = Color.clear;
        this.textColor = Color.clear;
        this.children = new GUIHierarchyTableElementDraft[0];
        this.columnWidth = new int[0];
        this.columnWidthById = new GUIHierarchyTableColumnWidthDraftStruct[0];
        this.fontData = new GUIHierarchyTableFontDataDraftStruct[0];
        this.titleXMLIndexes = new int[0];
        this.fontId = string.Empty;
        this.xmlIndexes = new int[0];
    }

    public virtual void Awake()
    {
        if (Application.isPlaying)
        {
            return;
        }
    }

    public virtual void Start()
    {
        if (Application.isPlaying)
        {
            return;
        }
    }

    public virtual void Update()
    {
        if (Application.isPlaying)
        {
            return;
        }
        // The name is rebuilt on every editor update, so a change to type or index shows up in the
        // hierarchy right away.
        this.gameObject.name = ("draft_" + this.type.ToString().ToLower());
        if (this.type == GUIHierarchyTableElementType.Cell)
        {
            // A cell's name holds its parent's index and then its own, so a cell with index 2
            // under a parent with index 3 becomes draft_cell_3_2. Because of this, parent must be
            // assigned for every cell.
            this.gameObject.name += ("_" + this.parent.index + "_" + this.index);
        }
        else if (this.type == GUIHierarchyTableElementType.Row)
        {
            this.gameObject.name += ("_" + this.index);
        }
        else
        {
            this.gameObject.name += ("_" + this.index);
        }
    }
}

[System.Serializable]
[ExecuteInEditMode]
public class GUIHierarchyTableManager : MonoBehaviour
{

    public GUIHierarchyTableElementDraft[] drafts;
    
    public GUIHierarchyTableManager()
    {
        this.drafts = new GUIHierarchyTableElementDraft[0];
    }

    public virtual void Awake()
    {
        if (Application.isPlaying)
        {
            return;
        }
    }

    public virtual void Start()
    {
        if (Application.isPlaying)
        {
            return;
        }
    }

    public virtual void Update()
    {
        if (Application.isPlaying)
        {
            return;
        }
    }
}
