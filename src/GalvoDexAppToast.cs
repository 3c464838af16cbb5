using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Short messages over the catalog: a toast shows the translated text of an id (and an extra text
/// after it), fades in, stays for the given seconds, fades out and is destroyed. Every toast is
/// named "Toast_Prefab(Clone)", the name by which leaving a scene finishes the pending ones.
/// </summary>
public static class GalvoDexAppToast
{
	[NonSerialized]
	public static string TOAST_NAME = "Toast_Prefab(Clone)";

	[NonSerialized]
	public static float FADE_TIME = 0.2f;

	public static void Toast(float seconds, string id, string extraText)
	{
		Toast(seconds, id, ToastType.rounded, extraText, ToastOrientation.portrait);
	}

	public static void Toast(float seconds, string id, ToastType type, string extraText)
	{
		Toast(seconds, id, type, extraText, ToastOrientation.portrait);
	}

	public static void Toast(float seconds, string id, string extraText, ToastOrientation orientation)
	{
		Toast(seconds, id, ToastType.rounded, extraText, orientation);
	}

	/// <summary>
	/// The toast is the utilities' toast prefab when there is one, else an object built here with a
	/// CanvasGroup and a "Text" child, under the catalog canvas. In landscape (a scene running) it is
	/// turned a quarter round, to read along the long side of the portrait canvas. The type names
	/// the body of the prefab: a child named "rounded" or "elipsis" is shown, the other hidden.
	/// </summary>
	public static void Toast(float seconds, string id, ToastType type, string extraText, ToastOrientation orientation)
	{
		GameObject prefab = app.utilities != null ? app.utilities.toast : null;
		GameObject toast;
		if (prefab != null)
			toast = (GameObject)Object.Instantiate(prefab);
		else
		{
			toast = new GameObject();
			toast.AddComponent<RectTransform>();
			toast.AddComponent<CanvasGroup>();
			GameObject label = new GameObject("Text");
			label.AddComponent<RectTransform>();
			label.AddComponent<UnityEngine.UI.Text>();
			label.transform.SetParent(toast.transform, false);
		}
		toast.name = TOAST_NAME;
		GameObject canvas = GameObject.Find("galvoDexFreeViewCanvas");
		if (canvas != null)
			toast.transform.SetParent(canvas.transform, false);
		toast.transform.localEulerAngles = new Vector3(0f, 0f, orientation == ToastOrientation.landscape ? 90f : 0f);

		foreach (ToastType body in Enum.GetValues(typeof(ToastType)))
		{
			GameObject bodyObject = m3DStatic.FindObject(toast, body.ToString());
			if (bodyObject != null)
				bodyObject.SetActive(body == type);
		}

		string message = app.language != null ? app.language.GetLanguageItem(id) : id;
		if (!string.IsNullOrEmpty(extraText))
			message += " " + extraText;
		UnityEngine.UI.Text text = toast.GetComponentInChildren<UnityEngine.UI.Text>(true);
		if (text != null)
			text.text = message;
		RenderSharp.Debug.Log("Toast: " + message);

		CanvasGroup group = toast.GetComponent<CanvasGroup>();
		if (group == null)
			group = toast.AddComponent<CanvasGroup>();
		group.alpha = 0f;
		GalvoDexAppAnimation animation = m3DStatic.CreateAnimationObject("toastAnim");
		animation.FadeWithWaitCaller(toast, FADE_TIME, 1f, FADE_TIME + seconds, true);
	}

	/// <summary>
	/// Ends a toast: it is destroyed at once, shown or not.
	/// </summary>
	public static void ToastFinished(GameObject toast)
	{
		if (toast != null)
			Object.Destroy(toast);
	}
}
