// Stand-in for the engine: an animation clip keeps its curves, length and wrap mode; nothing is rendered.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// What happens when an animation's time goes past its clip's end.
	/// </summary>
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	/// <summary>
	/// A function an animation calls by message at a time of its clip.
	/// </summary>
	[Serializable]
	public sealed class AnimationEvent
	{
		/// <summary>When the event fires, in seconds.</summary>
		public float time;

		/// <summary>The message sent.</summary>
		public string functionName = "";
	}

	/// <summary>
	/// Curves over time. Its length is the time of the last key of its curves; curves on a Transform's
	/// localPosition, localScale and localEulerAngles components are applied when the clip is sampled.
	/// </summary>
	public sealed class AnimationClip : Object
	{
		internal sealed class Binding
		{
			public string path;
			public Type type;
			public string property;
			public AnimationCurve curve;
		}

		internal List<Binding> bindings = new List<Binding>();
		float clipLength;
		float offset;

		/// <summary>An empty clip.</summary>
		public AnimationClip()
		{
			name = "";
		}

		/// <summary>Length in seconds.</summary>
		public float length
		{
			get { return clipLength; }
		}

		/// <summary>What the clip's states do past the end.</summary>
		public WrapMode wrapMode { get; set; }

		/// <summary>Samples per second the curves were made at.</summary>
		public float frameRate { get; set; } = 60f;

		/// <summary>Whether the clip is for the legacy Animation component.</summary>
		public bool legacy { get; set; } = true;

		/// <summary>Sets (or with a null curve removes) the curve of a property of the object at relativePath.</summary>
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			offset = 0f;
			bindings.RemoveAll(b => b.path == relativePath && b.type == type && b.property == propertyName);
			if (curve != null)
			{
				bindings.Add(new Binding { path = relativePath ?? "", type = type, property = propertyName, curve = curve });
			}
			clipLength = 0f;
			foreach (Binding b in bindings)
			{
				Keyframe[] keys = b.curve.keys;
				if (keys.Length > 0)
				{
					clipLength = Math.Max(clipLength, keys[keys.Length - 1].time);
				}
			}
		}

		/// <summary>Removes every curve.</summary>
		public void ClearCurves()
		{
			bindings.Clear();
			clipLength = 0f;
		}

		/// <summary>A clip of the frames first to last of this one (at its frame rate).</summary>
		internal AnimationClip Range(int firstFrame, int lastFrame)
		{
			AnimationClip part = new AnimationClip();
			part.name = name;
			part.bindings = new List<Binding>(bindings);
			part.wrapMode = wrapMode;
			part.frameRate = frameRate;
			part.legacy = legacy;
			part.offset = offset + firstFrame / frameRate;
			part.clipLength = Math.Max(0, lastFrame - firstFrame) / frameRate;
			return part;
		}

		/// <summary>Applies the clip's Transform curves at a time to the object under root.</summary>
		internal void Apply(Transform root, float time)
		{
			time += offset;
			foreach (Binding b in bindings)
			{
				if (b.type != typeof(Transform))
				{
					continue;
				}
				Transform target = string.IsNullOrEmpty(b.path) ? root : root.Find(b.path);
				if (target == null)
				{
					continue;
				}
				float value = b.curve.Evaluate(time);
				string property = b.property.StartsWith("m_") ? char.ToLowerInvariant(b.property[2]) + b.property.Substring(3) : b.property;
				int dot = property.LastIndexOf('.');
				if (dot < 0)
				{
					continue;
				}
				string vector = property.Substring(0, dot);
				int axis = "xyz".IndexOf(property.Substring(dot + 1), StringComparison.Ordinal);
				if (axis < 0 || property.Length - dot != 2)
				{
					continue;
				}
				switch (vector)
				{
					case "localPosition":
						target.localPosition = WithAxis(target.localPosition, axis, value);
						break;
					case "localScale":
						target.localScale = WithAxis(target.localScale, axis, value);
						break;
					case "localEulerAngles":
					case "localEulerAnglesRaw":
					case "localEulerAnglesBaked":
						target.localEulerAngles = WithAxis(target.localEulerAngles, axis, value);
						break;
				}
			}
		}

		static Vector3 WithAxis(Vector3 v, int axis, float value)
		{
			v[axis] = value;
			return v;
		}
	}
}
