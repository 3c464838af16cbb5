// Stand-in for the UnityScript runtime (UnityScript.Lang.UnityRuntimeServices): the iteration helpers of the converted for-in loops.
using System;
using System.Collections;

namespace UnityScript.Lang
{
	/// <summary>
	/// The enumerators behind UnityScript's for-in loop. Over an array of value types (or a UnityScript
	/// Array) the loop variable is a copy, so the compiled loop writes it back with Update after changing it.
	/// </summary>
	public static class UnityRuntimeServices
	{
		/// <summary>
		/// An enumerator with no elements.
		/// </summary>
		public static readonly IEnumerator EmptyEnumerator = new object[0].GetEnumerator();

		/// <summary>
		/// The enumerator of a for-in loop over the object: nothing for null, an updatable one over an array
		/// of value types or a UnityScript Array, the object's own for any other enumerable.
		/// </summary>
		public static IEnumerator GetEnumerator(object obj)
		{
			if (obj == null)
			{
				return EmptyEnumerator;
			}
			System.Array builtin = obj as System.Array;
			if ((builtin != null && builtin.Rank == 1 && builtin.GetType().GetElementType().IsValueType) || obj is Array)
			{
				return new ListUpdateableEnumerator((IList)obj);
			}
			IEnumerable enumerable = obj as IEnumerable;
			if (enumerable == null)
			{
				throw new ArgumentException("Cannot iterate over " + obj.GetType().FullName + ": it is not enumerable.");
			}
			return enumerable.GetEnumerator();
		}

		/// <summary>
		/// Stores the changed loop variable back into the element the enumerator is on (only for the
		/// updatable enumerators; others ignore it).
		/// </summary>
		public static void Update(IEnumerator enumerator, object newValue)
		{
			ListUpdateableEnumerator updatable = enumerator as ListUpdateableEnumerator;
			if (updatable != null)
			{
				updatable.Update(newValue);
			}
		}

		private sealed class ListUpdateableEnumerator : IEnumerator
		{
			private readonly IList list;
			private int index = -1;

			public ListUpdateableEnumerator(IList list)
			{
				this.list = list;
			}

			public object Current
			{
				get { return list[index]; }
			}

			public bool MoveNext()
			{
				index++;
				return index < list.Count;
			}

			public void Reset()
			{
				index = -1;
			}

			public void Update(object newValue)
			{
				list[index] = newValue;
			}
		}
	}
}
