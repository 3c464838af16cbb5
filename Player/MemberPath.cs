using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// A path to a value inside a component, as set and get name it: fields and properties separated by '.', elements by
	/// their index ("settings.hitPlane", "pieces[1].name"). A field is reached when it is public or [SerializeField], a
	/// property when its getter (to read or go through) or its setter (to set) is public; a static one needs no component.
	/// </summary>
	internal static class MemberPath
	{
		private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>Whether the path starts at a static field or property of the type.</summary>
		internal static bool IsStatic(Type type, string path)
		{
			List<object> steps;
			try
			{
				steps = Parse(path);
			}
			catch (ArgumentException)
			{
				return false;
			}
			MemberInfo m = steps[0] is string ? Find(type, (string)steps[0]) : null;
			return m != null && IsStatic(m);
		}

		/// <summary>Whether the field or property is static.</summary>
		private static bool IsStatic(MemberInfo m)
		{
			FieldInfo f = m as FieldInfo;
			PropertyInfo p = m as PropertyInfo;
			return f != null ? f.IsStatic : (p.GetGetMethod(true) ?? p.GetSetMethod(true)).IsStatic;
		}

		/// <summary>Sets the value at the path inside the target (null for a static path), read from text as ValueText reads it.</summary>
		internal static bool TrySet(object target, Type type, string path, string text, out string error)
		{
			error = null;
			try
			{
				SetIn(target, type, Parse(path), 0, text);
				return true;
			}
			catch (ArgumentException e)
			{
				error = e.Message;
				return false;
			}
		}

		/// <summary>The value at the path inside the target (null for a static path).</summary>
		internal static bool TryGet(object target, Type type, string path, out object value, out string error)
		{
			error = null;
			value = target;
			try
			{
				foreach (object step in Parse(path))
				{
					Type valueType;
					value = Read(value, type, step, out valueType);
					type = value != null ? value.GetType() : valueType;
				}
				return true;
			}
			catch (ArgumentException e)
			{
				error = e.Message;
				return false;
			}
		}

		/// <summary>The steps of the path: a member's name (string) or an element's index (int).</summary>
		private static List<object> Parse(string path)
		{
			List<object> steps = new List<object>();
			foreach (string part in path.Split('.'))
			{
				int bracket = part.IndexOf('[');
				string name = bracket < 0 ? part : part.Substring(0, bracket);
				if (name.Length > 0)
				{
					steps.Add(name);
				}
				while (bracket >= 0)
				{
					int end = part.IndexOf(']', bracket);
					int index;
					if (end < 0 || !int.TryParse(part.Substring(bracket + 1, end - bracket - 1), out index))
					{
						throw new ArgumentException("cannot read the path " + path);
					}
					steps.Add(index);
					bracket = part.IndexOf('[', end);
				}
			}
			if (steps.Count == 0)
			{
				throw new ArgumentException("cannot read the path " + path);
			}
			return steps;
		}

		/// <summary>The field or property of that name on the type or a base type, or null.</summary>
		private static MemberInfo Find(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Members);
				if (f != null)
				{
					return f.IsPublic || f.IsDefined(typeof(SerializeField), false) ? f : null;
				}
				PropertyInfo p = t.GetProperty(name, Members);
				if (p != null && p.GetIndexParameters().Length == 0)
				{
					return p;
				}
			}
			return null;
		}

		/// <summary>The value of one step inside the container, and the type it is declared with.</summary>
		private static object Read(object container, Type containerType, object step, out Type valueType)
		{
			if (step is int)
			{
				IList list = Elements(container, step);
				valueType = ElementType(containerType);
				return list[(int)step];
			}
			MemberInfo m = Member(container, containerType, (string)step);
			FieldInfo f = m as FieldInfo;
			if (f != null)
			{
				valueType = f.FieldType;
				return f.GetValue(container);
			}
			PropertyInfo p = (PropertyInfo)m;
			MethodInfo getter = p.GetGetMethod(false);
			if (getter == null)
			{
				throw new ArgumentException(containerType.Name + "." + step + " cannot be read");
			}
			valueType = p.PropertyType;
			return getter.Invoke(container, null);
		}

		/// <summary>Sets the value at steps[i..] inside the container; a struct on the way is written back to its holder.</summary>
		private static void SetIn(object container, Type containerType, List<object> steps, int i, string text)
		{
			object step = steps[i];
			MemberInfo m = step is string ? Member(container, containerType, (string)step) : null;
			object value;
			if (i == steps.Count - 1)
			{
				Type valueType = m is FieldInfo ? ((FieldInfo)m).FieldType : (m is PropertyInfo ? ((PropertyInfo)m).PropertyType : ElementType(containerType));
				string error;
				if (!ValueText.TryConvert(text, valueType, out value, out error))
				{
					throw new ArgumentException(error);
				}
			}
			else
			{
				Type valueType;
				value = Read(container, containerType, step, out valueType);
				if (value == null)
				{
					throw new ArgumentException(step + " is null");
				}
				SetIn(value, value.GetType(), steps, i + 1, text);
				if (!valueType.IsValueType)
				{
					return;
				}
			}
			if (m == null)
			{
				Elements(container, step)[(int)step] = value;
				return;
			}
			FieldInfo f = m as FieldInfo;
			if (f != null)
			{
				f.SetValue(container, value);
				return;
			}
			MethodInfo setter = ((PropertyInfo)m).GetSetMethod(false);
			if (setter == null)
			{
				throw new ArgumentException(containerType.Name + "." + step + " cannot be set");
			}
			setter.Invoke(container, new object[] { value });
		}

		private static MemberInfo Member(object container, Type containerType, string name)
		{
			MemberInfo m = Find(containerType, name);
			if (m == null)
			{
				throw new ArgumentException(containerType.Name + " has no public or serialized field or property " + name);
			}
			if (container == null && !IsStatic(m))
			{
				throw new ArgumentException(containerType.Name + "." + name + " is not static");
			}
			return m;
		}

		private static IList Elements(object container, object index)
		{
			IList list = container as IList;
			if (list == null || (int)index < 0 || (int)index >= list.Count)
			{
				throw new ArgumentException("no element [" + index + "]" + (list == null ? " (not an array or list)" : " (of " + list.Count + ")"));
			}
			return list;
		}

		/// <summary>The element type of an array or List; object for other lists.</summary>
		internal static Type ElementType(Type type)
		{
			if (type.IsArray)
			{
				return type.GetElementType();
			}
			return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : typeof(object);
		}
	}
}
