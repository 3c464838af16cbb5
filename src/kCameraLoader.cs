using System;
using UnityEngine;

/// <summary>
/// The logo that covers the camera while RenderPlayer loads a bundle: created hidden, made
/// visible, and removed when the load has finished.
/// </summary>
[Serializable]
public class kCameraLoader : MonoBehaviour
{
	[NonSerialized]
	public GameObject loadingLogo;

	/// <summary>
	/// Creates the logo under this object, hidden, unless it exists already.
	/// </summary>
	public virtual void CreateLoadingLogo()
	{
		if (loadingLogo)
			return;
		loadingLogo = new GameObject("Loading Logo");
		loadingLogo.transform.SetParent(transform, false);
		loadingLogo.SetActive(false);
	}

	public virtual void EnableVisibility()
	{
		if (loadingLogo)
			loadingLogo.SetActive(true);
	}

	public virtual void RemoveLoadingLogo()
	{
		if (loadingLogo)
			Destroy(loadingLogo);
		loadingLogo = null;
	}
}
