/*
 * Holds one row of material panels, filled and renamed by Puzzle3DGameData.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Puzzle3DGameMaterialPanelRowData
{
	public RawImage[] materialPanels = new RawImage[0];
}
