/*
 * Serializable range descriptors for animator states, transitions and crossfades, named
 * "<LayerName>.<StateName>" as their tooltips show. Each classifies a current time or progress as
 * inside its range, outside it, or unranged.
 */
using System;
using UnityEngine;

[Serializable]
public class TemplateEventAnimatorCrossFadeStruct
{
	public string name;

	public float timeFrom;

	public float timeTo;

	public float progressFrom;

	public float progressTo;

	/// <summary>
	/// Copies all fields from settings. As the only declared constructor, it means these types have
	/// no parameterless constructor.
	/// </summary>
	public TemplateEventAnimatorCrossFadeStruct(TemplateEventAnimatorCrossFadeStruct settings)
	{
		name = string.Empty;
		name = settings.name;
		timeFrom = settings.timeFrom;
		timeTo = settings.timeTo;
		progressFrom = settings.progressFrom;
		progressTo = settings.progressTo;
	}

	public virtual TemplateEventAnimatorCrossFadeFreezeType IsFrozenByTime(float currentStateTime)
	{
		TemplateEventAnimatorCrossFadeFreezeType result;
		// A range counts only when at least one bound is above 0, and both bounds are inclusive.
		// For example, with timeFrom 0 and timeTo 1.2, a time of 0.5 is InsideRange and 2 is
		// OutsideTimeRange.
		if (timeFrom > 0 || timeTo > 0)
		{
			result = ((currentStateTime >= timeFrom && currentStateTime <= timeTo) ? TemplateEventAnimatorCrossFadeFreezeType.InsideRange : TemplateEventAnimatorCrossFadeFreezeType.OutsideTimeRange);
		}
		else
		{
			result = TemplateEventAnimatorCrossFadeFreezeType.NoRange;
		}
		return result;
	}

	public virtual TemplateEventAnimatorCrossFadeFreezeType IsFrozenByProgress(float currentStateProgress)
	{
		TemplateEventAnimatorCrossFadeFreezeType result;
		// The same rule applied to progress. For example, with 0.25 to 0.75, a progress of 0.8 is
		// OutsideProgressRange.
		if (progressFrom > 0 || progressTo > 0)
		{
			result = ((currentStateProgress >= progressFrom && currentStateProgress <= progressTo) ? TemplateEventAnimatorCrossFadeFreezeType.InsideRange : TemplateEventAnimatorCrossFadeFreezeType.OutsideProgressRange);
		}
		else
		{
			result = TemplateEventAnimatorCrossFadeFreezeType.NoRange;
		}
		return result;
	}
}

[Serializable]
public class TemplateEventAnimatorTransitionStruct
{
	[Tooltip("<LayerName>.<StateName> -> <LayerName>.<StateName>\n(pl: \"Base.Open -> Base.Opened\")")]
	public string name;

	public float progressFrom;

	public float progressTo;

	public TemplateEventAnimatorTransitionStruct(TemplateEventAnimatorTransitionStruct settings)
	{
		name = string.Empty;
		name = settings.name;
		progressFrom = settings.progressFrom;
		progressTo = settings.progressTo;
	}

	public virtual TemplateEventAnimatorCrossFadeFreezeType IsFrozenByProgress(float currentStateProgress)
	{
		TemplateEventAnimatorCrossFadeFreezeType result;
		// When both bounds are 0 or less the result is NoRange, whatever the progress.
		if (progressFrom > 0 || progressTo > 0)
		{
			result = ((currentStateProgress >= progressFrom && currentStateProgress <= progressTo) ? TemplateEventAnimatorCrossFadeFreezeType.InsideRange : TemplateEventAnimatorCrossFadeFreezeType.OutsideProgressRange);
		}
		else
		{
			result = TemplateEventAnimatorCrossFadeFreezeType.NoRange;
		}
		return result;
	}
}

[Serializable]
public class TemplateEventAnimatorStateStruct
{
	[Tooltip("<LayerName>.<StateName>\n(pl: \"Base.Open\")")]
	public string name;

	public float timeFrom;

	public float timeTo;

	public float progressFrom;

	public float progressTo;

	public TemplateEventAnimatorStateStruct(TemplateEventAnimatorStateStruct settings)
	{
		name = string.Empty;
		name = settings.name;
		timeFrom = settings.timeFrom;
		timeTo = settings.timeTo;
		progressFrom = settings.progressFrom;
		progressTo = settings.progressTo;
	}

	public virtual TemplateEventAnimatorCrossFadeFreezeType IsFrozenByTime(float currentStateTime)
	{
		TemplateEventAnimatorCrossFadeFreezeType result;
		// Both bounds are inclusive; if both are 0 or less the time is ignored and the result is
		// NoRange.
		if (timeFrom > 0 || timeTo > 0)
		{
			result = ((currentStateTime >= timeFrom && currentStateTime <= timeTo) ? TemplateEventAnimatorCrossFadeFreezeType.InsideRange : TemplateEventAnimatorCrossFadeFreezeType.OutsideTimeRange);
		}
		else
		{
			result = TemplateEventAnimatorCrossFadeFreezeType.NoRange;
		}
		return result;
	}

	public virtual TemplateEventAnimatorCrossFadeFreezeType IsFrozenByProgress(float currentStateProgress)
	{
		TemplateEventAnimatorCrossFadeFreezeType result;
		// For example, progressFrom 0.5 with progressTo 1 puts a progress of 0.5 InsideRange and
		// 0.4 OutsideProgressRange.
		if (progressFrom > 0 || progressTo > 0)
		{
			result = ((currentStateProgress >= progressFrom && currentStateProgress <= progressTo) ? TemplateEventAnimatorCrossFadeFreezeType.InsideRange : TemplateEventAnimatorCrossFadeFreezeType.OutsideProgressRange);
		}
		else
		{
			result = TemplateEventAnimatorCrossFadeFreezeType.NoRange;
		}
		return result;
	}
}
