// Stand-in for the engine's ScriptableObject: a data object of the project's own (nothing is rendered).
using System;

namespace UnityEngine
{
	/// <summary>
	/// A data object made with CreateInstance; it gets OnEnable when made, as in Unity.
	/// </summary>
	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			System.Reflection.MethodInfo m = Messages.FindMethod(type, "OnEnable", 0);
			if (m != null)
			{
				Messages.Invoke(m, so, null);
			}
			return so;
		}
	}
}
