using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// The scene commands: frames, send, add, set, get, active, tree. A path or value with spaces is written in double quotes.
	/// </summary>
	public partial class Commands
	{
		/// <summary>frames N: runs N frames (one when N is left out); none once the application has quit.</summary>
		private void Frames(string arg)
		{
			int count = 1;
			if (arg.Length > 0 && !int.TryParse(arg, out count))
			{
				output.WriteLine("usage: frames N");
				return;
			}
			for (int i = 0; i < count && !Application.quitRequested; i++)
			{
				EngineLoop.RunFrame();
			}
		}

		/// <summary>send PATH METHOD [ARG]: SendMessage to the object, ARG converted to the receiving method's parameter type (an array's elements separated by ';', "" for none).</summary>
		private void Send(string arg)
		{
			List<string> words = Words(arg, 3);
			if (words.Count < 2)
			{
				output.WriteLine("usage: send PATH METHOD [ARG]");
				return;
			}
			GameObject go = GameObject.Find(words[0]);
			if (go == null)
			{
				output.WriteLine("send: no active GameObject " + words[0]);
				return;
			}
			if (words.Count < 3)
			{
				go.SendMessage(words[1]);
				return;
			}
			Type parameterType = typeof(string);
			foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
			{
				MethodInfo m = Messages.FindMethod(b.GetType(), words[1], 1);
				if (m != null && m.GetParameters().Length == 1)
				{
					parameterType = m.GetParameters()[0].ParameterType;
					break;
				}
			}
			object value;
			string error;
			if (!ValueText.TryConvert(words[2], parameterType, out value, out error))
			{
				output.WriteLine("send: " + error);
				return;
			}
			go.SendMessage(words[1], value);
		}

		/// <summary>add PATH TYPE: adds the component (by type name) to the object at the path, making the path's objects that are missing.</summary>
		private void Add(string arg)
		{
			List<string> words = Words(arg, 2);
			if (words.Count < 2)
			{
				output.WriteLine("usage: add PATH TYPE");
				return;
			}
			Type type = EngineLoop.FindType(words[1]);
			if (type == null || !typeof(Component).IsAssignableFrom(type))
			{
				output.WriteLine("add: no component type " + words[1]);
				return;
			}
			ScenePath.Make(words[0]).AddComponent(type);
		}

		/// <summary>
		/// set PATH TYPE FIELD VALUE: sets a public or serialized field (or a settable property) of the object's component, from
		/// text; FIELD may go into nested fields and elements (a.b[1].c); a static field needs no object (PATH is not read).
		/// </summary>
		private void Set(string arg)
		{
			List<string> words = Words(arg, 4);
			if (words.Count < 4)
			{
				output.WriteLine("usage: set PATH TYPE FIELD VALUE");
				return;
			}
			object target;
			Type type;
			string error;
			if (Target("set", words[0], words[1], words[2], out target, out type) && !MemberPath.TrySet(target, type, words[2], words[3], out error))
			{
				output.WriteLine("set: " + error);
			}
		}

		/// <summary>get PATH TYPE FIELD: prints the value of the field (reached as set reaches it) in the text set reads.</summary>
		private void Get(string arg)
		{
			List<string> words = Words(arg, 3);
			if (words.Count < 3)
			{
				output.WriteLine("usage: get PATH TYPE FIELD");
				return;
			}
			object target;
			Type type;
			object value;
			string error;
			if (!Target("get", words[0], words[1], words[2], out target, out type))
			{
				return;
			}
			if (!MemberPath.TryGet(target, type, words[2], out value, out error))
			{
				output.WriteLine("get: " + error);
				return;
			}
			output.WriteLine(words[2] + " = " + ValueText.Text(value));
		}

		/// <summary>The component of the type on the object at the path (none for a static field); false, with a message written, when there is none.</summary>
		private bool Target(string command, string path, string typeName, string field, out object target, out Type type)
		{
			target = null;
			type = EngineLoop.FindType(typeName);
			if (type == null)
			{
				output.WriteLine(command + ": no type " + typeName);
				return false;
			}
			if (MemberPath.IsStatic(type, field))
			{
				return true;
			}
			GameObject go = ScenePath.Find(path);
			if (go == null)
			{
				output.WriteLine(command + ": no GameObject " + path);
				return false;
			}
			target = typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
			if (target == null)
			{
				output.WriteLine(command + ": " + path + " has no " + typeName);
				return false;
			}
			return true;
		}

		/// <summary>active PATH true|false: switches the object on or off.</summary>
		private void Active(string arg)
		{
			List<string> words = Words(arg, 2);
			bool value;
			if (words.Count < 2 || !bool.TryParse(words[1], out value))
			{
				output.WriteLine("usage: active PATH true|false");
				return;
			}
			GameObject go = ScenePath.Find(words[0]);
			if (go == null)
			{
				output.WriteLine("active: no GameObject " + words[0]);
				return;
			}
			go.SetActive(value);
		}

		/// <summary>tree: the hierarchy, one object a line, indented, with its components and active state.</summary>
		private void Tree()
		{
			foreach (GameObject root in EngineLoop.RootGameObjects())
			{
				WriteTree(root.transform, 0);
			}
		}

		private void WriteTree(Transform t, int depth)
		{
			StringBuilder line = new StringBuilder();
			line.Append(' ', depth * 2).Append(t.name);
			if (!t.gameObject.activeSelf)
			{
				line.Append(" (inactive)");
			}
			List<string> names = new List<string>();
			foreach (Component c in t.gameObject.GetComponents<Component>())
			{
				Behaviour b = c as Behaviour;
				names.Add(c.GetType().Name + (b != null && !b.enabled ? " (disabled)" : string.Empty));
			}
			line.Append(": ").Append(string.Join(", ", names));
			output.WriteLine(line.ToString());
			foreach (Transform child in t)
			{
				WriteTree(child, depth + 1);
			}
		}

		/// <summary>The words of the argument, at most count (the last takes the rest of the line); double quotes group words.</summary>
		internal static List<string> Words(string arg, int count)
		{
			List<string> words = new List<string>();
			int i = 0;
			while (i < arg.Length)
			{
				while (i < arg.Length && arg[i] == ' ')
				{
					i++;
				}
				if (i >= arg.Length)
				{
					break;
				}
				if (words.Count == count - 1 && arg[i] != '"')
				{
					words.Add(arg.Substring(i).TrimEnd());
					break;
				}
				if (arg[i] == '"')
				{
					int end = arg.IndexOf('"', i + 1);
					if (end < 0)
					{
						end = arg.Length;
					}
					words.Add(arg.Substring(i + 1, end - i - 1));
					i = end + 1;
				}
				else
				{
					int end = arg.IndexOf(' ', i);
					if (end < 0)
					{
						end = arg.Length;
					}
					words.Add(arg.Substring(i, end - i));
					i = end;
				}
			}
			return words;
		}
	}
}
