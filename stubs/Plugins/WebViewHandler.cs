// Stand-in for the iOS web view plug-in (WebViewHandler): no web view here; it keeps the page it was asked to open.
using UnityEngine;

/// <summary>
/// The web view singleton, made on first use on its own object.
/// </summary>
public class WebViewHandler : MonoBehaviour
{
	private static WebViewHandler instance;

	/// <summary>The address of the page open, null while none is.</summary>
	public string url;

	public static WebViewHandler Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameObject("WebViewHandler").AddComponent<WebViewHandler>();
			}
			return instance;
		}
	}

	/// <summary>
	/// Opens the page (here: records and logs it).
	/// </summary>
	public void openURL(string url)
	{
		this.url = url;
		Debug.Log("WebViewHandler: open " + url);
	}
}
