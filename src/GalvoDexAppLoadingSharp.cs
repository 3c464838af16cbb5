using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Base of the GalvoDex loading screen (GalvoDexAppLoading fills it in): the messages the app
/// sends it, doing nothing here.
/// </summary>
[Serializable]
public class GalvoDexAppLoadingSharp : MonoBehaviour
{
	public virtual void Awake()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void ForceBackgrounUntilAllLoadingFinished()
	{
	}

	public virtual void SetBackground(bool b)
	{
	}

	public virtual IEnumerator SetBackgroundImmediate(bool b)
	{
		yield break;
	}

	public virtual bool GetBackground()
	{
		return false;
	}

	public virtual void ResetLoading(bool softReset)
	{
	}

	public virtual void OnRestartLoading()
	{
	}

	public virtual void TransitionFinishedCallback(GameObject go)
	{
	}

	public virtual void LoadMore(bool isLoading)
	{
	}

	public virtual IEnumerator WaitForLoadingPanel()
	{
		yield break;
	}
}
