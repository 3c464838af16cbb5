/*
 * Captures Unity log messages into a static list shared by every kLog instance and renders them as
 * text. RegisterLogCallback hooks HandleLog into the application log callback. Each message
 * becomes a LogStruct stamped with local time, is appended to the list, and is reported to the
 * event service. Awake and Clear empty the shared list. GetString joins the entries whose type
 * passes a filter.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class LogStruct
{
	public string logString;
	public string stackTrace;
	public LogType type;
	public DateTime time;

	public LogStruct()
	{
		type = LogType.Log;
		return;
	}

	public virtual string ToString(bool withStackTrace)
	{
		string str;
		str = "";
		str = logString;
		// The stack trace is added on its own line only when requested and when it holds more than
		// whitespace.
		if (withStackTrace && stackTrace.Trim() != string.Empty)
		{
			str = str + ("\n" + stackTrace);
		}
		return str;
	}
}

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Log/Log")]
public class kLog : kAsset
{
	[NonSerialized]
	public static UnityScript.Lang.Array log = new UnityScript.Lang.Array();

	public kLog()
	{
	}

	public override void Awake()
	{
		log.Clear();
		return;
	}

	public override void Clear()
	{
		log.Clear();
		return;
	}

	public override void RegisterLogCallback()
	{
		Application.RegisterLogCallback(new Application.LogCallback(HandleLog));
		return;
	}

	public override string GetString(bool withStackTrace)
	{
		// The default filter lists all five LogType values, so every entry is included.
		return GetString(new LogType[] { LogType.Log, LogType.Warning, LogType.Error, LogType.Exception, LogType.Assert }, withStackTrace);
	}

	public override string GetString(LogType[] filter, bool withStackTrace)
	{
		string str;
		int i;
		LogStruct logStruct;
		str = string.Empty;
		i = 0;
		while (i < log.Count)
		{
			logStruct = log[i] as LogStruct;
			// op_Member tests whether the entry's type occurs anywhere in the filter array.
			if (RuntimeServices.op_Member(logStruct.type, filter))
			{
				// Every included entry is followed by a newline, so a non-empty result always ends
				// with "\n".
				str = str + (logStruct.ToString(withStackTrace) + "\n");
			}
			i = i + 1;
		}
		return str;
	}

	private void HandleLog(string logString, string stackTrace, LogType type)
	{
		LogStruct logStruct;
		logStruct = new LogStruct();
		logStruct.logString = logString;
		logStruct.stackTrace = stackTrace;
		logStruct.time = DateTime.Now;
		logStruct.type = type;
		log.Add(logStruct);
		// Listeners get the text without the stack trace; the trace is passed separately.
		kService.events.DoLogChanged(logStruct.ToString(false), stackTrace);
		return;
	}

	public override void Main()
	{
		return;
	}
}
