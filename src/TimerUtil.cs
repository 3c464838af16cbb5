/*
 * Times named intervals on Unity's real-time clock with one start mark per string ID in a static
 * map shared by all callers; Start sets or resets a mark, Check reads the elapsed seconds, and End
 * reads the mark and then drops it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class TimerUtil {

	[NonSerialized]
	static Dictionary<string, float> timers = new Dictionary<string, float>();

	public static void Start(string timedID){
		if(timers.ContainsKey(timedID))
			timers[timedID] = Time.realtimeSinceStartup;
		else 
			timers.Add(timedID, Time.realtimeSinceStartup);
	}

	/// <summary>
	/// startTime must be on the realtimeSinceStartup clock, or Check and End return meaningless
	/// differences.
	/// </summary>
	public static void Start(string timedID, float startTime){
		if(timers.ContainsKey(timedID))
			timers[timedID] = startTime;
		else 
			timers.Add(timedID, startTime);
	}

	public static float Check(string timedID){
		if(!timers.ContainsKey(timedID)){
			// An unknown or ended ID reads as zero elapsed, so it cannot be told apart from a
			// timer that has just started.
			return 0;
		} else {
			return Time.realtimeSinceStartup - timers[timedID];
		}
	}

	public static float End(string timedID){
		if(timers.ContainsKey(timedID)){
			var t = Time.realtimeSinceStartup - timers[timedID];
			timers.Remove(timedID);
			return t;
		} else {
			return 0;
		}
	}
}
