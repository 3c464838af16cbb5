// Stand-in for the engine's coroutine objects and yield instructions (nothing is rendered).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Base of the instructions a coroutine yields to wait.</summary>
	public class YieldInstruction
	{
	}

	/// <summary>Waits the given seconds of game time (scaled by Time.timeScale).</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>Waits until the end of the frame, after every behaviour's OnGUI.</summary>
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>An asynchronous operation: a coroutine that yields it waits until isDone.</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal bool done;

		public bool isDone
		{
			get { return done; }
		}

		/// <summary>0 until the operation completes, then 1.</summary>
		public float progress
		{
			get { return done ? 1f : 0f; }
		}

		internal void Complete()
		{
			done = true;
		}
	}

	/// <summary>A Resources.LoadAsync request: the asset is loaded by the next frame.</summary>
	public class ResourceRequest : AsyncOperation
	{
		internal Object loaded;

		public Object asset
		{
			get { return loaded; }
		}
	}

	/// <summary>
	/// A running coroutine: a stack of enumerators (a yielded IEnumerator runs nested) and what the top one waits on.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly string methodName;
		private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		private readonly IEnumerator root;
		internal object waitingOn;
		internal double resumeAt;
		internal int stepFrame;
		internal bool finished;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.methodName = methodName;
			root = routine;
			stack.Push(routine);
		}

		internal bool Runs(IEnumerator routine)
		{
			return ReferenceEquals(root, routine);
		}

		/// <summary>Whether its wait is over in this phase of the frame.</summary>
		internal bool Ready(EngineLoop.Phase phase)
		{
			object w = waitingOn;
			if (w is WaitForEndOfFrame)
			{
				return phase == EngineLoop.Phase.EndOfFrame;
			}
			if (phase != EngineLoop.Phase.Update)
			{
				return false;
			}
			if (w == null)
			{
				return Time.frameCount > stepFrame;
			}
			if (w is WaitForSeconds)
			{
				return Time.timeDouble + 1e-6 >= resumeAt;
			}
			if (w is Coroutine)
			{
				return ((Coroutine)w).finished;
			}
			if (w is AsyncOperation)
			{
				return ((AsyncOperation)w).isDone;
			}
			System.Reflection.PropertyInfo isDone = w.GetType().GetProperty("isDone");
			if (isDone != null && isDone.PropertyType == typeof(bool))
			{
				return (bool)isDone.GetValue(w, null);
			}
			return Time.frameCount > stepFrame;
		}

		/// <summary>Runs the coroutine to its next yield (entering yielded enumerators at once).</summary>
		internal void Step()
		{
			while (stack.Count > 0 && !finished)
			{
				IEnumerator top = stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					finished = true;
					return;
				}
				if (finished)
				{
					return;
				}
				if (!moved)
				{
					stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator && !(current is Coroutine))
				{
					stack.Push((IEnumerator)current);
					continue;
				}
				waitingOn = current;
				stepFrame = Time.frameCount;
				if (current is WaitForSeconds)
				{
					resumeAt = Time.timeDouble + ((WaitForSeconds)current).seconds;
				}
				return;
			}
			finished = true;
			EngineLoop.ResumeWaiters(this);
		}
	}
}
