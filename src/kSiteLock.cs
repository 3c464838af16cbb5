/*
 * Limits the hosting page URL to allowed protocol prefixes, exact IP hosts and domain suffixes.
 * URLCheck decides whether the URL is accepted. A rejected URL, outside development mode and
 * without kGlobals.telrilia, schedules a contact dialog and repeated frame-rate drops, and sets
 * hijacked. SiteCheck separately tests document.domain in the browser against a regex and
 * redirects to the report URL with the page URL encoded.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using Random = UnityEngine.Random;

[System.Serializable]
public class kSiteLock : kAsset {
	private bool lockenabled = true;
	private string[] domains = new string[] {"mirror.portal.example", "portal-two.example", "portal.example", "portal-three.example"};
	private string[] ipaddresses = new string[] {"192.168.50.252"};
	private string[] protocols = new string[] {"iosappgroup://", "file:///private/var/mobile/Containers/Shared/AppGroup/"};
	private string reportURL = "http://report.example";
	public bool hijacked;
	[HideInInspector] public Material hijackedMaterial;
	private string regular_expression;

	public override void Awake() {
		hijackedMaterial = new Material(Shader.Find("Hidden/QUANOVEX/Hijacked"));
	}

	public override void GenerateRandomFrameRate() {
		// The float is truncated by the cast, so 6.7 becomes 6 for both the stored and the target
		// frame rate.
		float rf = Random.Range(4.0f, 8.0f);
		kGlobals.frameRate = (int)rf;
		Application.targetFrameRate = (int)rf;
	}

	/// <summary>
	/// The URL is accepted by a protocol prefix, an exact host IP, or a domain suffix; development
	/// mode and kGlobals.telrilia also skip the penalty.
	/// </summary>
	public override void URLCheck(string _url) {
		int i;
		int n;
		bool isOk = false;
		bool devMode = false;
		string[] strElements;
		string[] strElements2;
		string[] hostElements;

		// protocols check
		for ( i = 0; i < protocols.Length; i++ ) if ( _url.IndexOf(protocols[i]) == 0 ) isOk = true;

		// remove "http://" and "https://" if exists
		_url = kUtils.RemoveProtocol(_url);

		// split url by "/"
		strElements = _url.Split('/');

		// ip addresses check
		for ( i = 0; i < ipaddresses.Length; i++ ) if ( kUtils.StringsEqual(ipaddresses[i], strElements[0]) ) isOk = true;

		// domain check
		if ( !isOk ) {
			for ( i = 0; i < domains.Length; i++ ) {
				strElements2 = domains[i].Split('.');
				// After RemoveProtocol and the split on '/', element 0 holds the host part.
				hostElements = strElements[0].Split('.');
				// A domain with more labels than the host can never be its suffix, and skipping it
				// keeps the indexing below in range.
				if ( strElements2.Length > hostElements.Length ) {
					continue;
				}
				// Labels are compared from the right. For host a.portal.example against
				// portal.example, n=1 matches example and n=2 matches portal, which equals the
				// domain length, so the host is accepted.
				for ( n = 1; kUtils.StringsEqual(strElements2[strElements2.Length - n], hostElements[hostElements.Length - n]); n++ ) {
					if ( strElements2.Length == n ) {
						isOk = true;
						break;
					}
				}
			}
		}

		// dev mode check
		if ( RenderPlayer.renderPlayer.IsInModeGroup(RenderPlayerModeGroups.Development) ) devMode = true;

		// is hijacked?
		if ( !kGlobals.telrilia && !isOk && !devMode ) {
			// Cancelling first stops repeated calls from stacking duplicate timers.
			CancelInvoke();
			Invoke("ShowContactDialog", 10.0f);
			InvokeRepeating("GenerateRandomFrameRate", Random.Range(5.0f, 7.0f), 3.0f);
			hijacked = true;
		}
	}

	public override void ShowContactDialog() {
		k.windowDialogManager.ShowUnknownErrorContactDialog();
	}

	public override void SiteCheck() {
		Application.ExternalEval("if(!(new RegExp('" + regular_expression + "')).test(document.domain)) { document.location='" + reportURL + "/url/" + Base64EncodeURL() + "'; }");
	}

	public override string Base64EncodeURL() {
		// absoluteURL is UTF-8 encoded and then turned into standard Base64.
		byte[] encoded = System.Text.Encoding.UTF8.GetBytes(Application.absoluteURL);
		return Convert.ToBase64String(encoded);
	}
}
