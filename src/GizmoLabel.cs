using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the text labels that template events put beside their objects in the scene view, one
/// per object and offset, and draws them as gizmos in the editor. Callers stack rows of labels
/// pixelSize * charY apart.
/// </summary>
[ExecuteInEditMode]
public class GizmoLabel : MonoBehaviour
{
	/// <summary>
	/// World size of one text pixel.
	/// </summary>
	public float pixelSize = 0.05f;
	/// <summary>
	/// Height of one text row in pixels.
	/// </summary>
	public float charY = 8f;

	private class Label
	{
		public GameObject target;
		public Vector3 offset;
		public string text;
		public Color color;
	}

	private List<Label> labels = new List<Label>();

	public virtual void SetLabel(GameObject target, string text, Color color)
	{
		SetLabel(target, text, color, Vector3.zero);
	}

	/// <summary>
	/// Sets the label shown at offset from target, replacing the one already there; an empty text
	/// removes it.
	/// </summary>
	public virtual void SetLabel(GameObject target, string text, Color color, Vector3 offset)
	{
		labels.RemoveAll(l => l.target == null || (l.target == target && l.offset == offset));
		if (target != null && !string.IsNullOrEmpty(text))
			labels.Add(new Label { target = target, offset = offset, text = text, color = color });
	}

	public virtual void OnDrawGizmos()
	{
#if UNITY_EDITOR
		if (!enabled)
			return;
		foreach (Label label in labels)
		{
			if (label.target == null)
				continue;
			GUIStyle style = new GUIStyle();
			style.normal.textColor = label.color;
			UnityEditor.Handles.Label(label.target.transform.position + label.offset, label.text, style);
		}
#endif
	}
}
