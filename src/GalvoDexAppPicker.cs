using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Runs one list picker at a time. ShowCountryPicker opens the picker panel named after the title
/// ("Country" uses "Country Picker Scroll"), filled with the given items unless it already holds
/// its rows. A pick, or "Dismiss" from the fader or the back key, goes to the catalog canvas as the
/// message "PickerCallback" + title with the picked text, and the panel closes.
/// </summary>
public static class GalvoDexAppPicker
{
	[NonSerialized]
	public static string callbackName = string.Empty;

	[NonSerialized]
	public static GalvoDexAppPickerPanel activePanel;

	/// <param name="items">The rows; empty when the panel's rows are already set up.</param>
	/// <param name="placeholderId">The language id of the input field's placeholder; the field keeps it.</param>
	/// <param name="title">Names the panel and the callback.</param>
	/// <param name="extra">Not needed here: the picked row's text is the value.</param>
	public static void ShowCountryPicker(string[] items, string placeholderId, string title, string extra)
	{
		callbackName = "PickerCallback" + title;
		activePanel = null;
		GameObject scroll = app.om != null ? app.om.GetObject(title + " Picker Scroll") : null;
		if (scroll == null)
			return;
		for (Transform parent = scroll.transform; parent != null && activePanel == null; parent = parent.parent)
			activePanel = parent.GetComponent<GalvoDexAppPickerPanel>();
		if (items != null && items.Length > 0)
			FillRows(scroll, items);
		if (activePanel == null)
			return;
		GameObject panel = activePanel.gameObject;
		panel.SetActive(true);
		// The panel closes through the animation named after its instance id.
		GalvoDexAppAnimation animation = m3DStatic.CreateAnimationObject(panel.GetInstanceID().ToString());
		if (panel.GetComponent<CanvasGroup>() != null)
			animation.Fade(panel, activePanel.destroySpeed, 1f);
	}

	/// <summary>
	/// One row per item under the scroll's content, rows reused and the surplus destroyed, the
	/// item written into each row's "picker_text".
	/// </summary>
	private static void FillRows(GameObject scroll, string[] items)
	{
		UnityEngine.UI.ScrollRect scrollRect = scroll.GetComponent<UnityEngine.UI.ScrollRect>();
		GameObject holder = (scrollRect != null && scrollRect.content != null) ? scrollRect.content.gameObject : scroll;
		GameObject[] rows = m3DStatic.GetChildGameObjects(holder);
		for (int i = items.Length; i < rows.Length; i++)
			Object.Destroy(rows[i]);
		GameObject rowPrefab = (GameObject)Resources.Load("Prefabs/PickerPrefab", typeof(GameObject));
		for (int i = 0; i < items.Length; i++)
		{
			GameObject row = i < rows.Length ? rows[i] : null;
			if (row == null && rowPrefab != null)
			{
				row = (GameObject)Object.Instantiate(rowPrefab);
				row.transform.SetParent(holder.transform, false);
			}
			GameObject label = row != null ? m3DStatic.FindObject(row, "picker_text") : null;
			if (label != null && label.GetComponent<UnityEngine.UI.Text>() != null)
				label.GetComponent<UnityEngine.UI.Text>().text = items[i];
		}
	}

	/// <summary>
	/// Sends the pick ("Dismiss" when cancelled) to the catalog canvas and closes the panel.
	/// </summary>
	public static void HandlePick(string picked)
	{
		GameObject canvas = GameObject.Find("galvoDexFreeViewCanvas");
		if (canvas != null && !string.IsNullOrEmpty(callbackName))
			canvas.SendMessage(callbackName, picked, SendMessageOptions.DontRequireReceiver);
		if (activePanel != null)
			activePanel.SetupTurnOffPanel(activePanel.gameObject);
		activePanel = null;
		callbackName = string.Empty;
	}
}
