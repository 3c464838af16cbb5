// Stand-in for the Boo runtime (Boo.Lang): the callable interface, the duck-typing attribute and the builtin len.
using System;
using System.Collections;

namespace Boo.Lang
{
	/// <summary>
	/// An object that can be called like a function with its arguments in an array.
	/// </summary>
	public interface ICallable
	{
		object Call(object[] args);
	}

	/// <summary>
	/// Marks a member whose value is used late-bound (duck typed).
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public sealed class DuckTypedAttribute : Attribute
	{
	}

	/// <summary>
	/// Boo's builtin functions.
	/// </summary>
	public static class Builtins
	{
		/// <summary>
		/// The length of a string or the element count of a collection (arrays included).
		/// </summary>
		public static int len(object obj)
		{
			string text = obj as string;
			if (text != null)
			{
				return text.Length;
			}
			ICollection collection = obj as ICollection;
			if (collection != null)
			{
				return collection.Count;
			}
			throw new ArgumentException("len() needs a string or a collection, not " + (obj == null ? "null" : obj.GetType().FullName) + ".");
		}
	}
}
