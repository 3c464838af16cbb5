/*
 * Steps through a list of scene bundle paths downloaded from sceneListURL, loads each one through
 * RenderPlayer and posts pass or fail results to a Slack channel. Update starts a load whenever
 * readyToLoadBundle is set, and LoadNewScene clears that flag and restarts the timer. If
 * runningTime seconds pass first, the entry is reported dead; OnReady reports it alive. Both paths
 * end in CleanUp, which moves to the next entry and, after the last one, stops and flushes the
 * pending report.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class AutoSceneSwitchOpenSceneTest : MonoBehaviour
{
	public string					sceneListURL;
	public float					runningTime = 2;

	private float					tempTime;
	private string[]				bundles;	
	private int						currentBundle;

	private bool					readyToLoadBundle = true;
	private bool					stopSceneSwitch;
	private bool					isSceneListLoaded;

	private int						mergeCount;
	private int						mergeLimit = 10;
	private string					textData = string.Empty;

	public virtual  void Awake()
	{
		StartCoroutine(LoadSceneList());
	}

	public virtual  IEnumerator LoadSceneList()
	{
		WWW www = new WWW(sceneListURL);
		yield return www;
		// There is one entry per line; empty lines are skipped.
		bundles = www.text.Split(new char[] {'\n', '\r'}, StringSplitOptions.RemoveEmptyEntries);
		currentBundle = 0;
		tempTime = Time.time;
		// An empty list stops switching at once, so Update never indexes an empty array.
		stopSceneSwitch = bundles.Length == 0;

		isSceneListLoaded = true;
	}

	public virtual  void Update()
	{
		if(!stopSceneSwitch && isSceneListLoaded)
		{
			if(readyToLoadBundle)
			{
				StartCoroutine(RenderPlayer.renderPlayer.ClearRunningScene());
				// StartCoroutine runs LoadNewScene up to its first yield immediately, so tempTime
				// is reset before the timeout check below runs in the same frame.
				StartCoroutine(LoadNewScene());
			}
			if(Time.time > tempTime + runningTime)
			{
				StartCoroutine(ReportToSlack(bundles[currentBundle], false));
				CleanUp();
			}
		}
	}

	
	public virtual  IEnumerator LoadNewScene()
	{		
		tempTime = Time.time;
		readyToLoadBundle = false;
		yield return Resources.UnloadUnusedAssets();
		
		// Drops the first character of the trimmed entry before joining it to the bundle path. For
		// example, the entry "/levels/a" becomes the bundle path followed by "/levels/a", placed
		// inside the JSON text {"bundleUrl":...}.
		StartCoroutine(RenderPlayer.renderPlayer.LoadBundleFromTelriLia("{\"bundleUrl\":\"" + RenderPlayer.renderPlayer.GetBundlePath() + "/" + bundles[currentBundle].Trim().Substring(1) + "\"}"));
	}

	public virtual  void CleanUp()
	{
		tempTime = Time.time;
		readyToLoadBundle = true;
		currentBundle++;		
		
		// Setting mergeLimit to 0 makes the final ReportToSlack call add no text. Because
		// mergeCount is never below 0, that call then posts whatever text is still batched.
		if(currentBundle > bundles.Length - 1)
		{
			stopSceneSwitch = true;
			
			mergeLimit = 0;
			StartCoroutine(ReportToSlack(string.Empty, false));
		}
	}

	public virtual  void OnReady()
	{
		StartCoroutine(ReportToSlack(bundles[currentBundle], true));
		CleanUp();
	}

	public virtual  IEnumerator SaveScreenshot()
	{
		yield return new WaitForSeconds(2);
		// The file name is the entry without its first character, with slashes turned into
		// underscores, so "/levels/a" gives "levels_a".
		Application.CaptureScreenshot(bundles[currentBundle].Substring(1).Replace("/", "_"));
	}


	public virtual  IEnumerator ReportToSlack(string b, bool r)
	{
		string url = "https://slack.com/api/chat.postMessage";
		WWWForm data = new WWWForm();
		data.AddField("token", "YOUR_SLACK_BOT_TOKEN");
		data.AddField("channel", "autotests");
		data.AddField("as_user", "true");

		// Reports are batched: each one adds a line and increments the count. The text is posted
		// only once mergeCount reaches mergeLimit (10 by default), and the batch is then cleared.
		if(mergeLimit > 0)
		{
			if(r)
				textData += "Good news! Scene at path: " + b + " is Alive! (platform: "+ Application.platform +")\n";
			else
				textData += "!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!\nBAD NEWS! Scene at path: " + b + " is Dead! (platform: "+ Application.platform +")\n!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!\n";
			
			mergeCount++; 
		}

			if(mergeCount >= mergeLimit)
			{
			data.AddField("text", textData);
			
			mergeCount = 0;
			textData = string.Empty;
			
				WWW post = new WWW(url, data);
				yield return post;
			}
	}

	public virtual  void Main()
	{
	}
}
