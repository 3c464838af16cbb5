/*
 * Builds an argument list of the full bundle URL, its last non-empty path segment and an empty
 * string, and hands it to LoadBundle. For example, "a/b/c/" yields "c".
 */
using UnityEngine;
using System;
using System.Collections;
[System.Serializable]
public class BundleUrlOpener : MonoBehaviour {
	public string bundleUrl					= string.Empty;
	
	public virtual void Awake () {
	}
	
	public virtual void Start () {
	}
	
	public virtual void Update () {
	}
	
	
	public virtual void OpenBundleUrl () {
		ArrayList urlQuery					= new ArrayList();
		
		urlQuery.Add(bundleUrl);
		
		var urlQueryMax						= bundleUrl.Split(new char[]{"/"[0]});
		// Scans backwards so trailing slashes are skipped; if no segment has text, only the URL
		// and the empty string are sent.
		for (int i = urlQueryMax.Length - 1; i >= 0; i--) {
			if (!kUtils.StringEmpty(urlQueryMax[i])) {
				urlQuery.Add(urlQueryMax[i]);
				break;
			}
		}
		
		urlQuery.Add(string.Empty);
		
		RenderPlayer.renderPlayer.LoadBundle(urlQuery.ToArray());
	}
}
