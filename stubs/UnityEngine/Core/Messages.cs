// Stand-in for the engine's message calls (Awake, Update, SendMessage...), found by reflection as Unity does (nothing is rendered).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Options of SendMessage: whether a message nobody receives is an error.</summary>
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	/// <summary>
	/// Finds a script's message methods by name (private and inherited too) and calls them, logging what they throw.
	/// </summary>
	internal static class Messages
	{
		private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		private static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>
		/// The instance method of that name on the type or a base type; argCount 0 or 1 asks for that many parameters,
		/// -1 for none if there is such an overload, else one.
		/// </summary>
		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			(Type, string, int) key = (type, name, argCount);
			MethodInfo found;
			if (cache.TryGetValue(key, out found))
			{
				return found;
			}
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				MethodInfo withNone = null;
				MethodInfo withOne = null;
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
					{
						continue;
					}
					int count = m.GetParameters().Length;
					if (count == 0 && withNone == null)
					{
						withNone = m;
					}
					else if (count == 1 && withOne == null)
					{
						withOne = m;
					}
				}
				if (argCount == 0)
				{
					found = withNone;
				}
				else if (argCount == 1)
				{
					found = withOne ?? withNone;
				}
				else
				{
					found = withNone ?? withOne;
				}
			}
			cache[key] = found;
			return found;
		}

		/// <summary>The one-parameter overload of that name (on the type or a base type) whose parameter takes the value, as the engine picks it; null when none does.</summary>
		private static MethodInfo Taking(Type type, string name, object value)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (m.Name == name && !m.IsGenericMethodDefinition && ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(value))
					{
						return m;
					}
				}
			}
			return null;
		}

		/// <summary>Calls the method, logging an exception it throws (as the engine does) and returning null then.</summary>
		internal static object Invoke(MethodInfo m, object target, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
			}
			return null;
		}

		/// <summary>Calls the parameterless message on the behaviour if it has it; returns what it returned.</summary>
		internal static object Call(Behaviour b, string message)
		{
			MethodInfo m = FindMethod(b.GetType(), message, 0);
			if (m == null)
			{
				return null;
			}
			return Invoke(m, b, null);
		}

		internal static bool Has(Behaviour b, string message)
		{
			return FindMethod(b.GetType(), message, 0) != null;
		}

		/// <summary>Calls the method on every script of the object; true if any had it.</summary>
		private static bool Deliver(GameObject go, string methodName, object value, bool hasValue)
		{
			if (!Object.IsAlive(go) || !go.activeInHierarchy)
			{
				return false;
			}
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed)
				{
					continue;
				}
				MethodInfo m = FindMethod(c.GetType(), methodName, hasValue ? 1 : 0);
				if (m == null)
				{
					continue;
				}
				received = true;
				ParameterInfo[] ps = m.GetParameters();
				object[] args = null;
				if (ps.Length == 1)
				{
					object arg = value;
					if (arg == null && ps[0].ParameterType.IsValueType)
					{
						arg = Activator.CreateInstance(ps[0].ParameterType);
					}
					// A value the first overload does not take goes to the one that takes it, if any.
					else if (arg != null && !ps[0].ParameterType.IsInstanceOfType(arg) && (m = Taking(c.GetType(), methodName, arg)) == null)
					{
						Debug.LogError("Failed to call function " + methodName + " of class " + c.GetType().Name + "\nCalling function " + methodName + " with the wrong type of argument.");
						continue;
					}
					args = new object[] { arg };
				}
				// A message method that returns an IEnumerator runs as a coroutine of its behaviour, as in Unity.
				System.Collections.IEnumerator routine = Invoke(m, c, args) as System.Collections.IEnumerator;
				if (routine != null && !c.destroyed)
				{
					((MonoBehaviour)c).StartCoroutine(routine);
				}
			}
			return received;
		}

		private static void Report(bool received, string methodName, SendMessageOptions options)
		{
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		internal static void Send(GameObject go, string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			Report(Deliver(go, methodName, value, hasValue), methodName, options);
		}

		internal static void Broadcast(GameObject go, string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			List<GameObject> all = new List<GameObject>();
			Collect(go.transform, all);
			foreach (GameObject g in all)
			{
				received |= Deliver(g, methodName, value, hasValue);
			}
			Report(received, methodName, options);
		}

		private static void Collect(Transform t, List<GameObject> into)
		{
			into.Add(t.gameObject);
			foreach (Transform child in t.children)
			{
				Collect(child, into);
			}
		}
	}
}
