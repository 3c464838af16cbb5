/*
 * Serializable per-day record with no behaviour: day number, scene objects, panel material and
 * animation lists set in the Inspector, hidden text, image and path fields, and active and visible
 * flags.
 */
using UnityEngine;

[System.Serializable]
public class LogicAdventCalendarDayData
{
	public int dayNum;

	public GameObject dayObject;
	public GameObject dayTextObject;
	
	[HideInInspector]
	public kText3D dayText;
	[HideInInspector]
	public Texture2D sceneImage;
	[HideInInspector]
	public string sceneImagePath;
	[HideInInspector]
	public string scenePath;

	public Material scenePanelMaterial;

	public Animation[] animations = new Animation[0];
	public AnimationClip[] animationClips = new AnimationClip[0];

	public bool active = false;
	public bool visible = true;
}
