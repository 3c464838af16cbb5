/*
 * Keeps a scene's list of saved camera views and passes drawing and per-frame updates to one of
 * them: the view at viewIndex, and only while the current camera is that view's camera. Setting
 * addView makes the next Update capture the current camera as a new view and select it. The
 * manager reference is pushed down to every view, and from there to its labels, whenever the list
 * changes.
 */
using UnityEngine;
using Boo.Lang.Runtime;


[System.Serializable]
public class TextStructureManagerSceneData
{
	public string id = string.Empty;
	public TextStructureManagerViewData[] views = new TextStructureManagerViewData[0];
	public bool addView = false;
	public int viewIndex = 0;

	private TextStructureManager textStructureManager;

	public TextStructureManagerSceneData () {}

	/// <summary>
	/// Reapplies the stored manager so that views added since the last call also receive it.
	/// </summary>
	public virtual void SetTextStructureManager () { SetTextStructureManager (textStructureManager); }
	public virtual void SetTextStructureManager (TextStructureManager _textStructureManager)
	{
		textStructureManager = _textStructureManager;
		for (var i = 0; i < views.Length; ++i)
			if (views[i] != null)
				views[i].SetTextStructureManager(_textStructureManager);
	}

	public virtual void AddView ()
	{
		TextStructureManagerViewData view = new TextStructureManagerViewData(k.cameraManager.GetCurrentCamera());
		// Appends by building an array one longer. viewIndex then points at the new last entry, so
		// 2 views become 3 and viewIndex becomes 2.
		views = (TextStructureManagerViewData[])RuntimeServices.AddArrays(typeof(TextStructureManagerViewData), views, new TextStructureManagerViewData[] { view });
		viewIndex = views.Length-1;
		SetTextStructureManager();
	}

	public virtual void DrawLabels ()
	{
		for (var i = 0; i < views.Length; ++i)
			if (i == viewIndex)
				if (views[i] != null)
					if (views[i].cameraControl == k.cameraManager.GetCurrentCamera())
						views[i].DrawLabels();
	}
	public virtual void Update ()
	{
		if (addView)
		{
			AddView();
			// Cleared right after adding, so one set flag adds exactly one view.
			addView = false;
		}

		for (var i = 0; i < views.Length; ++i)
			if (i == viewIndex)
				if (views[i] != null)
					if (views[i].cameraControl == k.cameraManager.GetCurrentCamera())
						views[i].Update();
	}

}
