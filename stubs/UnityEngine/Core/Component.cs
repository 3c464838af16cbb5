// Stand-in for the engine's Component: a part attached to a GameObject (nothing is rendered).
using System;

namespace UnityEngine
{
	/// <summary>
	/// A part of a GameObject; its lookups and messages go to its GameObject.
	/// </summary>
	public partial class Component : Object
	{
		internal GameObject owner;

		/// <summary>
		/// This stub still returns the GameObject of a destroyed component, whereas Unity throws
		/// MissingReferenceException when a destroyed component's gameObject is read.
		/// </summary>
		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return owner == null ? null : owner.transform; }
		}

		internal override string GetName()
		{
			return owner == null ? base.GetName() : owner.name;
		}

		internal override void SetName(string value)
		{
			if (owner == null)
			{
				base.SetName(value);
			}
			else
			{
				owner.name = value;
			}
		}

		public string tag
		{
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public bool CompareTag(string tag)
		{
			return owner.CompareTag(tag);
		}

		public Component GetComponent(Type type)
		{
			return owner.GetComponent(type);
		}

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public Component GetComponent(string type)
		{
			return owner.GetComponent(type);
		}

		public Component[] GetComponents(Type type)
		{
			return owner.GetComponents(type);
		}

		public T[] GetComponents<T>()
		{
			return owner.GetComponents<T>();
		}

		public Component GetComponentInChildren(Type t)
		{
			return owner.GetComponentInChildren(t);
		}

		public Component GetComponentInChildren(Type t, bool includeInactive)
		{
			return owner.GetComponentInChildren(t, includeInactive);
		}

		public T GetComponentInChildren<T>()
		{
			return owner.GetComponentInChildren<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return owner.GetComponentInChildren<T>(includeInactive);
		}

		public Component[] GetComponentsInChildren(Type t)
		{
			return owner.GetComponentsInChildren(t);
		}

		public Component[] GetComponentsInChildren(Type t, bool includeInactive)
		{
			return owner.GetComponentsInChildren(t, includeInactive);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return owner.GetComponentsInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return owner.GetComponentsInChildren<T>(includeInactive);
		}

		public Component GetComponentInParent(Type t)
		{
			return owner.GetComponentInParent(t);
		}

		public T GetComponentInParent<T>()
		{
			return owner.GetComponentInParent<T>();
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			owner.SendMessage(methodName, value, options);
		}

		public void SendMessage(string methodName, object value)
		{
			owner.SendMessage(methodName, value);
		}

		public void SendMessage(string methodName)
		{
			owner.SendMessage(methodName);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			owner.SendMessage(methodName, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			owner.BroadcastMessage(methodName, parameter, options);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			owner.BroadcastMessage(methodName, parameter);
		}

		public void BroadcastMessage(string methodName)
		{
			owner.BroadcastMessage(methodName);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			owner.BroadcastMessage(methodName, options);
		}
	}
}
