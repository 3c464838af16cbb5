using System;
using UnityEngine;

/// <summary>
/// The 3D-puzzle chooser: lays out each puzzle's material panels on a curve around
/// materialPanelTarget, and answers the clicks its Puzzle3DGameButtons forward. A click on a
/// puzzle's render panel selects that puzzle (and starts its startEvent); a click on one of its
/// material panels picks that material.
/// </summary>
[Serializable]
[ExecuteInEditMode]
public class Puzzle3DGameSelect : MonoBehaviour
{
	public Puzzle3DGameData[] games = new Puzzle3DGameData[0];
	/// <summary>
	/// Size of a material panel, and the gap between panels as a share of its height.
	/// </summary>
	public float panelWidth = 1f;
	public float panelHeight = 1f;
	public float gapScale = 0.1f;
	/// <summary>
	/// The point the material panels face, and their distance from their pivot.
	/// </summary>
	public Transform materialPanelTarget;
	public float targetDistance = 10f;

	public virtual void Update()
	{
		for (int i = 0; i < games.Length; i++)
		{
			if (games[i] == null)
				continue;
			games[i].SetPuzzle3DGameSelect(this);
			games[i].Update();
		}
	}

	public virtual void ButtonClick(Puzzle3DGameButton button)
	{
		Transform clicked = button.transform;
		for (int i = 0; i < games.Length; i++)
		{
			if (games[i] == null)
				continue;
			for (int j = 0; j < games[i].materialPanels.Length; j++)
			{
				if (games[i].materialPanels[j] != null && IsSelfOrChild(clicked, games[i].materialPanels[j].transform))
				{
					games[i].materialIndex = j;
					return;
				}
			}
			if (games[i].renderPanel != null && IsSelfOrChild(clicked, games[i].renderPanel.transform))
			{
				SelectGame(i);
				return;
			}
		}
	}

	/// <summary>
	/// Selects one puzzle and deselects the rest; the start event runs only when the puzzle was
	/// not already selected.
	/// </summary>
	private void SelectGame(int index)
	{
		bool wasSelected = games[index].selected;
		for (int i = 0; i < games.Length; i++)
		{
			if (games[i] != null)
				games[i].selected = i == index;
		}
		if (!wasSelected && games[index].startEvent != null)
			games[index].startEvent.StartEvent();
	}

	private bool IsSelfOrChild(Transform t, Transform parent)
	{
		for (; t != null; t = t.parent)
		{
			if (t == parent)
				return true;
		}
		return false;
	}
}
