/*
 * Defines message objects that describe one named event each, in forms fixed once in the
 * constructor. name holds a readable line from PrintFunction, jsonData a JSON member fragment from
 * CreateJson, and for some types parameters holds a flat object array from CreateParameters. The
 * base constructor sets name and jsonData to empty strings. Each subclass constructor stores its
 * own fields first and then overwrites both, because the builders read those fields. A fragment is
 * one tab-indented "Name" : value member ending in a newline, not a whole JSON document.
 */
using System;
using System.Text;
using Boo.Lang.Runtime;
using UnityEngine;

/// <summary>
/// GetJson and GetParameters just return what the subclass constructor filled in. parameters stays
/// null for the web menu, title and full-screen types, which never set it.
/// </summary>
[Serializable]
public class TelriLiaFunctionStruct
{
	public string name;
	public string jsonData;
	public object[] parameters;

	public TelriLiaFunctionStruct()
	{
		name = string.Empty;
		jsonData = string.Empty;
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	/// <summary>
	/// This base version yields null; every override calls it, discards the result and returns its
	/// own text.
	/// </summary>
	public virtual string PrintFunction()
	{
		return null;
	}

	public virtual string GetJson()
	{
		return jsonData;
	}

	public virtual object[] GetParameters()
	{
		return parameters;
	}
}

[Serializable]
public class TelriLiaReadyStruct : TelriLiaFunctionStruct
{
	public TelriLiaReadyStruct()
	{
		name = PrintFunction();
		jsonData = CreateJson();
		parameters = CreateParameters();
	}

	public override string PrintFunction()
	{
		base.PrintFunction();
		return "OnReady";
	}

	/// <summary>
	/// Holds only the event tag, as a string[] returned through the object[] signature.
	/// </summary>
	public virtual object[] CreateParameters()
	{
		return new string[1]{"OnReady"};
	}

	/// <summary>
	/// Produces a tab, "OnReady" in quotes, " : {}" and a newline, a member with an empty object.
	/// The drag, flush and web menu types use the same shape under their own names.
	/// </summary>
	public virtual string CreateJson()
	{
		string functionName = "OnReady";
		string indent = "\t";
		string json = string.Empty;
	    json  = RuntimeServices.op_Addition(json, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(indent, "\""), functionName), "\" : {}"), "\n"));
		return json;
	}
}

/// <summary>
/// The url appears only in name; the JSON member is an empty object.
/// </summary>
[Serializable]
public class TelriLiaExecuteWebMenuStruct : TelriLiaFunctionStruct
{
	public string url;

	public TelriLiaExecuteWebMenuStruct(string _url)
	{
		url = _url;
		name = PrintFunction();
		jsonData = CreateJson();
	}

	public override string PrintFunction()
	{
		base.PrintFunction();
		return RuntimeServices.op_Addition("OnExecuteWebMenu - ", url);
	}

	public virtual string CreateJson()
	{
		string functionName = "OnExecuteWebMenu";
		string indent = "\t";
		string json = string.Empty;
	    json  = RuntimeServices.op_Addition(json, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(indent, "\""), functionName), "\" : {}"), "\n"));
		return json;
	}
}

[Serializable]
public class TelriLiaTitleStruct : TelriLiaFunctionStruct
{
	public string title;

	public TelriLiaTitleStruct(string _title)
	{
		title = _title;
		name = PrintFunction();
		jsonData = CreateJson();
	}

	public override string PrintFunction()
	{
		base.PrintFunction();
		return RuntimeServices.op_Addition("OnSetTitle - ", title);
	}

	/// <summary>
	/// The title is Base64-encoded from its UTF-8 bytes, and Base64 output (letters, digits, +, /
	/// and =) needs no JSON escaping. A title of "Hi" gives the inner line "title" : "SGk=". A null
	/// title makes GetBytes throw.
	/// </summary>
	public virtual string CreateJson()
	{
		string functionName = "OnSetTitle";
		string indent = "\t";
		string innerIndent = "\t\t";
		string json = string.Empty;
	    json  = RuntimeServices.op_Addition(json, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(indent, "\""), functionName), "\" : {"), "\n"));
	    json  = RuntimeServices.op_Addition(json, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(innerIndent, "\"title\" : \""), Convert.ToBase64String(Encoding.UTF8.GetBytes(title))), "\""), "\n"));
	    json  = RuntimeServices.op_Addition(json, RuntimeServices.op_Addition(RuntimeServices.op_Addition(indent, "}"), "\n"));
		return json;
	}
}

[Serializable]
public class TelriLiaFullScreenStruct : TelriLiaFunctionStruct
{
	public bool fullscreen;

	public TelriLiaFullScreenStruct(bool _fullscreen)
	{
		fullscreen = _fullscreen;
		name = PrintFunction();
		jsonData = CreateJson();
	}

	public override string PrintFunction()
	{
		base.PrintFunction();
	    return RuntimeServices.op_Addition("OnFullScreen - ", fullscreen);
	}

	/// <summary>
	/// The flag is written as the quoted string "true" or "false", not as a JSON boolean.
	/// </summary>
	public virtual string CreateJson()
	{
		string functionName = "OnFullScreen";
		string indent = "\t";
		string innerIndent = "\t\t";
		string json = string.Empty;
	    json  = RuntimeServices.op_Addition(json, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(indent, "\""), functionName), "\" : {"), "\n"));
	    json  = RuntimeServices.op_Addition(json, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(innerIndent, "\"fullscreen\" : \""), !fullscreen ? "false" : "true"), "\""), "\n"));
	    json  = RuntimeServices.op_Addition(json, RuntimeServices.op_Addition(RuntimeServices.op_Addition(indent, "}"), "\n"));
		return json;
	}
}

[Serializable]
public class TelriLiaStartDragStruct : TelriLiaFunctionStruct
{
	public TelriLiaStartDragStruct()
	{
		name = PrintFunction();
		jsonData = CreateJson();
		parameters = CreateParameters();
	}

	public override string PrintFunction()
	{
		base.PrintFunction();
		return "OnStartDrag";
	}

	public virtual object[] CreateParameters()
	{
		return new string[1]{"startDrag"};
	}

	public virtual string CreateJson()
	{
		string functionName = "OnStartDrag";
		string indent = "\t";
		string json = string.Empty;
	    json  = RuntimeServices.op_Addition(json, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(indent, "\""), functionName), "\" : {}"), "\n"));
		return json;
	}
}

[Serializable]
public class TelriLiaStopDragStruct : TelriLiaFunctionStruct
{
	public TelriLiaStopDragStruct()
	{
		name = PrintFunction();
		jsonData = CreateJson();
		parameters = CreateParameters();
	}

	public override string PrintFunction()
	{
		base.PrintFunction();
		return "OnStopDrag";
	}

	public virtual object[] CreateParameters()
	{
		return new string[1]{"stopDrag"};
	}

	public virtual string CreateJson()
	{
		string functionName = "OnStopDrag";
		string indent = "\t";
		string json = string.Empty;
	    json  = RuntimeServices.op_Addition(json, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(indent, "\""), functionName), "\" : {}"), "\n"));
		return json;
	}
}

[Serializable]
public class TelriLiaFlushInputStruct : TelriLiaFunctionStruct
{
	public TelriLiaFlushInputStruct()
	{
		name = PrintFunction();
		jsonData = CreateJson();
		parameters = CreateParameters();
	}

	public override string PrintFunction()
	{
		base.PrintFunction();
		return "OnFlushInput";
	}

	public virtual object[] CreateParameters()
	{
		return new string[1]{"flushInput"};
	}

	public virtual string CreateJson()
	{
		string functionName = "OnFlushInput";
		string indent = "\t";
		string json = string.Empty;
	    json  = RuntimeServices.op_Addition(json, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(indent, "\""), functionName), "\" : {}"), "\n"));
		return json;
	}
}

[Serializable]
public class TelriLiaMeshDropData
{
	public string fileName;
	public string fileData;

	public TelriLiaMeshDropData(string _name, string _data)
	{
		fileName = _name;
		fileData = _data;
	}

	/// <summary>
	/// Builds one object of the OnMeshDrop array, indented one level deeper than its parent. Data
	/// for names containing ".obj" or ".mtl" anywhere (case-sensitive) is Base64-encoded from
	/// UTF-8, so quotes or newlines in it cannot end the string. Any other data is inserted
	/// verbatim, with no encoding or escaping.
	/// </summary>
	public virtual string CreateJson()
	{
		string indent = "\t\t";
		string innerIndent = "\t\t\t";
		string json = string.Empty;
	    json = RuntimeServices.op_Addition(json, RuntimeServices.op_Addition(RuntimeServices.op_Addition(indent, "{"), "\n"));
	    json  = RuntimeServices.op_Addition(json, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(innerIndent, "\"fileName\" : \""), fileName), "\","), "\n"));
	    if (fileName.Contains(".obj") || fileName.Contains(".mtl"))
	    {
	        json = RuntimeServices.op_Addition(json, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(innerIndent, "\"fileData\" : \""), Convert.ToBase64String(Encoding.UTF8.GetBytes(fileData))), "\""), "\n"));
	    }
		else
	    {
	        json = RuntimeServices.op_Addition(json, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(innerIndent, "\"fileData\" : \""), fileData), "\""), "\n"));
		}
		json = RuntimeServices.op_Addition(json, RuntimeServices.op_Addition(RuntimeServices.op_Addition(indent, "}"), "\n"));
	    return json;
	}
}

[Serializable]
public class TelriLiaMeshDropStruct : TelriLiaFunctionStruct
{
	public TelriLiaMeshDropData[] meshArray;

	/// <summary>
	/// params is a flat list of name, data pairs, so ["a.obj", d0, "b.png", d1] yields two entries.
	/// An odd-length list yields no entries at all, and name, JSON and parameters then describe
	/// zero meshes.
	/// </summary>
	public TelriLiaMeshDropStruct(string[] @params)
	{
	    meshArray = new TelriLiaMeshDropData[0];
		if (@params.Length % 2 == 0)
		{
			int i = 0;
	        for (i = 0; i < @params.Length; i += 2)
	        {
	            meshArray = (TelriLiaMeshDropData[])RuntimeServices.AddArrays(typeof(TelriLiaMeshDropData), meshArray, new TelriLiaMeshDropData[1]{new TelriLiaMeshDropData(@params[i], @params[i + 1])});
	        }
		}
		name = PrintFunction();
		jsonData = CreateJson();
		parameters = CreateParameters();
	}

	/// <summary>
	/// Joins entries as "(name: a.obj, data:...)" with ", " between them and no separator after the
	/// last.
	/// </summary>
	public override string PrintFunction()
	{
		base.PrintFunction();
		int i = 0;
		string description = "OnMeshDrop - ";
		for (i = 0; i < meshArray.Length; i++)
		{
		    description = RuntimeServices.op_Addition(description, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("(name: ", meshArray[i].fileName), ", data:"), meshArray[i].fileData), ")"));
	        if (i < meshArray.Length - 1)
	        {
	            description = RuntimeServices.op_Addition(description, ", ");
			}
		}
		return description;
	}

	/// <summary>
	/// For n meshes the layout is ["meshDrop", n, name0, data0, name1, data1, ...], length 2n + 2.
	/// Mesh i sits at slots 2i + 2 and 2i + 3, so two meshes fill six slots. The count is stored as
	/// a boxed int, not a string.
	/// </summary>
	public virtual object[] CreateParameters()
	{
		object[] result = new object[meshArray.Length * 2 + 2];
		result[0] = "meshDrop";
		result[1] = meshArray.Length;
		for (int i = 0; i < meshArray.Length; i++)
		{
			result[i * 2 + 2] = meshArray[i].fileName;
			result[i * 2 + 3] = meshArray[i].fileData;
		}
		return result;
	}

	/// <summary>
	/// Emits the member as a JSON array, writing a separate line holding only a comma between
	/// items. An empty meshArray gives the opening and closing brackets with nothing between them.
	/// </summary>
	public virtual string CreateJson()
	{
		int i = 0;
		string functionName = "OnMeshDrop";
		string indent = "\t";
		string innerIndent = "\t\t";
		string json = string.Empty;
	    json = RuntimeServices.op_Addition(json, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(indent, "\""), functionName), "\" : ["), "\n"));
	    for (i = 0; i < meshArray.Length; i++)
	    {
	        json = RuntimeServices.op_Addition(json, meshArray[i].CreateJson());
	        if (i < meshArray.Length - 1)
	        {
	            json = RuntimeServices.op_Addition(json, RuntimeServices.op_Addition(RuntimeServices.op_Addition(innerIndent, ","), "\n"));
			}
		}
		json = RuntimeServices.op_Addition(json, RuntimeServices.op_Addition(RuntimeServices.op_Addition(indent, "]"), "\n"));
		return json;
	}
}

[Serializable]
public class TelriLiaImageDropStruct : TelriLiaFunctionStruct
{
	public string buttonTitle;
	public string imageData;

	public TelriLiaImageDropStruct(string _imageData, string _buttonTitle)
	{
		buttonTitle = _buttonTitle;
		imageData = _imageData;
		name = PrintFunction();
		jsonData = CreateJson();
		parameters = CreateParameters();
	}

	public override string PrintFunction()
	{
		base.PrintFunction();
		string description = "OnImageDrop - ";
	    description = RuntimeServices.op_Addition(description, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("(buttonTitle: ", buttonTitle), ", imageData:"), imageData), ")"));
		return description;
	}

	/// <summary>
	/// Each value after the tag carries its key as a prefix: ["imageDrop", "imageData=" + data,
	/// "buttonTitle=" + title].
	/// </summary>
	public virtual object[] CreateParameters()
	{
		return new string[3]
		{
			"imageDrop", RuntimeServices.op_Addition("imageData=", imageData), RuntimeServices.op_Addition("buttonTitle=", buttonTitle)
		};
	}

	/// <summary>
	/// Only buttonTitle is Base64-encoded from UTF-8; imageData goes in verbatim. For a title of
	/// "Hi" the inner line reads "buttonTitle" : "SGk=", followed by the comma that separates it
	/// from imageData.
	/// </summary>
	public virtual string CreateJson()
	{
		string functionName = "OnImageDrop";
		string indent = "\t";
		string innerIndent = "\t\t";
		string json = string.Empty;
	    json  = RuntimeServices.op_Addition(json, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(indent, "\""), functionName), "\" : {"), "\n"));
	    json  = RuntimeServices.op_Addition(json, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(innerIndent, "\"buttonTitle\" : \""), Convert.ToBase64String(Encoding.UTF8.GetBytes(buttonTitle))), "\","), "\n"));
	    json  = RuntimeServices.op_Addition(json, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(innerIndent, "\"imageData\" : \""), imageData), "\""), "\n"));
	    json  = RuntimeServices.op_Addition(json, RuntimeServices.op_Addition(RuntimeServices.op_Addition(indent, "}"), "\n"));
		return json;
	}
}
