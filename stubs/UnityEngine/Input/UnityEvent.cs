// Stand-in for the engine's UnityEvent and UnityAction family (listeners added in code, invoked in order).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>The listener list shared by the UnityEvent types.</summary>
	public abstract class UnityEventBase
	{
		/// <summary>
		/// The event of an instantiated copy: a list of its own, each listener whose target is an object of the copied tree
		/// calling that object's copy, as the engine's persistent calls do.
		/// </summary>
		internal abstract UnityEventBase Copy(Func<object, object> map);

		protected static T Rebind<T>(T call, Func<object, object> map) where T : Delegate
		{
			object target = call.Target == null ? null : map(call.Target);
			return target == call.Target ? call : (T)Delegate.CreateDelegate(typeof(T), target, call.Method);
		}
	}

	/// <summary>An event with no argument: Invoke calls each listener in the order added.</summary>
	public class UnityEvent : UnityEventBase
	{
		private readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.Remove(call); }
		public void RemoveAllListeners() { listeners.Clear(); }

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray())
			{
				call();
			}
		}

		internal override UnityEventBase Copy(Func<object, object> map)
		{
			UnityEvent copy = (UnityEvent)Activator.CreateInstance(GetType());
			listeners.ForEach(call => copy.listeners.Add(Rebind(call, map)));
			return copy;
		}
	}

	/// <summary>An event with one argument.</summary>
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
		public void RemoveAllListeners() { listeners.Clear(); }

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in listeners.ToArray())
			{
				call(arg0);
			}
		}

		internal override UnityEventBase Copy(Func<object, object> map)
		{
			UnityEvent<T0> copy = (UnityEvent<T0>)Activator.CreateInstance(GetType());
			listeners.ForEach(call => copy.listeners.Add(Rebind(call, map)));
			return copy;
		}
	}
}
