using System;
using UnityEngine;

/// <summary>
/// The channel to the host application (TelriLia or the launcher), on the RENDERPLAYER_MANAGER
/// object. Messages to the host are written to the log, which is the host's end of the channel
/// here, one line each: "TelriLia&lt;&lt; {json}". It also keeps the player's state that the host
/// asks about.
/// </summary>
[Serializable]
public class RenderPlayerExternalCommunication : MonoBehaviour
{
	[NonSerialized]
	public string developmentBundleBaseUrl = string.Empty;

	[NonSerialized]
	public bool bundleRun;

	[NonSerialized]
	public bool bundleIsLoading;

	public virtual void SetDevelopmentBundleBaseUrl(string url)
	{
		developmentBundleBaseUrl = url;
	}

	/// <summary>
	/// Sends each JSON message to the host; k.events delivers them here (RenderPlayer's object is
	/// one of its receivers). Nothing is sent while the component is disabled.
	/// </summary>
	public virtual void OnSendJsonMsgToTelriLia(string[] jsons)
	{
		if (!enabled || jsons == null)
			return;
		for (int i = 0; i < jsons.Length; i++)
		{
			if (!string.IsNullOrEmpty(jsons[i]))
				Debug.Log("TelriLia<< " + jsons[i]);
		}
	}

	/// <summary>
	/// True when the app was opened from outside (the host) rather than through the catalog: the
	/// catalog canvas is made only when no external opening came (RenderPlayer.ThereWasNoExternalOpen).
	/// </summary>
	public virtual bool WasExternalOpening()
	{
		return RenderPlayer.renderPlayer == null || RenderPlayer.renderPlayer.galvoDexFreeViewCanvas == null;
	}

	/// <summary>
	/// True when the player runs under the TelriLia host.
	/// </summary>
	public virtual bool OpenedFromTelrilia()
	{
		return RenderPlayer.renderPlayer != null && RenderPlayer.renderPlayer.GetTelriliaMode();
	}

	public virtual void SetBundleRun(bool run)
	{
		bundleRun = run;
	}

	public virtual void SetBundleIsLoading(bool isLoading)
	{
		bundleIsLoading = isLoading;
	}
}
