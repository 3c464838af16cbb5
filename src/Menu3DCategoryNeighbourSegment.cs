/*
 * Holds one run of scenes in a category's ring. A main segment has neighbour data and no parent, a
 * secondary segment has both, and an "other" segment has neither. The data constructor marks the
 * neighbour data as segmented and takes its scenes array directly.
 */
using UnityEngine;

[System.Serializable]
public class Menu3DCategoryNeighbourSegment {
	public string name = "";
	public Menu3DScene[] scenes = new Menu3DScene[0];
	public Menu3DCategoryNeighbourData segmentedCategoryNeighbourData;
	public Menu3DCategoryNeighbourData segmentedCategoryNeighbourDataParent;
	
	public Menu3DCategoryNeighbourSegment() {
	}
	
	public Menu3DCategoryNeighbourSegment(Menu3DCategoryNeighbourData _segmentedCategoryNeighbourData, Menu3DCategoryNeighbourData _segmentedCategoryNeighbourDataParent) {
	
		name = "";
		scenes = new Menu3DScene[0];
	
		segmentedCategoryNeighbourData = _segmentedCategoryNeighbourData;
		segmentedCategoryNeighbourData.SetSegmented(true);
		segmentedCategoryNeighbourDataParent = _segmentedCategoryNeighbourDataParent;
		
		scenes = _segmentedCategoryNeighbourData.scenes;
		
		SetName();
	}
	
	/// <summary>
	/// Names follow the pattern "B - [A] (3)" for a secondary segment, "A -  (5)" for a main
	/// segment and "[other] (2)" for an "other" segment.
	/// </summary>
	public virtual void SetName() {
		if(segmentedCategoryNeighbourData != null)
			name = segmentedCategoryNeighbourData.name + " - " + (segmentedCategoryNeighbourDataParent == null ? "" : "[" + segmentedCategoryNeighbourDataParent.name + "]");
		else
			name = "[other]";
		name += " (" + scenes.Length + ")";
	}
}
