using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ComponentLogStruct
{
	[HideInInspector]
	public string name;
	public string componentName;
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
		version = string.Empty;
		md5 = string.Empty;
	}

	public virtual string GetLogString(int depth)
	{
		string str;
		int i;
		ProjectLogStringLineData[] str2;
		int i2;
		string str3;

		str = string.Empty;
		i = 0;
		while (i < depth)
		{
			str = str + "\t";
			i = i + 1;
		}
		str2 = new ProjectLogStringLineData[] { };
		str2 = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), str2, new ProjectLogStringLineData[] { new ProjectLogStringLineData("assetComponent", assetComponent) });
		str2 = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), str2, new ProjectLogStringLineData[] { new ProjectLogStringLineData("windowComponent", windowComponent) });
		str2 = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), str2, new ProjectLogStringLineData[] { new ProjectLogStringLineData("mainTemplateComponent", mainTemplateComponent) });
		str2 = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), str2, new ProjectLogStringLineData[] { new ProjectLogStringLineData("miscComponent", miscComponent) });
		str2 = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), str2, new ProjectLogStringLineData[] { new ProjectLogStringLineData("version", version) });
		// fileSize is written only together with a non-empty scriptPath. Backslashes become
		// forward slashes.
		if (!string.IsNullOrEmpty(scriptPath))
		{
			str2 = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), str2, new ProjectLogStringLineData[] { new ProjectLogStringLineData("scriptPath", scriptPath.Replace("\\", "/")) });
			str2 = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), str2, new ProjectLogStringLineData[] { new ProjectLogStringLineData("fileSize", fileSize) });
		}
		str3 = string.Empty;
		// A component with an empty componentName writes nothing, and the caller still adds its
		// separator and newline. A null componentName is not equal to string.Empty, so it is
		// written.
		if (componentName != string.Empty)
		{
			str3 = str3 + (str + "\"" + componentName + "\":{" + "\n");
			i2 = 0;
			while (i2 < str2.Length)
			{
				str3 = str3 + (str + "\t" + str2[i2].GetKey() + ":" + str2[i2].GetValue());
				// Separators go between items only: the last pair gets no comma.
				if (i2 < str2.Length - 1)
				{
					str3 = str3 + ",";
				}
				str3 = str3 + "\n";
				i2 = i2 + 1;
			}
			str3 = str3 + (str + "}");
		}
		return str3;
	}
}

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
		string str;
		int i;
		ProjectLogStringLineData[] str2;
		int i2;
		string str3;

		str = string.Empty;
		i = 0;
		while (i < depth)
		{
			str = str + "\t";
			i = i + 1;
		}
		str2 = new ProjectLogStringLineData[] { };
		str2 = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), str2, new ProjectLogStringLineData[] { new ProjectLogStringLineData("cameraType", cameraType) });
		str2 = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), str2, new ProjectLogStringLineData[] { new ProjectLogStringLineData("animated", animated) });
		str3 = string.Empty;
		str3 = str3 + (str + "\"" + cameraName + "\":{" + "\n");
		i2 = 0;
		while (i2 < str2.Length)
		{
			str3 = str3 + (str + "\t" + str2[i2].GetKey() + ":" + str2[i2].GetValue());
			if (i2 < str2.Length - 1)
			{
				str3 = str3 + ",";
			}
			str3 = str3 + "\n";
			i2 = i2 + 1;
		}
		str3 = str3 + (str + "}");
		return str3;
	}
}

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
		externalComponents = new ComponentLogStruct[] { };
		dragAndDropObjects = new string[] { };
		cameras = new CameraLogStruct[] { };
		thumbnails = new string[] { };
		return;
	}

	public virtual string GetLogString(int depth)
	{
		string str;
		int i;
		string str2;
		string str3;
		ProjectLogStringLineData[] array;
		int i2;

		str = string.Empty;
		str2 = string.Empty;
		i = 0;
		while (i < depth)
		{
			str = str + "\t";
			i = i + 1;
		}
		str2 = str + "\t";
		str3 = string.Empty;
		array = new ProjectLogStringLineData[] { };
		array = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), array, new ProjectLogStringLineData[] { new ProjectLogStringLineData("sceneName", sceneName) });
		array = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), array, new ProjectLogStringLineData[] { new ProjectLogStringLineData("projectName", projectName) });
		array = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), array, new ProjectLogStringLineData[] { new ProjectLogStringLineData("version", version) });
		array = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), array, new ProjectLogStringLineData[] { new ProjectLogStringLineData("velletiaVersion", velletiaVersion) });
		array = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), array, new ProjectLogStringLineData[] { new ProjectLogStringLineData("text2D", text2D) });
		array = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), array, new ProjectLogStringLineData[] { new ProjectLogStringLineData("text3D", text3D) });
		array = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), array, new ProjectLogStringLineData[] { new ProjectLogStringLineData("externalAudio", externalAudio) });
		array = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), array, new ProjectLogStringLineData[] { new ProjectLogStringLineData("externalMusic", externalMusic) });
		array = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), array, new ProjectLogStringLineData[] { new ProjectLogStringLineData("thumbnails", thumbnails) });
		array = (ProjectLogStringLineData[])RuntimeServices.AddArrays(typeof(ProjectLogStringLineData), array, new ProjectLogStringLineData[] { new ProjectLogStringLineData("dragAndDropObjects", dragAndDropObjects) });
		str3 = str3 + (str + "{" + "\n");
		i2 = 0;
		while (i2 < array.Length)
		{
			str3 = str3 + (str2 + array[i2].GetKey() + ":" + array[i2].GetValue());
			// Unlike the nested blocks, the newline here is added only between pairs, so the comma
			// and newline written after the loop end the last pair.
			if (i2 < array.Length - 1)
			{
				str3 = str3 + ",";
				str3 = str3 + "\n";
			}
			i2 = i2 + 1;
		}
		str3 = str3 + ("," + "\n");
		str3 = str3 + (str2 + "\"cameras\":{" + "\n");
		i2 = 0;
		while (i2 < cameras.Length)
		{
			str3 = str3 + cameras[i2].GetLogString(depth + 2);
			if (i2 < cameras.Length - 1)
			{
				str3 = str3 + ",";
			}
			str3 = str3 + "\n";
			i2 = i2 + 1;
		}
		// The "cameras" block has no trailing newline of its own; the comma and newline written
		// next complete it.
		str3 = str3 + (str2 + "}");
		str3 = str3 + ("," + "\n");
		str3 = str3 + (str2 + "\"externalComponents\":{" + "\n");
		i2 = 0;
		while (i2 < externalComponents.Length)
		{
			str3 = str3 + externalComponents[i2].GetLogString(depth + 2);
			if (i2 < externalComponents.Length - 1)
			{
				str3 = str3 + ",";
			}
			str3 = str3 + "\n";
			i2 = i2 + 1;
		}
		str3 = str3 + (str2 + "}" + "\n");
		str3 = str3 + (str + "}" + "\n");
		return str3;
	}
}
