/*
 * Builds a JSON-like text log of a Unity project session. UnityLogDataStruct writes its own fields
 * as key:value lines, then nests a "cameras" block and an "externalComponents" block, filling them
 * by calling GetLogString on each CameraLogStruct and ComponentLogStruct with depth + 2. Every
 * GetLogString turns depth into that many tab characters and collects ProjectLogStringLineData
 * pairs in output order. It then writes the pairs one per line, using GetKey and GetValue for the
 * text. Nested entries end without a newline; the caller adds the comma and newline between them.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// One external component's log entry, written as a named block inside the "externalComponents"
/// block.
/// </summary>
[Serializable]
public class ComponentLogStruct
{
	/// <summary>
	/// HideInInspector only hides the field in the Unity Inspector; Unity still serializes it.
	/// </summary>
	[HideInInspector]
	public string name;
	public string componentName;
	/// <summary>
	/// The four flags are always written, in the order they are appended below.
	/// </summary>
	public bool assetComponent;
	public bool windowComponent;
	public bool mainTemplateComponent;
	public bool miscComponent;
	public string version;
	public int fileSize;
	public string md5;
	public string scriptPath;

	public ComponentLogStruct()
	{
		// version is always written, so starting it empty keeps an unset version from reaching
		// GetValue as null.
		version = string.Empty;
		md5 = string.Empty;
	}

	/// <summary>
	/// With depth 2 the name line gets two tabs and each pair gets three. The result has no
	/// trailing newline.
	/// </summary>
	public virtual string GetLogString(int depth)
	{
		string indent;
		int i;
		ProjectLogStringLineData[] pairs;
		int i2;
		string result;

		indent = string.Empty;
		i = 0;
		// A depth of zero or less leaves the indent empty.
		while (i < depth)
		{
			indent = indent + "\t";
			i = i + 1;
		}
		pairs = new ProjectLogStringLineData[] { };
		// AddArrays returns a new, longer array on each call, so the order of these calls is the
		// order of the lines in the output.
		pairs = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), pairs, new ProjectLogStringLineData[] { new ProjectLogStringLineData("assetComponent", assetComponent) });
		pairs = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), pairs, new ProjectLogStringLineData[] { new ProjectLogStringLineData("windowComponent", windowComponent) });
		pairs = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), pairs, new ProjectLogStringLineData[] { new ProjectLogStringLineData("mainTemplateComponent", mainTemplateComponent) });
		pairs = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), pairs, new ProjectLogStringLineData[] { new ProjectLogStringLineData("miscComponent", miscComponent) });
		pairs = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), pairs, new ProjectLogStringLineData[] { new ProjectLogStringLineData("version", version) });
		// fileSize is written only together with a non-empty scriptPath. Backslashes become
		// forward slashes.
		if (!string.IsNullOrEmpty(scriptPath))
		{
			pairs = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), pairs, new ProjectLogStringLineData[] { new ProjectLogStringLineData("scriptPath", scriptPath.Replace("\\", "/")) });
			pairs = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), pairs, new ProjectLogStringLineData[] { new ProjectLogStringLineData("fileSize", fileSize) });
		}
		result = string.Empty;
		// A component with an empty componentName writes nothing, and the caller still adds its
		// separator and newline. A null componentName is not equal to string.Empty, so it is
		// written.
		if (componentName != string.Empty)
		{
			// With componentName "Foo" and depth 1, this writes a tab, "Foo":{ and a newline.
			result = result + (indent + "\"" + componentName + "\":{" + "\n");
			i2 = 0;
			while (i2 < pairs.Length)
			{
				result = result + (indent + "\t" + pairs[i2].GetKey() + ":" + pairs[i2].GetValue());
				// Separators go between items only: the last pair gets no comma.
				if (i2 < pairs.Length - 1)
				{
					result = result + ",";
				}
				result = result + "\n";
				i2 = i2 + 1;
			}
			// The closing brace gets no newline and no comma, because the caller writes both.
			result = result + (indent + "}");
		}
		return result;
	}
}

/// <summary>
/// One camera's log entry inside the "cameras" block. Unlike ComponentLogStruct, it is written even
/// when its name is empty.
/// </summary>
[Serializable]
public class CameraLogStruct
{
	public string cameraName;
	public string cameraType;
	public bool animated;

	public CameraLogStruct()
	{
	}

	public virtual string GetLogString(int depth)
	{
		string indent;
		int i;
		ProjectLogStringLineData[] pairs;
		int i2;
		string result;

		indent = string.Empty;
		i = 0;
		while (i < depth)
		{
			indent = indent + "\t";
			i = i + 1;
		}
		pairs = new ProjectLogStringLineData[] { };
		pairs = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), pairs, new ProjectLogStringLineData[] { new ProjectLogStringLineData("cameraType", cameraType) });
		pairs = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), pairs, new ProjectLogStringLineData[] { new ProjectLogStringLineData("animated", animated) });
		result = string.Empty;
		// C# concatenation treats a null cameraName as empty, so the key is written as "":{ rather
		// than throwing.
		result = result + (indent + "\"" + cameraName + "\":{" + "\n");
		i2 = 0;
		while (i2 < pairs.Length)
		{
			result = result + (indent + "\t" + pairs[i2].GetKey() + ":" + pairs[i2].GetValue());
			if (i2 < pairs.Length - 1)
			{
				result = result + ",";
			}
			result = result + "\n";
			i2 = i2 + 1;
		}
		result = result + (indent + "}");
		return result;
	}
}

/// <summary>
/// The top-level session record. Only its GetLogString puts an outer brace pair around the output.
/// </summary>
[Serializable]
public class UnityLogDataStruct
{
	public string userName;
	public string machineName;
	public string sceneName;
	public string projectName;
	public string version;
	public string velletiaVersion;
	public ComponentLogStruct[] externalComponents;
	public string[] dragAndDropObjects;
	public int text2D;
	public int text3D;
	public int sound;
	public int externalAudio;
	public int externalMusic;
	public CameraLogStruct[] cameras;
	public string[] thumbnails;

	public UnityLogDataStruct()
	{
		// The arrays start empty rather than null, so the loops over cameras and
		// externalComponents run zero times instead of throwing on Length.
		externalComponents = new ComponentLogStruct[] { };
		dragAndDropObjects = new string[] { };
		cameras = new CameraLogStruct[] { };
		thumbnails = new string[] { };
		return;
	}

	/// <summary>
	/// With depth 0, the outer braces have no indent and the pairs get one tab. Camera and
	/// component entries get depth 2, which gives two tabs for their names and three for their
	/// pairs.
	/// </summary>
	public virtual string GetLogString(int depth)
	{
		string indent;
		int i;
		string innerIndent;
		string result;
		ProjectLogStringLineData[] pairs;
		int i2;

		indent = string.Empty;
		innerIndent = string.Empty;
		i = 0;
		while (i < depth)
		{
			indent = indent + "\t";
			i = i + 1;
		}
		// innerIndent is one level deeper than the braces. It indents the pairs and the "cameras"
		// and "externalComponents" lines.
		innerIndent = indent + "\t";
		result = string.Empty;
		pairs = new ProjectLogStringLineData[] { };
		pairs = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), pairs, new ProjectLogStringLineData[] { new ProjectLogStringLineData("sceneName", sceneName) });
		pairs = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), pairs, new ProjectLogStringLineData[] { new ProjectLogStringLineData("projectName", projectName) });
		pairs = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), pairs, new ProjectLogStringLineData[] { new ProjectLogStringLineData("version", version) });
		pairs = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), pairs, new ProjectLogStringLineData[] { new ProjectLogStringLineData("velletiaVersion", velletiaVersion) });
		pairs = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), pairs, new ProjectLogStringLineData[] { new ProjectLogStringLineData("text2D", text2D) });
		pairs = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), pairs, new ProjectLogStringLineData[] { new ProjectLogStringLineData("text3D", text3D) });
		pairs = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), pairs, new ProjectLogStringLineData[] { new ProjectLogStringLineData("externalAudio", externalAudio) });
		pairs = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), pairs, new ProjectLogStringLineData[] { new ProjectLogStringLineData("externalMusic", externalMusic) });
		// The whole array is handed over as the value; how it is turned into text is up to
		// GetValue.
		pairs = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), pairs, new ProjectLogStringLineData[] { new ProjectLogStringLineData("thumbnails", thumbnails) });
		pairs = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), pairs, new ProjectLogStringLineData[] { new ProjectLogStringLineData("dragAndDropObjects", dragAndDropObjects) });
		result = result + (indent + "{" + "\n");
		i2 = 0;
		while (i2 < pairs.Length)
		{
			result = result + (innerIndent + pairs[i2].GetKey() + ":" + pairs[i2].GetValue());
			// Unlike the nested blocks, the newline here is added only between pairs, so the comma
			// and newline written after the loop end the last pair.
			if (i2 < pairs.Length - 1)
			{
				result = result + ",";
				result = result + "\n";
			}
			i2 = i2 + 1;
		}
		// Ten pairs are always appended above, so this comma always follows a real pair.
		result = result + ("," + "\n");
		result = result + (innerIndent + "\"cameras\":{" + "\n");
		i2 = 0;
		while (i2 < cameras.Length)
		{
			// depth + 2 places each camera one level inside the "cameras" line, which sits at
			// depth + 1.
			result = result + cameras[i2].GetLogString(depth + 2);
			if (i2 < cameras.Length - 1)
			{
				result = result + ",";
			}
			// Every camera, the last included, is followed by a newline, so the closing brace
			// starts on its own line. With no cameras, the block is just the opening line followed
			// by innerIndent and }.
			result = result + "\n";
			i2 = i2 + 1;
		}
		// The "cameras" block has no trailing newline of its own; the comma and newline written
		// next complete it.
		result = result + (innerIndent + "}");
		result = result + ("," + "\n");
		result = result + (innerIndent + "\"externalComponents\":{" + "\n");
		i2 = 0;
		while (i2 < externalComponents.Length)
		{
			// Component entries follow the same comma and newline pattern as the cameras.
			result = result + externalComponents[i2].GetLogString(depth + 2);
			if (i2 < externalComponents.Length - 1)
			{
				result = result + ",";
			}
			result = result + "\n";
			i2 = i2 + 1;
		}
		// Unlike the cameras block, this closing brace carries its own newline and no comma,
		// because it is the last member.
		result = result + (innerIndent + "}" + "\n");
		// The whole result ends with a newline after the outer closing brace.
		result = result + (indent + "}" + "\n");
		return result;
	}
}
