// Stand-in for the engine's UnityEvent and UnityAction family (the calls saved with the event, then the listeners added in code, invoked in order).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>
	/// What the UnityEvent types share: the calls saved with the event, as a scene or prefab holds them (a target, its method
	/// and its fixed arguments). Instantiate points a copy's calls at the copied targets; listeners added in code are not
	/// copied, as they are not saved.
	/// </summary>
	public abstract class UnityEventBase
	{
		/// <summary>One saved call: the method of the target, with its fixed arguments.</summary>
		internal sealed class PersistentCall
		{
			internal Object target;
			internal MethodInfo method;
			internal object[] arguments;
		}

		internal readonly List<PersistentCall> persistentCalls = new List<PersistentCall>();

		internal void AddPersistentCall(Delegate call, object[] arguments)
		{
			Object target = call.Target as Object;
			if (target == null)
			{
				throw new ArgumentException("Could not register callback " + call.Method.Name + ": a saved call's target must be a UnityEngine.Object.");
			}
			persistentCalls.Add(new PersistentCall { target = target, method = call.Method, arguments = arguments });
		}

		/// <summary>Calls the saved calls whose target still exists.</summary>
		protected void InvokePersistent()
		{
			foreach (PersistentCall call in persistentCalls.ToArray())
			{
				if (Object.IsAlive(call.target))
				{
					call.method.Invoke(call.target, BindingFlags.DoNotWrapExceptions, null, call.arguments, null);
				}
			}
		}

		/// <summary>A new event of the same type holding the saved calls, each target mapped through the copies made.</summary>
		internal UnityEventBase CopySaved(Dictionary<Object, Object> copies)
		{
			UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			foreach (PersistentCall call in persistentCalls)
			{
				Object target;
				copy.persistentCalls.Add(new PersistentCall { target = copies.TryGetValue(call.target, out target) ? target : call.target, method = call.method, arguments = call.arguments });
			}
			return copy;
		}
	}

	/// <summary>An event with no argument: Invoke calls the saved calls, then each listener in the order added.</summary>
	public class UnityEvent : UnityEventBase
	{
		private readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.Remove(call); }
		public void RemoveAllListeners() { listeners.Clear(); }

		public void Invoke()
		{
			InvokePersistent();
			foreach (UnityAction call in listeners.ToArray())
			{
				call();
			}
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
			InvokePersistent();
			foreach (UnityAction<T0> call in listeners.ToArray())
			{
				call(arg0);
			}
		}
	}
}
