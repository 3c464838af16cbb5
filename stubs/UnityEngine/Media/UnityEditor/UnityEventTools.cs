// Stand-in for the editor's UnityEventTools: saves a call with an event, as the editor saves a button's call in a scene or prefab (nothing is rendered).
using UnityEngine.Events;

namespace UnityEditor.Events
{
	/// <summary>Saves calls with an event (persistent listeners): the start makes its prefabs' controls with them, as the editor does.</summary>
	public static class UnityEventTools
	{
		/// <summary>Saves a call of the target's method with no argument.</summary>
		public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call)
		{
			unityEvent.AddPersistentCall(call, new object[0]);
		}

		/// <summary>Saves a call of the target's method with a fixed text.</summary>
		public static void AddStringPersistentListener(UnityEventBase unityEvent, UnityAction<string> call, string argument)
		{
			unityEvent.AddPersistentCall(call, new object[] { argument });
		}

		/// <summary>Saves a call of the target's method with a fixed number.</summary>
		public static void AddIntPersistentListener(UnityEventBase unityEvent, UnityAction<int> call, int argument)
		{
			unityEvent.AddPersistentCall(call, new object[] { argument });
		}
	}
}
