using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// The scene commands: frames, send, add, set, tree. A path or value with spaces is written in double quotes.
	/// </summary>
	public partial class Commands
	{
		private const BindingFlags MemberFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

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

		/// <summary>send PATH METHOD [ARG]: SendMessage to the object, ARG converted to the receiving method's parameter type.</summary>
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

		/// <summary>set PATH TYPE FIELD VALUE: sets a field or property of the object's component, from text.</summary>
		private void Set(string arg)
		{
			List<string> words = Words(arg, 4);
			if (words.Count < 4)
			{
				output.WriteLine("usage: set PATH TYPE FIELD VALUE");
				return;
			}
			GameObject go = ScenePath.Find(words[0]);
			if (go == null)
			{
				output.WriteLine("set: no GameObject " + words[0]);
				return;
			}
			Type type = EngineLoop.FindType(words[1]);
			Component component = type == null ? null : go.GetComponent(type);
			if (component == null)
			{
				output.WriteLine("set: " + words[0] + " has no " + words[1]);
				return;
			}
			FieldInfo field = null;
			PropertyInfo property = null;
			for (Type t = component.GetType(); t != null && field == null && property == null; t = t.BaseType)
			{
				field = t.GetField(words[2], MemberFlags | BindingFlags.DeclaredOnly);
				property = field == null ? t.GetProperty(words[2], MemberFlags | BindingFlags.DeclaredOnly) : null;
			}
			if (field != null && !field.IsPublic && !field.IsDefined(typeof(SerializeField), false))
			{
				field = null;
			}
			if (property != null && (!property.CanWrite || !property.GetSetMethod(true).IsPublic))
			{
				property = null;
			}
			if (field == null && property == null)
			{
				output.WriteLine("set: " + words[1] + " has no public or serialized field or settable property " + words[2]);
				return;
			}
			object value;
			string error;
			if (!ValueText.TryConvert(words[3], field != null ? field.FieldType : property.PropertyType, out value, out error))
			{
				output.WriteLine("set: " + error);
				return;
			}
			if (field != null)
			{
				field.SetValue(component, value);
			}
			else
			{
				property.SetValue(component, value, null);
			}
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
