/*
 * Captures and restores scene state for three parts: button, event GUI and camera control. Each
 * part is a component on a child object that UpdateReferences creates on demand. Inspector toggles
 * read in Update trigger capture (SetState), restore (ApplyState), JSON export (GetJson) and
 * import (SetJson), and each toggle is cleared after one run. ApplyState only queues the three
 * parts, and Update then applies one part per frame while the camera manager reports no
 * transition. SerializableSceneStateContainer keeps such texts keyed by id.
 */
using System;
using LitJson;
using Boo.Lang;
using UnityEngine;


[Serializable]
public class SceneStateManager : MonoBehaviour
{
	public bool getJson = false;
	
	[TextAreaAttribute(20, 30)]
	public string json = string.Empty;
	
	public bool setJson;
	public JsonData jsonData = null;
	
	public bool setState = false;
	public bool applyState = false;
	
	public SceneStateButton buttonState = null;
	public SceneStateEventGUI eventGUIState = null;
	public SceneStateCameraControl cameraControlState = null;
	
	private SceneStateBase[] stateQueue = new SceneStateBase[0];
	private int stateQueueIndex = -1;
	private int lastStateQueueIndex = -1;
	
	public virtual void Start()
	{
		
	}
	
	public virtual void Update()
	{
		if (setState)
		{
			SetState();
			setState = false;	
		}
		
		if (applyState)
		{
			ApplyState();
			applyState = false;	
		}
		
		// lastStateQueueIndex stays -1, so this branch runs whenever a queue is in progress (index
		// 0 or more) and is skipped when idle.
		if (stateQueueIndex != lastStateQueueIndex)
		{
			if (stateQueueIndex < stateQueue.Length)
			{
				// While a camera transition is running, the same part is retried on the next
				// frame.
				if (k.cameraManager.GetCurrentTransition() == null)
				{
					stateQueue[stateQueueIndex].ApplyState();
					stateQueueIndex ++;
				}
			}
			else
			{
				stateQueueIndex = -1;
				lastStateQueueIndex = -1;
			}
		}
		
		if (getJson)
		{
			// GetJson returns only the "sceneState" member, so braces are added here to make a
			// full object. This replaces the unwrapped text that GetJson stored in json.
			json = "{\n" + GetJson() + "\n}";
			getJson = false;	
		}
		
		if (setJson)
		{
			SetJson(json);
			setJson = false;	
		}
	}
	
	public virtual void OnReady()
	{
		// Restores only when the camera part exists, and loads the stored json first, if any, so
		// ApplyState uses it.
		if (cameraControlState != null)
		{
			if (json != string.Empty)
				SetJson(json);
				
			ApplyState();	
		}
	}
	
	public virtual void Reset ()
	{
		if (eventGUIState != null)
			eventGUIState.Reset();
		
		if (cameraControlState != null)
			cameraControlState.Reset();
		
		if (buttonState != null)
			buttonState.Reset();
	}
	
	
	public virtual void UpdateReferences()
	{
		if (eventGUIState == null)
		{
			var go = new GameObject("eventGUIState");
			go.transform.parent = transform;
			eventGUIState = go.AddComponent(typeof(SceneStateEventGUI)) as SceneStateEventGUI;
		
		}
		
		if (cameraControlState == null)
		{
			var go = new GameObject("cameraControlState");
			go.transform.parent = transform;
			cameraControlState = go.AddComponent(typeof(SceneStateCameraControl)) as SceneStateCameraControl;
		}	
		
		if (buttonState == null)
		{
			var go = new GameObject("buttonState");
			go.transform.parent = transform;
			buttonState = go.AddComponent(typeof(SceneStateButton)) as SceneStateButton;	
		}
		
	}
	
	public virtual void SetState ()
	{
		UpdateReferences();
		
				
		eventGUIState.SetState();
		cameraControlState.SetState();
		buttonState.SetState();
	}
	
	public virtual void ApplyState ()
	{
		UpdateReferences();
		
		stateQueue = new SceneStateBase[0];
		stateQueue = AppendToArray <SceneStateBase> (stateQueue, buttonState);//buttonState must be first
		stateQueue = AppendToArray <SceneStateBase> (stateQueue, eventGUIState);
		stateQueue = AppendToArray <SceneStateBase> (stateQueue, cameraControlState);
		
		stateQueueIndex = 0;
	}
	
	public virtual void SetJson (string _json)
	{
		json = _json;
		SetJson(JsonMapper.ToObject(kJson.CleanJsonDataString(json)));	
	}
	
	public virtual void SetJson (JsonData _jsonData)
	{
		jsonData = _jsonData;
		UpdateReferences();
		
		// Input without "sceneState", or without a part's key, leaves that part's current state
		// untouched.
		if (kJson.JsonContainsKey(jsonData, "sceneState"))
		{
			if (kJson.JsonContainsKey(jsonData["sceneState"], "buttonState"))
				buttonState.SetJson(jsonData["sceneState"]["buttonState"]);
		
			if (kJson.JsonContainsKey(jsonData["sceneState"], "eventGUIState"))
				eventGUIState.SetJson(jsonData["sceneState"]["eventGUIState"]);
		
			if (kJson.JsonContainsKey(jsonData["sceneState"], "cameraControlState"))
				cameraControlState.SetJson(jsonData["sceneState"]["cameraControlState"]);
		}
	}
	
	public virtual string GetJson ()
	{
		string line = string.Empty;
		
		UpdateReferences();
				
		// Parts are joined with commas, for example "sceneState" : { <button> , <eventGUI> ,
		// <camera> }, in the same order as the restore queue.
		line += "\"sceneState\" : {" + "\n";
		
		line += buttonState.GetJson();
		
		line += "\t\t" + "," + "\n";
		
		line += eventGUIState.GetJson();
		
		line += "\t\t" + "," + "\n";
		
		line += cameraControlState.GetJson();
		
		line += "}" + "\n";
		
		json = line;
		return json;
	}
	
	public virtual string GetJsonContent ()
	{
		// Unlike GetJson, this method neither calls UpdateReferences nor adds the "sceneState"
		// wrapper, so all three references must already exist.
		string line = string.Empty;
				
		line += buttonState.GetJson();
		
		line += "\t\t" + "," + "\n";
		
		line += eventGUIState.GetJson();
		
		line += "\t\t" + "," + "\n";
		
		line += cameraControlState.GetJson();
		
		// Removes every space, newline and tab, including any inside string values, to give a
		// compact one-line form.
		line = line.Replace(" ", string.Empty).Replace("\n", string.Empty).Replace("\t", string.Empty);
		
		return line;
	}
	
	private static T[] AppendToArray<T> (T[] array, T item)
	{
		T[] result = new T[array.Length + 1];
		Array.Copy(array, result, array.Length);
		result[array.Length] = item;
		return result;
	}
}

[Serializable]
public class SerializableSceneStateContainerData 
{
	public string id = string.Empty;
	public string text = string.Empty;
	
	public SerializableSceneStateContainerData (string id, string text)
	{
		this.id = id;
		this.text = text;
	}
}

[Serializable]
public class SerializableSceneStateContainer : ScriptableObject
{
	public SerializableSceneStateContainerData[] data = new SerializableSceneStateContainerData[0];
	public virtual void AddData (string id, string text)
	{
		bool contains = false;
		for (int i=0; i<data.Length; i++)
		{
			// The loop does not stop at the first match, so every entry with this id gets the new
			// text. A new entry is appended only when nothing matched.
			if (data[i].id == id)	
			{
				contains = true;
				data[i].text = text;
			}
		}
		
		if (!contains)
		{
			data = AppendToArray <SerializableSceneStateContainerData> (data, new SerializableSceneStateContainerData (id, text));	
		}
	}
	
	public virtual string GetData (string id)
	{
		for (int i=0; i<data.Length; i++)
		{
			if (data[i].id == id)	
				return data[i].text;
		}
		
		return string.Empty;
	}
	
	private static T[] AppendToArray<T> (T[] array, T item)
	{
		T[] result = new T[array.Length + 1];
		Array.Copy(array, result, array.Length);
		result[array.Length] = item;
		return result;
	}
}
