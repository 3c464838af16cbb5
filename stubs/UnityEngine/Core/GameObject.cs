// Stand-in for the engine's GameObject: a named, tagged node of the scene holding components (nothing is rendered).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A node of the scene: active state, tag, layer, its Transform and its components (a script added gets the values the
	/// serializer gives its fields).
	/// </summary>
	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform transformComponent;
		internal bool activeSelfState = true;
		internal bool isPrefabAsset;
		private string tagName = "Untagged";

		/// <summary>
		/// In this stub the layer is a plain field that takes any int, whereas Unity logs an error
		/// and rejects a layer outside 0 to 31.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			transformComponent = new Transform();
			AttachComponent(transformComponent);
			EngineLoop.RegisterGameObject(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components)
			{
				AddComponent(t);
			}
		}

		public Transform transform
		{
			get { return transformComponent; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag
		{
			get { return tagName; }
			// This stub accepts any string and turns null into Untagged, whereas Unity throws when
			// the tag is not defined in the tag manager.
			set { tagName = value ?? "Untagged"; }
		}

		public bool CompareTag(string tag)
		{
			// In this stub an undefined tag simply compares false, whereas Unity logs an error for
			// a tag that is not defined.
			return tagName == tag;
		}

		public bool activeSelf
		{
			get { return activeSelfState; }
		}

		/// <summary>Whether the object is part of a prefab asset (outside the scene).</summary>
		internal bool IsAsset
		{
			get { return transformComponent.root.gameObject.isPrefabAsset; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (IsAsset)
				{
					return false;
				}
				for (Transform t = transformComponent; t != null; t = t.parentTransform)
				{
					if (!t.gameObject.activeSelfState)
					{
						return false;
					}
				}
				return !destroyed;
			}
		}

		/// <summary>Unity 4's active: reading gives activeInHierarchy, writing sets the object active.</summary>
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		/// <summary>Activates or deactivates the object; its behaviours get Awake/OnEnable or OnDisable as their state changes.</summary>
		public void SetActive(bool value)
		{
			if (activeSelfState == value)
			{
				return;
			}
			activeSelfState = value;
			EngineLoop.RefreshTree(transformComponent);
		}

		internal void AttachComponent(Component c)
		{
			c.owner = this;
			components.Add(c);
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
			{
				Debug.LogError("AddComponent asking for invalid type " + componentType);
				return null;
			}
			if (componentType == typeof(Transform))
			{
				return transformComponent;
			}
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				if (componentType.IsInstanceOfType(transformComponent))
				{
					return transformComponent;
				}
				Transform replacement = (Transform)Activator.CreateInstance(componentType, true);
				int index = components.IndexOf(transformComponent);
				transformComponent.MoveTo(replacement);
				components[index] = replacement;
				replacement.owner = this;
				transformComponent = replacement;
				return replacement;
			}
			RequireComponents(componentType);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Instantiator.SerializedDefaults(c);
			AttachComponent(c);
			EngineLoop.ComponentAdded(c);
			return c;
		}

		private void RequireComponents(Type componentType)
		{
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type t in new Type[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
				{
					if (t != null && GetComponent(t) == null)
					{
						AddComponent(t);
					}
				}
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>Unity 4's AddComponent by class name.</summary>
		public Component AddComponent(string className)
		{
			return AddComponent(EngineLoop.FindType(className));
		}

		public Component GetComponent(Type type)
		{
			if (type == null)
			{
				return null;
			}
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(string type)
		{
			Type t = EngineLoop.FindType(type);
			return t == null ? null : GetComponent(t);
		}

		internal void CollectComponents(Type type, List<Component> into)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed)
				{
					into.Add(c);
				}
			}
		}

		internal static Component[] ToArray(Type type, List<Component> list)
		{
			Array a = Array.CreateInstance(typeof(Component).IsAssignableFrom(type) ? type : typeof(Component), list.Count);
			for (int i = 0; i < list.Count; i++)
			{
				a.SetValue(list[i], i);
			}
			return a as Component[] ?? list.ToArray();
		}

		internal static T[] ToArray<T>(List<Component> list)
		{
			T[] a = new T[list.Count];
			for (int i = 0; i < list.Count; i++)
			{
				a[i] = (T)(object)list[i];
			}
			return a;
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			CollectComponents(type, list);
			return ToArray(type, list);
		}

		public T[] GetComponents<T>()
		{
			List<Component> list = new List<Component>();
			CollectComponents(typeof(T), list);
			return ToArray<T>(list);
		}

		internal void CollectInChildren(Type type, bool includeInactive, List<Component> into, bool firstOnly)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return;
			}
			CollectComponents(type, into);
			if (firstOnly && into.Count > 0)
			{
				return;
			}
			foreach (Transform child in transformComponent.children.ToArray())
			{
				child.gameObject.CollectInChildren(type, includeInactive, into, firstOnly);
				if (firstOnly && into.Count > 0)
				{
					return;
				}
			}
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(type, includeInactive, list, true);
			return list.Count > 0 ? list[0] : null;
		}

		public Component GetComponentInChildren(Type type)
		{
			return GetComponentInChildren(type, false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(type, includeInactive, list, false);
			return ToArray(type, list);
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return GetComponentsInChildren(type, false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(typeof(T), includeInactive, list, false);
			return ToArray<T>(list);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		internal void CollectInParent(Type type, bool includeInactive, List<Component> into, bool firstOnly)
		{
			for (Transform t = transformComponent; t != null; t = t.parentTransform)
			{
				if (!includeInactive && !t.gameObject.activeInHierarchy)
				{
					continue;
				}
				t.gameObject.CollectComponents(type, into);
				if (firstOnly && into.Count > 0)
				{
					return;
				}
			}
		}

		public Component GetComponentInParent(Type type)
		{
			List<Component> list = new List<Component>();
			CollectInParent(type, false, list, true);
			return list.Count > 0 ? list[0] : null;
		}

		public T GetComponentInParent<T>()
		{
			return (T)(object)GetComponentInParent(typeof(T));
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Messages.Send(this, methodName, value, true, options);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName)
		{
			Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Messages.Send(this, methodName, null, false, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			Messages.Broadcast(this, methodName, parameter, true, options);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName)
		{
			Messages.Broadcast(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			Messages.Broadcast(this, methodName, null, false, options);
		}

		/// <summary>
		/// The active GameObject of that name; a name with '/' is a path from an object of the first name
		/// (from a root object when it starts with '/').
		/// </summary>
		public static GameObject Find(string name)
		{
			if (name == null)
			{
				return null;
			}
			bool rooted = name.StartsWith("/");
			string path = rooted ? name.Substring(1) : name;
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject go in EngineLoop.AllGameObjects())
			{
				if (go.name != first || (rooted && go.transform.parentTransform != null) || !go.activeInHierarchy)
				{
					continue;
				}
				if (slash < 0)
				{
					return go;
				}
				Transform t = go.transform.Find(path.Substring(slash + 1));
				if (t != null && t.gameObject.activeInHierarchy)
				{
					return t.gameObject;
				}
			}
			return null;
		}

		/// <summary>A GameObject with the primitive's mesh parts (MeshFilter, MeshRenderer, a collider); nothing is rendered.</summary>
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			Primitives.Build(go, type);
			return go;
		}
	}
}
