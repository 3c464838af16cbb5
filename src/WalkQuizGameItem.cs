/*
 * Pairs one icon with one zone and forwards state changes to whichever of the two is assigned. It
 * keeps its own copy of the active, enabled, visible and rotating flags for the getters.
 */
using UnityEngine;

[System.Serializable]
public class WalkQuizGameItem
{
	public WalkQuizIconHandler icon;
	public WalkQuizZoneHandler zone;

	private bool active;
	private bool enabled;
	private bool visible;
	private bool rotating;
	private bool fading;

	public virtual bool IsFading ()
	{
		return icon.IsFading();
	}

	public virtual void SetActive (bool _active)
	{
		active = _active;
	}

	public virtual bool GetActive ()
	{
		return active;
	}

	/// <summary>
	/// Enabled means the icon handles clicks and the zone fires its trigger; both switch together.
	/// </summary>
	public virtual void SetEnabled (bool _enabled)
	{
		if(icon)
			icon.SetOcclusion(_enabled);
		if(zone)
			zone.SetTriggering(_enabled);

		enabled = _enabled;
	}

	public virtual bool GetEnabled ()
	{
		return enabled;
	}

	public virtual void SetVisible (bool _visible)
	{
		if(icon)
			icon.SetVisible(_visible);

		visible = _visible;
	}

	public virtual bool GetVisible ()
	{
		return visible;
	}

	public virtual void SetRotating (bool _rotating)
	{
		if(icon)
			icon.SetRotating(_rotating);

		rotating = _rotating;
	}

	public virtual bool GetRotating ()
	{
		return rotating;
	}

	public virtual void ResetAlpha ()
	{
		if(icon)
			icon.ResetAlpha();
	}
}
