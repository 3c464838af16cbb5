/*
 * Developer helpers: fetches testUrl and logs the response text and error, and switches the active
 * server either to the one GetServer returns for "eu" or by stepping through app.server.servers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

using Debug = RenderSharp.Debug;

[System.Serializable]
public class GalvoDexAppDev : UnityEngine.MonoBehaviour
{
	public bool isDevModeEnabled;
	[UnityEngine.Space(10)]
	public string testUrl = string.Empty;
	
	public virtual void Test ()
	{
		StartCoroutine_Auto (DoTest ());
	}
	
	IEnumerator DoTest ()
	{
		var www = new UnityEngine.WWW (testUrl);
		yield return www;
		Debug.Log(www.text);
		Debug.Log(www.error);
	}
	
	/// <summary>
	/// Finds the active server's index and steps by modifier, wrapping at both ends. With 3
	/// servers, index 2 and +1 go to servers[0], index 0 and -1 go to servers[2], and index 1 and
	/// -1 go to servers[0]; if no entry matches, nothing changes.
	/// </summary>
	public virtual void ChangeServer (int modifier)
	{
		var i = 0;
		for(i = 0; i < app.server.servers.Length; i++)
		{
			if(app.server.servers[i] == app.server.GetActiveServer())
			{
				if(i+1 > app.server.servers.Length -1 && modifier > 0)
				{
					app.server.SetActiveServer(app.server.servers[0]);
					i = 0;
					break;
				}
				else if(i-1 < 0 && modifier < 0)
				{
					app.server.SetActiveServer(app.server.servers[app.server.servers.Length-1]);
					i = app.server.servers.Length-1;
					break;
				}
				else
				{
					app.server.SetActiveServer(app.server.servers[i+modifier]);
					break;
				}
			}
		}
	}
	
	public virtual void ChangeServerToEu ()
	{
		app.server.SetActiveServer(app.server.GetServer("eu"));
	}
}
