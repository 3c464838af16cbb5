/*
 * Maps groups of cameras to tool-button settings. When the active camera changes, it pushes the
 * matching settings to the TemplateEventManager found in Awake. The settings come from a small
 * tag-based text: LoadConfig splits it into a tag tree with GetHTMLTagStruct and
 * GetHTMLParameters. GetButtonSettingsData then turns each class tag into an entry, resolving
 * camera tags to scene cameras by name and tool-button tags to a
 * TemplateEventButtonToolbuttonSettings. PrintConfig logs the current entries in the same tag
 * layout the parser reads. OnCameraChanged applies the entries for the new camera and switches
 * text elements on or off from kGlobals.texts.
 */
using UnityEngine;
using System.Collections.Generic;

// DON'T CHANGE CLASS NAME
[ExecuteInEditMode]
public class ButtonSettingsHandler : MonoBehaviour
{
	public ButtonSettingsHandlerData[] data = new ButtonSettingsHandlerData[0];
	public string config;
	/// <summary>
	/// Tag tree produced by the last LoadConfig call, kept next to the data built from it.
	/// </summary>
	public HTMLTagStruct[] htmlStruct = new HTMLTagStruct[0];
	public bool printConfig;
	private TemplateEventManager templateEventManager;
	
	public void Awake()
	{
		// Looked up once here; if no TemplateEventManager exists at that point, SetButton never
		// forwards any settings.
		templateEventManager = (TemplateEventManager)FindObjectOfType(typeof(TemplateEventManager));
	}

	public void Update()
	{
	}

	public string GetBooleanMessage(bool _bool, bool visibility)
	{
		// Visibility flags read SHOW or hide, other flags ON or off, with upper case meaning true;
		// for example (false, true) gives "hide" and (true, false) gives "ON".
		return visibility ? _bool ? "SHOW" : "hide" : _bool ? "ON" : "off";
	}

	public void SetButton()
	{
		// Uses whatever camera k.cameraManager reports as current.
		SetButton(k.cameraManager.GetCurrentCamera());
	}

	public void SetButton(kCameraControl currentCamera)
	{
		int i;
		// Every entry whose camera list contains the camera is applied, one SetToolButtons call
		// each, in array order.
		for (i = 0; i < data.Length; i++)
		{
			if (IsCameraInArray(currentCamera.GetComponent<Camera>(), data[i].cameras))
			{
				if (templateEventManager) templateEventManager.SetToolButtons(data[i].toolButtons);
			}
		}
	}

	public bool IsCameraInArray(Camera cam, Camera[] array)
	{
		int i;
		for (i = 0; i < array.Length; i++)
		{
			if (cam == array[i])
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Unpacks the same three parameters as OnCameraChanged but acts on none of them.
	/// </summary>
	public void OnBeforeCameraChange(object[] @params)
	{
		kCameraControl fromCamera = @params[0] as kCameraControl;
		kCameraControl toCamera = @params[1] as kCameraControl;
		CameraChangeMethod cameraChangeMethod = (CameraChangeMethod)@params[2];
	}

	public void OnCameraChanged(object[] @params)
	{
		kCameraControl fromCamera = @params[0] as kCameraControl;
		kCameraControl toCamera = @params[1] as kCameraControl;
		CameraChangeMethod cameraChangeMethod = (CameraChangeMethod)@params[2];

		SetButton(toCamera);
		// Text is refreshed only when there is a previous camera and either it is not the loader
		// camera or kGlobals.sceneStarted is already true, so leaving the loader camera before the
		// scene starts skips the refresh.
		if (fromCamera != null) if (fromCamera.name != kConstants.LOADER_CAMERA_OBJECT || (fromCamera.name == kConstants.LOADER_CAMERA_OBJECT && kGlobals.sceneStarted)) UpdateTextManager();
	}

	public void UpdateTextManager()
	{
		// All four kinds of text element are switched together from the single global flag.
		if (kGlobals.texts)
		{
			k.textManager.ActivateText2Ds();
			k.textManager.ActivateLines();
			k.textManager.ActivateText3Ds();
			k.textManager.ActivateObjects();
		}
		else
		{
			k.textManager.DeactivateText2Ds();
			k.textManager.DeactivateLines();
			k.textManager.DeactivateText3Ds();
			k.textManager.DeactivateObjects();
		}
	}

	/// <summary>
	/// Rebuilds the configuration as tab-indented text and sends it to the Unity log. An attribute
	/// is written only when its set flag is true, and an element with no set flag is left out, so
	/// unset buttons stay unset when the text is parsed again. Booleans are written as 1 or 0.
	/// </summary>
	public void PrintConfig()
	{
		string returnValue;
		
		string lineBreak = "\n";
		string d1 = "\t";
		string d2 = "\t\t";
		string d3 = "\t\t\t";

		int i, j;
	
		returnValue = "";
		returnValue += "<buttonSettingsHandler>" + lineBreak;
		
		for (i = 0; i < data.Length; i++)
		{
			returnValue += d1 + "<class id=\"" + data[i].id + "\">" + lineBreak;
			returnValue += d2 + "<cameras>" + lineBreak;
			for (j = 0; j < data[i].cameras.Length; j++)
			{
				returnValue += d3 + "<" + data[i].cameras[j].name + " />" + lineBreak;
			}
			returnValue += d2 + "</cameras>" + lineBreak;
			returnValue += d2 + "<toolButtons>" + lineBreak;
			
			// Info is also written when only its id is filled in.
			if (data[i].toolButtons.info.id != string.Empty || data[i].toolButtons.info.setVisibility || data[i].toolButtons.info.setState)
			{
				returnValue += d3 + "<" + "info";
				if (data[i].toolButtons.info.id != string.Empty) returnValue += " id=\"" + data[i].toolButtons.info.id + "\"";
				if (data[i].toolButtons.info.setVisibility) returnValue += " visible=\"" + BooleanToNum(data[i].toolButtons.info.visible) + "\"";
				if (data[i].toolButtons.info.setState) returnValue += " state=\"" + BooleanToNum(data[i].toolButtons.info.state) + "\"";
				returnValue += " />" + lineBreak;
			}
			
			if (data[i].toolButtons.anaglyph.setVisibility || data[i].toolButtons.anaglyph.setState)
			{
				returnValue += d3 + "<" + "anaglyph";
				if (data[i].toolButtons.anaglyph.setVisibility) returnValue += " visible=\"" + BooleanToNum(data[i].toolButtons.anaglyph.visible) + "\"";
				if (data[i].toolButtons.anaglyph.setState) returnValue += " state=\"" + BooleanToNum(data[i].toolButtons.anaglyph.state) + "\"";
				returnValue += " />" + lineBreak;
			}
			
			if (data[i].toolButtons.sound.setVisibility || data[i].toolButtons.sound.setVolume)
			{
				returnValue += d3 + "<" + "sound";
				if (data[i].toolButtons.sound.setVisibility) returnValue += " visible=\"" + BooleanToNum(data[i].toolButtons.sound.visible) + "\"";
				// Volume uses the float's default text form, which GetButtonSettingsToolButtonData
				// reads back with float.Parse.
				if (data[i].toolButtons.sound.setVolume) returnValue += " volume=\"" + data[i].toolButtons.sound.volume + "\"";
				returnValue += " />" + lineBreak;
			}
			
			if (data[i].toolButtons.panning.setVisibility || data[i].toolButtons.panning.setState)
			{
				returnValue += d3 + "<" + "panning";
				if (data[i].toolButtons.panning.setVisibility) returnValue += " visible=\"" + BooleanToNum(data[i].toolButtons.panning.visible) + "\"";
				if (data[i].toolButtons.panning.setState) returnValue += " state=\"" + BooleanToNum(data[i].toolButtons.panning.state) + "\"";
				returnValue += " />" + lineBreak;
			}

			if (data[i].toolButtons.rotating.setVisibility || data[i].toolButtons.rotating.setState)
			{
				returnValue += d3 + "<" + "rotating";
				if (data[i].toolButtons.rotating.setVisibility) returnValue += " visible=\"" + BooleanToNum(data[i].toolButtons.rotating.visible) + "\"";
				if (data[i].toolButtons.rotating.setState) returnValue += " state=\"" + BooleanToNum(data[i].toolButtons.rotating.state) + "\"";
				returnValue += " />" + lineBreak;
			}
			
			if (data[i].toolButtons.rotationGesture.setState)
			{
				returnValue += d3 + "<" + "rotationGesture";
				if (data[i].toolButtons.rotationGesture.setState) returnValue += " state=\"" + BooleanToNum(data[i].toolButtons.rotationGesture.state) + "\"";
				returnValue += " />" + lineBreak;
			}
			
			if (data[i].toolButtons.titles.setVisibility || data[i].toolButtons.titles.setState)
			{
				returnValue += d3 + "<" + "titles";
				if (data[i].toolButtons.titles.setVisibility) returnValue += " visible=\"" + BooleanToNum(data[i].toolButtons.titles.visible) + "\"";
				if (data[i].toolButtons.titles.setState) returnValue += " state=\"" + BooleanToNum(data[i].toolButtons.titles.state) + "\"";
				returnValue += " />" + lineBreak;
			}
			
			if (data[i].toolButtons.textGame.setVisibility)
			{
				returnValue += d3 + "<" + "textGame";
				if (data[i].toolButtons.textGame.setVisibility) returnValue += " visible=\"" + BooleanToNum(data[i].toolButtons.textGame.visible) + "\"";
				returnValue += " />" + lineBreak;
			}
	
			if (data[i].toolButtons.textMode.setVisibility || data[i].toolButtons.textMode.setState)
			{
				returnValue += d3 + "<" + "textMode";
				if (data[i].toolButtons.textMode.setVisibility) returnValue += " visible=\"" + BooleanToNum(data[i].toolButtons.textMode.visible) + "\"";
				// TextMode state is written as the enum name rather than 1 or 0, matching the
				// names parsed in GetButtonSettingsToolButtonData.
				if (data[i].toolButtons.textMode.setState) returnValue += " state=\"" + data[i].toolButtons.textMode.state + "\"";
				returnValue += " />" + lineBreak;
			}
			
			returnValue += d2 + "</toolButtons>" + lineBreak;
			returnValue += d1 + "</class>" + lineBreak;
		}

		returnValue += "</buttonSettingsHandler>" + lineBreak;

		Debug.Log ( returnValue );
	}

	public int BooleanToNum(bool _bool)
	{
		return _bool ? 1 : 0;
	}

	public bool NumToBoolean(int num)
	{
		// Goes through the string overload, so only 1 becomes true; 2 and -1 both give false.
		return NumToBoolean(num + string.Empty);
	}

	public bool NumToBoolean(string num)
	{
		// Only the exact text "1" counts as true; "true" or " 1" give false.
		return num == "1";
	}

	/// <summary>
	/// Parses its argument, not the config field, and replaces both htmlStruct and data.
	/// </summary>
	public void LoadConfig(string config)
	{
		htmlStruct = GetHTMLTagStruct(config);
		data = GetButtonSettingsData(htmlStruct);
	}

	/// <summary>
	/// Takes the first '&lt;' and the first '&gt;' and treats the text between them as one tag. It
	/// then recurses twice: into the text before the matching closing tag for children, and into
	/// the rest of the string for siblings. Text outside tags is dropped. Example: "&lt;a
	/// x=\"1\"&gt;&lt;b /&gt;&lt;/a&gt;&lt;c /&gt;" gives tag a with parameter x=1 and child b,
	/// then sibling c.
	/// </summary>
	public HTMLTagStruct[] GetHTMLTagStruct(string html)
	{
		List<HTMLTagStruct> tags = new List<HTMLTagStruct>();
		int openIndex = html.IndexOf("<");
		if (openIndex > -1)
		{
			HTMLTagStruct tag = new HTMLTagStruct();
			int closeIndex = html.IndexOf(">");
			if (closeIndex > -1)
			{
				string tagContent = html.Substring(openIndex + 1, closeIndex - openIndex - 1);
				string[] chunks = tagContent.Split(' ');
				tag.name = chunks[0];
				tag.parameters = GetHTMLParameters(chunks);
				string rest;
				// Any '/' between the brackets marks the tag as self-closing, so it gets no
				// children and parsing resumes right after its '>'.
				if (tagContent.IndexOf("/") == -1)
				{
					string closingTag = "</" + tag.name + ">";
					// The first occurrence of the closing tag ends the element.
					int closingIndex = html.IndexOf(closingTag);
					string inner = html.Substring(closeIndex + 1, closingIndex - closeIndex - 1);
					tag.children = GetHTMLTagStruct(inner);
					rest = html.Substring(closingIndex + closingTag.Length);
				}
				else rest = html.Substring(closeIndex + 1);
				tags.Add(tag);
				tags.AddRange(GetHTMLTagStruct(rest));
			}
		}
		return tags.ToArray();
	}

	/// <summary>
	/// Expects the tag text split on spaces. Chunks without =" are skipped, such as the tag name or
	/// a trailing '/'. For id="abc" the name is id and the value is abc, cut at the next quote. The
	/// caller's array is trimmed in place.
	/// </summary>
	public HTMLParameterStruct[] GetHTMLParameters(string[] chunks)
	{
		int i;
		List<HTMLParameterStruct> parameters = new List<HTMLParameterStruct>();
		for (i = 0; i < chunks.Length; i++)
		{
			chunks[i] = chunks[i].Trim();
			int separatorIndex = chunks[i].IndexOf("=\"");
			if (separatorIndex > -1)
			{
				HTMLParameterStruct parameter = new HTMLParameterStruct();
				parameter.name = chunks[i].Substring(0, separatorIndex);
				string value = chunks[i].Substring(separatorIndex + 2);
				int quoteIndex = value.IndexOf("\"");
				parameter.value = (quoteIndex > -1) ? value.Substring(0, quoteIndex) : value;
				parameters.Add(parameter);
			}
		}
		return parameters.ToArray();
	}

	/// <summary>
	/// Reads only the first buttonSettingsHandler tag, because the loop breaks after it; children
	/// other than class are ignored.
	/// </summary>
	public ButtonSettingsHandlerData[] GetButtonSettingsData(HTMLTagStruct[] htmlStruct)
	{
		int i, j, c;
		List<ButtonSettingsHandlerData> result = new List<ButtonSettingsHandlerData>();
		for (i = 0; i < htmlStruct.Length; i++)
		{
			if (htmlStruct[i].name != "buttonSettingsHandler") continue;
			for (j = 0; j < htmlStruct[i].children.Length; j++)
			{
				if (htmlStruct[i].children[j].name != "class") continue;
				HTMLTagStruct classTag = htmlStruct[i].children[j];
				ButtonSettingsHandlerData entry = new ButtonSettingsHandlerData();
				entry.id = classTag.GetParameter("id");
				// If several cameras or toolButtons children exist, the last one found is used; if
				// none exists the index stays 0 and the first child is read.
				int camerasIndex = 0;
				int toolButtonsIndex = 0;
				for (c = 0; c < classTag.children.Length; c++)
				{
					if (classTag.children[c].name == "cameras") camerasIndex = c;
					if (classTag.children[c].name == "toolButtons") toolButtonsIndex = c;
				}
				entry.cameras = GetButtonSettingsCameraData(classTag.children[camerasIndex].children);
				entry.toolButtons = GetButtonSettingsToolButtonData(classTag.children[toolButtonsIndex].children);
				result.Add(entry);
			}
			break;
		}
		return result.ToArray();
	}

	/// <summary>
	/// Matches each camera tag by name against the active cameras found by FindObjectsOfType,
	/// taking the first with that name. "?" entries and unmatched names are dropped, so the result
	/// can be shorter than the tag list.
	/// </summary>
	public Camera[] GetButtonSettingsCameraData(HTMLTagStruct[] htmlStruct)
	{
		List<Camera> result = new List<Camera>();
		Camera[] sceneCameras = (Camera[])FindObjectsOfType(typeof(Camera));
		int i, j;
		for (i = 0; i < htmlStruct.Length; i++)
		{
			if (htmlStruct[i].name == "?") continue;
			for (j = 0; j < sceneCameras.Length; j++)
			{
				if (sceneCameras[j].name == htmlStruct[i].name)
				{
					result.Add(sceneCameras[j]);
					break;
				}
			}
		}
		return result.ToArray();
	}

	/// <summary>
	/// Starts from a fresh settings object and sets a field's set flag only when its attribute is
	/// present, so missing attributes leave that setting unset. A repeated tag overwrites values
	/// from an earlier one, and unknown tag names are ignored.
	/// </summary>
	public TemplateEventButtonToolbuttonSettings GetButtonSettingsToolButtonData(HTMLTagStruct[] htmlStruct)
	{
		TemplateEventButtonToolbuttonSettings settings = new TemplateEventButtonToolbuttonSettings();
		int i;
		string id, visible, state, volume;
		for (i = 0; i < htmlStruct.Length; i++)
		{
			id = htmlStruct[i].GetParameter("id");
			visible = htmlStruct[i].GetParameter("visible");
			state = htmlStruct[i].GetParameter("state");
			volume = htmlStruct[i].GetParameter("volume");
			string tagName = htmlStruct[i].name;

			if (tagName == "info")
			{
				if (id != string.Empty) settings.info.id = id;
				if (visible != string.Empty) { settings.info.setVisibility = true; settings.info.visible = NumToBoolean(visible); }
				if (state != string.Empty) { settings.info.setState = true; settings.info.state = NumToBoolean(state); }
			}

			if (tagName == "anaglyph")
			{
				if (visible != string.Empty) { settings.anaglyph.setVisibility = true; settings.anaglyph.visible = NumToBoolean(visible); }
				if (state != string.Empty) { settings.anaglyph.setState = true; settings.anaglyph.state = NumToBoolean(state); }
			}

			if (tagName == "sound")
			{
				if (visible != string.Empty) { settings.sound.setVisibility = true; settings.sound.visible = NumToBoolean(visible); }
				if (volume != string.Empty) { settings.sound.setVolume = true; settings.sound.volume = float.Parse(volume); }
			}

			if (tagName == "panning")
			{
				if (visible != string.Empty) { settings.panning.setVisibility = true; settings.panning.visible = NumToBoolean(visible); }
				if (state != string.Empty) { settings.panning.setState = true; settings.panning.state = NumToBoolean(state); }
			}

			if (tagName == "rotating")
			{
				if (visible != string.Empty) { settings.rotating.setVisibility = true; settings.rotating.visible = NumToBoolean(visible); }
				if (state != string.Empty) { settings.rotating.setState = true; settings.rotating.state = NumToBoolean(state); }
			}

			if (tagName == "rotationGesture" && state != string.Empty)
			{
				settings.rotationGesture.setState = true;
				settings.rotationGesture.state = NumToBoolean(state);
			}

			if (tagName == "titles")
			{
				if (visible != string.Empty) { settings.titles.setVisibility = true; settings.titles.visible = NumToBoolean(visible); }
				if (state != string.Empty) { settings.titles.setState = true; settings.titles.state = NumToBoolean(state); }
			}

			if (tagName == "textGame" && visible != string.Empty)
			{
				settings.textGame.setVisibility = true;
				settings.textGame.visible = NumToBoolean(visible);
			}

			if (tagName == "textMode")
			{
				if (visible != string.Empty) { settings.textMode.setVisibility = true; settings.textMode.visible = NumToBoolean(visible); }
				if (state != string.Empty)
				{
					settings.textMode.setState = true;
					// An unrecognised name still sets setState, leaving the state at the default
					// TextMode.
					TextMode mode = default(TextMode);
					if (state == "Common") mode = TextMode.Common;
					else if (state == "ExtraVisible") mode = TextMode.ExtraVisible;
					else if (state == "ExtraHidden") mode = TextMode.ExtraHidden;
					else if (state == "Game") mode = TextMode.Game;
					settings.textMode.state = mode;
				}
			}
		}
		return settings;
	}
}
