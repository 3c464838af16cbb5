// Stand-in for the UnityScript runtime (UnityScript.Lang.Array): the growable, untyped JavaScript array.
using System;
using System.Collections;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
	/// <summary>
	/// A growable list of untyped elements. A built-in array converts to it implicitly, and ToBuiltin (or
	/// a coercion to an array type) copies it back into a typed array.
	/// </summary>
	public class Array : ArrayList, ICoercible
	{
		public Array()
		{
		}

		public Array(params object[] items) : base(items)
		{
		}

		/// <summary>
		/// The element count; setting it cuts the array or pads it with nulls.
		/// </summary>
		public int length
		{
			get { return Count; }
			set
			{
				if (value < Count)
				{
					RemoveRange(value, Count - value);
				}
				while (Count < value)
				{
					Add(null);
				}
			}
		}

		/// <summary>
		/// Appends the value and returns the new length.
		/// </summary>
		public int Push(object value)
		{
			Add(value);
			return Count;
		}

		/// <summary>
		/// A typed array of the given element type holding the elements, each coerced to that type.
		/// </summary>
		public System.Array ToBuiltin(Type type)
		{
			System.Array result = System.Array.CreateInstance(type, Count);
			for (int i = 0; i < Count; i++)
			{
				result.SetValue(RuntimeServices.Coerce(this[i], type), i);
			}
			return result;
		}

		object ICoercible.Coerce(Type to)
		{
			return to.IsArray ? ToBuiltin(to.GetElementType()) : this;
		}

		public static implicit operator Array(System.Array builtin)
		{
			if (builtin == null)
			{
				return null;
			}
			Array result = new Array();
			result.AddRange(builtin);
			return result;
		}
	}
}
