/*
 * Stores one saved camera viewpoint together with the labels shown for it. Building a view from a
 * camera snapshots the current camera's settings, and PlaceCamera later restores them. DrawLabels
 * and Update pass each frame on to every label. They remove labels whose remove flag is set, and
 * re-attach this view to each label so that labels lacking the back-reference get it.
 */
using UnityEngine;
using Boo.Lang.Runtime;


[System.Serializable]
public class TextStructureManagerViewData
{
	public bool placeCamera = false;
	public kCameraControl cameraControl;
	public CameraOriginalsStruct cameraData;
	public TextStructureManagerTextData[] texts = new TextStructureManagerTextData[0];
	public bool addText = false;
	
	private TextStructureManager textStructureManager;

	public TextStructureManagerViewData ()
	{
		
	}
	public TextStructureManagerViewData (kCameraControl _cameraControl)
	{
		cameraControl = _cameraControl;

		// SetCamera reads the current camera rather than the one passed in.
		SetCamera();
	}

	public virtual void SetTextStructureManager () { SetTextStructureManager (textStructureManager); }
	public virtual void SetTextStructureManager (TextStructureManager _textStructureManager)
	{
		textStructureManager = _textStructureManager;

		for (var i = 0; i < texts.Length; ++i)
			if (texts[i] != null)
				texts[i].SetTextStructureManager(_textStructureManager);
	}

	public virtual void AddText ()
	{
		TextStructureManagerTextData text = new TextStructureManagerTextData();
		// The back-reference lets the label restore this view's camera when its depth changes.
		text.SetView(this);
		text.textDepth = 1;
		texts = (TextStructureManagerTextData[])RuntimeServices.AddArrays(typeof(TextStructureManagerTextData), texts, new TextStructureManagerTextData[] { text });
		SetTextStructureManager();
	}

	public virtual void SetCamera ()
	{
		cameraControl = k.cameraManager.GetCurrentCamera();
		// Snapshots the camera settings, then reprojects every label from its stored screen
		// position.
		cameraData = cameraControl.ReadCameraOriginals();

		for (var i = 0; i < texts.Length; ++i)
			texts[i].UpdateText3DPosition();
	}
	public virtual void PlaceCamera ()
	{
		// Applies the saved settings before resetting, so the reset returns to this viewpoint.
		cameraControl.SetOriginals(cameraData);
		cameraControl.ResetCamera();
	}

	public virtual void DrawLabels ()
	{
		for (var i = 0; i < texts.Length; ++i)
			if (texts[i] != null)
			{
				texts[i].DrawLabels(cameraControl);
				if (texts[i].remove)
					RemoveText(texts[i]);
			}
	}
	/// <summary>
	/// Rebuilds the array without any entry equal to the given label. Its line object is
	/// deactivated, not destroyed.
	/// </summary>
	public virtual void RemoveText (TextStructureManagerTextData text)
	{
		TextStructureManagerTextData[] newtexts = new TextStructureManagerTextData[0];
		for (var j = 0; j < texts.Length; ++j)
			if (texts[j] != text)
				newtexts = (TextStructureManagerTextData[])RuntimeServices.AddArrays(typeof(TextStructureManagerTextData), newtexts, new TextStructureManagerTextData[] { texts[j] });
		if (text.lineRenderer != null)
			text.lineRenderer.gameObject.SetActive(false);
		texts = newtexts;
	}

	public virtual void Update ()
	{
		if (addText)
		{
			AddText();
			addText = false;
		}

		for (var i = 0; i < texts.Length; ++i)
			if (texts[i] != null)
			{
				texts[i].Update(cameraControl);
				texts[i].SetView(this);
			}

		// The camera is placed after the labels update, and the flag is cleared so it happens once
		// per request.
		if (placeCamera)
		{
			PlaceCamera();
			placeCamera = false;
		}
	}

}
