/*
 * Describes one 3D puzzle entry: its render panel, the meshes to recolour, and a set of selectable
 * materials shown as a curved grid of thumbnail panels. The class has no engine callbacks of its
 * own, so Update runs only when its owner calls it. Update applies the material when materialIndex
 * changes and eases the render panel forward while it is selected. It then regroups the flat
 * materialPanels array into rows and places those rows on a sphere around the select component's
 * target. Panel layout is skipped until SetPuzzle3DGameSelect has supplied a select component.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Puzzle3DGameData
{
	public string name;
	public TemplateEvent startEvent;
	public Logic logic;
	public DragAndDropHierarchy dragAndDropHierarchy;
	public Transform panelPivot;
	public RawImage renderPanel;
	public Camera renderCamera;
	public RenderTexture renderTexture;
	
	public bool selected = false;
	public float depth = 0;

	public int materialIndex = 0;
	public Material[] materials = new Material[0];
	public Texture2D[] thumbnails = new Texture2D[0];
	public RawImage[] materialPanels = new RawImage[0];

	public int[] rowLengths = new int[0];
	public Transform materialPanelPivot;
	public float panelTargetAngle = 0;

	private Puzzle3DGameMaterialPanelRowData[] materialPanelRowData = new Puzzle3DGameMaterialPanelRowData[0];

	/// <summary>
	/// Starts at -1 so that the first Update always applies the current material.
	/// </summary>
	private int lastMaterialIndex = -1;
	private RectTransform materialPanelRectTransform;
	private Quaternion thisPanelRotation;
	private float thisPanelHorizontalAngle = 0;
	private float thisPanelVerticalAngle = 0;

	private Puzzle3DGameSelect puzzle3DGameSelect;
	
	public float gapSize;
	public float panelAngularHorizontalSize;
	public float panelAngularVerticalSize;

	public virtual void SetPuzzle3DGameSelect(Puzzle3DGameSelect _puzzle3DGameSelect)
	{
		puzzle3DGameSelect = _puzzle3DGameSelect;
	}

	public virtual void Update()
	{
		if(materialIndex != lastMaterialIndex)
		{
			UpdateMaterial();
			lastMaterialIndex = materialIndex;
		}
		
		if(renderPanel != null)
		{
			Vector3 renderPanelPosition = renderPanel.transform.localPosition;
			// Each frame, z moves a fraction deltaTime*5 of the remaining distance toward -depth
			// when selected, or toward 0 otherwise; at 60 fps that is about 8 percent.
			renderPanelPosition.z = Mathf.Lerp(renderPanelPosition.z, selected ? -depth : 0, Time.deltaTime * 5.0f);
			renderPanel.transform.localPosition = renderPanelPosition;
		}
		
		UpdateMaterialPanelRowData();
		UpdateMaterialPanels();
	}
	
	/// <summary>
	/// Rebuilds the rows so that row x holds the next rowLengths[x] entries of materialPanels, and
	/// renames each panel by row and column. Example: rowLengths {3,2} maps panels 0 to 2 to row 0
	/// and panels 3 and 4 to row 1. Arrays that are too long are reset to empty, then grown one
	/// element at a time. materialPanels needs at least as many entries as the sum of rowLengths.
	/// </summary>
	public virtual void UpdateMaterialPanelRowData()
	{
		int panelIndex = 0;
		if(materialPanelRowData.Length > rowLengths.Length) materialPanelRowData = new Puzzle3DGameMaterialPanelRowData[0];
		for(int x = 0; x < rowLengths.Length; ++x)
		{
			if(x >= materialPanelRowData.Length) materialPanelRowData = (Puzzle3DGameMaterialPanelRowData[]) RuntimeServices.AddArrays(typeof(Puzzle3DGameMaterialPanelRowData), materialPanelRowData, new Puzzle3DGameMaterialPanelRowData[]{new Puzzle3DGameMaterialPanelRowData()});
		
			if(materialPanelRowData[x].materialPanels.Length > rowLengths[x]) materialPanelRowData[x].materialPanels = new RawImage[0];
			for(int y = 0; y < rowLengths[x]; ++y)
			{
				if(y >= materialPanelRowData[x].materialPanels.Length) materialPanelRowData[x].materialPanels = (RawImage[]) RuntimeServices.AddArrays(typeof(RawImage), materialPanelRowData[x].materialPanels, new RawImage[1]);
				materialPanelRowData[x].materialPanels[y] = materialPanels[panelIndex];
				materialPanelRowData[x].materialPanels[y].name = "materialPanel_" + x + "_" + y;
				panelIndex++;
			}
		}
	}

	public virtual void UpdateMaterialPanels()
	{
		if(puzzle3DGameSelect != null)
		{
			if(puzzle3DGameSelect.materialPanelTarget != null)
			{
				if(materialPanelPivot != null)
				{
					gapSize = puzzle3DGameSelect.gapScale * puzzle3DGameSelect.panelHeight;
					// Each panel step is half a panel plus half a gap, divided by the target
					// distance, converted to degrees and doubled. Example: width 1, gap 0.2 and
					// distance 10 give (0.5+0.1)/10*57.3*2, about 6.9 degrees.
					panelAngularHorizontalSize = (((puzzle3DGameSelect.panelWidth * 0.5f) + gapSize * 0.5f) / puzzle3DGameSelect.targetDistance) * Mathf.Rad2Deg * 2.0f;
					panelAngularVerticalSize = (((puzzle3DGameSelect.panelHeight * 0.5f) + gapSize * 0.5f) / puzzle3DGameSelect.targetDistance) * Mathf.Rad2Deg * 2.0f;
					
					for(int i = 0; i < materialPanels.Length; ++i)
					{
						materialPanelRectTransform = (RectTransform) materialPanels[i].gameObject.GetComponent(typeof(RectTransform));
						
						Vector2 sizeDelta = materialPanelRectTransform.sizeDelta;
						sizeDelta.x = puzzle3DGameSelect.panelWidth;
						materialPanelRectTransform.sizeDelta = sizeDelta;
						sizeDelta = materialPanelRectTransform.sizeDelta;
						sizeDelta.y = puzzle3DGameSelect.panelHeight;
						materialPanelRectTransform.sizeDelta = sizeDelta;
					}
					
					// Rows step downward from 0 by the vertical step. Each row is centred by
					// starting at minus half its total angle plus half a panel; for example, 3
					// panels of 6.9 degrees sit at -6.9, 0 and +6.9.
					thisPanelVerticalAngle = 0;
					for(int y = 0; y < rowLengths.Length; ++y)
					{
						thisPanelHorizontalAngle = panelAngularHorizontalSize * rowLengths[y] * -0.5f + panelAngularHorizontalSize * 0.5f;
						for(int x = 0; x < rowLengths[y]; ++x)
						{
							thisPanelRotation = Quaternion.Euler(thisPanelVerticalAngle, thisPanelHorizontalAngle, 0);
							// The panel's facing is computed from its position before it is moved
							// this frame, pointing away from the target.
							materialPanelRowData[y].materialPanels[x].transform.rotation = Quaternion.LookRotation(materialPanelRowData[y].materialPanels[x].transform.position - puzzle3DGameSelect.materialPanelTarget.position);
							materialPanelRowData[y].materialPanels[x].transform.localPosition = Vector3.zero + (thisPanelRotation * Vector3.forward * puzzle3DGameSelect.targetDistance);
							thisPanelHorizontalAngle += panelAngularHorizontalSize;
						}
						
						thisPanelVerticalAngle -= panelAngularVerticalSize;
					}
					
					for(int i = 0; i < materialPanels.Length; ++i)
					{
						// In play mode a thumbnail is used when present, falling back to the
						// material's main texture; in the editor the main texture is always used.
						if(i < materials.Length && materials[i] != null)
						{
							if(Application.isPlaying) 
							{
								if(i < thumbnails.Length && thumbnails[i] != null)
								{
									materialPanels[i].texture = thumbnails[i];
								}
								else materialPanels[i].texture = materials[i].mainTexture;
							}
							else materialPanels[i].texture = materials[i].mainTexture;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// An out-of-range index or a null entry leaves the meshes unchanged. In play mode the code
	/// assigns material, which gives each renderer its own instance. In edit mode it assigns
	/// sharedMaterial instead.
	/// </summary>
	public virtual void UpdateMaterial()
	{
		if(dragAndDropHierarchy != null)
		{
			if(materialIndex < materials.Length && materialIndex >= 0 && materials[materialIndex] != null)
			{
				for(int i = 0; i < dragAndDropHierarchy.meshObjects.Length; ++i)
				{
					if(Application.isPlaying) dragAndDropHierarchy.meshObjects[i].GetComponent<Renderer>().material = materials[materialIndex];
					else dragAndDropHierarchy.meshObjects[i].GetComponent<Renderer>().sharedMaterial = materials[materialIndex];
				}
			}
		}
	}
}
