// Stand-in for the engine's Instantiate and serializer: copies a GameObject tree with its components' serialized fields, and gives a new script the values its serialized fields get (nothing is rendered).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Makes the copies of Object.Instantiate: a GameObject's whole tree with copies of its components, whose serialized
	/// fields (public or [SerializeField]) are copied, references inside the tree pointing to the copies; then Awake
	/// and OnEnable run on the copy, as in Unity. A new or copied script's serialized fields that are null get the values the
	/// serializer gives them (SerializedDefaults).
	/// </summary>
	internal static class Instantiator
	{
		private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		private const int MaxDepth = 7;

		internal static Object Clone(Object original, Transform parent, bool setPose, Vector3 position, Quaternion rotation, bool instantiateInWorldSpace)
		{
			if (!Object.IsAlive(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original as GameObject;
			if (source == null && original is Component)
			{
				source = ((Component)original).gameObject;
			}
			if (source == null)
			{
				Object copy = original.CloneObject();
				CopyCollections(copy);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone;
			EngineLoop.Suspend();
			try
			{
				clone = CopyTree(source, map);
				foreach (KeyValuePair<Object, Object> pair in map)
				{
					if (pair.Key is Component && !(pair.Key is Transform))
					{
						CopyFields(pair.Key, pair.Value, map);
						SerializedDefaults((Component)pair.Value);
					}
				}
				clone.name = source.name + "(Clone)";
				if (parent != null)
				{
					clone.transform.SetParent(parent, instantiateInWorldSpace);
				}
				if (setPose)
				{
					clone.transform.position = position;
					clone.transform.rotation = rotation;
				}
			}
			finally
			{
				EngineLoop.Resume();
			}
			EngineLoop.RefreshTree(clone.transform);
			return map[original];
		}

		private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.activeSelfState = source.activeSelfState;
			copy.tag = source.tag;
			copy.layer = source.layer;
			map[source] = copy;
			Transform from = source.transform;
			if (from is RectTransform)
			{
				copy.AddComponent(typeof(RectTransform));
				RectTransform a = (RectTransform)from;
				RectTransform b = (RectTransform)copy.transform;
				b.anchorMin = a.anchorMin;
				b.anchorMax = a.anchorMax;
				b.pivot = a.pivot;
				b.sizeDelta = a.sizeDelta;
			}
			Transform to = copy.transform;
			map[from] = to;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
				{
					continue;
				}
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.AttachComponent(cc);
				if (c is Behaviour)
				{
					((Behaviour)cc).enabledState = ((Behaviour)c).enabledState;
				}
				EngineLoop.ComponentAdded(cc);
				map[c] = cc;
			}
			foreach (Transform child in from.children)
			{
				GameObject childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.parentTransform = to;
				to.children.Add(childCopy.transform);
			}
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			to.localPosition = from.localPosition;
			return copy;
		}

		private static bool IsCoreType(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(RectTransform);
		}

		/// <summary>Copies the fields the engine keeps: all of an engine component's, the serialized ones of a script's.</summary>
		private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && !IsCoreType(t) && t != typeof(object); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsLiteral || (!engineType && !IsSerialized(f)))
					{
						continue;
					}
					object value = f.GetValue(from);
					f.SetValue(to, engineType ? CopyEngineValue(value, map) : CopyValue(value, map, 0));
				}
			}
		}

		private static bool IsSerialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(CompilerGeneratedAttribute), false))
			{
				return false;
			}
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
			{
				return false;
			}
			return IsSerializableType(f.FieldType);
		}

		private static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
			{
				return true;
			}
			if (t.IsArray)
			{
				return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				return IsSerializableType(t.GetGenericArguments()[0]);
			}
			if (t.IsGenericType || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t))
			{
				return false;
			}
			if (t.IsValueType && t.Assembly == typeof(Object).Assembly)
			{
				return true;
			}
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		/// <summary>
		/// Gives a script's serialized fields that are null the values the engine's serializer gives them: an empty string, an
		/// empty array or list, a new instance of a [Serializable] class (its own fields treated the same way), also for each
		/// null element of an array or list of one. References to engine objects stay null; engine components are left as made.
		/// </summary>
		internal static void SerializedDefaults(Component c)
		{
			if (c is MonoBehaviour && c.GetType().Assembly != typeof(Object).Assembly)
			{
				FillSerialized(c, 0);
			}
		}

		private static void FillSerialized(object target, int depth)
		{
			for (Type t = target.GetType(); t != null && !IsCoreType(t) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (!f.IsLiteral && IsSerialized(f))
					{
						f.SetValue(target, SerializedValue(f.GetValue(target), f.FieldType, depth));
					}
				}
			}
		}

		/// <summary>
		/// The value the serializer gives a field of the type that holds value: "" for a null string, an empty array or list for
		/// a null one (its null [Serializable] elements made), a new instance for a null [Serializable] class (its fields filled
		/// the same way); other values as they are.
		/// </summary>
		internal static object SerializedValue(object value, Type type, int depth)
		{
			if (type == typeof(string))
			{
				return value ?? string.Empty;
			}
			if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				IList list = (IList)value ?? (type.IsArray ? Array.CreateInstance(element, 0) : (IList)Activator.CreateInstance(type));
				for (int i = 0; i < list.Count && IsSerializableClass(element); i++)
				{
					list[i] = SerializedValue(list[i], element, depth);
				}
				return list;
			}
			if (!IsSerializableClass(type) || depth >= MaxDepth)
			{
				return value;
			}
			object instance = value ?? NewInstance(type);
			FillSerialized(instance, depth + 1);
			return instance;
		}

		/// <summary>A class or struct of the serializer's own kind (marked [Serializable]), not an engine object or a plain value.</summary>
		private static bool IsSerializableClass(Type t)
		{
			return !t.IsPrimitive && !t.IsEnum && !t.IsAbstract && !t.IsGenericType && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
		}

		private static object NewInstance(Type t)
		{
			try
			{
				return Activator.CreateInstance(t, true);
			}
			catch (MissingMethodException)
			{
				return RuntimeHelpers.GetUninitializedObject(t);
			}
		}

		private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null)
			{
				return null;
			}
			Object o = value as Object;
			if (o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType)
			{
				return value;
			}
			if (t.IsArray)
			{
				Array a = (Array)value;
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					copy.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				}
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
				{
					list.Add(CopyValue(item, map, depth));
				}
				return list;
			}
			// A style keeps its values in properties: its copy constructor copies them, as the serializer does.
			if (value is GUIStyle)
			{
				return new GUIStyle((GUIStyle)value);
			}
			if (depth >= MaxDepth)
			{
				return null;
			}
			object instance = NewInstance(t);
			for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
			{
				foreach (FieldInfo f in bt.GetFields(Fields))
				{
					if (!f.IsLiteral && IsSerialized(f))
					{
						f.SetValue(instance, CopyValue(f.GetValue(value), map, depth + 1));
					}
				}
			}
			return instance;
		}

		/// <summary>An engine component's own state: references into the tree mapped, arrays and lists copied, an event's saved calls pointed at the copies, the rest shared.</summary>
		private static object CopyEngineValue(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			if (value is Events.UnityEventBase)
			{
				return ((Events.UnityEventBase)value).CopySaved(map);
			}
			return CopyCollection(value);
		}

		private static object CopyCollection(object value)
		{
			if (value is Array)
			{
				return ((Array)value).Clone();
			}
			if (value != null && value.GetType().IsGenericType)
			{
				Type d = value.GetType().GetGenericTypeDefinition();
				if (d == typeof(List<>) || d == typeof(Dictionary<,>))
				{
					return Activator.CreateInstance(value.GetType(), value);
				}
			}
			return value;
		}

		/// <summary>Gives a copied asset its own arrays, lists and dictionaries.</summary>
		private static void CopyCollections(Object copy)
		{
			for (Type t = copy.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (!f.IsLiteral && !f.IsInitOnly)
					{
						f.SetValue(copy, CopyCollection(f.GetValue(copy)));
					}
				}
			}
		}
	}
}
