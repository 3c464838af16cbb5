using System;
using UnityEngine;

/// <summary>
/// The native rate-us popup, beside GalvoDexAppController. RateDialog shows it (here: writes it
/// to the log); the platform answers through OnRateDialogAnswer with the button pressed, as a
/// native plugin sends a message. Positive opens the store page and counts as rated, neutral asks
/// again later, negative never again; the controller gets the answer as RateUsDialogCallback.
/// </summary>
[Serializable]
public class GalvoDexAppNative : MonoBehaviour
{
	[NonSerialized]
	public bool dialogOpen;

	public virtual void RateDialog(string title, string description, string positive, string neutral, string negative)
	{
		dialogOpen = true;
		RenderSharp.Debug.Log("RateDialog: " + title + " | " + description + " | positive: " + positive + " | neutral: " + neutral + " | negative: " + negative, this);
	}

	/// <summary>
	/// The button pressed: "positive", "neutral" or "negative". Ignored when no dialog is open.
	/// </summary>
	public virtual void OnRateDialogAnswer(string button)
	{
		if (!dialogOpen)
			return;
		RateStatus status;
		if (button == "positive")
			status = RateStatus.rated;
		else if (button == "neutral")
			status = RateStatus.rateLater;
		else if (button == "negative")
			status = RateStatus.neverRate;
		else
			return;
		dialogOpen = false;
		if (status == RateStatus.rated)
			m3DStatic.RateUsPlatformDependent();
		SendMessage("RateUsDialogCallback", status, SendMessageOptions.DontRequireReceiver);
	}
}
