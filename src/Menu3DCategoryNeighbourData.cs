/*
 * Records one neighbouring category: its connection count, an order (-1 when none is given), the
 * scenes it shares and its own nested neighbours. The segmented flag is private, so Unity does not
 * serialize it; the segmenting pass sets it to mark neighbours that already have a segment.
 */
using UnityEngine;

[System.Serializable]
public class Menu3DCategoryNeighbourData {
	[HideInInspector]	
	public string name = "";
	public Menu3DCategory category;
	public int connectionCount = 0;
	public int order = 0;
	public Menu3DScene[] scenes = new Menu3DScene[0];
	
	public Menu3DCategoryNeighbourData[] categoryNeighbourData = new Menu3DCategoryNeighbourData[0];
	private bool segmented = false;
	
	public Menu3DCategoryNeighbourData(Menu3DCategory _category, int _connectionCount) {
		// The name is copied once at construction, so a later rename of the category is not picked
		// up.
		name = _category.name;
		category = _category;
		connectionCount = _connectionCount;
		order = -1;
	}
	
	public Menu3DCategoryNeighbourData(Menu3DCategory _category, int _connectionCount, int _order) {
		name = _category.name;
		category = _category;
		connectionCount = _connectionCount;
		order = _order;
	}
	
	public virtual bool IsSegmented() {
		return segmented;
	}

	public virtual void SetSegmented(bool _segmented) {
		segmented = _segmented;
	}
}
